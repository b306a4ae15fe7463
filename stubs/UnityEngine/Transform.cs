// Stand-in for Unity's UnityEngine.Transform (headless, for running the game's scripts).
using System.Collections.Generic;

namespace UnityEngine
{
	// Local position / rotation / scale are the source of truth; world values are computed through the parent chain.
	public class Transform : Component
	{
		internal Transform() { }

		Vector3 _lp = Vector3.zero, _ls = Vector3.one;
		Quaternion _lr = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		bool HasParent { get { return (object)_parent != null; } }

		public Vector3 localPosition { get { return _lp; } set { _lp = value; } }
		public Quaternion localRotation { get { return _lr; } set { _lr = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return _ls; } set { _ls = value; } }

		public Vector3 position
		{
			get { return HasParent ? _parent.TransformPoint(_lp) : _lp; }
			set { _lp = HasParent ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return HasParent ? _parent.rotation * _lr : _lr; }
			set { localRotation = HasParent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		// Per-axis product of the scales up the chain (exact when the rotations are multiples of 90 degrees about the scaled axes).
		public Vector3 lossyScale { get { return HasParent ? Vector3.Scale(_parent.lossyScale, _ls) : _ls; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// ---- hierarchy
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if((object)p != null && p == null) p = null; // a destroyed parent counts as none
			if((object)p == (object)_parent) return;
			for(Transform t = p; (object)t != null; t = t._parent) if((object)t == this) return; // no cycles
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			if(HasParent) _parent.children.Remove(this);
			_parent = p;
			if(HasParent) p.children.Add(this);
			if(worldPositionStays)
			{
				position = wp; rotation = wr;
				_ls = HasParent ? Div(ws, p.lossyScale) : ws;
			}
		}
		public Transform root { get { Transform t = this; while((object)t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index outside the children throws the list's ArgumentOutOfRangeException here, where
		/// Unity throws a UnityException that reads "Transform child out of bounds".
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// ---- space conversions (directions: rotation only, no scale)
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _lp + _lr * Vector3.Scale(_ls, p);
			return HasParent ? _parent.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if(HasParent) p = _parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(_lr) * (p - _lp), _ls);
		}
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		static Vector3 Div(Vector3 a, Vector3 s) { return new Vector3(s.x != 0 ? a.x / s.x : 0, s.y != 0 ? a.y / s.y : 0, s.z != 0 ? a.z / s.z : 0); }

		// ---- movement
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if(relativeTo == Space.Self) localRotation = _lr * q; else rotation = q * rotation;
		}
		public void LookAt(Transform target) { if(target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if(d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
