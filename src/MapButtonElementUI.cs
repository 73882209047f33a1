/*
 * Shows a barn's countdown on a map button, refreshing once per second as HH:MM:SS until EndTime,
 * then the localized "last_chance" text; a click hands the barn to the buy popup. Hours exclude
 * whole days.
 */
using UnityEngine;

public class MapButtonElementUI : MonoBehaviour
{
	private MapBarnLogic mapBarnLogic;

	private void Awake()
	{
	}

	public UI2DSprite barnSprite;

	public UILabel timeLabel;

	float dtTime = 0f;

	private void Update()
	{
		dtTime += Time.deltaTime;

		if (dtTime >= 1)
		{
			dtTime = 0;

			System.TimeSpan timeLeft = mapBarnLogic.EndTime - System.DateTime.Now;

			if (timeLeft.TotalSeconds > 0)
			{
				timeLabel.text = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
			}
			else
			{
				timeLabel.text = Localization.Get("last_chance");
			}
		}
	}

	void OnEnable()
	{
		// Starting above 1 makes the first Update after enabling refresh the label immediately.
		dtTime = 2;
	}

	public void SetUIElement(MapBarnLogic element)
	{
		mapBarnLogic = element;
		barnSprite.sprite2D = GameLogic.SpriteManager.GetSprite("barn_" + mapBarnLogic.barnSpriteId);
	}

	public void OnElementClick()
	{
		MonoBehaviourSingleton<UIManager>.Instance.MapBuyPopupUI.GetComponent<UIMapBuyPopup>().SetMapBarnLogic(mapBarnLogic);
	}
}
