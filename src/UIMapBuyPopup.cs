/*
 * Shows a barn's cars on the popup's cards and hides the spare cards; a bid on one card turns off
 * every card's bidding and lights that card.
 */
using UnityEngine;

public class UIMapBuyPopup : MonoBehaviour
{
	public MapBuyPopupCarUI[] cars;

	public void SetMapBarnLogic(MapBarnLogic barn)
	{
		gameObject.SetActive(true);

		for (int i = 0; i < cars.Length; i++)
		{
			if (i < barn.cars.Count)
			{
				cars[i].gameObject.SetActive(true);
				// The barn's chance and price lists need at least as many entries as its cars.
				cars[i].SetCarValue(barn.cars[i], barn.winChances[i], barn.bidPrices[i], this);
				cars[i].EnableBid(true);
			}
			else
			{
				cars[i].gameObject.SetActive(false);
			}
		}
	}

	public void OnCarBid(MapBuyPopupCarUI card)
	{
		foreach (MapBuyPopupCarUI car in cars)
		{
			car.EnableBid(false);
		}

		card.SetWinningGlow(true);
	}
}
