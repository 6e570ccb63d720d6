// Part of the Unity engine stand-in: Time, Input, Screen, Application, SystemInfo, QualitySettings, Debug, Camera.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }
	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum TouchPhase { Began }

	public static class Time
	{
		public static float time => Engine.time;
		public static float deltaTime => Engine.DeltaTime;
		/// <summary>
		/// Same value as Time.time here, whereas Unity keeps a separate real-time clock.
		/// </summary>
		public static float realtimeSinceStartup => Engine.time;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool wantMouse, mouse, mouseDown, mouseUp;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => 0;
		public static bool multiTouchEnabled { get; set; }

		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		/// <summary>
		/// Only button 0 ever reads as pressed; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

		internal static void Press(KeyCode key) => pressed.Add(key);
		internal static void SetMouse(Vector3 pos, bool isDown) { mousePosition = pos; wantMouse = isDown; }

		internal static void NextFrame()
		{
			up.Clear(); up.UnionWith(down);
			down.Clear(); down.UnionWith(pressed);
			pressed.Clear();
			mouseDown = wantMouse && !mouse;
			mouseUp = !wantMouse && mouse;
			mouse = wantMouse;
		}

		internal static void Reset()
		{
			pressed.Clear(); down.Clear(); up.Clear();
			wantMouse = mouse = mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280x720 whatever the window, unlike Unity, which reports the real size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string version => "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath => Path.GetDirectoryName(PlayerPrefs.FilePath);
		public static void Quit() => Engine.QuitRequested = true;
		/// <summary>
		/// Only prints the link; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
	}

	public static class SystemInfo
	{
		public static string deviceModel => "PC";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Returns the point unchanged; Unity projects it through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Vector3 WorldToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
	}
}
