// Stand-in for Unity's UnityEngine.Camera (headless: renders nothing; projects points by a pinhole model).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f; // vertical, degrees
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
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

		// Half extents of the view at distance 1.
		void HalfExtents(out float hx, out float hy)
		{
			hy = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			hx = hy * aspect;
		}

		// x, y in 0..1 across the camera's rect; z = distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hx, hy; HalfExtents(out hx, out hy);
			return new Vector3(0.5f + l.x / (l.z * hx) * 0.5f, 0.5f + l.y / (l.z * hy) * 0.5f, l.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
	}
}
