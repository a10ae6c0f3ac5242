/*
 * Loads Store records for the price range held by the bound Store and shows them in List1. It
 * filters that list as the search text changes. Selecting a row opens a DetailStore page for it.
 * Unless BuyApp contains "Buy", each construction bumps a shared ad counter and shows an ad on
 * multiples of 8. When the page disappears, an ad is shown unless it was left by selecting a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Myapp
{
    public partial class ListPrice : ContentPage
    {
        /// <summary>
        /// The last fetched result, which the search filter reads; it stays null until GetStore
        /// finishes.
        /// </summary>
        IEnumerable<Store> items;

        public ListPrice()
        {
            InitializeComponent();
            this.Title = "Pencarian";

            DataTemplate t = new DataTemplate(typeof(StoreCell));
            List1.ItemTemplate = t;
            List1.HasUnevenRows = true;

            if (Device.OS == TargetPlatform.Android)
            {
                // Android gets a fixed scaled row height, while other platforms rely on
                // HasUnevenRows and the cell's own height.
                List1.RowHeight = PMultiChange(90);
            }

            List1.ItemSelected += List1_ItemSelected;

            Search1.SearchButtonPressed += Search1_SearchButtonPressed;
            Search1.TextChanged += Search1_TextChanged;

            if (Myapp.Helpers.Settings.BuyApp.Contains("Buy"))
            {
                
            }
            else
            {
                // The counter is checked before it is incremented, so an ad shows when it holds 0,
                // 8, 16 and so on.
                if (Myapp.Helpers.Settings.ShowAds % 8 == 0)
                        {
                            DependencyService.Get<IMyadmobinter>().Show();
                        }
                        Myapp.Helpers.Settings.ShowAds++;
            }
        }

        protected override void OnBindingContextChanged()
        {
            // The BindingContext must be a Store; its pricemin and pricemax start the fetch, and a
            // null or non-Store context throws here.
            var t = this.BindingContext as Store;
            GetStore(t.pricemin, t.pricemax);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // ShowMe is raised each time the page appears and lowered only by a row selection, so
            // OnDisappearing shows the ad for any other way of leaving.
            Myapp.Helpers.Settings.ShowMe = true;
        }

        protected override void OnDisappearing()
        {
            if (Myapp.Helpers.Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }

            base.OnDisappearing();
        }

        void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return ends
            // that second call.
            if (e.SelectedItem == null)
                return;
            Myapp.Helpers.Settings.ShowMe = false;

            var item = e.SelectedItem as Store;
            // Clearing the selection lets the same row be tapped again later.
            List1.SelectedItem = null;
            DetailStore detail = new DetailStore();
            detail.BindingContext = new Gadget(item.brand, item.pricenew, item.priceold);
            this.Navigation.PushAsync(detail);
        }

        void Search1_SearchButtonPressed(object sender, EventArgs e)
        {

        }

        void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Filtering is a case-insensitive substring match on gadget, and empty text
                // matches every item; if items is still null, the exception is swallowed and the
                // list is left as it was.
                this.List1.ItemsSource = items.Where(t => t.gadget.ToLower().Contains(this.Search1.Text.ToLower())).ToList();
            } catch (Exception) { }
        }

        async void GetStore(int minprice, int maxprice)
        {
            StoreWebservice w = new StoreWebservice();
            Indi2.IsRunning = true;
            Indi2.IsVisible = true;
            // The query carries the range as plain numbers, e.g. 1000 and 5000 give
            // "storeq4.php?order=1&pricemin=1000&pricemax=5000".
            Store[] result = await w.GetStoreJsonAsync("storeq4.php?order=1&pricemin=" + minprice + "&pricemax=" + maxprice);
            // The list, alert and indicator are touched only on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    items = result;
                    this.List1.ItemsSource = items;

                    // The web service returns an empty array on any failure, so a failed fetch
                    // also ends in this alert.
                    if (result.Count() < 1)
                    {
                        this.DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
                    }

                }
                catch (Exception) { }
                // The indicator is hidden even if the block above threw.
                Indi2.IsRunning = false;
                Indi2.IsVisible = false;
            });
        }

        int PMultiChange(int source)
        {
            return (int)(source * App.PMulti);
        }
    }
}
