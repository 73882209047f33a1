/*
 * Builds barns, map buttons and buy popups by hand from components and checks how they show a
 * barn. The button shows a sprite name and a countdown label refreshed once a second. The popup
 * shows one card per car with name, chance and price, and shows the bid and glow state after a
 * bid. Barn gives each barn two cars with win chances 30+i and bid prices 900+i, so card 1 must
 * show "31%" and "901". Popup builds three cards, one more than the cars, so the spare card can be
 * checked as hidden.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MainScene;

namespace Tests
{
	public class BarnTests : SceneTest
	{
		static MapBarnLogic Barn(TimeSpan left)
		{
			var barn = Add<MapBarnLogic>("Barn");
			barn.barnSpriteId = 1;
			// EndTime is set from DateTime.Now, so what the label shows depends on the real clock
			// when the first frame runs.
			barn.EndTime = DateTime.Now + left;
			for (int i = 0; i < 2; i++)
			{
				var car = ScriptableObject.CreateInstance<CarDataPresetEcc>();
				car.name = "Car" + i;
				car.carSprite = Sprite.Create(null, default, default);
				barn.cars.Add(car);
				barn.winChances.Add(30 + i);
				barn.bidPrices.Add(900 + i);
			}
			return barn;
		}

		static T Child<T>(Component parent) where T : Component { return Add<T>("W", parent.transform); }

		static MapButtonElementUI Button(MapBarnLogic barn)
		{
			// Added inactive so barnSprite, timeLabel and the barn are all set before activation.
			var b = Add<MapButtonElementUI>("Button", null, false);
			b.barnSprite = Child<UI2DSprite>(b);
			b.timeLabel = Child<UILabel>(b);
			b.SetUIElement(barn);
			b.gameObject.SetActive(true);
			return b;
		}

		// Three cards as the scene wires them, in a shut popup.
		static UIMapBuyPopup Popup()
		{
			var p = Add<UIMapBuyPopup>("Popup", null, false);
			p.cars = new MapBuyPopupCarUI[3];
			for (int i = 0; i < 3; i++)
			{
				var c = p.cars[i] = Add<MapBuyPopupCarUI>("Card", p.transform, false);
				c.gameObject.AddComponent<TweenScale>().from = Vector3.zero;
				c.CarSprite = Child<UI2DSprite>(c);
				c.carNameLabel = Child<UILabel>(c);
				c.winChanceLabel = Child<UILabel>(c);
				c.bidPriceLabel = Child<UILabel>(c);
				c.bidButton = Child<BoxCollider2D>(c).gameObject.AddComponent<UIButton>();
				c.tweenerAlpha = c.CarSprite.gameObject.AddComponent<TweenAlpha>();
				c.winningGlow = Child<TweenAlpha>(c).gameObject.AddComponent<UI2DSprite>();
				c.gameObject.SetActive(true);
			}
			return p;
		}

		static void AssertBid(MapBuyPopupCarUI c, bool on)
		{
			var b = c.bidButton;
			// On expects (true, Normal, true, true) and off expects (false, Disabled, false,
			// true), so the button's object stays active either way.
			Assert.Equal((on, on ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, on, true), (b.enabled, b.state, b.GetComponent<BoxCollider2D>().enabled, b.gameObject.activeSelf));
		}

		[Fact]
		public void ButtonShowsSpriteAndTimeLeftOnceASecond()
		{
			// 1 h 2 min 5.5 s left: the half second keeps the label at "01:02:05" despite the time
			// spent before the first frame.
			var barn = Barn(new TimeSpan(0, 1, 2, 5, 500));
			var b = Button(barn);
			Assert.Equal("barn_1", b.barnSprite.sprite2D.name);
			EngineHost.Frame();
			// EndTime moves to now after the first frame. At 0.9 s the label still shows the old
			// time, and only after the one-second refresh does it read "Last chance!".
			barn.EndTime = DateTime.Now;
			Run(0.9f);
			Assert.Equal("01:02:05", b.timeLabel.text);
			Run(0.2f);
			Assert.Equal("Last chance!", b.timeLabel.text);
		}

		[Fact]
		public void ElementClickOpensPopupWithACardPerCar()
		{
			var p = Popup();
			Add<UIManager>("UIManager").MapBuyPopupUI = p.gameObject;
			var barn = Barn(TimeSpan.FromHours(1));
			Button(barn).OnElementClick();

			var c = p.cars[1];
			Assert.Equal(("Car1", "31%", "901"), (c.carNameLabel.text, c.winChanceLabel.text, c.bidPriceLabel.text));
			Assert.Same(barn.cars[1].carSprite, c.CarSprite.sprite2D);
			AssertBid(c, true);
			// Two cars fill the first two cards; the third is left inactive.
			Assert.Equal(new[] { true, true, false }, p.cars.Select(x => x.gameObject.activeInHierarchy));
		}

		[Fact]
		public void BidClickEndsBiddingAndGlowsTheCard()
		{
			var p = Popup();
			p.SetMapBarnLogic(Barn(TimeSpan.FromHours(1)));
			p.cars[1].OnBidClick();

			foreach (MapBuyPopupCarUI c in p.cars)
				AssertBid(c, false);
			// After card 1's bid, all three bid buttons are off and only card 1 glows.
			Assert.Equal(new[] { false, true, false }, p.cars.Select(x => x.winningGlow.gameObject.activeSelf));
		}

		[Fact]
		public void CardSetsChanceAndDrivesTweens()
		{
			var p = Popup();
			var c = p.cars[0];
			c.StopScale(); // before Awake
			p.gameObject.SetActive(true);

			c.SetWinChance(55, 1200);
			Assert.Equal(("55%", "1200"), (c.winChanceLabel.text, c.bidPriceLabel.text));
			c.StartScale();
			// StartScale puts the tween at its halfway point; with TweenScale starting from zero,
			// the scale is 0.5.
			Assert.Equal((0.5f, 0.5f), (c.GetTweenFactor(), c.transform.localScale.x));
			c.PlayScale(2);
			Run(1);
			Assert.Equal(0.5f, c.GetTweenFactor(), 1);
			c.StopScale();
			Run(1);
			Assert.Equal((1f, 0f, false), (c.transform.localScale.x, c.CarSprite.alpha, c.tweenerAlpha.enabled));
		}

		[Fact]
		public void LabelWrapsDaysAndRefreshesOnReenable()
		{
			// 1 day 2 h 3 min 4.5 s: the day is dropped, so the label shows "02:03:04".
			var barn = Barn(new TimeSpan(1, 2, 3, 4, 500));
			var b = Button(barn);
			EngineHost.Frame();
			Assert.Equal("02:03:04", b.timeLabel.text);
			// EndTime is moved while the button is inactive; one frame after reactivation the
			// label already reads "Last chance!", without waiting a full second.
			b.gameObject.SetActive(false);
			barn.EndTime = DateTime.Now;
			b.gameObject.SetActive(true);
			EngineHost.Frame();
			Assert.Equal("Last chance!", b.timeLabel.text);
		}

		[Fact]
		public void EnableBidTurnsBidBackOn()
		{
			var c = Popup().cars[0];
			c.EnableBid(false);
			c.EnableBid(true);
			AssertBid(c, true);
		}
	}
}
