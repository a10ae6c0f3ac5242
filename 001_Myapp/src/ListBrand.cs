/*
 * Shows a searchable list of brands fetched from a web service and opens a gadget list for the
 * tapped brand. The constructor sets up the list template and search events and advances the
 * shared ad counter. It then starts GetBrand, which fills items on the main thread.
 * Search1_TextChanged filters that same items field, so filtering has data only after the fetch
 * completes. Settings.ShowMe is set on appearing and cleared when an item is chosen, so
 * OnDisappearing calls the ad service's ShowMe only when the page is left some other way.
 */
using Myapp.Helpers;
using System;

using System.Linq;

using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
    public partial class ListBrand : ContentPage
    {
        /// <summary>
        /// Holds the full result of the last fetch; the search filter always starts from this, not
        /// from the subset currently shown.
        /// </summary>
        private IEnumerable<Brand> items;

        public ListBrand()
        {
            InitializeComponent();
			Title = "Merk";

            DataTemplate dataTemplate = new DataTemplate(typeof(BrandCell));

            this.List1.ItemTemplate = dataTemplate;
            this.List1.HasUnevenRows = true;

            if (Device.OS == TargetPlatform.Android)
            {
                this.List1.RowHeight = PMultiChange(50);
            }

            this.List1.ItemSelected += List1_ItemSelected;
            this.Search1.SearchButtonPressed += Search1_SearchButtonPressed;
            this.Search1.TextChanged += Search1_TextChanged;

            if (Settings.BuyApp.Contains("Buy"))
            {

            }
            else
            {
                // The counter is shared through Settings with the other pages, so an ad is
                // requested when it reads 0, 8, 16 and so on before it is incremented: one page
                // construction in eight.
                if (Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Settings.ShowAds++;
            }

            GetBrand();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Settings.ShowMe = true;

            GASConnect.Track_App_Page("learndoa.ListBrand");
        }

        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }

        private async void GetBrand()
        {
            BrandWebservice brandWebservice = new BrandWebservice();

            this.Indi2.IsRunning = true;
            this.Indi2.IsVisible = true;

            var source = await brandWebservice.GetBrandJsonAsync("brandq1.php");
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    items = source;
                    this.List1.ItemsSource = items;
                    // A null result makes Count throw into the catch below, and the spinner is
                    // still hidden after it.
                    if (source.Count() < 1)
                    {
                        this.DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
                    }
                }
                catch (Exception c)
                {

                }

                this.Indi2.IsRunning = false;
                this.Indi2.IsVisible = false;
            });
        }

        private void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, which this
            // check ignores.
            if (e.SelectedItem == null)
                return;
            Settings.ShowMe = false;
            var item = (Brand)e.SelectedItem;
            List1.SelectedItem = null;

            ListGadget listGadget = new ListGadget
            {
                BindingContext = item
            };
            Navigation.PushAsync(listGadget);
        }

        private void Search1_SearchButtonPressed(object sender, EventArgs e)
        {
        }

        private void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both sides are lower-cased, so the match is a case-insensitive substring test:
                // typing "alp" keeps "Alpha".
                this.List1.ItemsSource = items.Where(t => t.brand.ToLower().Contains(Search1.Text.ToLower())).ToList();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Multiplies by App.PMulti and truncates toward zero, so 50 with 1.5 gives 75.
        /// </summary>
        private int PMultiChange(int source)
        {
            return (Int32)(source * App.PMulti);
        }
    }
}
