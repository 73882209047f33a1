/*
 * Orbits the main camera around a root scene object named CarPivot and toggles a car body and an
 * exploded-parts animation. OnEnable places the pivot at a fixed height, takes the camera's
 * current distance as the zoom and subscribes to GameInput drags; OnDisable removes that handler.
 * A one-pointer drag rotates the camera around the pivot with a pitch limit, while a two-finger
 * pinch on mobile or the mouse wheel on desktop changes mZoom within 0.5..5. UpdateCamera runs in
 * both Update and LateUpdate: it keeps the camera mZoom away from the pivot and, while a touch is
 * held, eases both toward target positions.
 */
using UnityEngine;

public class CarTest : MonoBehaviour
{
	public GameObject body;
	public GameObject engine;
	Transform mPivot;
	Transform mCamera;
	public int lodLevel;

	/// <summary>
	/// Degrees per full screen of drag, because drag deltas are divided by screen width or height:
	/// a drag across half the width turns 0.5 * 180 = 90 degrees, before angleScalar.
	/// </summary>
	float mRotationSpeed = 180f;
	/// <summary>
	/// Pitch limits in degrees, compared against the predicted camera euler x in OnPointerDrag.
	/// </summary>
	float mMaxAngleVert = 85f;
	float mMinAngleVert = -80f;

	private Vector3 mPivotTargetPos;

	/// <summary>
	/// Pivot start point and the pivot lerp target, so the pivot settles here.
	/// </summary>
	private Vector3 mBodyPivotPos = new Vector3(0f, 0.8f, 0f);
	private Vector3 mCameraTargetPos;
	private float mPivotLerpSpeed = 8;
	Vector3 mCameraPosition;
	Quaternion mCameraRotation;
	private float mCameraZoom = 1f;

	private float mZoom = 10f;
	/// <summary>
	/// Clamp bounds used as Clamp(mZoom, mMaxZoom, mMinZoom), so mZoom stays within 0.5..5.
	/// </summary>
	private float mMaxZoom = 0.5f;
	private float mMinZoom = 5f;
	private float mTargetZoom = 10f;
	private float mZoomSpeed = 110f;

	private bool mZoomingToGroup = false;
	private bool mTouch = false;
	public bool mInputEnabled = true;
	private Vector3 mPosition = Vector3.zero;
	/// <summary>
	/// Pixels dragged since the last touch down; a pinch sets it to mRotatingSelect.
	/// </summary>
	private float mRotating = 0f;
	private float mRotatingSelect = 10f;

	void Start()
	{
		// Applies the LOD level last chosen in InterfaceTest, so a newly spawned car matches it.
		SetLodLevel(InterfaceTest.carLODLevel);
	}

	public void SetLodLevel(int lodLvl)
	{
		LODGroup lodGroup = GetComponentInChildren<LODGroup>(true);

		if (lodGroup != null)
			lodGroup.ForceLOD(lodLvl);
	}

	public void ToggleEngineBody()
	{
		if (body)
		{
			// When the body turns back on, the first active ExplodePartManager below is told to
			// ResetAnim.
			body.SetActive(!body.activeSelf);
		}

		if (body && body.activeSelf)
		{
			ExplodePartManager emp = GetComponentInChildren<ExplodePartManager>();

			if (emp)
			{
				emp.ResetAnim();
			}
		}
	}

	public void PlayeExplodeEngine()
	{
		ExplodePartManager emp = GetComponentInChildren<ExplodePartManager>();

		if (emp)
		{
			emp.PlayExplodeAnim();
		}
	}

	void OnEnable()
	{
		SetupInput();
	}

	void SetupInput()
	{
		// The leading slash restricts the search to root objects; if none exists, .transform
		// throws.
		mPivot = GameObject.Find("/CarPivot").transform;
		mPivot.position = mBodyPivotPos;
		mPivotTargetPos = mBodyPivotPos;

		mCamera = Camera.main.transform;
		mCameraTargetPos = mCamera.position;

		// Zoom begins at the current camera distance; on desktop the next Update clamps it to
		// 0.5..5.
		float distToIdealPivot = (mCamera.position - mPivot.position).magnitude;

		mZoom = distToIdealPivot;
		mTargetZoom = mZoom;

		GameInput.PointerDrag += OnPointerDrag;
	}

	void OnDisable()
	{
		GameInput.PointerDrag -= OnPointerDrag;
	}

	void Update()
	{
		UpdateCamera();
		if (mZoomingToGroup)
		{
			if (mTouch)
				mZoomingToGroup = false;

			mZoom = Mathf.Lerp(mZoom, mTargetZoom, Time.deltaTime * 5f);
		}

		// Input being disabled counts as over UI, which blocks new touches, but a release is still
		// handled, so a held touch can end.
		bool overUI = GameInput.GetOverUI() || !mInputEnabled;
		if (!mTouch && GameInput.GetDown() && !overUI)
		{
			OnTouchDown();
		}
		else if (mTouch && GameInput.GetUp())
		{
			OnTouchUp();
		}

		if (mTouch)
		{
			UpdateTouching();
		}

		if (Application.isEditor || !Application.isMobilePlatform)
		{
			if (Input.mouseScrollDelta.y != 0)
				mZoomingToGroup = false;

			// Wheel step of 1 at 0.016 s gives a zoom change of 1 * 0.016 * 5 = 0.08.
			mZoom -= Input.mouseScrollDelta.y * Time.deltaTime * 5f;

			mZoom = Mathf.Clamp(mZoom, mMaxZoom, mMinZoom);
		}

		if (Input.GetKeyDown(KeyCode.F8))
		{
			// F8 returns the main camera to its default projection matrix.
			Camera.main.ResetProjectionMatrix();
		}
	}

