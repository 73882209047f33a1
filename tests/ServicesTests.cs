/*
 * Covers the small services: FlurryLogic's event logging through Flurry.Instance, the autorotation
 * setter, the back-button listener stack, the FPS text and counter, and Helper's formatting and
 * platform rules. EngineHost sets the platform, orientation, keys and frame times; Frame(dt) and
 * Frames(n, dt) advance by a given step, so every rate and timing below follows from the steps
 * passed in. Singletons are reached through their static Instance, and adding a second component
 * of the same type is checked to leave the first in place.
 */
using System.Linq;
using Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainScene;
using static UnityEngine.RuntimePlatform;
using static Helper;
using static UnityEngine.Screen;

namespace Tests
{
	public class AnalyticsTests : SceneTest
	{
		// The registered FlurryLogic: made by Instance, DontDestroyOnLoad.
		[Fact]
		public void AnalyticsOneSessionEachEvent()
		{
			EngineHost.platform = Android;
			var l = MonoBehaviourSingleton<FlurryLogic>.Instance;
			Assert.Empty(Logged(l.Init));
			var f = Flurry.Instance;
			// The Android platform selects the Android session key.
			Assert.Equal("YOUR_ANDROID_FLURRY_API_KEY", f.SessionKey);

			// Earlier events are skipped by counting them first, since the logged list is read
			// from the shared Flurry.Instance.
			int n = f.Events.Count;
			l.LogTutorialStep("t", 3);
			l.LogCarBuy(1, 2, 3, 4, 5, 6, true);
			l.LogCarSell(1, SellCarType.Scrap, 2, 3, 4, 5, 6, false);
			l.LogBuyVip(1, 0, 2, 3, 4, 5);
			// The 0 passed here and as LogBuyVip's second argument shows up as the same product
			// name in both events.
			l.LogBuyInApp(0, 1, 2, 3, 4, 5, false);
			l.LogGoldSpend(GoldSpendPlaceType.Parking, 1, 2);
			l.LogGoldGet(GoldGetPlaceType.Ads, 1, 2);
			l.LogMoneySpend(MoneySpendPlaceType.Tools, 1, 2);
			// The LogGoldGet overload that takes a MoneyGetPlaceType logs a MONEY_GET event.
			l.LogGoldGet(MoneyGetPlaceType.CarSell, 1, 2);
			l.LogWatchAds(AdsManager.ADS_TYPE.REWARDED, "s", 1);
			l.LogInAppPurchase("i", "p", "1", "2");
			var e = f.Events.Skip(n).ToList();
			Assert.Equal("TUTORIAL:t,3 CAR_BUY:1,2,3,4,5,6,YES CAR_SELL:1,Scrap,2,3,4,5,6,NO BUY_VIP:1,IAP_VIPBUNDLE_PROMO_1,2,3,4,5 INAPP:IAP_VIPBUNDLE_PROMO_1,1,2,3,4,5,NO GOLD_SPEND:Parking,1,2 GOLD_GET:Ads,1,2 MONEY_SPEND:Tools,1,2 MONEY_GET:CarSell,1,2 WATCH_ADS:REWARDED,s,1 InApp_Purchase:i,p,1,2",
				string.Join(" ", e.Select(x => x.name + ":" + string.Join(",", x.parameters.Values))));
			// The first ten events prefix each key with the event name and an underscore; the
			// purchase event uses plain keys.
			Assert.All(e.Take(10), x => Assert.All(x.parameters.Keys, k => Assert.StartsWith(x.name + "_", k)));
			Assert.Equal("IAP_ID,Type,Count,Price", string.Join(",", e[10].parameters.Keys));
		}

		[Fact]
		public void DuplicateFlurryLogicStartsNothing()
		{
			var l = MonoBehaviourSingleton<FlurryLogic>.Instance;
			// Adding a second FlurryLogic logs no Init and leaves Instance pointing at the first.
			Assert.DoesNotContain("Init", Logged(() => l.gameObject.AddComponent<FlurryLogic>()));
			Assert.Same(l, MonoBehaviourSingleton<FlurryLogic>.Instance);
		}
	}

