// Stand-in only, not Unity API: the host's side of the engine. The start and the tests run frames through
// it and set what the devices and the platform would report; the scripts read these through Time, Input,
// Screen and Application.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Vector2 mouseScrollDelta;
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int screenWidth = 1280, screenHeight = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = System.IO.Path.GetTempPath();

		internal static bool mouseDown, mouseUp;
		static bool mouseWasHeld;

		// As Unity simulates the mouse with touches: a finger down holds button 0 at the first touch's position.
		internal static bool mouseHeld { get { return mouseButton || touches.Count > 0; } }

		// Runs one frame of deltaTime seconds; the scroll and the keys are those of this frame only.
		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			mouseDown = mouseHeld && !mouseWasHeld;
			mouseUp = !mouseHeld && mouseWasHeld;
			mouseWasHeld = mouseHeld;
			World.RunFrame();
			mouseScrollDelta = Vector2.zero;
			keysDown.Clear();
		}

		public static void Frames(int count, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < count; i++)
				Frame(deltaTime);
		}
	}
}
