/*
 * Searches stores by gadget name. A bound Store supplies the first query, the search button sends
 * a new query with the typed text, and typing filters the last results locally. Each query shows
 * Indi2, replaces the list and alerts when nothing is found. Picking a row opens DetailStore bound
 * to a new Gadget built from the store's brand and its new and old prices. Ad counting and the
 * ShowMe flag work as on ListGadget.
 */
using Myapp.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Myapp
{
	public partial class ListSearch : ContentPage
	{
		IEnumerable<Store> items;
		public ListSearch()
		{
			InitializeComponent();
			Title = "Pencarian";
			DataTemplate template = new DataTemplate(typeof(StoreCell));
			List1.ItemTemplate = template;

			List1.HasUnevenRows = true;
			if (Device.OS == TargetPlatform.Android)
				List1.RowHeight = PMultiChange(90);

			List1.ItemSelected += List1_ItemSelected;
			Search1.SearchButtonPressed += Search1_SearchButtonPressed;
			Search1.TextChanged += Search1_TextChanged;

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

		/// <summary>
		/// Binding a Store starts a fetch straight away, using that store's gadget name as the
		/// search text.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			var md = (Store)BindingContext;
			GetStore(md.gadget);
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
			var md = (Store)e.SelectedItem;
			List1.SelectedItem = null;
			var details = new DetailStore();
			// DetailStore expects a Gadget, so one is assembled from the selected store's fields
			// rather than passing the Store itself.
			details.BindingContext = new Gadget(md.brand, md.pricenew, md.priceold);
			Navigation.PushAsync(details);
		}
		private void Search1_SearchButtonPressed(object sender, EventArgs e)
		{
			GetStore(Search1.Text);
		}
		private void Search1_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Filtering narrows only the array from the last fetch and sends no request; a
				// null array or text is swallowed.
				List1.ItemsSource = items.Where(t => t.gadget.ToLower().Contains(Search1.Text.ToLower())).ToList();
			}
			catch (Exception)
			{
			}
		}

		async void GetStore(string search)
		{
			StoreWebservice ws = new StoreWebservice();
			Indi2.IsRunning = true;
			Indi2.IsVisible = true;

			// A null search becomes empty, and the text is URL-escaped so spaces or ampersands
			// stay inside the gadget parameter.
			Store[] result = await ws.GetStoreJsonAsync("storeq1.php?order=1&gadget=" + Uri.EscapeDataString(search ?? ""));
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