	public class ServicesTests : SceneTest
	{
		/// <summary>
		/// RemoveListener() runs once as soon as the service exists, before any test adds a
		/// listener.
		/// </summary>
		static HardwareButtonService Back() { var s = Add<HardwareButtonService>("Back"); HardwareButtonService.RemoveListener(); return s; }

		static void Escape() { EngineHost.keysDown.Add(KeyCode.Escape); EngineHost.Frame(); }

		static Text Fps(float interval, params float[] dts)
		{
			var t = Add<Text>("FPS");
			t.gameObject.AddComponent<FPS>().updateInterval = interval;
			foreach (float dt in dts)
				EngineHost.Frame(dt);
			return t;
		}

		[Fact]
		public void AutorotationLandscapeThenAuto()
		{
			foreach (var o in new[] { ScreenOrientation.Unknown, ScreenOrientation.Portrait })
			{
				EngineHost.orientation = o;
				autorotateToPortrait = autorotateToPortraitUpsideDown = true;
				autorotateToLandscapeLeft = autorotateToLandscapeRight = false;
				Add<RenridexAutorotation>("R");
				EngineHost.Frames(2, 0.06f);
				Assert.True(autorotateToPortrait);
				EngineHost.Frames(2, 0.06f);
				bool k = o != ScreenOrientation.Unknown;
				// After four frames of 0.06 s, an Unknown orientation keeps only portrait and any
				// other keeps only landscape, leaving the orientation as set.
				Assert.Equal((!k, !k, k, k, o), (autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight, orientation));
				EngineHost.Frame(0.06f);
				// One more frame, 0.3 s in all, switches to AutoRotation.
				Assert.Equal(ScreenOrientation.AutoRotation, orientation);
			}
			// Restores LandscapeLeft for the tests that follow.
			EngineHost.orientation = ScreenOrientation.LandscapeLeft;
		}

		[Fact]
		public void BackCallsLastListenerDuplicateGoes()
		{
			HardwareButtonService s = Back();
			string c = "";
			HardwareButtonService.AddListener(() => c += "a");
			HardwareButtonService.AddListener(() => c += "b");
			Escape();
			// Assert.False on a Unity object holds once it is destroyed: the second service
			// removes itself.
			Assert.False(Add<HardwareButtonService>("Second"));
			Assert.Same(s, HardwareButtonService.Instance);
			Escape();
			// Each Escape calls only the last listener, b, and leaves it registered.
			Assert.Equal("bb", c);
		}

		// Gate: the SaveData of no save file, then the loaded one back.
		[Fact]
		public void BackStackAndTutorialGate()
		{
			string c = "";
			System.Action a = () => c += "a", b = () => c += "b";
			Back().OnBackWhileEmptyListeners = () => c += "e";
			HardwareButtonService.AddListener(a);
			HardwareButtonService.AddListener(b);
			HardwareButtonService.AddListener(a);
			// Adding a again does not put it on top, so this Escape calls b. Removing b leaves a,
			// removing the last leaves none, and the empty-stack callback then adds e.
			Escape();
			HardwareButtonService.RemoveListener(b);
			Escape();
			HardwareButtonService.RemoveListener();
			Escape();

			var p = MonoBehaviourSingleton<PersistenceData>.Instance;
			var d = p.SaveData;
			p.SaveData = new SaveData();
			// A fresh SaveData blocks the back button: neither Escape adds to c, with or without a
			// listener.
			Escape();
			HardwareButtonService.AddListener(a);
			Escape();
			p.SaveData = d;
			Assert.Equal("bae", c);
		}

