using UnityEngine;

/// <summary>
/// A chain of cubic Bézier curves: points (local space) are 3 * curves + 1, each curve sharing its
/// last point with the next one's first.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points;

	/// <summary>
	/// t from 0 to 1 runs along the whole chain; the point is in world space.
	/// </summary>
	public Vector3 GetPoint(float t)
	{
		int curveCount = (points.Length - 1) / 3;
		int i;

		if (t >= 1f)
		{
			t = 1f;
			i = points.Length - 4;
		}
		else
		{
			t *= curveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}

		float u = 1f - t;
		Vector3 point = points[i] * (u * u * u) +
						points[i + 1] * (3f * u * u * t) +
						points[i + 2] * (3f * u * t * t) +
						points[i + 3] * (t * t * t);

		return transform.TransformPoint(point);
	}
}
