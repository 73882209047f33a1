/*
 * Runs camera control in the full scene from MainScene.Build, with the mouse button held from the
 * constructor so auto-rotation stays off until a test releases it. Input goes through EngineHost
 * (mouse moves, presses, scroll and touches), each followed by frames. The properties read the
 * camera's distance to the car pivot and its pitch and yaw in degrees. Tests cover the HUD
 * presets, drag and pinch, idle auto-rotation, pivot and target moves, the spline path, the PNG
 * capture, and each group's clamps and zoom limits.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;
using Xunit;

namespace Tests
{
	// The main scene, the pointer held still on the car (no auto-rotation).
	public class CameraTests : SceneTest
	{
		MainScene scene;
		CameraLogic cam { get { return scene.cameraLogic; } }
		Transform Cam { get { return scene.mainCamera.transform; } }
		Vector3 Pivot { get { return cam.carPivot.position; } }
		float Dist { get { return Vector3.Distance(Cam.position, Pivot); } }
		float Pitch { get { return Cam.eulerAngles.x; } }
		float Yaw { get { return Cam.eulerAngles.y; } }

		public CameraTests()
		{
			scene = MainScene.Build();
			Press(true);
		}

		void Drag(float y, float x = 0)
		{
			EngineHost.mousePosition += new Vector3(x, y, 0);
			EngineHost.Frame();
		}

		void Press(bool down)
		{
			EngineHost.mouseButton = down;
			EngineHost.Frame();
		}

		/// <summary>
		/// Vectors count as equal when the distance between them rounds to 0 at two decimals.
		/// </summary>
		void Near(Vector3 e, Vector3 a) { Assert.Equal(0, Vector3.Distance(e, a), 2); }

		// The camera's turn about the vertical.
		float Turned(Action action)
		{
			float from = Yaw;
			action();
			// Gives the shortest turn whichever way yaw wrapped: from 350° to 10°, 10 - 350 + 180
			// = -160, Repeat gives 200, and minus 180 leaves 20.
			return Mathf.Abs(Mathf.Repeat(Yaw - from + 180, 360) - 180);
		}

		[Fact]
		public void CarCallsPresetsFromTheHud()
		{
			var tone = scene.mainCamera.GetComponent<TonemappingColorGrading>();
			scene.hud.OnClickEngine();
			Run(2);
			Assert.Equal((3, false, 0.75f), (Math.Round(Dist, 3), tone.enabled, RenderSettings.reflectionIntensity));
			Drag(-200); // clamp off: 26.3° + 50°
			// -200 px gives 50°, a quarter degree per pixel; the drags in
			// PitchClampAndEngineLimits follow the same rate.
			Assert.Equal(76.3, Pitch, 1);
			scene.hud.OnClickEngineExplode();
			Run(2);
			Assert.Equal(4, Dist, 3);
			scene.hud.OnClickEngineExplode();
			Run(2);
			Assert.Equal(3, Dist, 3);
			scene.hud.OnClickEngine();
			Run(1);
			// The second OnClickEngine leaves the engine preset: pitch back at 70, tone mapping
			// back on and reflections at full.
			Assert.Equal((70, true, 1f), (Math.Round(Pitch, 2), tone.enabled, RenderSettings.reflectionIntensity));
		}

		[Fact]
		public void DragTurnsOnlyForAPressOffTheUi()
		{
			Assert.InRange(Turned(() => Drag(0, 128)), 15, 18); // 18°, less by the pitch
			Press(false);
			UICamera.hoveredObject = scene.hud.gameObject;
			// A press that starts while the HUD is hovered must not turn the camera on the next
			// drag.
			Press(true);
			Assert.Equal(0, Turned(() => Drag(-100, 128)), 3);
		}

		[Fact]
		public void PinchSetsTheDistance()
		{
			Press(false);
			EngineHost.platform = RuntimePlatform.Android;
			// 100 px nearer over 1/30 s: 50 px this frame.
			foreach (int x in new[] { 400, 800 })
				EngineHost.touches.Add(new Touch { position = new Vector2(x, 0), deltaPosition = new Vector2(600 - x, 0) / 4, deltaTime = 1 / 30f });
			// The touches now at 400 and 800 moved by +50 and -50, so they started at 350 and 850,
			// 500 px apart: the pinch closed by 100 px.
			EngineHost.Frame();
			Assert.Equal(4 + 50 / 720f / 60 * 110, Dist, 4);
		}

		// A finger holds mouse button 0, as Unity simulates it: it drags and keeps auto-rotation off.
		[Fact]
		public void OneFingerTurnsOnMobile()
		{
			Press(false);
			EngineHost.platform = RuntimePlatform.Android;
			EngineHost.touches.Add(new Touch());
			EngineHost.Frame();
			EngineHost.touches[0] = new Touch { position = new Vector2(128, 0) };
			Assert.InRange(Turned(() => Run(8)), 15, 18);
		}

		[Fact]
		public void IdleOf5sStartsAutoRotation()
		{
			Press(false);
			// Under 5 s of idleness nothing turns; once 6 s more have run, one second turns about
			// 5°.
			Assert.Equal(0, Turned(() => Run(4.9f)), 3);
			Run(6);
			Assert.InRange(Turned(() => Run(1)), 4.9f, 5.2f); // 5°/s at most
			Press(true);
			Press(false);
			Assert.Equal(0, Turned(() => Run(4.9f)), 3);
			// A press and release restarts the 5 s wait, so only the last 0.1 s of this 0.6 s
			// rotates, and it starts from rest.
			Assert.InRange(Turned(() => Run(0.6f)), 0.01f, 0.5f); // again, from rest
		}

		[Fact]
		public void PresetsMovePivotAndCamera()
		{
			cam.SetClampMove(false);
			Vector3 c0 = Cam.position, p0 = Pivot, up = Vector3.up / 2, side = Vector3.right * 4;
			cam.SaveTargetCamera();
			cam.SetPivotPos(p0 + up, false);
			EngineHost.Frame();
			// One frame moves the pivot only part of the 0.5 rise, between 10% and 90%.
			Assert.InRange(Pivot.y - p0.y, 0.05f, 0.45f); // eased
			Run(1);
			Near(p0 + up, Pivot);
			Near(c0 + up, Cam.position);
			// With true the pivot jumps at once, before any frame runs.
			cam.SetPivotPos(p0 + up * 2, true);
			Near(p0 + up * 2, Pivot);
			cam.SetTargetCameraPos(Pivot + side);
			Run(1);
			Near(Pivot + side, Cam.position);
			// Reset returns both the pivot and the camera to where they were when SaveTargetCamera
			// ran.
			cam.ResetTargetCamera();
			Run(2);
			Near(p0, Pivot);
			Near(c0, Cam.position);
		}

		[Fact]
		public void SplineRunsBackAndWraps()
		{
			var spline = MainScene.Add<BezierSpline>("Spline");
			// Four control points at x = -3, -1, 1, 3, all at the same height and depth.
			spline.points = new[] { -3, -1, 1, 3 }.Select(x => new Vector3(x, 2, -4.5f)).ToArray();
			cam.SetSpline(spline);
			Run(0.5f);
			Assert.Equal(2.25f, Cam.position.x, 0.25f); // 0 wrapped to 1, then 0.875
			Run(1);
			Assert.Equal(0.75f, Cam.position.x, 0.25f); // 0.625
			cam.SetSpline(null);
			float d = Dist;
			Run(0.5f);
			// With the spline cleared, the camera keeps its distance from the pivot.
			Assert.Equal(d, Dist, 3);
		}

		[Fact]
		public void ScreenCarToFileWritesAPng()
		{
			string path = EngineHost.persistentDataPath + "/car.png";
			File.Delete(path);
			// The render side of 40 by 30 must come back as the PNG's width and height.
			cam.renderSide = new Vector2(40, 30);
			cam.ScreenCarToFile("car.png");
			EngineHost.Frame();
			// PNG signature, header chunk: 40 by 30.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 40, 0, 0, 0, 30 }, File.ReadAllBytes(path)[..24]);
			// After the capture the render camera is switched off again.
			Assert.False(cam.renderTextCamera.gameObject.activeSelf);
		}

		[Fact]
		public void PitchClampAndEngineLimits()
		{
			cam.SetGroupCameraZoom("BodyContainer"); // keeps the clamp on
			Run(1);
			Drag(-360);
			// Clamped: dragging 90° up stops at 70°, and dragging 180° down stops at 4°.
			Assert.Equal(70, Pitch, 2);
			Drag(720);
			Assert.Equal(4, Pitch, 2);
			cam.SetClampMove(false);
			Drag(-288); // 4° + 72°
			Drag(-72); // to 94°: dropped
			Assert.Equal(76, Pitch, 2);
			Drag(360);
			Drag(216); // -14°, -68°
			Drag(72); // to -86°: dropped
			// From 76°, -90° gives -14° and -54° more gives -68°, which eulerAngles reports as 360
			// - 68 = 292.
			Assert.Equal(292, Pitch, 2);
			cam.SetTargetCameraZoom(5);
			// Turning the clamp back on mid-zoom keeps the pitch at 292 for 0.3 s, then brings it
			// to the clamp's 4° once the zoom ends.
			cam.SetClampMove(true); // waits for the zoom
			Run(0.3f);
			Assert.Equal(292, Pitch, 1);
			Run(2);
			Assert.Equal(4, Pitch, 2);
		}

		// Each preset's distance, then its limits by scrolling.
		[Fact]
		public void ZoomLimitsOfEachGroup()
		{
			// Applies a preset, waits 2 s, checks the preset's distance, then scrolls hard in and
			// out and checks the near and far limits.
			void Zoom(Action preset, float target, float near, float far)
			{
				preset();
				Run(2);
				Assert.Equal(target, Dist, 3);
				foreach (var (y, limit) in new[] { (1000, near), (-1000, far) })
				{
					EngineHost.mouseScrollDelta = new Vector2(0, y);
					EngineHost.Frame();
					Assert.Equal(limit, Dist, 3);
				}
			}
			Zoom(() => cam.SetGroupCameraZoom("EngineContainer"), 3, 0.5f, 3);
			Zoom(cam.SetEngineElementCameraZoom, 1, 0.5f, 3);
			Zoom(() => cam.SetGroupCameraZoom("BodyContainer"), 3, 3, 5.5f);
			Zoom(() => cam.SetGroupCameraZoom("DecalDirt_1"), 1, 0.8f, 1.5f);
			Zoom(() => cam.SetGroupCameraZoom("Wheel"), 4, 3, 5);
			Zoom(() => cam.SetTargetCameraZoom(8), 8, 0.3f, 8);
		}
	}
}
