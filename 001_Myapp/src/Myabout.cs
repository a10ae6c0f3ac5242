/*
 * About page that builds two text labels in code, sets which buttons are visible by platform and
 * device brand, and advances the shared ad counter. Button10 opens the share page. Button2 leads
 * to purchase actions: an action sheet that calls the in-app service on Android, or the Myinapp
 * page on iOS. ShowMe is set on appearing and cleared before navigating to share, so
 * OnDisappearing reaches the ad service's ShowMe only when the page is left some other way.
 */
using Myapp.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Myapp
{
    public partial class Myabout : ContentPage
    {
        private Label aboutLabel;
        private Label descLabel;
        
        public Myabout()
        {
            InitializeComponent();
			Title = "About";
            Button2.Clicked += Button2_Click;
            Button10.Clicked += Button10_Click;
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // only Windows Phone gets the larger font size, here and in descLabel.
            this.aboutLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<int>(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
                Text = "About this app"
            };
            this.descLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<int>(App.FMicro, App.FMicro, App.FSmall),
                Text = "Learn to pray more easier, study anywhere and anytime. Learn Doa is a free application to help learn to pray more easily anywhere and anytime. You can learn to read the daily prayer helped with audio that has been provided to facilitate the memorization process. In this application there are a variety of prayer to your daily routine from morning till evening. Equipped with a qualified Arabic, Indonesian translation and English as well as with audio readings to help you. \n\nPlease leave a review and suggestions for the good development of this application further, thanks."
            };
            Layout1.Children.Add(aboutLabel);
            Layout1.Children.Add(descLabel);
            // Android devices whose reported brand contains "blackberry", in any letter case, lose
            // aButton10.
            if (Device.OS == TargetPlatform.Android && App.DeviceBrand.ToLower().Contains("blackberry"))
            {
                aButton10.IsVisible = false;
            }
            // With the next check, aButton2 ends hidden on Android devices reporting a blackberry
            // brand and on platforms other than iOS and Android; on iOS it keeps its markup
            // default.
            if (Device.OS != TargetPlatform.iOS)
            {
                aButton2.IsVisible = false;
            }
            if (Device.OS == TargetPlatform.Android && !App.DeviceBrand.ToLower().Contains("blackberry"))
            {
                aButton2.IsVisible = true;
            }

            if (Settings.BuyApp.Contains("Buy"))
            {

            }
            else
            {
                // This is the same shared counter the other pages use, so an ad is requested at
                // counts 0, 8, 16 and so on.
                if (Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Settings.ShowAds++;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Settings.ShowMe = true;
        }

        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }
  
        private void Button10_Click(object sender, EventArgs e)
        {
            Settings.ShowMe = false;
            Navigation.PushAsync(new Myshare());
        }

        private async void Button2_Click(object sender, EventArgs e)
        {
            if (Device.OS == TargetPlatform.Android)
            {
                string[] array = new string[] { "Remove Ads", "Restore Purchases" };
                string response = await this.DisplayActionSheet("Choose Transaction?", "Cancel", null, array);
                // Choosing Cancel does nothing. The other two options call the in-app service's
                // purchase or restore.
                if (response.Contains("Cancel"))
                {
                }
                else if (response.Contains("Remove Ads"))
                {
                    DependencyService.Get<IMyinapp>().BuyMe();
                }
                else if (response.Contains("Restore Purchases"))
                {
                    DependencyService.Get<IMyinapp>().RestoreMe();
                }
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                await Navigation.PushAsync(new Myinapp());
            }
        }
    }
}
