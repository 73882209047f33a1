/*
 * Drives RenridexAds against a local PromoServer that every HttpClient reaches through the default
 * proxy, so the component's own URLs are answered by the server in this class. Each test builds
 * the component inactive, wires its ad object and image, then activates it. PromoServer.ConfigText
 * sets the comma-separated config the component loads, whose four fields map to the ready flag,
 * AdOrder and the two private link fields. Until pumps frames with real sleeps so that background
 * loads can finish.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// RenridexAds's URLs stay as written; the promo stand-in is reached as the HTTP proxy.
	public class AdsTests : SceneTest
	{
		static readonly PromoServer promo = PromoServer.Start();
		readonly RenridexAds ads;

		/// <summary>
		/// Set in the static constructor so it holds before any instance sends a request; promo is
		/// static, so one server answers every test in the class.
		/// </summary>
		static AdsTests() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + promo.Port); }

		public AdsTests()
		{
			promo.ConfigText = "1,CUE,ios,android";
			// Added inactive so that USE_BRINENEX, ObjAd and Image are set before the component's
			// startup code sees them on activation.
			ads = MainScene.Add<RenridexAds>("RenridexAds", null, false);
			ads.USE_BRINENEX = true;
			ads.ObjAd = new GameObject("Ad");
			ads.Image = ads.ObjAd.AddComponent<Image>();
			ads.gameObject.SetActive(true);
		}

		// Runs frames until done, up to about 5 s.
		static void Until(Func<bool> done, int frames = 250)
		{
			for (int i = 0; i < frames && !done(); i++)
			{
				Thread.Sleep(20);
				EngineHost.Frame();
			}
		}

		/// <summary>
		/// Reads a private instance field by name; a misspelt name makes GetField return null and
		/// this line throw.
		/// </summary>
		string Link(string name) { return (string)typeof(RenridexAds).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads); }

		[Fact]
		public void ShowCloseAndClick()
		{
			EngineHost.Frame();
			ads.ShowAd();
			Assert.True(ads.ObjAd.activeSelf);
			ads.CloseAd();
			Assert.False(ads.ObjAd.activeSelf);
			Assert.Contains("OpenURL https://promo.example/app", Logged(ads.Click));
		}

		[Fact]
		public void StartHidesTheAdAndLoadsPictureAndConfig()
		{
			EngineHost.Frame();
			Assert.False(ads.ObjAd.activeSelf);
			Until(() => ads.CanShow());
			Assert.Equal(new Rect(0, 0, 4, 2), ads.Image.sprite.rect);
			Assert.Equal("CUE", ads.AdOrder);
			Assert.Equal("ios", Link("linkIOS"));
			Assert.Equal("android", Link("linkANDROID"));
			ads.USE_BRINENEX = false;
			Assert.False(ads.CanShow());
		}

		[Fact]
		public void StartWithFlag0ClearsIsReadyAndAnotherFlagKeepsIt()
		{
			promo.ConfigText = "0,A,i,a";
			ads.IsReady = true;
			// The wait ends only once both the new order "A" and the picture have arrived, so the
			// flag is checked after the whole load.
			Until(() => ads.AdOrder == "A" && ads.Image.sprite != null);
			Assert.False(ads.IsReady);
			Assert.False(ads.CanShow());

			promo.ConfigText = "x,B,i,a";
			ads.IsReady = true;
			ads.LoadContent();
			Until(() => ads.AdOrder == "B");
			Assert.True(ads.IsReady);
		}

		// Sorts last: the stand-in stays down from here on.
		[Fact]
		public void WithTheServerDownTheDefaultsHold()
		{
			promo.Stop();
			// A condition that never holds runs all 50 frames, about 1 s, giving the failed loads
			// time to log.
			string log = Logged(() => Until(() => false, 50));
			Assert.DoesNotContain("Exception", log);
			Assert.False(ads.CanShow());
			Assert.Null(ads.Image.sprite);
			Assert.Equal("EUC", ads.AdOrder);
			Assert.Equal("", Link("linkIOS"));
		}
	}
}
