// Plain stand-ins for the services the Android head hands the app: AdMob interstitials, Google Play billing,
// Google Analytics and the alarm. Each reports what it was asked to do on the host's screen; nothing is sold.
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(Myapp.Services.Myadmobinter_Stub))]
[assembly: Dependency(typeof(Myapp.Services.Myinapp_Stub))]
[assembly: Dependency(typeof(Myapp.Services.GAService_Stub))]
[assembly: Dependency(typeof(Myapp.Services.Myalarm_Stub))]

namespace Myapp.Services
{
	public class Myadmobinter_Stub : IMyadmobinter
	{
		public void Show() { Screen.Report("ad: interstitial shown"); }
		public void ShowMe() { Screen.Report("ad: interstitial shown on leaving the page"); }
	}

	// Billing answers unpaid: only a test's own call to SetPaid may change that.
	public class Myinapp_Stub : IMyinapp
	{
		static bool paid;
		public static void SetPaid(bool value) { paid = value; }

		public void BuyMe()
		{
			Screen.Report(paid ? "billing: purchase accepted" : "billing: purchase refused, unpaid");
			if (paid) Helpers.Settings.BuyApp = "Buy";
		}

		public void RestoreMe()
		{
			Screen.Report(paid ? "billing: purchase restored" : "billing: no purchase to restore");
			if (paid) Helpers.Settings.BuyApp = "Buy";
		}
	}

	public class GAService_Stub : IGAService
	{
		public void Track_App_Page(string PageNameToTrack) { Screen.Report("analytics: page " + PageNameToTrack); }
		public void Track_App_Event(string GAEventCategory, string EventToTrack) { Screen.Report("analytics: event " + GAEventCategory + " " + EventToTrack); }
		public void Track_App_Exception(string ExceptionMessageToTrack, bool isFatalException) { Screen.Report("analytics: exception " + ExceptionMessageToTrack); }
	}

	public class Myalarm_Stub : IMyalarm
	{
		public void SaveAlarm(string title, int stamp) { Screen.Report("alarm: " + title + " at " + stamp); }
	}
}
