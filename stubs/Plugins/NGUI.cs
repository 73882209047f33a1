// Stand-in for NGUI's widgets, button, tweens, tools, localization and camera: only the members
// the game calls. Nothing is drawn; the values are kept for the scripts and tests to read.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
	public float alpha = 1f;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	State mState = State.Normal;

	public State state
	{
		get { return mState; }
	}

	// immediate picks between snapping and fading the colour; no colour is drawn here.
	public void SetState(State state, bool immediate)
	{
		mState = state;
	}
}

public class UIButton : UIButtonColor
{
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp(value, 0f, 1f); }
	}

	public void PlayForward()
	{
		enabled = true;
		OnUpdate(mFactor);
	}

	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(mFactor);
	}

	// Protected rather than private so the engine finds it on the derived tweens.
	protected void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp(mFactor + Time.deltaTime / duration, 0f, 1f) : 1f;
		OnUpdate(mFactor);

		if (mFactor >= 1f)
		{
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UI2DSprite sprite = GetComponent<UI2DSprite>();

		if (sprite != null)
		{
			sprite.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

public static class NGUITools
{
	public static int RandomRange(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}

public static class Localization
{
	static Dictionary<string, string> mDictionary;

	public static string Get(string key)
	{
		if (mDictionary == null)
		{
			mDictionary = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Localization");

			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					int comma = line.IndexOf(',');

					if (comma > 0)
					{
						mDictionary[line.Substring(0, comma)] = line.Substring(comma + 1).TrimEnd('\r');
					}
				}
			}
		}

		string text;
		return mDictionary.TryGetValue(key, out text) ? text : key;
	}
}

public class UICamera : MonoBehaviour
{
	// The widget under the pointer, set by the host (no input is ray-cast here).
	public static GameObject hoveredObject;
}
