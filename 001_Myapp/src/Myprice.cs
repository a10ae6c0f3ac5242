/*
 * Builds a price-range form: labels and entries made in code go into Layout1 and Layout2 from the
 * XAML. The button labelled Bookmark reads both entries as integers and opens ListPrice bound to a
 * Store made from that range. Appearing sets ShowMe and reports a page view; a valid button press
 * clears ShowMe, so leaving by any other route calls IMyadmobinter.ShowMe().
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Myapp.Helpers;
namespace Myapp
{
	public partial class Myprice : ContentPage
	{
		/// <summary>
		/// These are kept as fields because Button2_Click reads the entry text long after
		/// construction.
		/// </summary>
		Label minLabel;
		Label maxLabel;
		Entry minEntry;
		Entry maxEntry;

		public Myprice()
		{
			InitializeComponent();
			Title = "Pencarian";

			Button2.BackgroundColor = Color.FromHex("7dbb2a");
			// Device.OnPlatform takes iOS, Android, then Windows Phone values, so only the last
			// platform gets the larger FSmall font.
			Button2.Font = Device.OnPlatform(
					Font.SystemFontOfSize(App.FMicro, FontAttributes.Bold),
					Font.SystemFontOfSize(App.FMicro, FontAttributes.Bold),
					Font.SystemFontOfSize(App.FSmall, FontAttributes.Bold));
			Button2.Clicked += Button2_Click;
			Button2.Text = "Bookmark";
			minLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall),
				FontAttributes = FontAttributes.Bold,
				Text = "Minimal:"

			};
			maxLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall),
				FontAttributes = FontAttributes.Bold,
				Text = "Maksimal:"

			};

			// The entries must exist before the layout adds below, which place each label ahead of
			// its entry.
			minEntry = new Entry();
			maxEntry = new Entry();
			Layout1.BackgroundColor = Color.FromHex("ECEFF1");
			Layout2.BackgroundColor = Color.FromHex("CFD8DC");

			Layout1.Children.Add(minLabel);
			Layout1.Children.Add(minEntry);
			Layout2.Children.Add(maxLabel);
			Layout2.Children.Add(maxEntry);



			if (Settings.BuyApp.Contains("Buy"))
			{

			}
			else
			{
				if (Settings.ShowAds % 8 == 0)
					DependencyService.Get<IMyadmobinter>().Show();
				Settings.ShowAds++;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Settings.ShowMe = true;
			GASConnect.Track_App_Page("learndoa.Myprice");
		}
		protected override void OnDisappearing()
		{
			if (Settings.ShowMe)
				DependencyService.Get<IMyadmobinter>().ShowMe();
			base.OnDisappearing();
		}

		void Button2_Click(object sender, EventArgs e)
		{
			int pricemin, pricemax;
			// Both must parse as int, so "12a", an empty box or a value past int range makes the
			// press do nothing and leaves ShowMe true.
			if (!int.TryParse(minEntry.Text, out pricemin) || !int.TryParse(maxEntry.Text, out pricemax))
				return;
			Myapp.Helpers.Settings.ShowMe = false;
			Store md = new Store(pricemin, pricemax);
			var listpage = new ListPrice();
			listpage.BindingContext = md;
			Navigation.PushAsync(listpage);
		}



	}
}
