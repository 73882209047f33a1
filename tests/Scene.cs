using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The stand-in has one world per process: tests run one at a time, in the order of their class and
// method names, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.ByName", "Tests")]
[assembly: TestCaseOrderer("Tests.ByName", "Tests")]

namespace Tests
{
	public class ByName : ITestCollectionOrderer, ITestCaseOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) { return collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal); }

		public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase { return cases.OrderBy(c => c.TestMethod.Method.Name, StringComparer.Ordinal); }
	}

	public abstract class SceneTest
	{
		static int count;

		// A fresh scene, with the save file of a player who finished the tutorial.
		protected SceneTest()
		{
			EngineHost.persistentDataPath = Path.Combine(Path.GetTempPath(), "carscripts-tests");
			Directory.CreateDirectory(EngineHost.persistentDataPath);
			File.WriteAllText(Path.Combine(EngineHost.persistentDataPath, "save.json"), "{\"CameraRotate\":true,\"isTutorialCompleted\":true}");
			SceneManager.LoadScene("Test" + ++count);
			EngineHost.platform = RuntimePlatform.LinuxPlayer;
			EngineHost.mouseButton = false;
			EngineHost.touches.Clear();
			UICamera.hoveredObject = null;
			EngineHost.Frame();
		}

		// Runs frames until the time has passed.
		protected static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 1f / 60f)
				EngineHost.Frame();
		}

		protected static string Logged(Action action)
		{
			var log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return log.ToString();
		}
	}
}
