// Stand-in for Unity's UnityEngine.Debug, Gizmos, script attributes, SendMessageOptions, Social, SocialPlatforms and Ping (headless).
using System;
using System.Net.NetworkInformation;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// One line to standard output per message (Host.log keeps them too); drawing does nothing.
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Host.Print(Text(message)); }
		public static void LogWarning(object message) { Host.Print("Warning: " + Text(message)); }
		public static void LogError(object message) { Host.Print("Error: " + Text(message)); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) { }
	}

	public static class Gizmos
	{
		public static Color color { set { } }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}
	public sealed class MultilineAttribute : PropertyAttribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type required;
		public RequireComponent(Type requiredComponent) { required = requiredComponent; }
	}

	// Sign-in is a platform service that is not rebuilt: the local user is never authenticated.
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public string userName { get { return "Player"; } }
			public string id { get { return "0"; } }
		}
		static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
	}

	// A real ping, answered or not within a short real-time wait in the constructor.
	public sealed class Ping
	{
		public bool isDone { get; private set; }

		public Ping(string address)
		{
			try
			{
				using(var p = new System.Net.NetworkInformation.Ping())
				{
					PingReply r = p.Send(address, 300);
					if(r.Status == IPStatus.Success) isDone = true;
				}
			}
			catch(Exception) { }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}
}
