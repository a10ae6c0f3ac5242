// Stand-in for the Android OS launching the app (compiled into the Android head): it starts the activity marked
// MainLauncher = true, then hands the console to the host's screen.
using System;
using Xamarin.Forms.Platform.Android;

static class AndroidLauncher
{
	static void Main()
	{
		Screen.Start(typeof(AndroidLauncher).Assembly);
		Screen.Run(Console.In, Console.Out);
	}
}
