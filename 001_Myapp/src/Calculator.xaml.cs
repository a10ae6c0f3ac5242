/*
 * Builds a calculator page in code on top of the XAML-declared Layout1 and Layout2. Its labels
 * bind to properties of the page's BindingContext. The entry's change handler casts that context
 * to Store and recomputes the rate label, so the caller must set a Store as BindingContext.
 * Construction may show an interstitial ad, and the Settings.ShowMe flag set in OnAppearing
 * decides whether OnDisappearing makes another ad call.
 */
using System;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Myapp.Helpers;

namespace Myapp
{
	public partial class Mycalculator : ContentPage
	{
		Label gadgetLabel;
		Label pricenewLabel;
		Label tagnewLabel;
		Label priceoldLabel;
		Label tagoldLabel;
		Label dateLabel;
		Label stampLabel;
		Label descLabel;
        Label brandLabel;
        Label idrLabel;
        Label usdLabel;
        Entry gadgetEntry;
        Entry idrEntry;

		public Mycalculator()
		{
			InitializeComponent();

			this.Title = "Calculator";
            brandLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FMedium, App.FMedium, App.FLarge),
                FontAttributes = FontAttributes.Bold,
            };
            brandLabel.SetBinding(Label.TextProperty, "custom1");

            usdLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("8BC34A"),
                FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
            };
            usdLabel.SetBinding(Label.TextProperty, "image3rp");

            gadgetLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
            };
            gadgetLabel.SetBinding(Label.TextProperty, "gadget");

            idrLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
                Text = "IDR (Middle)",
            };

            // Starts at 1, but the handler is attached after this initializer, so this text
            // triggers no recalculation and the bound image3rp text stays until the user edits.
            idrEntry = new Entry
            {
                Text = "1",
            };
            idrEntry.TextChanged += idrEntry_TextChanged;

            Layout2.Children.Add(brandLabel);

            Layout1.Children.Add(idrLabel);
            Layout1.Children.Add(usdLabel);
            Layout1.Children.Add(gadgetLabel);
            Layout1.Children.Add(idrEntry);

            if (Settings.BuyApp.Contains("Buy")) { }
            else
            {
                // The counter lives in Settings and so persists between constructions: it shows
                // the ad on multiples of 8 and then increments, so a counter at 0 shows it now and
                // again eight constructions later.
                if (Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Settings.ShowAds++;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Settings.ShowMe = true;
        }

        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }

        void idrEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            Store selectedItem = (Store)BindingContext;

            try
            {
                // Strips any percent sign from image3 and multiplies by the entry, both parsed
                // with the invariant culture: image3 "2.5%" and entry "4" give 10, shown as
                // currency with two decimals through Myconstants.nfi.
                usdLabel.Text = String.Format(Myconstants.nfi, "{0:C2}", ((double.Parse(selectedItem.image3.Replace("%", string.Empty), CultureInfo.InvariantCulture)) * double.Parse(idrEntry.Text, CultureInfo.InvariantCulture)));
            }
            catch (Exception ex)
            {
                // An empty or non-numeric entry, or an image3 that still fails to parse, blanks
                // the label instead of leaving an old result.
                usdLabel.Text = string.Empty;
            }
        }
	}
}
