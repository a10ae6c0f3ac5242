/*
 * Start-up tests on a fresh phone cover the six tabs, refused and paid purchases with the
 * resulting ad count, and the Apps list.
 */
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Myapp.Tests
{
	public class StartTests
	{
		[Fact]
		public void The_app_starts_on_the_Level_tab_with_the_six_tabs()
		{
			var screen = Phone.Start();

			Assert.StartsWith("tabs: *1 Level  2 Book  3 Challenge  4 Favorites  5 About  6 Apps", screen);
			Assert.Equal("Level", Screen.Current.Title);
			Assert.Contains("Button8 []", screen);
		}

		[Fact]
		public void Remove_Ads_is_refused_unpaid_and_ads_still_come_every_8th_page()
		{
			Phone.Start();
			var screen = Phone.Do("tab About", "tap Button2");
			Assert.Contains("[alert] Choose Transaction?  [Cancel] [Remove Ads] [Restore Purchases]", screen);

			Phone.Do("answer Remove Ads");
			// Unpaid, billing refuses, and BuyApp keeps the empty value Phone.Start gave it.
			Assert.Equal(1, Phone.Logged("billing: purchase refused, unpaid"));
			Assert.Equal("", Helpers.Settings.BuyApp);

			// six tab pages made at the start, then 11 more: ads at the 1st, 9th and 17th page
			for (var page = 0; page < 11; page++)
				Phone.Do("open Myother", "back");
			Assert.Equal(3, Phone.Logged("ad: interstitial shown"));
		}

		[Fact]
		public void A_paid_purchase_stops_the_ads()
		{
			Phone.Start();
			// Set after Phone.Start, which resets it to unpaid.
			Services.Myinapp_Stub.SetPaid(true);
			Phone.Do("tab About", "tap Button2", "answer Restore Purchases");
			Assert.Equal("Buy", Helpers.Settings.BuyApp);

			for (var page = 0; page < 11; page++)
				Phone.Do("open Myother", "back");
			// Only the ad shown before the purchase is counted; the 11 later pages add none.
			Assert.Equal(1, Phone.Logged("ad: interstitial shown"));
		}

		[Fact]
		public void Apps_lists_the_other_apps()
		{
			Phone.Start();
			var screen = Phone.Do("tab Apps");

			// Every array_other entry must appear with its image and its name.
			foreach (var other in Myconstants.array_other)
				Assert.Contains(": image " + other.image + " | " + other.gadget, screen);
		}
	}
}
