/*
 * Tests the inspection HUD and its car models: model info texts, assembly modes, the engine view
 * and explode, LOD choice, orbit input, spawning and settings toggles. Car builds a CarTest by
 * hand, inactive until its two-part engine and three LOD renderers are set. Info joins a
 * ModelInfo's three texts. View packs what the engine view changes: body visibility, a part's
 * height, the workshop name and the background colour. Drag holds the button over frames+1 frames,
 * moving the mouse after each, then releases with one more frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MainScene;

namespace Tests
{
	public class InspectionTests : SceneTest
	{
		/// <summary>
		/// The background colour expected while the engine view is open.
		/// </summary>
		static readonly Color Blue = new Color32(166, 196, 238, 255);

		// Body, a two-part engine, LOD levels body, Low, Min.
		static CarTest Car(Transform parent)
		{
			var c = Add<CarTest>("Car", parent, false);
			var t = c.transform;
			var e = Add<ExplodePartManager>("Engine", t).transform;
			c.engine = e.gameObject;
			Part("A", e, Vector3.up, 30);
			Part("B", e, default, 30);
			var lods = new[] { Part("Body", t, default, 90), Part("Low", t, default, 15), Part("Min", t, default, 6) };
			c.body = lods[0].gameObject;
			// Each LOD holds one renderer, in the order body, Low, Min, each with a screen-height
			// threshold of 0.
			c.gameObject.AddComponent<LODGroup>().SetLODs(lods.Select(m => new LOD(0, new[] { m.GetComponent<Renderer>() })).ToArray());
			c.gameObject.SetActive(true);
			return c;
		}

		static string Info(InterfaceTest.ModelInfo m) { return m.textName.text + " " + m.textVertices.text + " " + m.textTriangles.text; }

		static object View(InterfaceTest h, GameObject body, Transform part) { return (body.activeSelf, part.localPosition.y, h.curWorkshopModelInfo.textName.text, Camera.main.backgroundColor); }

		static void Drag(float dx, float dy, int frames)
		{
			EngineHost.mouseButton = true;
			// Frames see the positions from start to start + frames × step, so the held drag
			// covers frames steps; the last move lands only on the release frame.
			for (int i = 0; i <= frames; i++, EngineHost.mousePosition += new Vector3(dx, dy, 0))
				EngineHost.Frame();
			EngineHost.mouseButton = false;
			EngineHost.Frame();
		}

		[Fact]
		public void CarEccStartModesEngine()
		{
			var s = Build();
			EngineHost.Frame();
			var h = s.hud;
			var head = s.engine.transform.GetChild(1);
			Assert.Equal(("Car_1 vertices 510 triangles 170", "Studio_1 vertices 24 triangles 8", "Quality: 5", s.car, true, false, false), (Info(h.curCarModelInfo), Info(h.curWorkshopModelInfo), h.textQuality.text, GameLogic.Instance.carEcc, s.car.bodyContainer.activeSelf, s.car.engineContainer.activeSelf, h.fakeHud.activeSelf));
			bool Mode(Action m, bool g)
			{
				GameLogic.isAtachingDetaching = g;
				m();
				return s.car.isAssemblyMode;
			}
			// While isAtachingDetaching is set, neither call changes isAssemblyMode: false stays
			// false and true stays true.
			Assert.Equal(new[] { false, true, true, false }, new[] { Mode(h.SetAssemblyMode, true), Mode(h.SetAssemblyMode, false), Mode(h.SetDissemblyMode, true), Mode(h.SetDissemblyMode, false) });
			h.OnClickEngine();
			// The engine view hides the body, leaves the head at 0.9, clears the workshop and
			// turns the background blue.
			Assert.Equal((false, 0.9f, "workshop_none", Blue), View(h, s.car.bodyContainer, head));
			h.OnClickEngineExplode();
			Run(1);
			// After one second of explode the head sits at 1.3.
			Assert.Equal(1.3f, head.localPosition.y, 4);
			h.OnClickEngineExplode();
			h.OnClickEngine();
			// Closing the engine view after the explode is undone brings the body and workshop
			// back, with the head at 0.9 and a black background.
			Assert.Equal((true, 0.9f, "Studio_1(Clone)", Color.black), View(h, s.car.bodyContainer, head));
		}

		// LOD figures leave out the next level: Min for 1, the body for 2.
		[Fact]
		public void CarTestLodEngine()
		{
			var s = Build();
			var h = s.hud;
			// The built car is removed at once so the hand-made car is the only one under
			// carContainer.
			UnityEngine.Object.DestroyImmediate(s.car.gameObject);
			var c = Car(h.carContainer);
			EngineHost.Frame();
			h.SetCarLod(1);
			Assert.Equal("Car vertices 165 triangles 55", Info(h.curCarModelInfo));
			h.SetCarLod(2);
			Assert.Equal("Car vertices 81 triangles 27", Info(h.curCarModelInfo));
			var n = Car(null);
			EngineHost.Frame();
			// Both cars, the one under carContainer and the one with no parent, end with only the
			// last LOD's renderer on.
			Assert.All(new[] { c, n }, x => Assert.Equal(new[] { false, false, true }, x.GetComponent<LODGroup>().GetLODs().Select(l => l.renderers[0].enabled)));
			var a = c.engine.transform.GetChild(0);
			h.OnClickEngineExplode();
			Run(1);
			h.OnClickEngine();
			Assert.Equal((false, 1.5f, "workshop_none", Blue), View(h, c.body, a));
			h.OnClickEngine(); // the body back resets the engine
			Assert.Equal((true, 1f, "Studio_1(Clone)", Color.black), View(h, c.body, a));
		}

		[Fact]
		public void Orbit()
		{
			var t = Add<Camera>("Cam").transform;
			t.tag = "MainCamera";
			t.position = new Vector3(0, 0.8f, -3);
			var p = new GameObject("CarPivot").transform;
			Add<GameInput>("GameInput");
			var c = Car(null);
			Assert.DoesNotContain("Exception", Logged(() =>
			{
				// No touch over the UI, so no easing: 18 degrees in all.
				UICamera.hoveredObject = c.gameObject;
				Drag(128, 0, 1);
				UICamera.hoveredObject = null;
				c.mInputEnabled = false;
				Drag(128, 0, 1);
				c.mInputEnabled = true;
				Drag(0, 100, 10);
				Assert.InRange(t.eulerAngles.x, 280, 300);
				Drag(0, -100, 20);
				Assert.InRange(t.eulerAngles.x, 60, 85);
				Assert.Equal(18, t.eulerAngles.y, 2);
				foreach (float z in new[] { 0.5f, 5f })
				{
					// Scrolling by (3 - z) × 100 with F8 down must put the camera exactly z from
					// the pivot: 250 for 0.5 and -200 for 5.
					EngineHost.mouseScrollDelta = new Vector2(0, 3 - z) * 100;
					EngineHost.keysDown.Add(KeyCode.F8);
					EngineHost.Frame();
					Assert.Equal(z, Vector3.Distance(t.position, p.position), 3);
				}
			}));
		}

		[Fact]
		public void SpawnAndSettings()
		{
			var h = Build().hud;
			EngineHost.Frame();
			Assert.Contains("Memory Finish", Logged(() =>
			{
				h.SpawnCar("Car_1");
				h.SpawnWorkshop("Nope");
				Run(0.1f);
			}));
			// An unknown workshop name leaves "workshop_none", and carContainer holds a single
			// spawned clone.
			Assert.Equal(("Car_1(Clone) vertices 0 triangles 0", "workshop_none", 1), (Info(h.curCarModelInfo), h.curWorkshopModelInfo.textName.text, h.carContainer.childCount));
			// An empty workshop name must not reach "Do_Clean".
			Assert.DoesNotContain("Do_Clean", Logged(() =>
			{
				h.SpawnWorkshop("");
				Run(0.1f);
			}));
			h.SpawnCar("");
			h.ToggleHUDSettings();
			h.SetQualityLevel(2);
			h.ToggleEffectBloom();
			h.ToggleEffectTone();
			h.ToggleEffectChromaticAberration();
			h.ToggleEffectVignette();
			h.ToggleEffectProjectors();
			h.ToggleEffectReflectionProbe();
			h.ToggleGameObject(h.hudSettings); // not the fake HUD
			h.LoadScene(SceneManager.GetActiveScene().name);
			var p = h.postProcessingProfile;
			// Unity's bool conversion checks that h is still alive; chromatic aberration and
			// vignette end on, while the projector and reflection probe end off.
			Assert.Equal(new[] { true, true, true, true, true, false, false }, new[] { h, h.hudSettings.activeSelf, h.fakeHud.activeSelf, p.chromaticAberration.enabled, p.vignette.enabled, h.projectors[0].activeSelf, h.reflectionProbe.activeSelf });
			// After the effect toggles, every MonoBehaviour on the main camera is disabled.
			Assert.All(Camera.main.gameObject.GetComponents<MonoBehaviour>(), b => Assert.False(b.enabled));
			Assert.Equal(("car_none", "Quality: 2"), (h.curCarModelInfo.textName.text, h.textQuality.text));
			h.LoadScene("Garage");
			// Loading "Garage" destroys the HUD, so the Unity object tests false.
			Assert.False(h);
		}
	}
}