	void LateUpdate()
	{
		UpdateCamera();
	}

	void OnTouchDown()
	{
		mTouch = true;
		mRotating = 0f;
		mPosition = GameInput.GetPosition();
	}

	void OnTouchUp()
	{
		mTouch = false;
	}

	void UpdateTouching()
	{
		Vector3 currentPos = GameInput.GetPosition();
		if (Application.isMobilePlatform && Input.touchCount == 2)
		{
			// Pinch
			Touch t0 = Input.GetTouch(0);
			Touch t1 = Input.GetTouch(1);

			Vector2 t0Prev = t0.position - GameInput.FixedTouchDelta(t0);
			Vector2 t1Prev = t1.position - GameInput.FixedTouchDelta(t1);

			float prevMag = (t0Prev - t1Prev).magnitude;
			float currMag = (t0.position - t1.position).magnitude;

			// A positive diff means the fingers moved closer, which raises mZoom and moves the
			// camera out: 400 to 300 px on a 1000 px screen gives 0.1, times 0.016 * 110 adds
			// about 0.18.
			float diff = (prevMag - currMag) / UnityEngine.Screen.height;

			mZoom += diff * Time.deltaTime * mZoomSpeed;
			mZoom = Mathf.Clamp(mZoom, mMaxZoom, mMinZoom);

			mRotating = mRotatingSelect;
		}

		mPosition = currentPos;

		// The target follows the camera, so the lerp in UpdateCamera pulls nothing back after a
		// drag.
		mCameraTargetPos = mCamera.position;
	}

	void OnPointerDrag(Vector2 previousPosition, Vector2 currentPosition, int pointerID)
	{
		// On mobile only one-finger drags rotate; two fingers are the pinch in UpdateTouching.
		if (Application.isMobilePlatform && Input.touchCount != 1)
		{
			return;
		}

		if (!mInputEnabled)
			return;

		mRotating += Mathf.Abs((currentPosition.x - previousPosition.x)) + Mathf.Abs((currentPosition.y - previousPosition.y));

		float deltaX = (currentPosition.x - previousPosition.x) / Screen.width;
		float deltaY = (currentPosition.y - previousPosition.y) / Screen.height;

		Vector3 pCam = mCamera.position;
		Vector3 flatCam = new Vector3(mPivot.position.x, pCam.y, mPivot.position.z);

		float dFlatPivot = Vector3.Distance(mPivot.position, mCamera.position);
		float dFlatCam = Vector3.Distance(flatCam, mCamera.position);

		// Horizontal distance over full distance: a camera 3 out and 4 up gives 3/5 = 0.6, so yaw
		// slows as the view nears top-down.
		float angleScalar = dFlatCam / dFlatPivot;

		mCamera.RotateAround(mPivot.position, mPivot.up, deltaX * mRotationSpeed * angleScalar);

		// The pitch is predicted before the LookAt calls below change the angles.
		float nextAngle = mCamera.localEulerAngles.x - deltaY * mRotationSpeed;

		// Facing the pivot toward the camera makes mPivot.right the horizontal axis used for the
		// pitch step.
		mPivot.LookAt(mCamera);
		mCamera.LookAt(mPivot);

		// eulerAngles.x below 180 means looking down; the pitch step is allowed only while the
		// predicted angle stays inside mMinAngleVert..mMaxAngleVert. Looking up, it reads past 180,
		// so it is taken less a turn against the negative lower limit.
		if (mCamera.eulerAngles.x < 180f && nextAngle < mMaxAngleVert)
		{
			mCamera.RotateAround(mPivot.position, mPivot.right, deltaY * mRotationSpeed);
		}
		else if (mCamera.eulerAngles.x > 180f && nextAngle - 360f > mMinAngleVert)
		{
			mCamera.RotateAround(mPivot.position, mPivot.right, deltaY * mRotationSpeed);
		}
	}

	public void UpdateCamera()
	{
		Ray r = new Ray(mPivot.position, mCamera.position - mPivot.position);
		// Keeps the camera direction from the pivot and sets its distance to exactly mZoom.
		mCamera.position = r.GetPoint(mZoom);

		if (!mTouch)
			return;

		float deltaTime = Time.deltaTime;
		// Clamping gives a lerp factor of 8 * 0.016 = 0.128 up to 8 * 0.04 = 0.32 per frame.
		deltaTime = Mathf.Clamp(deltaTime, 0.016f, 0.04f);

		mPivot.position = Vector3.Lerp(mPivot.position, mPivotTargetPos, deltaTime * mPivotLerpSpeed);
		mCamera.position = Vector3.Lerp(mCamera.position, mCameraTargetPos, deltaTime * mPivotLerpSpeed);

		mCamera.LookAt(mPivot);
		mPivot.LookAt(mCamera);
	}

	private float ClampAngle(float angle, float min, float max)
	{
		// Only one 360 turn is removed: 400 becomes 40 before clamping, and 800 becomes 440.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;

		return Mathf.Clamp(angle, min, max);
	}

	private float WrapAngle(float angle)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;

		return angle;
	}
}
