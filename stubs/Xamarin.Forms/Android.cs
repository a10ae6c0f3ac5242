// Stand-in for the few Xamarin.Android (device) types the app calls: the activity and its attribute, the
// device's build facts, the assets shipped in the app (the Assets folder beside the program) and the media player.
using System;
using System.IO;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
	public class Bundle { }
	public static class Build { public static string Brand { get { return "generic"; } } }
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Activity
	{
		protected virtual void OnCreate(Android.OS.Bundle bundle) { }
		internal void Create(Android.OS.Bundle bundle) { OnCreate(bundle); }
	}

	public static class Application
	{
		public static Android.Content.Context Context { get; } = new Android.Content.Context();
	}
}

namespace Android.Content
{
	public class Context { public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager(); }
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		public Stream Open(string fileName) { return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName)); }
	}
}

namespace Android.Media
{
	public class MediaPlayer
	{
		string source;
		public event EventHandler Completion;
		public void SetVolume(float leftVolume, float rightVolume) { }
		public void SetDataSource(string path)
		{
			if (!File.Exists(path)) throw new IOException("setDataSource failed: " + path);
			source = path;
		}
		public void Prepare() { if (source == null) throw new InvalidOperationException("no data source"); }
		public void Start()
		{
			Screen.Report("MediaPlayer plays " + source);
			Screen.Ui.Post(_ => Completion?.Invoke(this, EventArgs.Empty), null);
		}
		public void Release() { source = null; }
	}
}
