/*
 * Page that uses a string binding context as a search term, loads matching Store records from a
 * web service and lists them with StoreCell3 rows. Typing in the search bar filters the loaded
 * records locally without another request, and tapping a row offers to save an alarm through the
 * IMyalarm dependency service. The constructor builds a header row and may show an interstitial
 * ad. The shared ShowMe setting is set true in OnAppearing and cleared by a row selection, and
 * OnDisappearing calls the ad service's ShowMe only while it is still true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
    public partial class ListStore3 : ContentPage
    {
        /// <summary>
        /// Full result of the last fetch; the search filter always runs against this rather than
        /// the filtered list, and it stays null until GetStore has finished.
        /// </summary>
        IEnumerable<Store> items;
        /// <summary>
        /// Search term taken from the binding context; it is used both as the page title and as the
        /// query sent by GetStore.
        /// </summary>
        String myItem;

        public ListStore3()
        {
            InitializeComponent();

            Title = "Program";

            var cell = new DataTemplate(typeof(StoreCell3));
            List1.ItemTemplate = cell;
            List1.HasUnevenRows = true;

            // On Android the row height is the value 60 scaled by App.PMulti.
            if (Device.OS == TargetPlatform.Android)
            {
                List1.RowHeight = PMultiChange(60);
            }

            List1.ItemSelected += List1_ItemSelected;

            Search1.SearchButtonPressed += Search1_SearchButtonPressed;

            Search1.TextChanged += Search1_TextChanged;

            Label1.VerticalTextAlignment = TextAlignment.Center;
            Label1.HorizontalTextAlignment = TextAlignment.Center;
            Label1.TextColor = Color.FromHex("FFEB3B");
            Label1.FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro);

            var label1 = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold,
                Text = "Program",
            };

            var label9 = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold,
                Text = "Show",
            };

            Grid grid = new Grid
            {
                Padding = new Thickness(5, 5, 5, 5),
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            grid.Children.Add(label1, 0, 0);
            grid.Children.Add(label9, 1, 0);

            Layout1.Children.Add(grid);

            // The ad step is skipped when BuyApp contains "Buy". Otherwise the ad shows only when
            // the counter is a multiple of 8, checked before the increment: counts 0, 8 and 16
            // show it, while 1 to 7 do not.
            if (Helpers.Settings.BuyApp.Contains("Buy"))
            {
            }
            else
            {
                if (Helpers.Settings.ShowAds % 8 == 0)
                {
                    Xamarin.Forms.DependencyService.Get<IMyadmobinter>().Show();
                }
                Helpers.Settings.ShowAds++;
            }
    
        }

        protected override void OnBindingContextChanged()
        {
            // BindingContext must be a non-null string, because the cast fails for other types and
            // GetStore calls ToLower on the value.
            myItem = (string)BindingContext;
            Title = myItem;
            GetStore();
        }

        async void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, and this guard
            // ends that second call.
            if (e.SelectedItem == null)
                return;
            // Stops OnDisappearing from calling the ad service after a selection until OnAppearing
            // sets the flag back.
            Helpers.Settings.ShowMe = false;

            Store store = (Store)e.SelectedItem;
            // Resetting the selection lets the same row be tapped again.
            List1.SelectedItem = null;

            bool answer = await DisplayAlert("Set Alarm?", "Tambahkan alarm jadwal " + store.gadget + "?", "Yes", "No");

            if (answer)
            {
                // image2 is parsed as the alarm's int stamp, so a non-numeric value throws
                // FormatException here.
                Xamarin.Forms.DependencyService.Get<IMyalarm>().SaveAlarm(store.gadget, Int32.Parse(store.image2));
            }
         }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Helpers.Settings.ShowMe = true;
        }

        protected override void OnDisappearing()
        {
            if (Helpers.Settings.ShowMe)
            {
                Xamarin.Forms.DependencyService.Get<IMyadmobinter>().ShowMe();
            }

            base.OnDisappearing();
        }

        void Search1_SearchButtonPressed(object sender, EventArgs e)
        {

        }

        async void GetStore()
        {
            StoreWebservice service = new StoreWebservice();

            Indi2.IsRunning = true;
            Indi2.IsVisible = true;

            // The term is lowercased and escaped, so "Foo Bar" becomes the query
            // store5.php?search=foo%20bar.
            Store[] jsonObject = await service.GetStoreJsonAsync("store5.php?search=" + Uri.EscapeDataString(myItem.ToLower()));

            Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        items = jsonObject;
                        List1.ItemsSource = items;

                        // Each pass overwrites the label, leaving the stampx of the last record.
                        // An empty result leaves it unchanged.
                        foreach (Store myStore in jsonObject)
                        {
                            Label1.Text = "Last update: " + myStore.stampx;
                        }

                        if (jsonObject.Count() < 1)
                        {
                            DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
                        }
                    }
                    catch (Exception)
                    {

                    } 

                    // These lines sit outside the try, so the spinner is hidden even when the
                    // handling above throws.
                    Indi2.IsRunning = false;
                    Indi2.IsVisible = false;
                });
        }

        void Search1_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (items == null)
            {
                return;
            }

            // The match is a case-insensitive substring test on gadget, with a null gadget or null
            // search text treated as empty. Empty text therefore matches every item and restores
            // the full list, and "ab" keeps "Tab" but not "Tb".
            List1.ItemsSource = items.Where(t => (t.gadget ?? "").ToLower().Contains((Search1.Text ?? "").ToLower())).ToList();
        }

     
        /// <summary>
        /// Truncates toward zero: with PMulti 1.5, 60 becomes 90 and 45 becomes 67.
        /// </summary>
        int PMultiChange(int source)
        {
            return (int)(source * App.PMulti);
        }
    }
}
