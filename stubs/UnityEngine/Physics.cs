// Stand-in for Unity's physics: Rigidbody, Collider, BoxCollider, Physics, RaycastHit (headless, plain box physics for unit blocks).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		// Unity's default fixed time step; a force (mass 1) acts over one such step.
		internal const float fixedDeltaTime = 0.02f;
		Vector3 _velocity;
		bool _useGravity = true;
		internal int restSteps;
		internal Vector3 stepPosition; // the pose after the last step: a body moved since (by its transform or a parent's) is awake
		internal Quaternion stepRotation;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get { return _velocity; } set { _velocity = value; WakeUp(); } }
		public bool useGravity { get { return _useGravity; } set { _useGravity = value; WakeUp(); } }

		public void AddForce(Vector3 force)
		{
			_velocity += force * fixedDeltaTime;
			WakeUp();
		}

		// Asleep after two steps without motion and with zero velocity.
		public bool IsSleeping() { return restSteps >= 2 && _velocity.sqrMagnitude == 0f; }
		public void WakeUp() { restSteps = 0; }
		internal Vector3 rawVelocity { get { return _velocity; } set { _velocity = value; } }
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent holding one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if(rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual bool GetBox(out Physics.Box box) { box = default(Physics.Box); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Oriented box in world space from the transform's position, rotation and lossy scale.
		internal override bool GetBox(out Physics.Box box)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			box.c = t.TransformPoint(center);
			box.a0 = r * Vector3.right; box.a1 = r * Vector3.up; box.a2 = r * Vector3.forward;
			box.h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = defaultGravity;

		const float touch = 1e-4f;         // a gap this small counts as contact: no move
		const float lateralShrink = 0.02f; // side faces must overlap by more than this to block
		const float maxPenetration = 0.05f;// deeper overlaps are not treated as contacts
		const float triggerShrink = 0.025f;// per face: face-touching boxes do not trigger

		internal struct Box
		{
			public Vector3 c, a0, a1, a2, h;
			public Vector3 A(int i) { return i == 0 ? a0 : i == 1 ? a1 : a2; }
			// Half extents of the world axis-aligned box around this one.
			public Vector3 Extents()
			{
				Vector3 e = Vector3.zero;
				for(int k = 0; k < 3; k++)
					e[k] = Math.Abs(a0[k]) * h.x + Math.Abs(a1[k]) * h.y + Math.Abs(a2[k]) * h.z;
				return e;
			}
		}

		class Part { public Collider col; public Rigidbody rb; public Box box; }
		class Pair { public Collider a, b; public bool seen; }
		static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();

		internal static void ResetStatics()
		{
			gravity = defaultGravity;
			pairs.Clear();
		}

		// Enabled colliders with a box, on active objects.
		static List<Part> Parts()
		{
			var list = new List<Part>();
			foreach(Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				Box b;
				if(c == null || !c.enabled || !c.gameObject.activeInHierarchy || !c.GetBox(out b)) continue;
				list.Add(new Part { col = c, rb = c.attachedRigidbody, box = b });
			}
			return list;
		}

		#region Raycast
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		// Nearest hit on any enabled collider (triggers too); a collider holding the origin is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if(d.sqrMagnitude == 0f) return false;
			float best = maxDistance;
			bool found = false;
			foreach(Part p in Parts())
			{
				float t; Vector3 n;
				if(!RayBox(p.box, origin, d, out t, out n) || t > best) continue;
				if(found && t == best) continue;
				best = t; found = true;
				hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = p.col };
			}
			return found;
		}

		// Slab test against an oriented box; false when the origin is inside the box.
		internal static bool RayBox(Box b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			Vector3 p = o - b.c;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			bool inside = true;
			for(int i = 0; i < 3; i++)
			{
				Vector3 a = b.A(i);
				float e = Vector3.Dot(a, p), f = Vector3.Dot(a, d), h = b.h[i];
				if(Math.Abs(e) >= h - 1e-5f) inside = false;
				if(Math.Abs(f) < 1e-9f)
				{
					if(Math.Abs(e) > h) return false;
					continue;
				}
				float t1 = (-h - e) / f, t2 = (h - e) / f, s = -1f;
				if(t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if(t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if(t2 < tmax) tmax = t2;
			}
			if(inside || axis < 0 || tmin > tmax || tmin < 0f) return false;
			t = tmin;
			normal = b.A(axis) * sign;
			return true;
		}
		#endregion

		#region Simulation
		// One step: gravity, motion stopped against solid colliders, then trigger messages.
		internal static void Simulate(float dt)
		{
			if(dt <= 0f) return;
			List<Part> parts = Parts();
			Vector3 g = gravity;
			var bodies = Object.FindObjectsOfType(typeof(Rigidbody)).OfType<Rigidbody>()
				.OrderByDescending(rb => Vector3.Dot(rb.transform.position, g)).ToList();
			foreach(Rigidbody rb in bodies)
				if(rb != null && rb.gameObject.activeInHierarchy) Step(rb, dt, parts);
			Triggers(parts);
		}

		static Vector3 Freeze(Vector3 v, RigidbodyConstraints c)
		{
			if((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		static void Step(Rigidbody rb, float dt, List<Part> parts)
		{
			if(rb.transform.position != rb.stepPosition || rb.transform.rotation != rb.stepRotation) rb.WakeUp();
			rb.stepPosition = rb.transform.position;
			rb.stepRotation = rb.transform.rotation;
			Vector3 v = rb.rawVelocity;
			if(rb.useGravity) v += gravity * dt;
			v = Freeze(v, rb.constraints);
			Vector3 moved = Vector3.zero;
			Part own = parts.FirstOrDefault(p => p.col.gameObject == rb.gameObject && !p.col.isTrigger);
			if(own == null) moved = v * dt;
			else
			{
				Box self;
				own.col.GetBox(out self);
				Vector3 c = self.c, h = self.Extents();
				var obstacles = new List<Box>();
				foreach(Part p in parts)
				{
					if(p.col.isTrigger || p.col.gameObject == rb.gameObject || p.rb == rb) continue;
					Box b;
					p.col.GetBox(out b); // fresh: other bodies may have moved this step
					obstacles.Add(b);
				}
				var ext = obstacles.Select(b => b.Extents()).ToList();
				// Axis by axis: move up to the nearest face ahead, stop flush there.
				for(int a = 0; a < 3; a++)
				{
					float d = v[a] * dt;
					if(d == 0f) continue;
					float s = Math.Sign(d), allow = Math.Abs(d);
					for(int i = 0; i < obstacles.Count; i++)
					{
						Vector3 oc = obstacles[i].c, oh = ext[i];
						bool lateral = true;
						for(int k = 0; k < 3; k++)
							if(k != a && Math.Abs(c[k] + moved[k] - oc[k]) >= h[k] + oh[k] - lateralShrink) lateral = false;
						if(!lateral) continue;
						float gap = s * (oc[a] - c[a] - moved[a]) - h[a] - oh[a];
						if(gap < -maxPenetration) continue;
						if(gap < allow) allow = Math.Max(gap, 0f);
					}
					// Already touching: no motion and the velocity into the contact is gone.
					// Reaching a contact this step: stop flush; the velocity goes at the next step.
					if(allow <= touch) { v[a] = 0f; continue; }
					moved[a] = s * allow;
				}
			}
			rb.rawVelocity = v;
			if(moved.x != 0f || moved.y != 0f || moved.z != 0f)
			{
				rb.transform.position = rb.stepPosition = rb.transform.position + moved;
				rb.restSteps = 0;
			}
			else if(v.sqrMagnitude == 0f) rb.restSteps++;
			else rb.restSteps = 0;
		}

		// Separating-axis test of two oriented boxes, each shrunk a little.
		static bool Overlap(Box x, Box y)
		{
			Vector3 hx = Shrink(x.h), hy = Shrink(y.h), d = y.c - x.c;
			var axes = new List<Vector3>();
			for(int i = 0; i < 3; i++) { axes.Add(x.A(i)); axes.Add(y.A(i)); }
			for(int i = 0; i < 3; i++)
				for(int j = 0; j < 3; j++)
				{
					Vector3 l = Vector3.Cross(x.A(i), y.A(j));
					if(l.sqrMagnitude > 1e-6f) axes.Add(l);
				}
			foreach(Vector3 l in axes)
			{
				float rx = 0f, ry = 0f;
				for(int i = 0; i < 3; i++)
				{
					rx += hx[i] * Math.Abs(Vector3.Dot(x.A(i), l));
					ry += hy[i] * Math.Abs(Vector3.Dot(y.A(i), l));
				}
				if(Math.Abs(Vector3.Dot(d, l)) >= rx + ry) return false;
			}
			return true;
		}

		static Vector3 Shrink(Vector3 h)
		{
			for(int i = 0; i < 3; i++) h[i] -= Math.Min(triggerShrink, h[i] * 0.25f);
			return h;
		}

		// A trigger and another collider, one of them on a rigidbody, overlapping: Enter, then Stay, then Exit.
		static void Triggers(List<Part> parts)
		{
			foreach(Part p in parts)
			{
				Box b;
				p.col.GetBox(out b);
				p.box = b;
			}
			foreach(Pair pr in pairs.Values) pr.seen = false;
			var events = new List<KeyValuePair<string, Pair>>();
			for(int i = 0; i < parts.Count; i++)
				for(int j = i + 1; j < parts.Count; j++)
				{
					Part x = parts[i], y = parts[j];
					if(!(x.col.isTrigger || y.col.isTrigger) || (x.rb == null && y.rb == null)) continue;
					if(x.col.gameObject == y.col.gameObject || (x.rb != null && x.rb == y.rb)) continue;
					if(!Overlap(x.box, y.box)) continue;
					int ix = x.col.GetInstanceID(), iy = y.col.GetInstanceID();
					long key = ix < iy ? ((long)ix << 32) | (uint)iy : ((long)iy << 32) | (uint)ix;
					Pair pr;
					if(pairs.TryGetValue(key, out pr)) events.Add(new KeyValuePair<string, Pair>("OnTriggerStay", pr));
					else
					{
						pr = new Pair { a = x.col, b = y.col };
						pairs[key] = pr;
						events.Add(new KeyValuePair<string, Pair>("OnTriggerEnter", pr));
					}
					pr.seen = true;
				}
			foreach(var kv in pairs.Where(kv => !kv.Value.seen).ToList())
			{
				pairs.Remove(kv.Key);
				events.Add(new KeyValuePair<string, Pair>("OnTriggerExit", kv.Value));
			}
			foreach(var e in events)
			{
				Send(e.Value.a, e.Key, e.Value.b);
				Send(e.Value.b, e.Key, e.Value.a);
			}
		}

		static void Send(Collider target, string message, Collider other)
		{
			if(target != null && target.gameObject != null && target.gameObject.activeInHierarchy)
				target.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
		#endregion
	}
}
