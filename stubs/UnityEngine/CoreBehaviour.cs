// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines, Invoke and script messages (headless, for running the game's scripts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// didAwake: Awake ran; didStart: Start ran; isLive: OnEnable ran and OnDisable has not since.
		internal bool didAwake, didStart, isLive;

		// Runs at once up to its first yield; nothing starts on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine == null) return null;
			if(!gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine on the inactive object " + name + ": nothing runs");
				return null;
			}
			var c = new Coroutine(this, routine);
			Host.routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach(Coroutine c in Host.routines) if((object)c.owner == this) c.done = true; }

		// Calls the method after time seconds of scaled time.
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Invocation { owner = this, name = methodName, due = Time.t + time }); }
		public void CancelInvoke() { foreach(Invocation i in Host.invokes) if(i.owner == this) i.done = true; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done, endOfFrame;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int wakeFrame;
		double wakeTime;
		AsyncOperation op;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready(bool endOfFramePhase)
		{
			if(done) return false;
			if(owner == null) { done = true; return false; }
			if(endOfFramePhase != endOfFrame || Time.frameCount < wakeFrame) return false;
			return endOfFrame || (Time.t + 1e-6 >= wakeTime && (op == null || op.isDone) && (waitFor == null || waitFor.done));
		}

		internal void Step()
		{
			while(!done)
			{
				if(stack.Count == 0)
				{
					done = true;
					foreach(Coroutine w in Host.routines.ToArray()) if(w.waitFor == this && !w.done) w.Step(); // waiters resume at once
					return;
				}
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch(Exception ex) { Host.LogException(ex); done = true; return; }
				if(done) return;
				if(!more) { stack.Pop(); continue; }
				object y = e.Current;
				if(y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				// null or anything else: the next frame
				endOfFrame = y is WaitForEndOfFrame;
				wakeFrame = endOfFrame ? Time.frameCount : Time.frameCount + 1;
				wakeTime = y is WaitForSeconds ? Time.t + ((WaitForSeconds)y).seconds : 0;
				op = y as AsyncOperation;
				waitFor = y as Coroutine;
				return;
			}
		}
	}

	sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string name;
		internal double due;
		internal bool done;
	}

	// Script messages found by reflection: any access, inherited too, taking no parameter or one.
	static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The most derived class's declarations of the name.
		static MethodInfo[] Candidates(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] r;
			if(cache.TryGetValue(key, out r)) return r;
			r = new MethodInfo[0];
			for(Type t = type; t != null && Array.IndexOf(Cloner.engineBases, t) < 0 && r.Length == 0; t = t.BaseType)
				r = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
			return cache[key] = r;
		}

		internal static MethodInfo Find(Type type, string name, bool withValue)
		{
			MethodInfo[] c = Candidates(type, name);
			foreach(MethodInfo m in c) if((m.GetParameters().Length == 1) == withValue) return m;
			return c.Length > 0 ? c[0] : null;
		}

		// Calls the message if the target has it (a returned IEnumerator runs as a coroutine); false if it has none.
		internal static bool Call(object target, string name, object value = null)
		{
			MethodInfo m = Find(target.GetType(), name, value != null);
			if(m == null) return false;
			IEnumerator e = Run(target, m, value) as IEnumerator;
			if(e != null && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine(e);
			return true;
		}

		// Exceptions are logged and swallowed, as the engine does.
		internal static object Run(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if(ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { Convert(value != null ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : null, pt) };
			}
			try { return m.Invoke(target, args); }
			catch(TargetInvocationException ex) { Host.LogException(ex.InnerException ?? ex); }
			catch(ArgumentException ex) { Host.LogException(ex); }
			return null;
		}

		static object Convert(object v, Type t)
		{
			if(v == null || v is DBNull || v is Missing) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if(t.IsInstanceOfType(v)) return v;
			try
			{
				if(t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
				if(v is IConvertible && (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)))
					return System.Convert.ChangeType(v is Enum ? (object)System.Convert.ToInt64(v, CultureInfo.InvariantCulture) : v, t, CultureInfo.InvariantCulture);
			}
			catch(Exception) { }
			return v; // reflection reports the mismatch
		}
	}
}
