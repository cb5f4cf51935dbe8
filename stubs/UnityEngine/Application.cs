// Stand-in for Unity's engine (not rebuilt): Application, Time, Screen, SystemInfo, Debug and iOS NotificationServices.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool isGenuine;

		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Host.LevelNames[index]); }
		public static int loadedLevel { get { return Array.IndexOf(Host.LevelNames, loadedLevelName); } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Only prints the URL, while Unity opens it in a browser or app.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("OpenURL: " + url); }

		public static void Quit()
		{
			Host.Print("Quit");
			Host.QuitRequested = true;
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool genuine { get { return isGenuine; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed here at one thirtieth of a second, while in Unity it is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string operatingSystem { get { return "StandIn OS 1.0"; } }
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, even where Unity would report a development build.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	[Flags]
	public enum RemoteNotificationType { Badge = 1, Sound = 2, Alert = 4 }

	// iOS push: the stand-in hands out a fixed device token a few frames after registering.
	public static class NotificationServices
	{
		static int tokenFrame = -1;

		internal static bool Pending { get { return tokenFrame >= 0 && Host.frameCount < tokenFrame; } }
		internal static void Reset() { tokenFrame = -1; }

		public static void RegisterForRemoteNotificationTypes(RemoteNotificationType types) { tokenFrame = Host.frameCount + 3; }
		public static byte[] deviceToken { get { return tokenFrame >= 0 && !Pending ? Enumerable.Range(0, 32).Select(i => (byte)(0xA0 + i)).ToArray() : null; } }
		public static string registrationError { get { return null; } }
		public static void ClearRemoteNotifications() { }
	}
}
