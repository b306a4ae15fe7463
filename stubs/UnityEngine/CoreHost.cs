// Stand-in for the Unity player's own loop (not Unity API): scenes, frames, pause / quit and a reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		// ---- settings
		public static int screenWidth = 768, screenHeight = 1024;
		public static bool isEditor;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		// The PlayerPrefs file; setting it loads the file (null: kept in memory only).
		public static string prefsPath { set { PlayerPrefs.Load(value); } }
		// Every line Debug printed, and every exception a script threw (logged and swallowed, as the engine does).
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();

		// ---- state
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static int pendingLevel = -1;
		internal static readonly List<KeyValuePair<int, AsyncOperation>> pendingAdditive = new List<KeyValuePair<int, AsyncOperation>>();
		internal static int deferDepth; // > 0 while a scene or a clone is built: Awake waits

		// ---- scenes
		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static int sceneCount { get { return scenes.Count; } }

		// Loads the first scene (no OnLevelWasLoaded for it).
		public static void Start(string firstScene)
		{
			int i = SceneIndex(firstScene);
			if(i < 0) throw new ArgumentException("Scene not registered: " + firstScene);
			Load(i, false, false);
			LoadPending();
		}

		// ---- frames
		public static void Frame()
		{
			Time.Step(1.0 / 60);
			Guard(() => Physics.Simulate(Time.deltaTime));
			MonoBehaviour[] bs = behaviours.ToArray();
			foreach(MonoBehaviour b in bs)
				if(!b.didStart && b.isLive && !b.destroyed) { b.didStart = true; Messages.Call(b, "Start"); }
			foreach(MonoBehaviour b in bs) if(b.didStart && b.isLive && !b.destroyed) Messages.Call(b, "Update");
			RunRoutines(false);
			foreach(Invocation i in invokes.ToArray())
			{
				if(i.done || Time.t + 1e-6 < i.due) continue;
				i.done = true;
				if(i.owner != null && !Messages.Call(i.owner, i.name)) Debug.LogError("Invoke: " + i.owner.GetType().Name + " has no method " + i.name);
			}
			invokes.RemoveAll(i => i.done);
			foreach(MonoBehaviour b in bs) if(b.didStart && b.isLive && !b.destroyed) Messages.Call(b, "LateUpdate");
			RunRoutines(true);
			ProcessDestroys();
			LoadPending();
			foreach(var p in pendingAdditive.ToArray())
			{
				pendingAdditive.Remove(p);
				Load(p.Key, true, false);
				p.Value.isDone = true;
			}
		}
		public static void RunFrames(int n) { for(int i = 0; i < n; i++) Frame(); }
		// Frames of 1/60 s until that much unscaled time has passed.
		public static void RunSeconds(float seconds) { double end = Time.ut + seconds; while(Time.ut + 1e-6 < end) Frame(); }

		static void RunRoutines(bool endOfFrame)
		{
			foreach(Coroutine c in routines.ToArray()) if(c.Ready(endOfFrame)) c.Step();
			routines.RemoveAll(c => c.done);
		}

		// ---- application events
		public static void Pause() { SendAll("OnApplicationPause", true); PlayerPrefs.Save(); }
		public static void Resume() { SendAll("OnApplicationPause", false); }
		public static void Quit() { SendAll("OnApplicationQuit", null); PlayerPrefs.Save(); }
		// To every awake behaviour on an active object.
		static void SendAll(string message, object value)
		{
			foreach(MonoBehaviour b in behaviours.ToArray())
				if(b.didAwake && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, message, value);
		}

		// ---- loading
		// A LoadLevel asked for while a scene loads (in Awake, say) follows at once: that scene never starts.
		static void LoadPending()
		{
			for(int n = 0; pendingLevel >= 0 && n < 10; n++) { int i = pendingLevel; pendingLevel = -1; Load(i, false, true); }
		}
		static void Load(int index, bool additive, bool sendLoaded)
		{
			if(!additive)
			{
				foreach(Object o in Object.all.ToArray())
				{
					GameObject g = o as GameObject;
					if(g != null && !g.destroyed && !g.keep && (object)g.transform.parent == null) DestroyNow(g);
				}
				Application.loadedLevel = index;
				Application.loadedLevelName = scenes[index].Key;
			}
			deferDepth++;
			try { scenes[index].Value(); }
			catch(Exception e) { LogException(e); }
			finally { deferDepth--; }
			FlushDeferred();
			ProcessDestroys(); // copies of single-instance managers that destroyed themselves in Awake
			if(sendLoaded) SendAll("OnLevelWasLoaded", index);
		}

		// Awake then OnEnable, per behaviour in creation order, for every one not awake yet on an active object.
		internal static void FlushDeferred()
		{
			if(deferDepth > 0) return;
			foreach(MonoBehaviour b in behaviours.ToArray())
				if(!b.didAwake && !b.destroyed && b.gameObject.activeInHierarchy) Awaken(b);
		}

		// ---- lifecycle
		internal static void Awaken(MonoBehaviour b)
		{
			if(b.didAwake || b.destroyed) return;
			b.didAwake = true;
			Messages.Call(b, "Awake");
			Reconcile(b);
		}

		// Runs OnEnable / OnDisable when the behaviour's enabled-and-active state changed.
		internal static void Reconcile(MonoBehaviour b)
		{
			bool on = b.didAwake && !b.destroyed && !b.destroying && b.enabled && b.gameObject.activeInHierarchy;
			if(on == b.isLive) return;
			b.isLive = on;
			Messages.Call(b, on ? "OnEnable" : "OnDisable");
		}

		// After SetActive: wake / enable / disable the behaviours below; an inactive object's coroutines stop.
		internal static void RefreshTree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach(Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b == null || b.destroyed) continue;
				if(active && !b.didAwake) { if(deferDepth == 0) Awaken(b); }
				else Reconcile(b);
				if(!active) b.StopAllCoroutines();
			}
			foreach(Transform t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
		}

		internal static void ProcessDestroys()
		{
			for(int round = 0; round < 100; round++)
			{
				var due = pendingDestroys.FindAll(p => p.Value <= Time.t + 1e-6);
				if(due.Count == 0) break;
				pendingDestroys.RemoveAll(p => p.Value <= Time.t + 1e-6);
				foreach(var p in due) DestroyNow(p.Key);
			}
			Object.all.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// OnDisable, then OnDestroy (for awake behaviours), for the object and everything below it.
		internal static void DestroyNow(Object o)
		{
			if(ReferenceEquals(o, null) || o.destroyed || o.destroying) return;
			if(o is Transform) { Debug.LogError("Destroy: a transform goes only with its game object"); return; }
			GameObject go = o as GameObject;
			var doomed = new List<Object>();
			if(go != null) Collect(go, doomed); else doomed.Add(o);
			foreach(Object d in doomed) d.destroying = true;
			foreach(Object d in doomed)
			{
				MonoBehaviour b = d as MonoBehaviour;
				if(b == null) continue;
				Reconcile(b);
				b.StopAllCoroutines();
				b.CancelInvoke();
			}
			foreach(Object d in doomed) if(d is MonoBehaviour && ((MonoBehaviour)d).didAwake) Messages.Call(d, "OnDestroy");
			Component comp = o as Component;
			if(comp != null) comp.gameObject.components.Remove(comp);
			if(go != null && (object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach(Object d in doomed) d.destroyed = true;
		}
		static void Collect(GameObject go, List<Object> list)
		{
			list.Add(go);
			list.AddRange(go.components);
			foreach(Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Print(e.ToString());
		}
		internal static void Print(string line) { log.Add(line); Console.WriteLine(line); }
		static void Guard(Action a) { try { a(); } catch(Exception e) { LogException(e); } }

		// ---- reset between tests
		static readonly Dictionary<Assembly, List<KeyValuePair<FieldInfo, object>>> snapshots = new Dictionary<Assembly, List<KeyValuePair<FieldInfo, object>>>();

		// Everything gone (no callbacks), settings back to their defaults, the scripts' static fields back to
		// their values at the first Reset, then every stand-in's internal static ResetStatics().
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Reset()
		{
			Assembly caller = Assembly.GetCallingAssembly();
			foreach(Object o in Object.all) o.destroyed = true;
			Object.all.Clear();
			Object.lastId = 0;
			behaviours.Clear(); routines.Clear(); invokes.Clear(); pendingDestroys.Clear(); pendingAdditive.Clear();
			pendingLevel = -1; deferDepth = 0;
			scenes.Clear();
			Time.Reset();
			Application.Reset();
			Resources.cache.Clear();
			screenWidth = 768; screenHeight = 1024; isEditor = false; systemLanguage = SystemLanguage.English;
			PlayerPrefs.Load(null);
			log.Clear(); exceptions.Clear();

			foreach(Assembly a in ScriptAssemblies(caller))
			{
				List<KeyValuePair<FieldInfo, object>> snap;
				if(!snapshots.TryGetValue(a, out snap)) snapshots[a] = snap = Snapshot(a);
				foreach(var f in snap) f.Key.SetValue(null, Copy(f.Value));
			}
			foreach(Type t in typeof(Host).Assembly.GetTypes())
			{
				MethodInfo m = t.ContainsGenericParameters ? null : t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if(m != null) m.Invoke(null, null);
			}
		}

		// Loaded or referenced assemblies that reference this one, test assemblies left out.
		static List<Assembly> ScriptAssemblies(Assembly caller)
		{
			var seen = new HashSet<string>();
			var result = new List<Assembly>();
			var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			queue.Enqueue(caller);
			if(Assembly.GetEntryAssembly() != null) queue.Enqueue(Assembly.GetEntryAssembly());
			string stubs = typeof(Host).Assembly.GetName().Name;
			while(queue.Count > 0)
			{
				Assembly a = queue.Dequeue();
				string n = a.GetName().Name;
				if(a.IsDynamic || !seen.Add(n) || IsFramework(n)) continue;
				AssemblyName[] refs = a.GetReferencedAssemblies();
				bool usesStubs = false, isTest = false;
				foreach(AssemblyName r in refs)
				{
					usesStubs |= r.Name == stubs;
					isTest |= r.Name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase);
					if(IsFramework(r.Name) || seen.Contains(r.Name)) continue;
					try { queue.Enqueue(Assembly.Load(r)); } catch(Exception) { }
				}
				if(usesStubs && !isTest) result.Add(a);
			}
			return result;
		}
		static bool IsFramework(string n)
		{
			foreach(string p in new[] { "System", "Microsoft", "netstandard", "mscorlib", "xunit", "testhost", "NuGet" })
				if(n.StartsWith(p, StringComparison.OrdinalIgnoreCase)) return true;
			return n == typeof(Host).Assembly.GetName().Name;
		}

		static List<KeyValuePair<FieldInfo, object>> Snapshot(Assembly a)
		{
			var list = new List<KeyValuePair<FieldInfo, object>>();
			Type[] types;
			try { types = a.GetTypes(); } catch(ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			foreach(Type t in types)
			{
				if(t.ContainsGenericParameters) continue;
				foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(!f.IsLiteral && !f.IsInitOnly) list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
			return list;
		}
		// A fresh copy of a collection, so that restoring never hands out the snapshot's own instance.
		static object Copy(object v)
		{
			if(v is Array) return ((Array)v).Clone();
			if(v == null || v.GetType().IsValueType || v is string) return v;
			try
			{
				if(v is IList)
				{
					IList c = (IList)Activator.CreateInstance(v.GetType());
					foreach(object x in (IList)v) c.Add(x);
					return c;
				}
				if(v is IDictionary)
				{
					IDictionary c = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach(DictionaryEntry x in (IDictionary)v) c.Add(x.Key, x.Value);
					return c;
				}
			}
			catch(Exception) { }
			return v;
		}
	}
}
