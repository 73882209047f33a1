// Stand-in for Unity's UI, SceneManagement, PostProcessing and Standard Assets types that the game calls.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		/// <summary>
		/// Black here; Unity's Graphic colour starts white.
		/// </summary>
		public Color color = new Color(0, 0, 0);
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single,
		Additive,
	}

	public static class SceneManager
	{
		internal static Scene active = new Scene { name = "Main" };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		// The current scene's objects go at once, those kept by DontDestroyOnLoad stay.
		public static void LoadScene(string sceneName)
		{
			World.LoadScene(sceneName);
			// Raised at once, unlike Unity, which loads the scene on the next frame.
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.PostProcessing
{
	public class PostProcessingModel
	{
		public bool enabled;
	}

	public class PostProcessingProfile : ScriptableObject
	{
		public PostProcessingModel chromaticAberration = new PostProcessingModel();
		public PostProcessingModel vignette = new PostProcessingModel();
	}
}

namespace UnityStandardAssets.CinematicEffects
{
	public class TonemappingColorGrading : UnityEngine.MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : UnityEngine.MonoBehaviour
	{
	}
}
