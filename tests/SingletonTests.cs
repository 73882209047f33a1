/*
 * Tests that the generic singleton's Instance returns the component placed in the scene even after
 * a second copy is added, finds a new one once the first is destroyed, and creates its own object
 * that outlives a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class SceneSingleton : MonoBehaviourSingleton<SceneSingleton>
	{
	}

	public class CreatedSingleton : MonoBehaviourSingleton<CreatedSingleton>
	{
	}

	public class SingletonTests : SceneTest
	{
		[Fact]
		public void InstanceFindsTheScenesOneAgainOnceTheCachedOneIsDestroyed()
		{
			SceneSingleton placed = MainScene.Add<SceneSingleton>("Placed");
			Assert.Same(placed, MonoBehaviourSingleton<SceneSingleton>.Instance);
			Object.DestroyImmediate(MainScene.Add<SceneSingleton>("Copy"));
			Assert.Same(placed, MonoBehaviourSingleton<SceneSingleton>.Instance);

			Object.Destroy(placed.gameObject);
			// Object.Destroy only takes effect at the end of a frame, so a frame has to pass
			// before the old instance counts as gone.
			EngineHost.Frame();
			SceneSingleton another = MainScene.Add<SceneSingleton>("Another");
			Assert.Same(another, MonoBehaviourSingleton<SceneSingleton>.Instance);
		}

		[Fact]
		public void InstanceCreatesOneThatSurvivesASceneLoad()
		{
			CreatedSingleton created = MonoBehaviourSingleton<CreatedSingleton>.Instance;
			Assert.Equal("CreatedSingleton", created.name);

			SceneManager.LoadScene("Other");
			// A destroyed Unity object converts to false, so this checks that the created instance
			// survived the scene load.
			Assert.True(created);
			Assert.Same(created, MonoBehaviourSingleton<CreatedSingleton>.Instance);
		}
	}
}
