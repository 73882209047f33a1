/*
 * Orbits the main camera around a pivot on the car, in response to pointer drags from GameInput,
 * scroll or pinch zoom, timed group zooms, spline travel and idle auto-rotation. Drag handling and
 * auto-rotation turn the camera transform directly and then record the result as cameraTargetPos.
 * UpdateCamera, run from LateUpdate, eases the camera and pivot toward their targets, pushes the
 * camera out to currentZoom along the pivot-to-camera ray and limits its pitch and height.
 * isClampMove selects body mode, where the pivot slides between pivotBack and pivotFront by view
 * angle, or free mode, where the pivot eases toward pivotTargetPos. A second camera can also
 * render a PNG into persistent storage.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class CameraLogic: MonoBehaviourSingleton<CameraLogic>
{
	public Texture2D shot;
	public RenderTexture rtexture;
	public Camera renderTextCamera;// render to texture camera
	/// <summary>
	/// Pixel width and height of the render texture and PNG that RenderToTexture produces.
	/// </summary>
	public Vector2 renderSide = new Vector2(1024,768);

	public List<BezierSpline> splines 		= new List<BezierSpline>();
	private float splineTimer				= 0f;
	/// <summary>
	/// Negative, so the spline timer runs backward and Mathf.Repeat wraps it: 0 − 0.25 × 0.1 =
	/// −0.025 becomes 0.975.
	/// </summary>
	public float splineSpeed				= -0.25f;
	public BezierSpline currentSpline;

	/// <summary>
	/// Seconds left before auto-rotation starts. It counts down only while auto-rotation is
	/// allowed, and any other frame outside spline mode refills it to 5.
	/// </summary>
	private float idleTimer					= 0f;
	/// <summary>
	/// Grows by 1 degree per second each second until it reaches maxAutoRotationSpeed, and drops
	/// back to 0 when auto-rotation stops.
	/// </summary>
	private float autoRotationSpeed			= 0f;
	private float maxAutoRotationSpeed		= 5f;
	public bool forceAutoRotate				= false;
	private bool isClampMove				= true;
	/// <summary>
	/// Holds the clamp mode requested during a zoom animation. Update copies it into isClampMove
	/// once the zoom settles.
	/// </summary>
	private bool lateClampMove				= true;
	/// <summary>
	/// Lowest world Y the camera may reach in clamp mode.
	/// </summary>
	private float minClampMove				= 1f;
	private float maxRotationAmount			= 10f;
	/// <summary>
	/// Degrees turned for a drag across the whole screen: a drag of 0.1 screen widths yaws 18
	/// degrees before the elevation factor.
	/// </summary>
	private float rotationSpeed				= 180f;
	/// <summary>
	/// Free-mode pitch limits as Euler X values: up to 80 degrees looking down from above, and down
	/// to 290 (70 degrees looking up) from below.
	/// </summary>
	private float maxAngleEngine			= 80f;
	private float minAngleEngine			= 290f;
	/// <summary>
	/// Body-mode pitch range in degrees, enforced in the drag handler and in UpdateCamera.
	/// </summary>
	private float maxAngleBody				= 70f;
	private float minAngleBody				= 4f;
	/// <summary>
	/// Multiplies the clamped frame time, so at 60 fps each frame covers 0.016 × 8 ≈ 13% of the
	/// remaining distance.
	/// </summary>
	private float pivotLerpSpeed			= 8.0f;

	public Vector3 bodyPivotPos				= new Vector3(0,1,0);

	public Transform carPivot;
	public Transform pivotBack;
	public Transform pivotFront;
	public Transform cameraPivot;

	public Camera mainCamera;

	/// <summary>
	/// The camera's distance from the pivot along the pivot-to-camera ray. maxZoom is the lower
	/// bound of the clamp and minZoom the upper, so the defaults allow 4 to 5.
	/// </summary>
	private float currentZoom				= 4f;	// текущее расстояние до машины
	private float maxZoom					= 4f;
	private float minZoom					= 5f;
	private float targetZoom				= 4f;
	private float zoomSpeed					= 110f;
	/// <summary>
	/// While set, drags are ignored, scroll and pinch are skipped and auto-rotation is off.
	/// </summary>
	private bool isZoomingToGroup			= false;
	private float rotationAmount			= 0.0f;

	/// <summary>
	/// Always carPivot. The pivot and camera are re-aimed at each other every frame.
	/// </summary>
	private Transform pivot;
	private Transform mainCamTransf;

	/// <summary>
	/// Snapshot taken by SaveTargetCamera and restored by ResetTargetCamera. Zoom is not part of
	/// it.
	/// </summary>
	private Vector3 savedPivotTargetPos;
	private Vector3 savedCamerTargetPos;
	private Vector3 pivotTargetPos;
	private Vector3 cameraTargetPos;

	private GameLogic gamelogic;

	private string fileName;

	/// <summary>
	/// Needs carPivot and mainCamera assigned. Taking the snapshot here makes the scene's initial
	/// framing the default for ResetTargetCamera.
	/// </summary>
	void Awake()
	{
		gamelogic = MonoBehaviourSingleton<GameLogic>.Instance;
		pivot = carPivot;
		pivotTargetPos = pivot.transform.position;
		mainCamTransf = mainCamera.transform;
		cameraTargetPos = mainCamTransf.position;

		GameInput.PointerDrag += OnPointerDrag;

		SaveTargetCamera();
	}

	// При трении по экрану
	private void OnPointerDrag(Vector2 previousPosition, Vector2 currentPosition, int pointerID)
	{
		if (isZoomingToGroup)
			return;

		// Rotates only when there is no carEcc, or when carEcc has no selectedDirt and isTouch is
		// set. Auto-rotation in Update requires the opposite isTouch.
		if (gamelogic.carEcc == null || (gamelogic.carEcc != null && gamelogic.carEcc.selectedDirt == null && gamelogic.carEcc.isTouch))
		{
			// Adds the sum of the absolute pixel moves: a move of (10, −4) adds 14.
			rotationAmount += Mathf.Abs(currentPosition.x - previousPosition.x) +
							  Mathf.Abs(currentPosition.y - previousPosition.y);

			// Сдвиги пальца по X и Y в относительных единицах
			float dX = (currentPosition.x - previousPosition.x) / Screen.width;
			float dY = (currentPosition.y - previousPosition.y) / Screen.height;

			// Quaternion.Angle returns 0..180, so cAngle runs 0..1 and slides the pivot from
			// pivotBack (0) to pivotFront (1).
			float cAngle = Quaternion.Angle(mainCamera.transform.rotation, cameraPivot.rotation) / 180.0f;
			
			if (isClampMove)
			{
				// Keeps the target equal to the actual pivot, so switching to free mode does not
				// ease the pivot back to an old target.
				pivotTargetPos =
				pivot.position = Vector3.Lerp(pivotBack.position, pivotFront.position, cAngle);
			}

			// Вращение камеры + замедление (чтобы кузов не вылезал за пределы при увеличении)
			var xPoint = new Vector3(pivot.position.x, mainCamTransf.position.y, pivot.position.z);
			float dist1 = Vector3.Distance(pivot.position, mainCamTransf.position);
			float dist2 = Vector3.Distance(xPoint, mainCamTransf.position);

			// The horizontal distance over the full distance, i.e. the cosine of the camera's
			// elevation. A camera 3 up and 4 across gives 4/5 = 0.8, so yaw slows as the view
			// steepens.
			float coef = dist2 / dist1;
			mainCamTransf.RotateAround(pivot.position, pivot.up, dX * rotationSpeed * coef);
			// The requested pitch, read before the LookAt calls below. Dragging upward (positive
			// dY) lowers the Euler X value.
			float x2 = mainCamTransf.localEulerAngles.x - dY * rotationSpeed;

			// Aiming the pivot and camera at each other makes pivot.right perpendicular to the
			// view for the pitch turns that follow.
			pivot.LookAt(mainCamTransf);
			mainCamTransf.LookAt(pivot);

			// Проверка границ, чтобы камера по Y не уходила ниже пола
			if (isClampMove)
			{
				// The turn is the clamped current pitch minus the clamped requested pitch, so
				// requests beyond 4..70 stop at the limit: a current 30 and requested 75 give 30 −
				// 70 = −40.
				float angle = Mathf.Clamp(mainCamTransf.localEulerAngles.x, minAngleBody, maxAngleBody) -
								Mathf.Clamp(x2, minAngleBody, maxAngleBody);
				mainCamTransf.RotateAround(pivot.position, pivot.right, angle);

				if (mainCamTransf.position.y < minClampMove)
				{
					mainCamTransf.position = new Vector3(mainCamTransf.position.x, Mathf.Max(mainCamTransf.position.y, minClampMove), mainCamTransf.position.z);
				}					
			}
			else
			{
				// Euler X below 180 means the camera is above the pivot and may pitch while the
				// request stays under 80. Above 180 means it is below the pivot and may pitch
				// while the request stays over 290.
				if(mainCamTransf.eulerAngles.x < 180.0f && x2 < maxAngleEngine)
				{
					mainCamTransf.RotateAround(pivot.position, pivot.right, dY * rotationSpeed);
				}
				else if ( mainCamTransf.eulerAngles.x > 180 && x2 > minAngleEngine )
				{
					mainCamTransf.RotateAround(pivot.position, pivot.right, dY * rotationSpeed);
				}
			}

			// Recording the dragged position as the target stops UpdateCamera from easing it back.
			cameraTargetPos = mainCamTransf.position;
		}
	}

	/// <summary>
	/// Runs after every Update, so the easing and clamping see the targets set this frame.
	/// </summary>
	void LateUpdate()
	{
		UpdateCamera();
	}

	void Update()
	{
		// Проигрывание анимации зума
		if (isZoomingToGroup)
		{
			// Exponential approach at about 8% of the gap per frame at 60 fps. Within 0.01 it
			// snaps, ends the animation and applies the deferred clamp mode.
			currentZoom = Mathf.Lerp(currentZoom, targetZoom, Time.deltaTime * 5f);
			
			if (Mathf.Abs(currentZoom - targetZoom) < 0.01f)
			{
				isZoomingToGroup = false;
				currentZoom = targetZoom;

				isClampMove = lateClampMove;
			}
		}
		else
		{
			if (Application.isEditor || !Application.isMobilePlatform)
			{
				// Scrolling up (positive delta) shortens the distance, bounded by the current
				// maxZoom..minZoom pair.
				currentZoom -= Input.mouseScrollDelta.y * Time.deltaTime * 5f;
				currentZoom = Mathf.Clamp(currentZoom, maxZoom, minZoom);
			}

			if (Application.isMobilePlatform && Input.touchCount == 2)
			{
				var touchZero = Input.GetTouch(0);
				var touchOne = Input.GetTouch(1);

				// The previous finger positions are rebuilt from GameInput.FixedTouchDelta to
				// measure how the pinch changed.
				Vector2 touchZeroPrevPos = touchZero.position - GameInput.FixedTouchDelta(touchZero);
				Vector2 touchOnePrevPos = touchOne.position - GameInput.FixedTouchDelta(touchOne);

				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

				// Positive when the fingers close, which increases the distance. Fingers going
				// from 600 to 500 px apart on a 1000 px-high screen give 0.1, and at dt 0.016 that
				// adds 0.1 × 0.016 × 110 ≈ 0.18.
				float d = (prevTouchDeltaMag - touchDeltaMag) / Screen.height;

				currentZoom += d * Time.deltaTime * zoomSpeed;

				if (!isZoomingToGroup)
				{
					currentZoom = Mathf.Clamp(currentZoom, maxZoom, minZoom);
				}

				rotationAmount = maxRotationAmount;
			}
		}

		// По сплайну пошел
		if (currentSpline)
		{
			// Уменьшаем таймер движения по сплайну
			splineTimer += splineSpeed * Time.deltaTime;
			splineTimer = Mathf.Repeat(splineTimer, 1.0f); // зацикливаем значение [0;1)
			// In spline mode the target comes from the spline, and UpdateCamera skips the zoom
			// projection.
			cameraTargetPos = currentSpline.GetPoint(splineTimer);
		}
		else
		{
			// Auto-rotation needs the saved CameraRotate and tutorial-complete flags and no zoom
			// animation.
			if (MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.CameraRotate && MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.isTutorialCompleted && isZoomingToGroup == false)
			{
				if (gamelogic.carEcc == null || (gamelogic.carEcc != null && gamelogic.carEcc.selectedDirt == null && !gamelogic.carEcc.isTouch))
				{
					// Автовращение камеры
					if (idleTimer <= 0.0f || forceAutoRotate)
					{
						if (autoRotationSpeed < maxAutoRotationSpeed)
							autoRotationSpeed += Time.deltaTime * 1.0f;

						float cAngle = Quaternion.Angle(mainCamera.transform.rotation, cameraPivot.rotation) / 180.0f;

						if (isClampMove)
						{
							pivotTargetPos =
							pivot.position = Vector3.Lerp(pivotBack.position, pivotFront.position, cAngle);
						}

						// Turns about the world down axis through the pivot at autoRotationSpeed
						// degrees per second.
						mainCamTransf.transform.RotateAround(pivot.transform.position, Vector3.down, Time.deltaTime * autoRotationSpeed);
						cameraTargetPos = mainCamTransf.position;
					}
					else
					{
						idleTimer -= Time.deltaTime;
					}

					// Returning here skips the reset below, so the countdown and speed persist
					// across frames.
					return;
				}
			}

			// Сбрасываем автовращение
			if (idleTimer < 5.0f && !forceAutoRotate)
			{
				// forceAutoRotate blocks both resets, so a forced rotation keeps its speed.
				idleTimer = 5.0f;
			}

			if (autoRotationSpeed > 0.0f && !forceAutoRotate)
			{
				autoRotationSpeed = 0.0f;
			}
		}
	}

	public void UpdateCamera()
	{
		var lerp = Time.deltaTime;
		// Clamping the frame time keeps the blend between 0.016 × 8 = 0.128 and 0.04 × 8 = 0.32
		// per frame, so it neither crawls on fast frames nor jumps after a hitch.
		lerp = Mathf.Clamp(lerp, 0.016f, 0.04f);
		// In clamp mode the pivot is set directly by drags and auto-rotation, so it is not eased
		// here.
		if (!isClampMove)
		{
			pivot.position = Vector3.Lerp(pivot.position, pivotTargetPos, lerp * pivotLerpSpeed);
		}
		mainCamTransf.position = Vector3.Lerp(mainCamTransf.position, cameraTargetPos, lerp * pivotLerpSpeed);

		// приклеевание
		if (currentSpline == null)
		{
			var ray = new Ray(pivot.position, (mainCamTransf.position - pivot.position));
			// Keeps the direction the camera eased into but resets its distance to currentZoom.
			// This is how zoom changes reach the camera.
			mainCamTransf.position = ray.GetPoint(currentZoom);
		}

		// от кузова камера при больших "ущербах" улетала к чертовой матери
		mainCamTransf.LookAt(pivot);
		pivot.LookAt(mainCamTransf);

		if (isClampMove)
		{
			// Pitch corrections here move at most 0.5 degrees per frame, so a pitch of 73 turns by
			// min(3, 0.5) = 0.5, and a pitch of −2 by max(−6, −0.5) = −0.5.
			float ang = mainCamTransf.localEulerAngles.x;
			// Just below the pivot the angle reads near 360, so it is taken as negative.
			if (ang > 180f) ang -= 360f;

			if (ang > maxAngleBody)
			{
				float angle = Mathf.Min(ang - maxAngleBody, 0.5f);
				mainCamTransf.RotateAround(pivot.position, pivot.right, angle);
				// The target is updated so the next frame's easing does not undo the correction.
				cameraTargetPos = mainCamTransf.position;
			}

			if (ang < minAngleBody)
			{
				float angle = Mathf.Max(ang - minAngleBody, -0.5f);
				mainCamTransf.RotateAround(pivot.position, pivot.right, angle);
				cameraTargetPos = mainCamTransf.position;
			}

			if (mainCamTransf.position.y < minClampMove)
			{
				mainCamTransf.position = new Vector3(mainCamTransf.position.x, Mathf.Max(mainCamTransf.position.y, minClampMove), mainCamTransf.position.z);
				cameraTargetPos = mainCamTransf.position;
			}
		}
	}

	public void ResetTargetCamera()
	{
		// The camera and pivot ease back over following frames. currentZoom stays as it is.
		cameraTargetPos = savedCamerTargetPos;
		pivotTargetPos = savedPivotTargetPos;
	}

	public void SaveTargetCamera()
	{
		savedCamerTargetPos = cameraTargetPos;
		savedPivotTargetPos = pivotTargetPos;
	}

	public void SetPivotPos(Vector3 selection, bool hard, bool offset = false)
	{
		// The camera target moves by the same offset as the pivot, keeping the view: a pivot
		// moving from the origin to (2,0,0) shifts the camera target +2 in X. The bodyPivotPos
		// offset lifts only the pivot target.
		cameraTargetPos = mainCamTransf.position + (selection - pivot.position); // первая точка - откуда вычитаем
		pivotTargetPos = selection + ((offset)? bodyPivotPos : Vector3.zero);

		// Without hard, the pivot eases over only in free mode. In clamp mode it moves on the next
		// drag or auto-rotation.
		if (hard)
			pivot.position = pivotTargetPos;
	}

	// Установка целевого зума
	public void SetGroupCameraZoom(string groupName)
	{
		// Engine and body groups keep the current distance clamped into their new range (a
		// distance of 4 entering the engine group becomes 3). A name containing DecalDirt targets
		// 1, and any other name restores 3..5 with a target of 4.
		if (groupName.Equals("EngineContainer"))
		{
			targetZoom = currentZoom;
			maxZoom = 0.5f;
			minZoom = 3f;
			Debug.Log(targetZoom);
			targetZoom = Mathf.Clamp(targetZoom, maxZoom, minZoom);
		}
		else if (groupName.Equals("BodyContainer"))
		{
			maxZoom = 3f;
			minZoom = 5.5f;
			targetZoom = currentZoom;
			targetZoom = Mathf.Clamp(targetZoom, maxZoom, minZoom);
		}
		else if (groupName.Contains("DecalDirt"))
		{
			targetZoom = 1;
			maxZoom = 0.8f;
			minZoom = 1.5f;
			targetZoom = Mathf.Clamp(targetZoom, maxZoom, minZoom);
		}
		else
		{
			maxZoom = 3;
			minZoom = 5;
			targetZoom = 4;
		}

		isZoomingToGroup = true;

		Debug.Log("SetGroupCameraZoom " + groupName);
	}

	public void SetEngineElementCameraZoom()
	{
		// Zooms in to at most 1 unit and never moves farther out.
		targetZoom = Mathf.Min(currentZoom, 1f);
		isZoomingToGroup = true;
	}

	public void SetTargetCameraPos(Vector3 pos)
	{
		cameraTargetPos = pos;
	}

	public void SetTargetCameraZoom(float InTargetZoom)
	{
		// The bounds widen to min(value, 0.3) and max(value, 5), so the clamp never alters the
		// request: 7 gives a range of 0.3 to 7.
		maxZoom = InTargetZoom < 0.3f ? InTargetZoom : 0.3f;
		minZoom = InTargetZoom > 5 ? InTargetZoom : 5;
		targetZoom = Mathf.Clamp(InTargetZoom, maxZoom, minZoom);
		isZoomingToGroup = true;
	}

	// Установка сплайна
	public void SetSpline(BezierSpline newSpline)
	{
		if (newSpline)
		{
			splineTimer = 0f;
			currentSpline = newSpline;
		}
		else
		{
			splineTimer = 0f;
			currentSpline = null;
			// Leaving spline mode adopts the camera's actual distance as the zoom, so the ray
			// projection in UpdateCamera does not jump.
			currentZoom = (mainCamTransf.position - pivot.position).magnitude;
			targetZoom = currentZoom;
		}
	}

	public void SetRenderSettings(bool isEngine)
	{
		// отключение тонирования детали и установка маленького реплективити при рассмотрении детали
		TonemappingColorGrading tr = Camera.main.GetComponent<TonemappingColorGrading>();
		// Camera.main must carry a TonemappingColorGrading component. Reflection intensity
		// switches between 0.75 for the engine and 1 otherwise.
		tr.enabled = !isEngine;
		if (isEngine)
			RenderSettings.reflectionIntensity = 0.75f;
		else
			RenderSettings.reflectionIntensity = 1f;
	}

	public void SetClampMove(bool val)
	{
		// Если анимация зума закончилась
		if (!isZoomingToGroup)
		{
			lateClampMove = val;
			isClampMove = val;
		}
		else
		{
			// During a zoom, switching clamp mode off takes effect at once, while switching it on
			// waits until Update sees the zoom settle.
			if (!val)
				isClampMove = false;
			// Если зум активен, то сохраняем желаемый флаг для дальнейшего выполнения
			lateClampMove = val;
		}
	}

	public void ScreenCarToFile(string fName)
	{
		fileName = fName;
		// The coroutine is started by its name string, so renaming RenderToTexture breaks this
		// call.
		StartCoroutine("RenderToTexture");
	}

	public IEnumerator RenderToTexture()
	{
		renderTextCamera.gameObject.SetActive(true);
		yield return new WaitForEndOfFrame();

		Vector2 size = renderSide;
        
		rtexture = new RenderTexture((int)size.x, (int)size.y, 32, RenderTextureFormat.ARGB32);
		rtexture.useMipMap = false;
		rtexture.antiAliasing = 1;
		// ReadPixels copies from RenderTexture.active, so the texture is made active before
		// rendering.
		RenderTexture.active = rtexture;
		renderTextCamera.targetTexture = rtexture;
		shot = new Texture2D((int)size.x, (int)size.y, TextureFormat.ARGB32, false);

		renderTextCamera.Render();
		shot.ReadPixels(new Rect(0, 0, size.x, size.y), 0, 0, false);
		shot.Apply();
		RenderTexture.active = null;
		shot.Apply();

		byte[] bin = shot.EncodeToPNG();
		// Writes to persistentDataPath under the given name, replacing any file already there.
		File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bin);
		renderTextCamera.targetTexture = null;
		Destroy(rtexture);
		Destroy(shot);
        
		renderTextCamera.gameObject.SetActive(false);
        Debug.Log("CarSPRITE CREATED");
		yield return null;
	}
}
