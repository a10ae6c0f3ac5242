/*
 * Shows a list of Store rows for the user's area. The constructor sets up the list, a header row
 * and the ad counter, then starts GetGlokasi without waiting for it. GetGlokasi reverse-geocodes
 * the coordinates in Myconstants.lokasi and maps the city to a local database key. It then passes
 * a query path to GetStore, which fetches the rows and fills the list on the main thread. Each
 * fetch drives its own activity indicator: Indi1 for the location and Indi2 for the rows. Tapping
 * a row offers to save an alarm through a platform service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Myapp.Helpers;


namespace Myapp
{
	public partial class ListStore2 : ContentPage
	{
		IEnumerable<Store> items;
        Gadget myItem;

		public ListStore2()
		{

            InitializeComponent();

			this.Title = "Search..";

			var cell = new DataTemplate(typeof(StoreCell));

			List1.ItemTemplate = cell;

            List1.HasUnevenRows = true;

            // Only Android gets a fixed row height, scaled by App.PMulti; with PMulti 1.5 it is
            // 60.
            if (Device.OS == TargetPlatform.Android) { List1.RowHeight = PMultiChange(40); }


            List1.ItemSelected += List1_ItemSelected;
            Label1.VerticalTextAlignment = TextAlignment.Center;
            Label1.HorizontalTextAlignment = TextAlignment.Center;
            Label1.TextColor = Color.FromHex("FFEB3B");
            Label1.FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro);

            var labelprogram = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold,
                Text = "Program",
            };

            var labeltime = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold,
                Text = "Jam",
            };

            // One auto-height row split 3:1, the same proportions StoreCell2 gives its columns, so
            // the Program and Jam headings line up with a name column and a narrow right column.
            var grid = new Grid
            {
                Padding = new Thickness(5, 5, 5, 5),
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,


                RowDefinitions =
                {
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
				},
                ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				}
            };

            grid.Children.Add(labelprogram, 0, 0);
            grid.Children.Add(labeltime, 1, 0);

            Layout1.Children.Add(grid);

            if (Settings.BuyApp.Contains("Buy")) { }
            else
            {
                if (Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Settings.ShowAds++;
            }

            // The async void call returns at its first await, so the constructor finishes before
            // any location or list data arrives.
            GetGlokasi();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Settings.ShowMe = true;
            GASConnect.Track_App_Page("ishalat.ListStore2");
        }

        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }
        async private void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with null, and this
            // return ignores that second call; clearing the selection lets the same row be tapped
            // again.
            if (e.SelectedItem == null)
                return;
            // With ShowMe cleared, OnDisappearing skips its ad call until OnAppearing sets the
            // flag again.
            Settings.ShowMe = false;
            Store selectedItem = (Store)e.SelectedItem;
            List1.SelectedItem = null;

                bool answer = await DisplayAlert("Set Alarm?", "Tambahkan alarm jadwal " + selectedItem.gadget + "?", "Yes", "No");
                if (answer == true)
                {
                    // image2 must hold integer text, since int.Parse throws on anything else.
                    DependencyService.Get<IMyalarm>().SaveAlarm(selectedItem.gadget, int.Parse(selectedItem.image2));
                }
                else { }
            }

        async private void GetStore(string url)
        {
            StoreWebservice service = new StoreWebservice();

            Indi2.IsRunning = true;
            Indi2.IsVisible = true;

                var result = await service.GetStoreJsonAsync(url);

            // List, label and spinner updates are queued on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
            try
            {


                items = result;

                List1.ItemsSource = items;

                // Label1 ends up showing the stampx of the last row; with no rows it keeps its
                // previous text.
                foreach (Store stock in result)
                {
                    Label1.Text = "Last update: " + stock.stampx;
                }

                // Count() enumerates result again; zero rows brings up an alert instead of leaving
                // an empty list unexplained.
                if (result.Count() < 1)
                {
                    DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
                }
                
            }
            catch (Exception ex) { }
                
                // The spinner is hidden after the catch, so it also stops when a null result makes
                // the foreach throw and the empty-data alert is skipped.
                Indi2.IsRunning = false;
                Indi2.IsVisible = false;
            });
        }

        private int PMultiChange(int source)
        {
            // Scales a size by App.PMulti and truncates toward zero: 45 with PMulti 1.3 gives
            // 58.5, returned as 58.
            return (int)((source) * App.PMulti);
        }

        async private void GetGlokasi()
        {
            GlokasiWebservice service = new GlokasiWebservice();

            Indi1.IsRunning = true;
            Indi1.IsVisible = true;
            var result = await service.GetGlokasiJsonAsync(Myconstants.lokasi.latitude.ToString(), Myconstants.lokasi.longitude.ToString());

            // This name is kept when no component matches, or when the loop throws before one
            // matches.
            string city = "Unknown";

            Device.BeginInvokeOnMainThread(() =>
            {

            try
            {
                foreach (GlokasiJson lokasi in result)
                {
                    // Only the first type of each component is checked, and if several components
                    // match, the last one wins; an empty types array or a null result throws and
                    // is swallowed.
                    if (lokasi.types[0].Contains("administrative_area_level_2"))
                    {
                        city = lokasi.long_name.Replace("Kota ", string.Empty);
                    }
                }
            }
            catch (Exception ex) { }

                Indi1.IsRunning = false;
                Indi1.IsVisible = false;

                // A positive key loads that city's rows under its name as the title; any other key
                // falls back to the Jakarta title and the fixed item id 83.
                int myLokasi = App.GadgetDatabase.GetKeyon(city);

                if(myLokasi > 0){
                    this.Title = city;
                    GetStore("waktu.php?itemid=" + myLokasi);

                }else
                {
                    this.Title = "Jakarta";
                    GetStore("waktu.php?itemid=83");
                }

            });
        }
	}

	/// <summary>
	/// A code-built list cell: brand and gadget sit stacked on the left and image1 on the right,
	/// and on iOS the height grows with the length of the gadget text.
	/// </summary>
	public class StoreCell2 : ViewCell
	{
		public StoreCell2()
		{

			var cat1 = new Label
			{
				VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.White,
				FontSize = Device.OnPlatform(App.FPico, App.FPico, App.FNano),
                FontAttributes = FontAttributes.Bold,

            };
			cat1.SetBinding(Label.TextProperty, "brand");

			var cat3 = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.FromHex ("2196F3"),
				FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold,
            };
			cat3.SetBinding(Label.TextProperty, "gadget");

			var cats = new Label
			{
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
            };
            cats.SetBinding(Label.TextProperty, "image1");

			var grid = new Grid
			{
				Padding = new Thickness(5, Device.OnPlatform(0, 0, 5), 5, Device.OnPlatform(0, 0, 5)), // in-cell-padding
				RowSpacing = 0, // no space between rows = directly on topof each other! :)
				BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,

				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
				}
			};

			// brand and gadget stack in the wider left column, and image1 takes the right quarter.
			grid.Children.Add(new StackLayout { Children = { cat1, cat3 } }, 0, 0);
			grid.Children.Add(cats, 1, 0);
			View = grid;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

            // Only iOS changes Height here; other platforms keep whatever height the list
            // supplies.
            if (Device.OS == TargetPlatform.iOS){ 
			try
			{
				// A BindingContext that is not a Store, or a null gadget, throws into the empty
				// catch and leaves Height unchanged.
				Store p = (Store)BindingContext;

                // Thresholds and increments both scale with PMulti. With PMulti 1, a 90-character
                // gadget passes the 80 check, so it adds 60 and then 20 more: 80 in total, added
                // to the cell's current Height.
                if (p.gadget.Length > PMultiChange(120))
                {
                    Height = Height + PMultiChange(75);
                }
                else if (p.gadget.Length > PMultiChange(80))
                {

                    Height = Height + PMultiChange(60);
                }
                else if (p.gadget.Length > PMultiChange(40))
                {
                    Height = Height + PMultiChange(45);
                }
                else
                {
                    Height = Height + PMultiChange(30);
                }
				Height = Height + PMultiChange(20);

			}
			catch
			{
			}
            }

		}

        /// <summary>
        /// Same truncating PMulti scaling as the page's own PMultiChange, used here for the height
        /// thresholds and increments.
        /// </summary>
        private int PMultiChange(int source)
        {
            return (int)((source) * App.PMulti);
        }
	}
}
