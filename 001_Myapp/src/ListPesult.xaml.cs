/*
 * Lists every Pesult from App.PesultDatabase on a page titled Favorites, reloading them each time
 * the page appears and filtering them as the search text changes. Choosing a row pushes a
 * DetailStore page bound to a Gadget built from that row. The Settings.ShowMe flag links
 * OnAppearing, row selection and OnDisappearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Myapp
{
    public partial class ListPesult : ContentPage
    {
        /// <summary>
        /// Set in OnAppearing; the text filter always starts from this full set, not from the list
        /// currently shown.
        /// </summary>
        IEnumerable<Pesult> items;
        public ListPesult()
        {
            InitializeComponent();
            Title = "Favorites";
            var template = new DataTemplate(typeof(PesultCell));
            List1.ItemTemplate = template;
            List1.HasUnevenRows = true;
            if (Device.OS == TargetPlatform.Android)
            {
                List1.RowHeight = PMultiChange(55);
            }
            List1.ItemSelected += List1_ItemSelected;
            Search1.SearchButtonPressed += Search1_SearchButtonPressed;
            Search1.TextChanged += Search1_TextChanged;

            if (!Helpers.Settings.BuyApp.Contains("Buy"))
            {
                // With ShowAds at 0, 8, 16 and so on, Show runs, so once in every eight
                // constructions while BuyApp lacks "Buy".
                if (Helpers.Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Helpers.Settings.ShowAds += 1;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Helpers.Settings.ShowMe = true;
            items = App.PesultDatabase.GetItemsAll();
            List1.ItemsSource = items;
            GASConnect.Track_App_Page("evtaren.ListPesult");
        }
        protected override void OnDisappearing()
        {
            // Stays true unless a row was picked, so pushing the detail page skips ShowMe.
            if (Helpers.Settings.ShowMe == true)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }
        private void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection fires this event with null.
            if (e.SelectedItem == null)
                return;
            Helpers.Settings.ShowMe = false;
            var item = (Pesult)e.SelectedItem;
            var gadget = new Gadget(item.brand, item.pricenew, item.priceold);
            var detail = new DetailStore { BindingContext = gadget };
            Navigation.PushAsync(detail);
        }
        void Search1_SearchButtonPressed(object sender, EventArgs e)
        {
        }
        void Search1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both sides are lowercased, so "Ph" matches "phone"; empty text matches every
                // item.
                List1.ItemsSource = items.Where(t => t.description.ToLower().Contains((Search1.Text).ToLower())).ToList();
            }
            catch (Exception)
            {
            }
        }
        int PMultiChange(int source)
        {
            // The cast truncates, so 55 times 1.5 gives 82.
            return (int)(source * App.PMulti);
        }
    }
}
