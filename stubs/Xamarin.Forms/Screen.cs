// Stand-in for the phone's screen and UI thread (the host): shows the app's current page on the console, one
// element a line, and takes one command a line (see README). Tests call the same commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
	public class UiThread : SynchronizationContext
	{
		readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
		readonly List<(DateTime due, TimeSpan interval, Func<bool> callback)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();

		/// <summary>
		/// Unlike the base SynchronizationContext, which hands posted work to the thread pool,
		/// queued work waits here until RunPending drains it on the pumping thread.
		/// </summary>
		public override void Post(SendOrPostCallback d, object state) { queue.Enqueue(() => d(state)); }
		public override void Send(SendOrPostCallback d, object state) { d(state); }
		internal void StartTimer(TimeSpan interval, Func<bool> callback) { timers.Add((DateTime.Now + interval, interval, callback)); }

		// Runs what is queued and the timers that are due; false when there was nothing to run.
		internal bool RunPending()
		{
			SetSynchronizationContext(this);
			var ran = false;
			while (queue.TryDequeue(out var action)) { action(); ran = true; }
			foreach (var timer in timers.Where(t => t.due <= DateTime.Now).ToList())
			{
				timers.Remove(timer);
				if (timer.callback()) timers.Add((DateTime.Now + timer.interval, timer.interval, timer.callback));
				ran = true;
			}
			return ran;
		}

		// Runs the UI thread until the app is idle: what a tap or a page's start sets off is done (or waits on a timer).
		internal void Settle() { Pump(5, 0.15); }

		internal void Pump(double seconds, double idleSeconds)
		{
			var end = DateTime.Now.AddSeconds(seconds);
			var idleSince = DateTime.Now;
			while (DateTime.Now < end && DateTime.Now - idleSince < TimeSpan.FromSeconds(idleSeconds))
			{
				if (RunPending()) idleSince = DateTime.Now;
				else Thread.Sleep(10);
			}
		}
	}

	public static class Screen
	{
		class Alert { public string Title, Message; public string[] Buttons; public TaskCompletionSource<string> Answer; }

		static readonly List<Alert> alerts = new List<Alert>();
		static List<View> numbered = new List<View>();
		static Assembly appAssembly;
		public static UiThread Ui { get; private set; } = new UiThread();
		public static List<string> Log { get; } = new List<string>();

		public static void Report(string line) { Log.Add(line); }

		// The Android OS: starts the activity marked MainLauncher = true on a fresh UI thread, with the app's Personal folder.
		public static void Start(Assembly assembly)
		{
			Ui = new UiThread();
			SynchronizationContext.SetSynchronizationContext(Ui);
			alerts.Clear();
			Log.Clear();
			MessagingCenter.Clear();
			appAssembly = assembly;
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create));
			var type = assembly.GetTypes().First(t => t.GetCustomAttribute<global::Android.App.ActivityAttribute>()?.MainLauncher == true);
			((global::Android.App.Activity)Activator.CreateInstance(type)).Create(new global::Android.OS.Bundle());
		}

		internal static void Show(Application application)
		{
			application.MainPage.SendAppearing();
			Ui.Settle();
		}

		internal static Task<string> ShowAlert(string title, string message, params string[] buttons)
		{
			var alert = new Alert { Title = title, Message = message, Buttons = buttons, Answer = new TaskCompletionSource<string>() };
			alerts.Add(alert);
			return alert.Answer.Task;
		}

		static NavigationPage Navigation { get { return (NavigationPage)Application.Current.MainPage; } }

		public static Page Current
		{
			get
			{
				Page page = Navigation.CurrentPage;
				return page is TabbedPage tabs ? tabs.CurrentPage : page;
			}
		}

		public static string Render()
		{
			var text = new StringBuilder();
			numbered = new List<View>();
			if (Navigation.CurrentPage is TabbedPage tabbed)
				text.AppendLine("tabs: " + string.Join("  ", tabbed.Children.Select((p, i) => (p == tabbed.CurrentPage ? "*" : "") + (i + 1) + " " + p.Title)));
			text.AppendLine("== " + Current.Title + " ==" + (Navigation.Stack.Count > 1 ? "   (back)" : ""));
			Draw(((ContentPage)Current).Content, text, "  ");
			foreach (var alert in alerts)
				text.AppendLine("[alert] " + alert.Title + (alert.Message == null ? "" : ": " + alert.Message) + "  " + string.Join(" ", alert.Buttons.Select(b => "[" + b + "]")));
			return text.ToString();
		}

		static void Draw(Element element, StringBuilder text, string indent)
		{
			if (element == null || element is VisualElement visual && !visual.IsVisible) return;
			var name = element.XName == null ? "" : element.XName + " ";
			string line = null;
			if (element is Button || element is InputView || element is Slider || element is ListView)
			{
				numbered.Add((View)element);
				name = numbered.Count + ". " + name;
			}
			switch (element)
			{
				case Button b: line = name + "[" + b.Text + "]"; break;
				case InputView i: line = name + (element is SearchBar ? "search" : "entry") + ": " + i.Text + "_"; break;
				case Slider s: line = name + "slider " + s.Value + " of " + s.Minimum + ".." + s.Maximum; break;
				case Label l: if (!string.IsNullOrEmpty(l.Text)) line = name + "\"" + l.Text.Replace("\n", " ") + "\""; break;
				case ActivityIndicator a: if (a.IsRunning) line = name + "(busy)"; break;
				case Image img: if (img.Source != null) line = name + "image " + img.Source; break;
				case WebView w:
					if (w.Source is HtmlWebViewSource html)
						line = name + "web: " + Regex.Replace(Regex.Replace(html.Html, "<img src='([^']*)'[^>]*>", "image $1"), "<[^>]+>", " ").Trim();
					break;
				case ListView list:
					text.AppendLine(indent + name + "list:");
					for (var i = 0; i < list.Rows.Count; i++)
					{
						var row = new StringBuilder();
						Draw(list.Rows[i], row, "");
						text.AppendLine(indent + "  row " + (i + 1) + ": " + string.Join(" | ", row.ToString().Split('\n').Select(s => s.Trim().Trim('"')).Where(s => s != "")));
					}
					return;
			}
			if (line != null) text.AppendLine(indent + line);
			foreach (var kid in element.Kids) Draw(kid, text, indent);
		}

		public class CommandError : Exception { public CommandError(string message) : base(message) { } }

		static T Find<T>(string key) where T : View
		{
			Render();
			var view = int.TryParse(key, out var n) && n >= 1 && n <= numbered.Count ? numbered[n - 1]
				: numbered.FirstOrDefault(v => v.XName == key) ?? numbered.FirstOrDefault(v => (v as Button)?.Text == key);
			return view as T ?? throw new CommandError("no " + typeof(T).Name + " on the screen: " + key);
		}

		static int Number(string word, int max)
		{
			if (!int.TryParse(word, out var n) || n < 1 || n > max) throw new CommandError("not a number from 1 to " + max + ": " + word);
			return n;
		}

		// One command, as the user types it; the screen after it.
		public static string Command(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return Render();
			var verb = words[0];
			var rest = line.Trim().Substring(verb.Length).Trim();
			if (words.Length < 2 && verb != "back" && verb != "wait") throw new CommandError(verb + " what?");
			if (alerts.Count > 0 && verb != "answer" && verb != "wait") throw new CommandError("an alert is open: answer it first");
			if (alerts.Count == 0 && verb == "answer") throw new CommandError("no alert is open");
			switch (verb)
			{
				case "tap": Find<Button>(rest).SendClicked(); break;
				case "type": Find<InputView>(words[1]).Text = words.Length > 2 ? words[2] : ""; break;
				case "search": Find<SearchBar>(rest).SendSearch(); break;
				case "slide": Find<Slider>(words[1]).Value = Number(words.Last(), int.MaxValue); break;
				case "pick":
					Render();
					var list = words.Length > 2 ? Find<ListView>(words[1]) : numbered.OfType<ListView>().FirstOrDefault(l => l.Rows.Count > 0) ?? throw new CommandError("no list rows on the screen");
					list.SelectedItem = list.Rows[Number(words.Last(), list.Rows.Count) - 1].BindingContext;
					break;
				case "tab":
					var tabs = Navigation.CurrentPage as TabbedPage ?? throw new CommandError("no tabs on this screen");
					tabs.CurrentPage = int.TryParse(rest, out var t) ? tabs.Children[Number(rest, tabs.Children.Count) - 1]
						: tabs.Children.FirstOrDefault(p => p.Title == rest) ?? throw new CommandError("no tab " + rest);
					break;
				case "back": Navigation.Pop(); break;
				case "answer":
					var alert = alerts.Last();
					var answer = alert.Buttons.FirstOrDefault(b => string.Equals(b, rest, StringComparison.OrdinalIgnoreCase)) ?? throw new CommandError("the alert has no button " + rest);
					alerts.Remove(alert);
					alert.Answer.SetResult(answer);
					break;
				case "wait": Ui.Pump(words.Length > 1 ? Number(words[1], 600) : 2, 1e6); break;
				case "open": Open(words[1], words.Length > 2 ? words[2] : null); break;
				default: throw new CommandError("unknown command: " + verb);
			}
			Ui.Settle();
			return Render();
		}

		// As `am start` opens an activity: the page of that class, with that BindingContext (a string, or a Store from JSON).
		static void Open(string className, string argument)
		{
			var type = appAssembly.GetReferencedAssemblies().Select(Assembly.Load).Append(appAssembly)
				.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == className && typeof(Page).IsAssignableFrom(t)) ?? throw new CommandError("no page " + className);
			var page = (Page)Activator.CreateInstance(type);
			if (argument != null)
				page.BindingContext = argument.StartsWith("{") ? JsonSerializer.Deserialize(argument, type.Assembly.GetType(type.Namespace + ".Store")) : argument;
			Navigation.Push(page);
		}

		public static void Run(TextReader input, TextWriter output)
		{
			var lines = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			var shown = "";
			var logged = 0;
			Action print = () =>
			{
				var screen = Render();
				foreach (var entry in Log.Skip(logged)) output.WriteLine("[device] " + entry);
				logged = Log.Count;
				if (screen != shown) output.Write("\n" + screen + "> ");
				shown = screen;
			};
			print();
			while (!lines.IsCompleted)
			{
				if (lines.TryTake(out var line, 200))
				{
					if (line.Trim() == "quit") break;
					try { Command(line); }
					catch (CommandError e)
					{ output.WriteLine("? " + e.Message + "  (commands: tap, type, search, pick, slide, tab, back, answer, wait, open, quit)"); }
					shown = "";
				}
				else Ui.Pump(0.2, 0.1);
				print();
			}
		}
	}
}
