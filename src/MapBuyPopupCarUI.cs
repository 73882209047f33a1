/*
 * Shows one car card in the purchase popup. SetCarValue fills sprite, name, win chance as a
 * percent and bid price, and remembers the popup that OnBidClick reports back to; SetWinChance
 * later updates only the two numbers. A scale tween and an alpha tween run as a pair: StartScale
 * resumes both from halfway, PlayScale restarts both with a given duration, and StopScale halts
 * them, resets scale to one and alpha to zero. The winning glow is hidden on Awake and on each
 * enable.
 */
using UnityEngine;

/// <summary>
/// Car card inside of the purchase pop up
/// </summary>
public class MapBuyPopupCarUI : MonoBehaviour
{
	public UI2DSprite CarSprite;
	public UILabel carNameLabel;
	public UILabel winChanceLabel;
	public UILabel bidPriceLabel;

	public UIButton bidButton;
	private UIMapBuyPopup parrentPopup;

	private TweenScale tweenerScale;
	public TweenAlpha tweenerAlpha;
	[System.NonSerialized]
	public CarDataPresetEcc carDataPreset;
	public Color carColor;

	public UI2DSprite winningGlow;

	private void Awake()
	{
		SetWinningGlow(false);
		// Scale tween from this object, used by the tween methods; StopScale looks it up again if
		// it is missing.
		tweenerScale = GetComponent<TweenScale>();
	}

	private void OnEnable()
	{
		SetWinningGlow(false);
	}

	public void SetCarValue(CarDataPresetEcc car, int winChance, int bidPrice, UIMapBuyPopup mapBuiPopup)
	{
		carDataPreset = car;
		parrentPopup = mapBuiPopup;

		CarSprite.sprite2D = car.carSprite;
		carNameLabel.text = car.name;

		winChanceLabel.text = winChance.ToString() + "%";
		bidPriceLabel.text = bidPrice.ToString();
	}

	public void SetWinChance(int winChance, int bidPrice)
	{
		winChanceLabel.text = winChance.ToString() + "%";
		bidPriceLabel.text = bidPrice.ToString();
	}

	public void OnBidClick()
	{
		parrentPopup.OnCarBid(this);
	}

	public void SetWinningGlow(bool isEnabled)
	{
		if (isEnabled)
		{
			winningGlow.GetComponent<TweenAlpha>().enabled = true;
			winningGlow.gameObject.SetActive(true);
			// Alpha starts at zero and the glow's own TweenAlpha animates it in.
			winningGlow.alpha = 0;
		}
		else
		{
			winningGlow.GetComponent<TweenAlpha>().enabled = false;
			winningGlow.gameObject.SetActive(false);
			winningGlow.alpha = 0;
		}
	}

	public void StartScale()
	{
		tweenerAlpha.enabled = true;
		tweenerAlpha.tweenFactor = .5f;
		tweenerAlpha.PlayForward();

		tweenerScale.enabled = true;
		tweenerScale.tweenFactor = .5f;
		tweenerScale.PlayForward();
	}

	public void PlayScale(float time = .5f)
	{
		tweenerAlpha.duration = time;
		tweenerAlpha.enabled = true;
		tweenerAlpha.ResetToBeginning();
		tweenerAlpha.PlayForward();

		tweenerScale.duration = time;
		tweenerScale.enabled = true;
		tweenerScale.ResetToBeginning();
		tweenerScale.PlayForward();
	}

	public float GetTweenFactor()
	{
		return tweenerScale.tweenFactor;
	}

	/// <summary>
	/// Both branches deactivate the button, switch its state, collider and enabled flag, then
	/// reactivate it; when disabled, its collider is off.
	/// </summary>
	public void EnableBid(bool enable = true)
	{
		if (enable)
		{
			bidButton.gameObject.SetActive(false);
			bidButton.enabled = true;
			bidButton.SetState(UIButtonColor.State.Normal, false);
			bidButton.GetComponent<BoxCollider2D>().enabled = true;
			bidButton.gameObject.SetActive(true);
		}
		else
		{
			bidButton.gameObject.SetActive(false);
			bidButton.SetState(UIButtonColor.State.Disabled, false);
			bidButton.GetComponent<BoxCollider2D>().enabled = false;
			bidButton.enabled = false;
			bidButton.gameObject.SetActive(true);
		}
	}

	public void StopScale()
	{
		if (!tweenerScale)
		{
			tweenerScale = GetComponent<TweenScale>();
		}

		tweenerScale.enabled = false;

		if (!tweenerAlpha)
		{
			tweenerAlpha = GetComponent<TweenAlpha>();
		}

		tweenerAlpha.enabled = false;

		gameObject.transform.localScale = Vector3.one;
		// Alpha is cleared on the sprite next to tweenerAlpha, which may be on another object.
		tweenerAlpha.gameObject.GetComponent<UI2DSprite>().alpha = 0;
	}
}
