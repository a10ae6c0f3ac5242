/*
 * A search page: the user types a term into an entry and taps the button to open a ListSearch page
 * bound to a Store built from that text. Appearing sets the ShowMe flag and records a page view;
 * disappearing calls ShowMe on the ad service while the flag stays set. The constructor applies
 * the same every-eighth-page ad rule as the detail page.
 */
using Myapp.Helpers;
using Xamarin.Forms;

namespace Myapp
{
	public partial class Mysearch : ContentPage
	{
		Label strLabel;
		Entry strEntry;

		public Mysearch()
		{
			InitializeComponent();

			Title = "Pencarian";

			Button2.BackgroundColor = Color.FromHex("7dbb2a");
			Button2.Font = Device.OnPlatform(
				Font.SystemFontOfSize(App.FMicro,FontAttributes.Bold),
				Font.SystemFontOfSize(App.FMicro,FontAttributes.Bold),
				Font.SystemFontOfSize(App.FSmall,FontAttributes.Bold));
			Button2.Clicked += Button2_Click;

			Button2.Text = "Favorites";

			strLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall),
				FontAttributes = FontAttributes.Bold,
				Text = "Mobil:",
			};
			strEntry = new Entry
			{
			};

			Layout1.BackgroundColor = Color.FromHex("ECEFF1");
			Layout1.Children.Add(strLabel);
			Layout1.Children.Add(strEntry);

			if (Settings.BuyApp.Contains ("Buy")) {

			} else {
				if (Settings.ShowAds % 8 == 0) {
					DependencyService.Get<IMyadmobinter> ().Show ();
				}
				Settings.ShowAds++;
			}
		}

		protected override void OnAppearing() {
			base.OnAppearing ();
			Settings.ShowMe = true;
			GASConnect.Track_App_Page("learndoa.Mysearch");
		}

		protected override void OnDisappearing() {
			if (Myapp.Helpers.Settings.ShowMe) {
				DependencyService.Get<IMyadmobinter>().ShowMe ();
			}
			base.OnDisappearing ();
		}

		void Button2_Click(object sender, System.EventArgs e) {
			// Clearing the flag first stops OnDisappearing, which fires as ListSearch is pushed,
			// from calling ShowMe.
			Settings.ShowMe = false;

			// A null entry text is passed to the Store unchanged when nothing was typed.
			Store store = new Store (strEntry.Text);

			ListSearch listpage = new ListSearch ();
			listpage.BindingContext = store;

			Navigation.PushAsync (listpage);
		}
	}
}
