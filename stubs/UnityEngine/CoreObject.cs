// Stand-in for Unity's UnityEngine.Object, GameObject, Component and Behaviour (headless, for running the game's scripts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Every live object (destroyed ones are marked and swept out by the host).
		internal static List<Object> all = new List<Object>();
		internal static int lastId;
		readonly int id;
		string _name = "";
		internal bool destroyed;  // gone: compares equal to null
		internal bool destroying; // its destruction callbacks are running

		public Object() { id = ++lastId; all.Add(this); }

		Object NameHolder() { Component c = this as Component; return c != null && (object)c.gameObject != null ? c.gameObject : this; }
		public string name { get { return NameHolder()._name; } set { NameHolder()._name = value ?? ""; } }
		public int GetInstanceID() { return id; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destruction happens at the end of the frame (or t seconds of scaled time later).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if(!IsNull(obj)) Host.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.t + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// DontDestroyOnLoad here marks the root of whatever hierarchy the target sits in.
			// Unity works differently: it applies DontDestroyOnLoad only to root objects or
			// components on them, and for a child it logs a warning and does nothing.
			if(go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		// Live objects of the type; components and GameObjects only when active in the hierarchy.
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach(Object o in all.ToArray())
				if(!o.destroyed && type.IsInstanceOfType(o) && IsActive(o)) list.Add(o);
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		static bool IsActive(Object o)
		{
			if(o is GameObject) return ((GameObject)o).activeInHierarchy;
			Component c = o as Component;
			return c == null || (c.gameObject != null && c.gameObject.activeInHierarchy);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep; // DontDestroyOnLoad
		internal bool active = true;
		readonly Transform _transform;

		/// <summary>
		/// This is a plain field with no check, so any string is accepted as a tag. Unity's tag
		/// setter throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { Transform p = _transform.parent; return active && ((object)p == null || p.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if(active == value) return;
			active = value;
			Host.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
		}

		// Adds the components named by RequireComponent first; a behaviour wakes at once on an active object.
		public Component AddComponent(Type type)
		{
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(r.required != null && GetComponent(r.required) == null) AddComponent(r.required);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null && Host.deferDepth == 0 && activeInHierarchy) Host.Awaken(b);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach(Component c in components) if(!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Calls the named method (any access, inherited too) on every component; nothing reaches an inactive object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(destroyed || !activeInHierarchy) return;
			bool found = false;
			foreach(Component c in components.ToArray())
				if(!c.destroyed && Messages.Call(c, methodName, value)) found = true;
			if(!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// The tag is read-only on a component in this stub. Unity's Component.tag can also be set,
		/// and setting it writes through to the game object.
		/// </summary>
		public string tag { get { return gameObject.tag; } }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		// On a MonoBehaviour this runs OnEnable / OnDisable when the object is active.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(_enabled == value) return;
				_enabled = value;
				if(this is MonoBehaviour) Host.Reconcile((MonoBehaviour)this);
			}
		}
	}

	// Instantiate: a deep copy of a GameObject hierarchy (references into it remapped), or a copy of an asset.
	static class Cloner
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if(original == null) throw new ArgumentException("Instantiate: the original is null");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if(src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Host.deferDepth++;
			try
			{
				GameObject root = CopyTree(src, null, map);
				foreach(var pair in map)
					if(pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				root.name = src.name + "(Clone)";
				root.transform.position = src.transform.position;
				root.transform.rotation = src.transform.rotation;
			}
			finally { Host.deferDepth--; }
			Host.FlushDeferred();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			if(parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach(Component c in src.components)
			{
				if(c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if(c is Behaviour) ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach(Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };
		// Fields declared below the engine's base types: every field of a stand-in type; the serialized ones of a script type.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for(Type t = src.GetType(); Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(Fields))
					if(stub ? !f.IsLiteral : Serialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);
		}
		static bool SerializableType(Type t)
		{
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays and lists are judged here by their element type alone. So a jagged array, an
			// array of lists or a list of lists counts as serialized and is copied. Unity
			// serializes no nested container types, so it leaves such a field uncopied.
			if(t.IsArray) return SerializableType(t.GetElementType());
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if(t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
			// Any struct outside the core library passes, with or without the Serializable
			// attribute. Unity serializes a custom struct only when it carries that attribute.
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if(v == null) return null;
			Object o = v as Object;
			if(o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if(t.IsValueType || v is string || v is Delegate) return v;
			Array a = v as Array;
			if(a != null)
			{
				Array c = (Array)a.Clone();
				for(int i = 0; i < c.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(t);
				foreach(object x in (IList)v) c.Add(CloneValue(x, map, depth + 1));
				return c;
			}
			if(depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object c = memberwiseClone.Invoke(v, null);
				for(Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach(FieldInfo f in b.GetFields(Fields)) f.SetValue(c, CloneValue(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}
	}
}
