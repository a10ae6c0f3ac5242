/*
 * Lists the gadgets of one Brand. Binding a Brand titles the page with its name and fetches that
 * brand's gadgets by its itemid, and typing then filters the last fetched array locally. Picking a
 * row opens DetailStore bound to that Gadget. Settings.ShowMe is set on appearing and cleared on
 * selection, so IMyadmobinter.ShowMe() runs only when the page is left by some other route.
 */
using Myapp.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Myapp
{
	public partial class ListGadget : ContentPage
	{
		IEnumerable<Gadget> items;
		public ListGadget()
		{
			InitializeComponent();
			Title = "Tipe";
			DataTemplate template = new DataTemplate(typeof(GadgetCell));
			List1.ItemTemplate = template;

			List1.HasUnevenRows = true;
			if (Device.OS == TargetPlatform.Android)
				List1.RowHeight = PMultiChange(40);
			List1.ItemSelected += List1_ItemSelected;
			Search1.SearchButtonPressed += Search1_SearchButtonPressed;
			Search1.TextChanged += Search1_TextChanged;

			if (Settings.BuyApp.Contains("Buy"))
			{

			}
			else
			{
				// Unless BuyApp contains "Buy", an ad shows when the shared counter is a multiple
				// of 8, and the counter always advances; counts 0, 8 and 16 each show one.
				if (Settings.ShowAds % 8 == 0)
					DependencyService.Get<IMyadmobinter>().Show();
				Settings.ShowAds++;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var md = (Brand)BindingContext;
			Title = md.brand;
			GetGadget();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Settings.ShowMe = true;
		}
		protected override void OnDisappearing()
		{
			if (Settings.ShowMe)
				DependencyService.Get<IMyadmobinter>().ShowMe();
			base.OnDisappearing();
		}

		void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;
			Settings.ShowMe = false;
			var md = (Gadget)e.SelectedItem;
			// Clearing the selection lets the same row be tapped again; the null selection event
			// this raises returns at the check above.
			List1.SelectedItem = null;
			var details = new DetailStore();
			details.BindingContext = md;
			Navigation.PushAsync(details);
		}
		private void Search1_SearchButtonPressed(object sender, System.EventArgs e)
		{
		}
		private void Search1_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			try
			{
				// The match is case-insensitive on the gadget name; with nothing loaded or null
				// text the exception is swallowed and the list stays as it was.
				List1.ItemsSource = items.Where(t => t.gadget.ToLower().Contains(Search1.Text.ToLower())).ToList();
			}
			catch (Exception)
			{
			}
		}

		async void GetGadget()
		{
			GadgetWebservice ws = new GadgetWebservice();
			var md = (Brand)BindingContext;
			Indi2.IsRunning = true;
			Indi2.IsVisible = true;

			Gadget[] result = await ws.GetGadgetJsonAsync("gadgetq1.php?brandid=" + md.itemid);
			// List updates are posted to the main thread; a null result makes Count throw, which
			// is swallowed, yet the indicator is still hidden.
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					items = result;
					List1.ItemsSource = items;
					if (result.Count() < 1)
						DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
				}
				catch (Exception)
				{
				}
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
