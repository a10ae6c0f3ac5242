using System;
using System.IO;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Myapp.Tests
{
	// Starts the app as the Android OS does, on a fresh phone (an empty Personal folder, nothing bought).
	public static class Phone
	{
		public static string Start()
		{
			var home = Path.Combine(Path.GetTempPath(), "learndoa-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			Helpers.Settings.BuyApp = string.Empty;
			Helpers.Settings.ShowAds = 0;
			Services.Myinapp_Stub.SetPaid(false);
			Screen.Start(typeof(Droid.MainActivity).Assembly);
			return Screen.Render();
		}

		public static string Do(params string[] commands)
		{
			var screen = "";
			foreach (var command in commands)
				screen = Screen.Command(command);
			return screen;
		}

		public static int Logged(string line)
		{
			return Screen.Log.Count(l => l == line);
		}
	}
}