		[Fact]
		public void FpsColourBands()
		{
			// In each case the frame times add up to the update interval, and the mean per-frame
			// rates are 8, 10 and 30: (8 + 8)/2, (4 + 16)/2 and (64 + 32 + 16 + 8)/4.
			Assert.Equal(Color.red, Fps(0.25f, 0.125f, 0.125f).color);
			Assert.Equal(Color.yellow, Fps(0.3125f, 0.25f, 0.0625f).color);
			Assert.Equal(Color.green, Fps(0.234375f, 1 / 64f, 1 / 32f, 1 / 16f, 1 / 8f).color);
		}

		[Fact]
		public void FpsAndCounterShowRates()
		{
			var c = Add<FPSCounter>("C");
			c.Txt = Add<UILabel>("L");
			Text t = Fps(0.5f, 3 / 32f, 3 / 32f);
			Assert.Null(c.Txt.text);
			EngineHost.Frame(3 / 32f);
			// Three frames of 3/32 s, 9/32 s in all, make about 10.7 per second, shown as 10; the
			// 0.5 s text has not updated yet.
			Assert.Equal("10", c.Txt.text);
			Assert.Null(t.text);
			EngineHost.Frames(7, 1 / 32f);
			// 3 × 3/32 + 7 × 1/32 = 0.5 s; 25.60 is the mean per-frame rate, (3 × 32/3 + 7 ×
			// 32)/10.
			Assert.Matches(@"^25\.60 FPS\nTime: \d+:\d\d$", t.text);
		}

		[Fact]
		public void HelperCentresAndPlatforms()
		{
			var g = new GameObject("G");
			Part("A", g.transform, new Vector3(0, 1, 2), 1);
			var b = Part("B", g.transform, new Vector3(2, 3, 4), 1);
			// The centres are midpoints of the extremes: A and B give (1, 2, 3), and with C placed
			// (2, 1, 0) from B, x runs 0 to 4, y 1 to 4 and z 2 to 4.
			Assert.Equal(new Vector3(1, 2, 3), GetCenter(g));
			Part("C", b.transform, new Vector3(2, 1, 0), 1);
			Assert.Equal(new Vector3(2, 2.5f, 3), GetGlobalCenter(g));

			// Each platform adds its letters and a comma: E for the two editors, D for the desktop
			// players, W for the two Windows Phone platforms and nothing for Android.
			Assert.Equal("E,E,D,D,W,W,,", string.Concat(new[] { OSXEditor, WindowsEditor, OSXPlayer, WindowsPlayer, WP8Player, WSAPlayerARM, Android }.Select(p =>
			{
				EngineHost.platform = p;
				return (IsEditor() ? "E" : "") + (IsDesktop() ? "D" : "") + (IsWindowsPhone() ? "W" : "") + ",";
			})));
		}

		[Fact]
		public void HelperRulesAsCommented()
		{
			// 125.9 s shows 2:05, dropping the fraction; 7 of 5 caps at 100; 2 of 3 is 66 for ints
			// and 67 for floats; thousands are split by dots; 199 gives 1 coin and 101 rounds up
			// to 2; 27 rounds down to 25; and 3 and -7 both give 5 with NoZero.
			Assert.Equal("2:05 62:05 0:59 1:02:05 01:02:05 00:05:05 0 100 66 67 100 1.234.567 -1.234 $1.500 -$1.500 1 -1 2 25 5 5", string.Join(" ", new object[] {
					ToTime(125.9f), ToTime(3725), ToHoursTime(59), ToHoursTime(3725), ToHoursTimeIncludeZeros(3725), ToHoursTimeIncludeZeros(305), ToPercent(0, 0), ToPercent(7, 5), ToPercent(2, 3),
					ToPercent(2f, 3f), ToPercent(7f, 5f), ToNumber(1234567), ToNumber(-1234), ToCash(1500), ToCash(-1500), ToCoins(199), ToCoins(-199),
					ToCoinsValCeil(101), RoundMultipleInt(27, 5), RoundMultipleIntNoZero(3, 5), RoundMultipleIntNoZero(-7, 5) }));
		}
	}
}
