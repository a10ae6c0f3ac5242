using System;
using System.Diagnostics;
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
		/// <summary>
		/// Walks up from the test binary folder to the one holding Myapp.sln; if none is found, the
		/// walk reaches null at the root and Path.Combine throws.
		/// </summary>
		public static readonly string Root = FindRoot(AppContext.BaseDirectory);
		static Process server;

		static string FindRoot(string dir) { return File.Exists(Path.Combine(dir, "Myapp.sln")) ? dir : FindRoot(Path.GetDirectoryName(dir)); }

		// stubs/server, reached through the http_proxy setting as the README's start command does
		static void StartServer()
		{
			// The first line the server writes to standard output is read below as its port.
			server = Process.Start(new ProcessStartInfo("python3", "stubs/server/server.py 0") { WorkingDirectory = Root, RedirectStandardOutput = true });
			// Kills the server when the test process exits, so it does not outlive the run.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
			// On Unix, HttpClient builds its default proxy from http_proxy on first use, so this
			// has to be set before any request.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
		}

		public static string Start()
		{
			// The server is started once and shared by every test.
			if (server == null) StartServer();
			var home = Path.Combine(Path.GetTempPath(), "learndoa-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			// Personal resolves to HOME on Unix, so each start gets its own empty folder.
			Environment.SetEnvironmentVariable("HOME", home);
			// Settings and the billing stub are static, so a purchase made in an earlier test
			// would otherwise carry over.
			Helpers.Settings.BuyApp = string.Empty;
			Helpers.Settings.ShowAds = 0;
			Services.Myinapp_Stub.SetPaid(false);
			Screen.Start(typeof(Droid.MainActivity).Assembly);
			return Screen.Render();
		}

		/// <summary>
		/// Returns the screen after the last command only, or an empty string when no commands are
		/// given.
		/// </summary>
		public static string Do(params string[] commands)
		{
			var screen = "";
			foreach (var command in commands)
				screen = Screen.Command(command);
			return screen;
		}

		/// <summary>
		/// Waits at most 10 times and returns the screen even if the text never shows, so callers
		/// still have to assert.
		/// </summary>
		public static string WaitFor(string text)
		{
			for (var second = 0; second < 10 && !Screen.Render().Contains(text); second++)
				Screen.Command("wait 1");
			return Screen.Render();
		}

		// hides a file of the app or of the server while the action runs
		public static void Without(string file, Action action)
		{
			// The finally puts the file back even when an assertion fails; if a .hidden copy is
			// already there, the first Move throws.
			File.Move(file, file + ".hidden");
			try { action(); }
			finally { File.Move(file + ".hidden", file); }
		}

		public static int Logged(string line)
		{
			// Counts exact matches over the whole log.
			return Screen.Log.Count(l => l == line);
		}
	}
}
