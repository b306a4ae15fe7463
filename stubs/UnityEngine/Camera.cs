// Stand-in for Unity's UnityEngine.Camera (headless: renders nothing; projects points by a pinhole model).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f; // vertical, degrees
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach(Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if(c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		void HalfExtents(out float hx, out float hy)
		{
			hy = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			hx = hy * aspect;
		}

		// x, y in 0..1 across the camera's rect; z = distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hx, hy; HalfExtents(out hx, out hy);
			float d = orthographic ? 1f : l.z;
			return new Vector3(0.5f + l.x / (d * hx) * 0.5f, 0.5f + l.y / (d * hy) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hx, hy; HalfExtents(out hx, out hy);
			float d = orthographic ? 1f : v.z;
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * hx * d, (v.y - 0.5f) * 2f * hy * d, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0 ? (s.x - p.x) / p.width : 0, p.height != 0 ? (s.y - p.y) / p.height : 0, s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}
}
