/*
 * Builds a menu page of eight level buttons and opens a store detail page for the chosen level.
 * Each click handler passes a fixed folder, file name, order and level to GetData. GetData either
 * opens the store page at once or first extracts an archive, depending on what the platform path
 * service reports. Ads are shown every eighth time the page is built unless the purchase setting
 * contains "Buy", and again when the page disappears, unless CallStore has just cleared
 * Settings.ShowMe. A Store "Status" message re-runs GetData only while the loading panel is
 * visible.
 */
using System;
using Myapp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
    public partial class Mymenu : ContentPage
    {
	public Mymenu ()
		{
			InitializeComponent();

			Title = "Level";

			iButton11.WidthRequest = App.MenuW1;
			iButton1.WidthRequest = App.MenuW1;
			iButton2.WidthRequest = App.MenuW1;
			iButton3.WidthRequest = App.MenuW1;
			iButton4.WidthRequest = App.MenuW1;
			iButton5.WidthRequest = App.MenuW1;
			iButton6.WidthRequest = App.MenuW1;
			iButton7.WidthRequest = App.MenuW1;
			iButton8.WidthRequest = App.MenuW1;
			
			aButton11.BackgroundColor = Color.FromHex("4b993f");
			aButton1.BackgroundColor = Color.FromHex("4b993f");
			aButton2.BackgroundColor = Color.FromHex("4b993f");
			
			aButton3.BackgroundColor = Color.FromHex("7dbb2a");
			aButton4.BackgroundColor = Color.FromHex("7dbb2a");
			
			aButton5.BackgroundColor = Color.FromHex("df6d45");
			aButton6.BackgroundColor = Color.FromHex("df6d45");
			
			aButton7.BackgroundColor = Color.FromHex("dc8948");
			aButton8.BackgroundColor = Color.FromHex("dc8948");

			Button1.Clicked += Button1_Click;
			Button2.Clicked += Button2_Click;
			Button3.Clicked += Button3_Click;
			Button4.Clicked += Button4_Click;
			Button5.Clicked += Button5_Click;
			Button6.Clicked += Button6_Click;
			Button7.Clicked += Button7_Click;
			Button8.Clicked += Button8_Click;
			

			Button11.Font = Device.OnPlatform<Font>(Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold), Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold), Font.SystemFontOfSize(App.FLarge, FontAttributes.Bold));
			Button11.Text = "List Doa";
			labelLoading.FontSize = Device.OnPlatform(App.FSmall,App.FSmall,App.FMedium);
			labelLoading.FontAttributes = FontAttributes.Bold;

			Indi1.IsRunning = true;
			Indi1.IsVisible = true;
			
			if (Settings.BuyApp.Contains("Buy"))
			{
			}
			else
			{
				// The counter is checked before it is incremented, so ads show on counts 0, 8, 16
				// and so on.
				if (Settings.ShowAds % 8 == 0)
				{
					DependencyService.Get<IMyadmobinter>().Show();
				}
				Settings.ShowAds++;
			}

			// Once CallStore hides the loading panel, later "Status" messages are ignored.
			MessagingCenter.Subscribe<Store, Message>(this, "Status", (sender, message) =>
			{
				if (stackLoading.IsVisible)
					GetData(message.foldername, message.filename, message.order,message.level);
				
			}); 
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Reset on each appearance so returning from the store page re-enables the ad on the
            // next departure.
            Settings.ShowMe = true;
            GASConnect.Track_App_Page("learndoa.Mymenu");

        }
		protected override void OnDisappearing()
        {
            // CallStore sets ShowMe to false before navigating, so moving to the store page shows
            // no ad here.
            if (Settings.ShowMe == true)
            {
				DependencyService.Get<IMyadmobinter>().ShowMe();
            }

            base.OnDisappearing();
        }
       
        private void CallStore(string brand,int pricenew, int priceold)
        {
			Settings.ShowMe = false;

			// Hidden before navigating, which also stops the "Status" subscription from calling
			// GetData again.
			stackLoading.IsVisible = false;

			Gadget gadget = new Gadget(brand, pricenew, priceold);
            var page = new DetailStore();
            page.BindingContext = gadget;
            Navigation.PushAsync(page);
		}

		//get data and store in local...
		async void GetData(string foldername,string filename,int order, int level)
		{
			// For Button3 this gives "a0/svg/a0d1.svg" and the archive "a0d1.tar.gz". WinPhone
			// uses a PNG path with backslashes instead.
			var imagePath = $"{foldername}/svg/{filename}.svg";
			
			if(Device.OS == TargetPlatform.WinPhone)
				imagePath = $"{foldername}\\png\\{filename}.png";

			var archiveName = $"{filename}.tar.gz";

			var file = DependencyService.Get<IMypath>().CheckFile(imagePath);

			// When CheckFile returns true, the archive is extracted first. The store page opens
			// only if extraction succeeds; otherwise the loading panel is hidden again.
			if (file)
			{
				var connect = new StoreWebservice();
				 labelLoading.Text = "Loading...";
				stackLoading.IsVisible = true;
				var extracted = await connect.ExtractAsync(archiveName);
				if(extracted)
					Device.BeginInvokeOnMainThread(()=>CallStore(foldername, order, level));
				else
					stackLoading.IsVisible = false;
				
			}
			else
			{
				// The folder name becomes the gadget brand, and order and level are passed as its
				// two prices. Button3, for example, yields Gadget("a0", 1, 3).
				CallStore(foldername, order, level);
			}

		}

		void Button1_Click(object sender, EventArgs e)
        {
			 GetData("a0","a0b1",1,1);
		}
        void Button2_Click(object sender, EventArgs e)
        {
		 	GetData("a0","a0c1",1,2);
		}
        void Button3_Click(object sender, EventArgs e)
        {
		 	GetData("a0","a0d1",1,3);
		}
        void Button4_Click(object sender, EventArgs e)
        {
             GetData("a0","a0e1",1,4);
		}
        void Button5_Click(object sender, EventArgs e)
        {
             GetData("a0","a0f1",1,5);
		}
        void Button6_Click(object sender, EventArgs e)
        {
		 	GetData("a0","a0g1",1,6);
		}
        void Button7_Click(object sender, EventArgs e)
        {
		 	GetData("a0","a0h1",1,7);
		}
        void Button8_Click(object sender, EventArgs e)
        {
		 	GetData("a0","a0i1",1,8);
		}
    }
}
