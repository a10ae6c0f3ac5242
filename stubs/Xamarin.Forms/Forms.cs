// Stand-in for Xamarin.Forms (not served by any registry here): the types and members the app calls,
// plain and headless. Property values are kept as they are set; nothing is laid out or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }
	public enum TextAlignment { Start, Center, End }
	public enum FontAttributes { None, Bold }
	public enum GridUnitType { Star, Auto }
	public enum Aspect { AspectFit }
	public enum StackOrientation { Vertical, Horizontal }
	public enum AbsoluteLayoutFlags { None, All }

	public struct Color
	{
		public string Hex { get; private set; }
		public static readonly Color Black = FromHex("000000"), White = FromHex("FFFFFF"), Transparent = FromHex("00000000");
		/// <summary>
		/// This stub keeps only the hex text, with one leading # ensured, and never parses it,
		/// unlike Xamarin.Forms, whose Color holds red, green, blue and alpha values.
		/// </summary>
		public static Color FromHex(string hex) { return new Color { Hex = "#" + hex.TrimStart('#') }; }
	}

	public struct Font
	{
		public double FontSize { get; private set; }
		public FontAttributes FontAttributes { get; private set; }
		public static Font SystemFontOfSize(double size, FontAttributes attributes) { return new Font { FontSize = size, FontAttributes = attributes }; }
	}

	public struct Thickness
	{
		public double Left, Top, Right, Bottom;
		public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public struct Rectangle
	{
		public double X, Y, Width, Height;
		public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
	}

	public struct LayoutOptions
	{
		public string Name { get; private set; }
		public static readonly LayoutOptions Center = new LayoutOptions { Name = "Center" },
			End = new LayoutOptions { Name = "End" }, FillAndExpand = new LayoutOptions { Name = "FillAndExpand" },
			StartAndExpand = new LayoutOptions { Name = "StartAndExpand" };
	}

	public struct GridLength
	{
		public double Value; public GridUnitType GridUnitType;
		public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
	}
	public class RowDefinition { public GridLength Height { get; set; } }
	public class ColumnDefinition { public GridLength Width { get; set; } }

	public class BindableProperty
	{
		public string PropertyName { get; private set; }
		public object DefaultValue { get; private set; }
		public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue)
		{
			// The return and declaring types are dropped here, unlike Xamarin.Forms, whose
			// BindableProperty keeps them as ReturnType and DeclaringType.
			return new BindableProperty { PropertyName = propertyName, DefaultValue = defaultValue };
		}
	}

	public class Binding
	{
		public string Path { get; private set; }
		public Binding(string path) { Path = path; }
	}

	public class BindableObject
	{
		readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
		readonly Dictionary<BindableProperty, Binding> bindings = new Dictionary<BindableProperty, Binding>();
		object context, applied;
		bool contextSet;

		public object BindingContext
		{
			get { return contextSet ? context : InheritFrom?.BindingContext; }
			set { context = value; contextSet = true; ContextChanged(); }
		}

		internal void ContextChanged()
		{
			if (ReferenceEquals(applied, BindingContext)) return;
			applied = BindingContext;
			foreach (var pair in bindings) Apply(pair.Key, pair.Value);
			OnBindingContextChanged();
			foreach (var child in Kids) if (!child.contextSet) child.ContextChanged();
		}

		internal virtual BindableObject InheritFrom { get { return null; } }
		internal virtual IEnumerable<Element> Kids { get { return Enumerable.Empty<Element>(); } }

		protected virtual void OnBindingContextChanged() { }

		/// <summary>
		/// Values set here live apart from the CLR properties: SetValue(Label.TextProperty, ...)
		/// leaves Label.Text unchanged in this stub, while in Xamarin.Forms the property reads and
		/// writes the same store.
		/// </summary>
		public object GetValue(BindableProperty property) { return values.TryGetValue(property, out var v) ? v : property.DefaultValue; }
		public void SetValue(BindableProperty property, object value) { values[property] = value; }

		public void SetBinding(BindableProperty property, string path) { SetBinding(property, new Binding(path)); }
		public void SetBinding(BindableProperty property, Binding binding) { bindings[property] = binding; Apply(property, binding); }

		/// <summary>
		/// A binding is copied once, when it is set or the context changes, from the single
		/// property named by Path; unlike Xamarin.Forms it follows neither PropertyChanged on the
		/// source nor dotted paths.
		/// </summary>
		void Apply(BindableProperty property, Binding binding)
		{
			var source = BindingContext;
			var from = source?.GetType().GetProperty(binding.Path);
			var to = GetType().GetProperty(property.PropertyName);
			if (from == null || to == null) return;
			var value = from.GetValue(source);
			if (to.PropertyType == typeof(string)) value = value?.ToString();
			else if (to.PropertyType == typeof(ImageSource)) value = (ImageSource)(value as string);
			try { to.SetValue(this, value); } catch (ArgumentException) { }
		}
	}

	public class Element : BindableObject
	{
		Element parent;
		internal readonly Dictionary<string, object> NameScope = new Dictionary<string, object>();
		internal string XName;
		public Element Parent { get { return parent; } set { parent = value; if (value != null) ContextChanged(); } }
		internal override BindableObject InheritFrom { get { return parent; } }
	}

	public static class NameScopeExtensions
	{
		public static T FindByName<T>(this Element element, string name) { return element.NameScope.TryGetValue(name, out var v) ? (T)v : default(T); }
	}

	public class VisualElement : Element
	{
		public bool IsVisible { get; set; } = true;
		public double WidthRequest { get; set; } = -1;
		public double HeightRequest { get; set; } = -1;
		public double Opacity { get; set; } = 1;
		public Color BackgroundColor { get; set; }
	}

	public class View : VisualElement
	{
		public LayoutOptions HorizontalOptions { get; set; }
		public LayoutOptions VerticalOptions { get; set; }
		public Thickness Margin { get; set; }
	}

	public class ElementList : Collection<View>
	{
		readonly Element owner;
		internal ElementList(Element owner) { this.owner = owner; }
		/// <summary>
		/// The column and row are ignored in this stub, unlike Xamarin.Forms, where Grid's
		/// Add(view, left, top) places the view in that cell.
		/// </summary>
		public void Add(View view, int left, int top) { Add(view); }
		protected override void InsertItem(int index, View item) { base.InsertItem(index, item); item.Parent = owner; }
	}

	public abstract class Layout : View
	{
		public Thickness Padding { get; set; }
		public ElementList Children { get; private set; }
		protected Layout() { Children = new ElementList(this); }
		internal override IEnumerable<Element> Kids { get { return Children; } }
	}

	public class StackLayout : Layout
	{
		public StackOrientation Orientation { get; set; }
		public double Spacing { get; set; }
	}

	public class AbsoluteLayout : Layout
	{
		/// <summary>
		/// Both setters do nothing in this stub, unlike Xamarin.Forms, which stores the flags and
		/// bounds on the view.
		/// </summary>
		public static void SetLayoutFlags(BindableObject view, AbsoluteLayoutFlags flags) { }
		public static void SetLayoutBounds(BindableObject view, Rectangle bounds) { }
	}

	public class Grid : Layout
	{
		public double RowSpacing { get; set; }
		public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
		public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
		public static void SetRowSpan(BindableObject view, int span) { }
	}

	public class ScrollView : Layout
	{
		public View Content { get { return Children.FirstOrDefault(); } set { Children.Clear(); Children.Add(value); } }
	}

	public class Label : View
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Label), null);
		public string Text { get; set; }
		public Color TextColor { get; set; }
		public double FontSize { get; set; }
		public FontAttributes FontAttributes { get; set; }
		public TextAlignment HorizontalTextAlignment { get; set; }
		public TextAlignment VerticalTextAlignment { get; set; }
	}

	public class Button : View
	{
		public string Text { get; set; }
		public Color TextColor { get; set; }
		public Font Font { get; set; }
		public event EventHandler Clicked;
		internal void SendClicked() { Clicked?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>
	/// Carries no old or new text here, unlike Xamarin.Forms, whose TextChangedEventArgs has
	/// OldTextValue and NewTextValue.
	/// </summary>
	public class TextChangedEventArgs : EventArgs { }

	public class InputView : View
	{
		string text;
		public string Placeholder { get; set; }
		public Color TextColor { get; set; }
		public double FontSize { get; set; }
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public string Text
		{
			get { return text; }
			set { var old = text; text = value; if (old != value) TextChanged?.Invoke(this, new TextChangedEventArgs()); }
		}
	}

	public class Entry : InputView { }

	public class SearchBar : InputView
	{
		public event EventHandler SearchButtonPressed;
		internal void SendSearch() { SearchButtonPressed?.Invoke(this, EventArgs.Empty); }
	}

	public class ActivityIndicator : View
	{
		public static readonly BindableProperty IsRunningProperty = BindableProperty.Create("IsRunning", typeof(bool), typeof(ActivityIndicator), false);
		public bool IsRunning { get; set; }
		public Color Color { get; set; }
	}

	public class BoxView : View { public Color Color { get; set; } }

	public class ImageSource
	{
		public string File { get; private set; }
		public static implicit operator ImageSource(string file) { return file == null ? null : new ImageSource { File = file }; }
		public override string ToString() { return File; }
	}

	public class Image : View
	{
		public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(Image), null);
		public ImageSource Source { get; set; }
		public Aspect Aspect { get; set; }
	}

	public class WebViewSource { }
	public class HtmlWebViewSource : WebViewSource { public string Html { get; set; } }
	public class WebView : View { public WebViewSource Source { get; set; } }

	public class ValueChangedEventArgs : EventArgs { }

	public class Slider : View
	{
		double value;
		public double Minimum { get; set; }
		public double Maximum { get; set; } = 1;
		public event EventHandler<ValueChangedEventArgs> ValueChanged;
		public double Value
		{
			get { return value; }
			set { var old = this.value; this.value = Math.Max(Minimum, Math.Min(Maximum, value)); if (old != this.value) ValueChanged?.Invoke(this, new ValueChangedEventArgs()); }
		}
	}

	public class Cell : Element { public double Height { get; set; } = -1; }

	public class ViewCell : Cell
	{
		View view;
		public View View { get { return view; } set { view = value; value.Parent = this; } }
		internal override IEnumerable<Element> Kids { get { return view == null ? Enumerable.Empty<Element>() : new Element[] { view }; } }
	}

	public class DataTemplate
	{
		readonly Type type;
		public DataTemplate(Type type) { this.type = type; }
		public object CreateContent() { return Activator.CreateInstance(type); }
	}

	public class SelectedItemChangedEventArgs : EventArgs
	{
		public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }
		public object SelectedItem { get; private set; }
	}

	public class ListView : View
	{
		IEnumerable items;
		object selected;
		internal readonly List<Cell> Rows = new List<Cell>();
		public DataTemplate ItemTemplate { get; set; }
		public bool HasUnevenRows { get; set; }
		public int RowHeight { get; set; }
		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

		public IEnumerable ItemsSource
		{
			get { return items; }
			// Every cell is built at once and later changes to an observable source are not
			// followed, unlike Xamarin.Forms' ListView; with no ItemTemplate a non-empty source
			// throws here.
			set
			{
				items = value;
				Rows.Clear();
				foreach (var item in value ?? new object[0])
				{
					var cell = (Cell)ItemTemplate.CreateContent();
					cell.Parent = this;
					cell.BindingContext = item;
					Rows.Add(cell);
				}
			}
		}

		public object SelectedItem
		{
			get { return selected; }
			set { if (!Equals(selected, value)) { selected = value; ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value)); } }
		}
	}

	public interface INavigation
	{
		Task PushAsync(Page page);
		Task<Page> PopAsync();
	}

	public class Page : VisualElement
	{
		public string Title { get; set; }
		public INavigation Navigation { get { return new NavigationProxy(this); } }

		protected virtual void OnAppearing() { }
		protected virtual void OnDisappearing() { }
		internal virtual void SendAppearing() { OnAppearing(); }
		internal virtual void SendDisappearing() { OnDisappearing(); }

		public Task DisplayAlert(string title, string message, string cancel) { return Screen.ShowAlert(title, message, cancel); }
		public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel) { return await Screen.ShowAlert(title, message, cancel, accept) == accept; }
		public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
		{
			return Screen.ShowAlert(title, null, new[] { cancel, destruction }.Concat(buttons).Where(b => b != null).ToArray());
		}

		class NavigationProxy : INavigation
		{
			readonly Page page;
			public NavigationProxy(Page page) { this.page = page; }
			NavigationPage Host()
			{
				Element e = page;
				while (e != null && !(e is NavigationPage)) e = e.Parent;
				return (NavigationPage)e;
			}
			public Task PushAsync(Page next) { Host().Push(next); return Task.CompletedTask; }
			public Task<Page> PopAsync() { return Task.FromResult(Host().Pop()); }
		}
	}

	public class ContentPage : Page
	{
		View content;
		public View Content { get { return content; } set { content = value; value.Parent = this; } }
		internal override IEnumerable<Element> Kids { get { return content == null ? Enumerable.Empty<Element>() : new Element[] { content }; } }
	}

	public class NavigationPage : Page
	{
		internal readonly List<Page> Stack = new List<Page>();
		public NavigationPage(Page root) { Stack.Add(root); root.Parent = this; }
		internal Page CurrentPage { get { return Stack[Stack.Count - 1]; } }
		internal override void SendAppearing() { base.SendAppearing(); CurrentPage.SendAppearing(); }
		internal override void SendDisappearing() { CurrentPage.SendDisappearing(); base.SendDisappearing(); }

		internal void Push(Page page)
		{
			CurrentPage.SendDisappearing();
			page.Parent = this;
			Stack.Add(page);
			page.SendAppearing();
		}

		internal Page Pop()
		{
			if (Stack.Count < 2) return null;
			var page = CurrentPage;
			page.SendDisappearing();
			Stack.Remove(page);
			CurrentPage.SendAppearing();
			return page;
		}
	}

	public class TabbedPage : Page
	{
		Page current;
		public ObservableCollection<Page> Children { get; } = new ObservableCollection<Page>();

		public TabbedPage()
		{
			Children.CollectionChanged += (s, e) =>
			{
				foreach (Page page in e.NewItems ?? new Page[0]) page.Parent = this;
				if (current == null) current = Children.FirstOrDefault();
			};
		}

		public Page CurrentPage
		{
			get { return current; }
			// Unlike Xamarin.Forms, setting the page already shown still raises its disappearing
			// and appearing.
			set { current.SendDisappearing(); current = value; current.SendAppearing(); }
		}

		internal override void SendAppearing() { base.SendAppearing(); current?.SendAppearing(); }
		internal override void SendDisappearing() { current?.SendDisappearing(); base.SendDisappearing(); }
	}

	public class Application : Element
	{
		/// <summary>
		/// Only LoadApplication assigns Current in this stub; in Xamarin.Forms the Application
		/// constructor sets it.
		/// </summary>
		public static Application Current { get; set; }
		public Page MainPage { get; set; }
	}
}
