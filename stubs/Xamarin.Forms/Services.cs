// Stand-in for Xamarin.Forms' platform services (not served by any registry here): Device on the host's one UI
// thread, DependencyService over [assembly: Dependency], MessagingCenter, Forms.Init and the Android activity base.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public static class Device
	{
		public static TargetPlatform OS { get; internal set; }

		public static T OnPlatform<T>(T iOS, T Android, T WinPhone)
		{
			return OS == TargetPlatform.iOS ? iOS : OS == TargetPlatform.Android ? Android : WinPhone;
		}

		/// <summary>
		/// Actions and timer ticks run only when Screen pumps its UI queue, such as after each
		/// command, not on their own as on a device's main looper.
		/// </summary>
		public static void BeginInvokeOnMainThread(Action action) { Screen.Ui.Post(_ => action(), null); }
		public static void StartTimer(TimeSpan interval, Func<bool> callback) { Screen.Ui.StartTimer(interval, callback); }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class DependencyAttribute : Attribute
	{
		public DependencyAttribute(Type implementor) { Implementor = implementor; }
		public Type Implementor { get; private set; }
	}

	public static class DependencyService
	{
		static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
		internal static readonly List<Assembly> Assemblies = new List<Assembly>();

		public static T Get<T>() where T : class
		{
			if (!instances.TryGetValue(typeof(T), out var instance))
			{
				var type = Assemblies.SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
					.Select(d => d.Implementor).FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
				instances[typeof(T)] = instance = type == null ? null : Activator.CreateInstance(type);
			}
			return (T)instance;
		}
	}

	public static class MessagingCenter
	{
		class Subscription { public object Subscriber, Source; public string Message; public Type Sender, Args; public Action<object, object> Callback; }
		static readonly List<Subscription> subscriptions = new List<Subscription>();

		public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
		{
			subscriptions.Add(new Subscription { Subscriber = subscriber, Source = source, Message = message, Sender = typeof(TSender), Args = typeof(TArgs), Callback = (s, a) => callback((TSender)s, (TArgs)a) });
		}

		public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
		{
			foreach (var s in subscriptions.Where(s => s.Message == message && s.Sender == typeof(TSender) && s.Args == typeof(TArgs) && (s.Source == null || s.Source == sender)).ToList())
				s.Callback(sender, args);
		}

		internal static void Clear() { subscriptions.Clear(); }
	}

	public static class Forms
	{
		// As Xamarin.Android does: the device is Android, and every assembly shipped with the app is searched for services.
		public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
		{
			Device.OS = TargetPlatform.Android;
			DependencyService.Assemblies.Clear();
			foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				var name = Path.GetFileName(file);
				if (name.StartsWith("System.") || name.StartsWith("Microsoft.") || name.StartsWith("xunit") || name.StartsWith("testhost")) continue;
				try { DependencyService.Assemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file))); } catch (BadImageFormatException) { }
			}
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsApplicationActivity : global::Android.App.Activity
	{
		protected void LoadApplication(Application application)
		{
			Application.Current = application;
			Screen.Show(application);
		}
	}
}
