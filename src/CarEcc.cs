/*
 * Switches one car between showing its body and showing its engine, and drives the engine's
 * explode animation. It tells the CameraLogic singleton which group to frame, whether to clamp
 * movement and which render settings to use. A press that starts off any UI widget sets isTouch
 * until the release. ExplodeEngineCameraLogic reads the flag that ToggleExplodeEngine flips, so it
 * must be called after the toggle. SetBaseValues shows the body again and puts the parts back
 * together without touching the camera.
 */
using UnityEngine;

public class CarEcc : MonoBehaviour
{
	public GameObject bodyContainer;
	public GameObject engineContainer;

	public bool isTouch;
	public GameObject selectedDirt;

	public bool isAssemblyMode;

	/// <summary>
	/// True after a toggle that exploded the engine; SetBaseValues or a second toggle clears it.
	/// </summary>
	private bool isEngineExploded;

	// Far enough to take in the whole exploded engine; the engine group's far limit is 3.
	private const float explodedEngineZoom = 4f;

	void Update()
	{
		// A press over UI leaves isTouch as it was.
		if (GameInput.GetDown() && !GameInput.GetOverUI())
		{
			isTouch = true;
		}
		else if (GameInput.GetUp())
		{
			isTouch = false;
		}
	}

	public void SetBaseValues()
	{
		bodyContainer.SetActive(true);
		engineContainer.SetActive(false);

		ExplodePartManager explodePartManager = GetExplodePartManager();

		if (explodePartManager != null)
		{
			explodePartManager.ResetAnim();
		}

		isEngineExploded = false;
	}

	public void StartOrder()
	{
		MonoBehaviourSingleton<GameLogic>.Instance.carEcc = this;
	}

	public void ShowEngine()
	{
		bodyContainer.SetActive(false);
		engineContainer.SetActive(true);

		// Null once a CameraLogic has been destroyed.
		CameraLogic cameraLogic = MonoBehaviourSingleton<CameraLogic>.Instance;

		if (cameraLogic != null)
		{
			// The camera looks up its zoom group by the container's name.
			cameraLogic.SetGroupCameraZoom(engineContainer.name);
			cameraLogic.SetClampMove(false);
			cameraLogic.SetRenderSettings(true);
		}
	}

	public void ShowBody()
	{
		engineContainer.SetActive(false);
		bodyContainer.SetActive(true);

		CameraLogic cameraLogic = MonoBehaviourSingleton<CameraLogic>.Instance;

		if (cameraLogic != null)
		{
			cameraLogic.SetGroupCameraZoom(bodyContainer.name);
			cameraLogic.SetClampMove(true);
			cameraLogic.SetRenderSettings(false);
		}
	}

	public void ToggleExplodeEngine()
	{
		ExplodePartManager explodePartManager = GetExplodePartManager();

		if (explodePartManager == null)
			return;

		isEngineExploded = !isEngineExploded;

		if (isEngineExploded)
		{
			explodePartManager.PlayExplodeAnim();
		}
		else
		{
			explodePartManager.ResetAnim();
		}
	}

	public void ExplodeEngineCameraLogic()
	{
		CameraLogic cameraLogic = MonoBehaviourSingleton<CameraLogic>.Instance;

		if (cameraLogic == null)
			return;

		// When exploded, the zoom is fixed at 4; when assembled, it returns to the engine group's
		// own zoom.
		if (isEngineExploded)
		{
			cameraLogic.SetTargetCameraZoom(explodedEngineZoom);
		}
		else
		{
			cameraLogic.SetGroupCameraZoom(engineContainer.name);
		}
	}

	public void SetAssemblyMode()
	{
		isAssemblyMode = true;
		Debug.Log("CarEcc: assembly mode");
	}

	public void SetDissemblyMode()
	{
		isAssemblyMode = false;
		Debug.Log("CarEcc: disassembly mode");
	}

	private ExplodePartManager GetExplodePartManager()
	{
		// The engine may be hidden, so inactive objects are searched too.
		return engineContainer.GetComponentInChildren<ExplodePartManager>(true);
	}
}
