using UnityEngine;

public class GameInput : MonoBehaviour
{
	public delegate void PointerDragHandler(Vector2 previousPosition, Vector2 currentPosition, int pointerID);

	public static event PointerDragHandler PointerDrag;

	private bool isHeld;
	private Vector2 lastPosition;

	void Update()
	{
		if (Input.touchCount == 0 && !Input.GetMouseButton(0))
		{
			isHeld = false;
			return;
		}

		Vector2 position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;

		// The first held frame only records where the pointer is.
		if (isHeld && position != lastPosition && PointerDrag != null)
		{
			PointerDrag(lastPosition, position, 0);
		}

		isHeld = true;
		lastPosition = position;
	}

	public static bool GetDown()
	{
		return Input.GetMouseButtonDown(0);
	}

	public static bool GetUp()
	{
		return Input.GetMouseButtonUp(0);
	}

	public static Vector3 GetPosition()
	{
		return Input.mousePosition;
	}

	public static bool GetOverUI()
	{
		return UICamera.hoveredObject != null;
	}

	public static Vector2 FixedTouchDelta(Touch touch)
	{
		// Scales the touch's delta to this frame's length; unscaled when the ratio is not finite (touch.deltaTime 0).
		float factor = Time.deltaTime / touch.deltaTime;

		if (float.IsInfinity(factor) || float.IsNaN(factor))
		{
			factor = 1f;
		}

		return touch.deltaPosition * factor;
	}
}
