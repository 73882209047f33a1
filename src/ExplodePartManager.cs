using UnityEngine;

/// <summary>
/// Moves the engine's parts (its direct children) outward from their centre, and back.
/// </summary>
public class ExplodePartManager : MonoBehaviour
{
	// Each part ends as far again from the centre as it started.
	private const float explodeFactor = 1f;
	private const float animDuration = 0.5f;

	private Vector3[] startPositions;
	private Vector3 center;
	// Below zero while no animation plays.
	private float animTime = -1f;

	public void PlayExplodeAnim()
	{
		// The assembled positions are taken on the first play, before anything has moved.
		if (startPositions == null)
		{
			startPositions = new Vector3[transform.childCount];

			for (int i = 0; i < startPositions.Length; i++)
			{
				startPositions[i] = transform.GetChild(i).localPosition;
			}

			center = Helper.GetCenter(gameObject);
		}

		animTime = 0f;
	}

	public void ResetAnim()
	{
		animTime = -1f;

		if (startPositions == null)
			return;

		for (int i = 0; i < startPositions.Length; i++)
		{
			transform.GetChild(i).localPosition = startPositions[i];
		}
	}

	void Update()
	{
		if (animTime < 0f)
			return;

		animTime += Time.deltaTime;
		float k = Mathf.Clamp(animTime / animDuration, 0f, 1f);

		for (int i = 0; i < startPositions.Length; i++)
		{
			Vector3 start = startPositions[i];
			transform.GetChild(i).localPosition = Vector3.Lerp(start, start + (start - center) * explodeFactor, k);
		}

		if (k >= 1f)
		{
			animTime = -1f;
		}
	}
}
