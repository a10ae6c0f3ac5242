/*
 * Shows a list of up to twenty stores fetched from a web service, narrows it by search text, and
 * opens a detail page for the tapped store. The constructor sets up the list and its handlers, may
 * show an ad based on a counter, and then starts the asynchronous load. The ShowMe flag is set in
 * OnAppearing and cleared on selection; OnDisappearing reads it to decide whether to call the ad
 * service's ShowMe when leaving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
  public partial class ListNewStore : ContentPage
  {
    IEnumerable<Store> items; 
    public ListNewStore()
    {
      InitializeComponent();
      this.Title = "Terbaru";
      var template = new DataTemplate(typeof(StoreCell));
      List1.ItemTemplate = template;
      List1.HasUnevenRows = true;

      if(Device.OS == TargetPlatform.Android)
      {
          List1.RowHeight = PMultiChange(70);
      }         
      List1.ItemSelected += List1_ItemSelected;
      Search1.SearchButtonPressed += Search1_SearchButtonPressed;
      Search1.TextChanged += Search1_TextChanged;

      if (Helpers.Settings.BuyApp.Contains("Buy"))
      {
      }
      else
      {
        // Unless BuyApp contains "Buy", the ad shows when the counter is a multiple of ten (0, 10,
        // 20…), so the first visit shows it, and the counter then increments.
        if (Helpers.Settings.ShowAds % 10 == 0)
        {
          DependencyService.Get<IMyadmobinter>().Show();
        }
        Helpers.Settings.ShowAds++;
      }
      GetStore();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      Helpers.Settings.ShowMe = true;
      GASConnect.Track_App_Page("hpromo.ListNewStore");      
    }
    protected override void OnDisappearing()
    {
      if (Helpers.Settings.ShowMe)
      {
        DependencyService.Get<IMyadmobinter>().ShowMe();
      }
      base.OnDisappearing();
    }
    void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
      if (e.SelectedItem == null)
        return;
      // Clearing ShowMe stops OnDisappearing from calling ShowMe while navigating to the detail
      // page; OnAppearing sets it again on return.
      Helpers.Settings.ShowMe = false;
      Store store = (Store)e.SelectedItem;
      // Resetting the selection lets the same row be tapped again; the resulting event carries a
      // null item, which the guard above ignores.
      List1.SelectedItem = null;
      DetailStore ds = new DetailStore();
      ds.BindingContext = new Gadget(store.brand, store.pricenew, store.priceold);
      Navigation.PushAsync(ds);
    }
    void Search1_SearchButtonPressed(object sender, System.EventArgs e)
    {

    }
    void Search1_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        // Case-insensitive substring match on the gadget name; if items is still null because
        // loading hasn't finished, the exception is swallowed and the list is left unchanged.
        List1.ItemsSource = items.Where(t => t.gadget.ToLower().Contains(Search1.Text.ToLower())).ToList();
      }
      catch (System.Exception)
      {
      }
    }
    async void GetStore()
    {      
      var service = new StoreWebservice();

      this.Indi2.IsRunning = true;
      this.Indi2.IsVisible = true;
      var store = await service.GetStoreJsonAsync("storeq4.php?order=1&limit=20");
      Device.BeginInvokeOnMainThread(() =>
      {
        try
        {
          items = store;
          List1.ItemsSource = items;

          if (store.Count() < 1)
          {
            DisplayAlert("Data Kosong", "Data tidak ditemukan silahkan mencoba yg lain", "OK");
          }
        }
        catch (System.Exception)
        {

        }
        // The spinner is hidden even when the assignment or count above throws.
        this.Indi2.IsRunning = false;
        this.Indi2.IsVisible = false;
      });
    }

    private int PMultiChange(int source)
    {
        // Scales by App.PMulti and truncates, e.g. 70 with PMulti 1.5 gives 105.
        return (int)(source * App.PMulti);
    }
  }
}
