// Stand-in for Unity's Time, Input, Screen, Application, Debug and JsonUtility, fed by EngineHost.
using System;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		None,
		Escape,
		F8,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.touches.Count > 0 ? EngineHost.touches[0].position : EngineHost.mousePosition; } }
		public static Vector2 mouseScrollDelta { get { return EngineHost.mouseScrollDelta; } }
		public static int touchCount { get { return EngineHost.touches.Count; } }

		public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		/// <summary>
		/// Buttons other than 0 always read false in this stub; Unity reports the right and middle
		/// buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && EngineHost.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineHost.mouseUp; }
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
		public static ScreenOrientation orientation { get { return EngineHost.orientation; } set { EngineHost.orientation = value; } }
		/// <summary>
		/// The four autorotate flags are only stored here; Unity consults them when orientation is
		/// AutoRotation.
		/// </summary>
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer,
		WP8Player,
		WSAPlayerARM,
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; } }
		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }

		// Opens nothing here: the address is logged.
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
	}
}
