/*
 * Shows one news item on a detail page. The constructor builds and styles the labels and grids,
 * OnBindingContextChanged captures the Store item and the image size, and OnAppearing fills the
 * labels and then either draws the item's image or looks one up by its gadget text. The binding
 * context must be set before the page appears, because OnAppearing reads the captured item. A
 * counter in Settings decides when an interstitial ad shows, and the ShowMe flag decides whether
 * the ad service's ShowMe is called when the page disappears.
 */
using System;
using System.Linq;
using Myapp.Helpers;
using Xamarin.Forms;

namespace Myapp
{
	public partial class DetailNews : ContentPage
	{
		Label storeLabel, gadgetLabel, pricenewLabel, tagnewLabel, priceoldLabel, tagoldLabel, dateLabel, stampLabel, tagstoreLabel;
		int wItem, hItem;
		Store myItem;
		public DetailNews()
		{
			InitializeComponent();

			Title = "Berita";

			Image1.BackgroundColor = Color.White;
			Image1.Aspect = Aspect.AspectFit;

			// The spinner runs while Image1 reports IsLoading, that is, while its source is still
			// loading.
			Indi3.SetBinding (ActivityIndicator.IsRunningProperty,"IsLoading");
			Indi3.BindingContext = Image1;

			//Tambahan Baca Berita
			Button5.BackgroundColor = App.VeryDarkBlue;
			Button5.TextColor = Color.White;
			Button5.Font = Device.OnPlatform(
				Font.SystemFontOfSize(App.FMicro,FontAttributes.Bold),
				Font.SystemFontOfSize(App.FMicro,FontAttributes.Bold),
				Font.SystemFontOfSize(App.FSmall,FontAttributes.Bold));
			Button5.Text = "Baca Berita";

			storeLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
				FontAttributes = FontAttributes.Bold,
				Text = String.Empty
			};
			gadgetLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall),
				FontAttributes = FontAttributes.Bold,
			};
			dateLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FPico, App.FPico, App.FNano),
				FontAttributes = FontAttributes.Bold,
				Text = "Update: "
			};
			stampLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FPico, App.FPico, App.FNano),
				FontAttributes = FontAttributes.Bold,
				Text = string.Empty
			};

			Layout1.Padding = new Thickness(10, Device.OnPlatform(0,0,5), 10, Device.OnPlatform(0,0,5));

			// Column widths of 1 and 3 stars give the date caption a quarter of the row and the
			// timestamp three quarters.
			var grid = new Grid
			{
				Padding = new Thickness(10, 5, 10, 5),
				BackgroundColor = Color.FromHex("CFD8DC"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
				},
			};

			grid.Children.Add (dateLabel, 0, 0);
			grid.Children.Add (stampLabel, 1, 0);

			var grid2 = new Grid
			{
				Padding = new Thickness(10, 5, 10, 5),
				BackgroundColor = Color.FromHex("ECEFF1"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
				},
			};
			// The description sits in a scroll view so that long text scrolls inside its grid
			// cell.
			var scrollStore = new ScrollView {
				Content = new StackLayout {
					Children = {
						storeLabel
					}
				}
			};
			grid2.Children.Add (scrollStore, 0, 0);


			Layout1.Children.Add (gadgetLabel, 0, 0);
			Layout1.Children.Add (grid, 0, 1);
			// Rows 0 to 2 hold the title, the date bar and the description; the description grid
			// then spans three rows starting at row 2.
			Layout1.Children.Add (grid2, 0, 2);

			//for spinner grid 3 rows
			Grid.SetRowSpan(grid2, 3);

			// No ads show when BuyApp contains "Buy". Otherwise an ad shows when the counter is a
			// multiple of 8, and the counter is then incremented. For example, a ShowAds of 8
			// shows the ad and becomes 9, so the next seven pages skip it.
			if (Settings.BuyApp.Contains ("Buy")) {

			} else {
				if (Settings.ShowAds % 8 == 0) {
					DependencyService.Get<IMyadmobinter> ().Show ();
				}
				Settings.ShowAds++;
			}
		}

		protected override void OnBindingContextChanged() {
			// The cast throws if the context is not a Store; OnAppearing relies on myItem being
			// set here first.
			myItem = (Store)BindingContext;

			// Keeps the item's link in a shared static field.
			Myconstants.dummy = myItem.link;

			wItem = App.WebviewW;
			hItem = App.WebviewH;
		}

		protected override void OnAppearing() {
			base.OnAppearing ();
			// Set on every appearance so that leaving the page calls ShowMe, unless a handler
			// clears the flag first.
			Settings.ShowMe = true;

			storeLabel.Text = myItem.description;
			gadgetLabel.Text = myItem.gadget;
			stampLabel.Text = myItem.stampy;

			// An empty or null image link starts a lookup by the gadget text; otherwise the stored
			// link is drawn directly.
			if ((myItem.image == string.Empty) || (myItem.image == null)) {
				GetGimage();
			} else {
				DrawImage (myItem.image);
			}
		}

		protected override void OnDisappearing() {
			if (Myapp.Helpers.Settings.ShowMe) {
				DependencyService.Get<IMyadmobinter>().ShowMe ();
			}
			base.OnDisappearing ();
		}

		/// <summary>
		/// Sizes the image from the dimensions captured in OnBindingContextChanged before assigning
		/// the source, which the string converts to implicitly.
		/// </summary>
		void DrawImage(string imageuri) {
			try {
				Image1.WidthRequest = wItem;
				Image1.HeightRequest = hItem;

				Image1.Source = imageuri;
			} catch(Exception e) {

			}
		}

		/// <summary>
		/// Being async void, this cannot be awaited; the lookup runs while Indi1 is shown and the
		/// page stays usable.
		/// </summary>
		async void GetGimage() {
			var gimageService = new GimageWebservice();
			Indi1.IsRunning = true;
			Indi1.IsVisible = true;

			var images = await gimageService.GetGimageJsonAsync (myItem.gadget);
			// The UI updates after the await are sent to the main thread.
			Device.BeginInvokeOnMainThread(() => {
				try {
					// An empty result makes images[0] throw; the catch leaves myItem.image
					// unchanged, and DrawImage still runs with it.
					myItem.image = images[0].link;
				} catch(Exception e) {

				}
				DrawImage (myItem.image);
				Indi1.IsRunning = false;
				Indi1.IsVisible = false;
			});
		}
	}
}
