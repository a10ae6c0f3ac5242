/*
 * Builds a menu page of six buttons; each one opens a DetailStore page for one folder, after the
 * user may be asked to download that folder's .tar.gz archive and after it may be extracted. A
 * click goes through GetFile, which can prompt and download, then GetData, which can extract, then
 * CallStore, which navigates. On Android and Windows Phone, GetFile does not call GetData after a
 * download. The "Status" subscription made in the constructor does that when a message arrives.
 * Settings.ShowMe is shared by CallStore and the appearing and disappearing handlers to decide
 * whether the ShowMe ad call runs.
 */
using System;
using System.Net.Http;
using Myapp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
	public partial class Mymenu2 : ContentPage
    {
    	public Mymenu2()
		{
        	InitializeComponent();
            Title = "Book";
            iButton11.WidthRequest = App.MenuW1;
            iButton1.WidthRequest = App.MenuW1;
            iButton2.WidthRequest = App.MenuW1;
            iButton3.WidthRequest = App.MenuW1;
            iButton4.WidthRequest = App.MenuW1;
            iButton5.WidthRequest = App.MenuW1;
            iButton6.WidthRequest = App.MenuW1;
            aButton11.BackgroundColor = Color.FromHex("4b993f");
            aButton1.BackgroundColor = Color.FromHex("4b993f");
            aButton2.BackgroundColor = Color.FromHex("4b993f");
            aButton3.BackgroundColor = Color.FromHex("7dbb2a");
            aButton4.BackgroundColor = Color.FromHex("7dbb2a");
            aButton5.BackgroundColor = Color.FromHex("df6d45");
            aButton6.BackgroundColor = Color.FromHex("df6d45");
            Button1.Clicked += Button1_Click;
            Button2.Clicked += Button2_Click;
            Button3.Clicked += Button3_Click;
            Button4.Clicked += Button4_Click;
            Button5.Clicked += Button5_Click;
            Button6.Clicked += Button6_Click;
            Button11.Font = Device.OnPlatform(Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold),
                Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold), Font.SystemFontOfSize(App.FLarge, FontAttributes.Bold));
            Button11.Text = "Favorites";
            labelLoading.FontSize = Device.OnPlatform(
                App.FSmall,
                App.FSmall,
                App.FMedium);
            labelLoading.FontAttributes = FontAttributes.Bold;
            Indi1.IsRunning = true;
            Indi1.IsVisible = true;
            // Ads are skipped when BuyApp contains "Buy". Otherwise the interstitial shows when
            // the counter is a multiple of 8 before it is incremented, for example at 0, 8 and 16,
            // so one page construction in eight shows it.
            if (Settings.BuyApp.Contains("Buy"))
            {
                
            }
            else
            {
                if ((Settings.ShowAds % 8) == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Settings.ShowAds = (Settings.ShowAds + 1);
            }
            // A Status message is acted on only while the loading panel is visible, that is after
            // a download has started. CallStore hides the panel, so messages arriving after
            // navigation are ignored.
            MessagingCenter.Subscribe<Store, Message>(this, "Status", (sender, message) => {
            if (stackLoading.IsVisible)
            GetData(message.foldername, message.filename, message.order, message.level);
            });
		}
		
		protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is set on every appearance so that leaving the page normally runs ShowMe in
            // OnDisappearing. CallStore clears it first, so pushing the detail page does not.
            Settings.ShowMe = true;
            GASConnect.Track_App_Page("learndoa.Mymenu2");
        }
        
        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }
        
        /// <summary>
        /// Callers pass the folder name, order and level, which land in Gadget's brand, pricenew
        /// and priceold positions in that order.
        /// </summary>
        void CallStore(string brand, int pricenew, int priceold)
        {
            Settings.ShowMe = false;
            stackLoading.IsVisible = false;
            Gadget gadget = new Gadget(brand,pricenew,priceold);
            DetailStore p = new DetailStore();
            p.BindingContext = gadget;
            Navigation.PushAsync(p);
        }
        
        /// <summary>
        /// Extracts the archive when CheckFile reports true for the image path, then navigates only
        /// if extraction succeeded. When CheckFile reports false, it navigates at once.
        /// </summary>
        async void GetData(string foldername,string filename,int order,int level)
        {
        	string svgpath = foldername + "/svg/" + filename + ".svg";
            // Windows Phone checks a backslash-separated png path instead of the svg one, for
            // example a1\png\a1b1.png.
            if(Device.OS == TargetPlatform.WinPhone)
            {
                svgpath = foldername + "\\png\\" + filename + ".png";
            }
            string filepath = filename + ".tar.gz";
            if(DependencyService.Get<IMypath>().CheckFile(svgpath))
            {
                var service = new StoreWebservice();
                labelLoading.Text = "Loading...";
                stackLoading.IsVisible = true;
                bool ok = await service.ExtractAsync(filepath);
                // On failure only the loading panel is hidden, and the user stays on the menu.
                if (ok)
                Xamarin.Forms.Device.BeginInvokeOnMainThread (() => {
                CallStore(foldername,order,level);
                });
                else
                    stackLoading.IsVisible = false;
            }
            else
            {
            	CallStore(foldername,order,level);
            }
        }
        /// <summary>
        /// Offers a download only when CheckFile reports true for both the image path and the
        /// archive name. Every other combination goes straight to GetData.
        /// </summary>
        async void GetFile(string foldername,string filename,int order,int level)
        {
        	string svgpath = foldername + "/svg/" + filename + ".svg";
            if(Device.OS == TargetPlatform.WinPhone)
            {
                svgpath = foldername + "\\png\\" + filename + ".png";
            }
            string filepath = filename + ".tar.gz";
            if(DependencyService.Get<IMypath>().CheckFile(svgpath))
            {
                if(DependencyService.Get<IMypath>().CheckFile(filepath))
                {
            	// Choosing No ends the flow with no download and no navigation.
            	var answer = await DisplayAlert("Download?", "Would you like to download Iqra data", "Yes", "No");
            	if (answer) 
            	{
                var service = new StoreWebservice();
                labelLoading.Text = "Downloading...";
                stackLoading.IsVisible = true;
                // Here the Message carries the arguments so that the Status subscriber can call
                // GetData later. Other platforms call GetData themselves once the awaited download
                // returns.
                if(Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.WinPhone)
                {
                await service.DownloadAsync(filepath,new Message(foldername,filename,order,level));
                }
                else
                {
                await service.DownloadAsync(filepath);
            	Xamarin.Forms.Device.BeginInvokeOnMainThread (() => {
                GetData(foldername,filename,order,level);
                });
                }
            	}
                }
                else
                {
                GetData(foldername,filename,order,level);
                }
            }
            else
            {
            	GetData(foldername,filename,order,level);
            }
        }
        
        /// <summary>
        /// Each button N passes folder aN, file aNb1, order 1 and level N. For Button1 this checks
        /// a1/svg/a1b1.svg and the archive a1b1.tar.gz.
        /// </summary>
        void Button1_Click(object sender, EventArgs e)
        {
        	GetFile("a1","a1b1",1,1);
        }
        void Button2_Click(object sender, EventArgs e)
        {
        	GetFile("a2","a2b1",1,2);
        }
        void Button3_Click(object sender, EventArgs e)
        {
        	GetFile("a3","a3b1",1,3);
        }
        void Button4_Click(object sender, EventArgs e)
        {
        	GetFile("a4","a4b1",1,4);
        }
        void Button5_Click(object sender, EventArgs e)
        {
        	GetFile("a5","a5b1",1,5);
        }
        void Button6_Click(object sender, EventArgs e)
        {
        	GetFile("a6","a6b1",1,6);
        }
	}
}
