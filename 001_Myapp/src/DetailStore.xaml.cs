/*
 * Shows one Store record at a time from a list loaded for the bound Gadget, spread over five
 * panels (Layout1, 2, 3, 5 and 6) that Button6 cycles through. The constructor builds
 * platform-specific views: HtmlView and Image controls on WinPhone, and Mywebview controls fed
 * with generated HTML elsewhere. OnBindingContextChanged loads the list and the starting position,
 * and OnAppearing calls ReadItem. ReadItem finds the record whose pricenew equals orderItem and
 * passes it to DisplayItem, which fills the label, the HTML text and the images. Buttons 4 and 5
 * step orderItem, Button1 saves a favorite and Button2 plays audio, so the binding context must be
 * set before the page appears.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using Myapp.Helpers;

namespace Myapp
{
	public partial class DetailStore : ContentPage
	{
		Label storeLabel;
		/// <summary>
		/// totalItem is the number of records matching the bound gadget and is the upper bound for
		/// orderItem; orderItem is the current position, matched against Store.pricenew.
		/// </summary>
		int totalItem, orderItem;
		int wItem, hItem,tCount;
		/// <summary>
		/// orderMode runs from 1 to totalMode and picks which single panel is visible.
		/// </summary>
		int orderMode, totalMode;
		Gadget parentItem;
		Store myItem;
		Mywebview storeView, storeView2, infoView, infoView2, imgView,imgView2,imgView3;
		/// <summary>
		/// When true, ReadItem plays the current item's audio after every display.
		/// </summary>
		bool isSound;
        HtmlView storeHtml, storeHtml2, infoHtml, infoHtml2;
		List<Store> myStore;
        string mTitle, mButton, mBookmark;
		Image storeImage,storeImage2,storeImage3;


		public DetailStore ()
		{
			InitializeComponent();

			Title = "Detail Doa";

			// On WinPhone, storeHtml and infoHtml go straight into Layout2 and Layout3. Layout5
			// and Layout6 each pair a ScrollView-wrapped image with the second copy of the store
			// or info text.
			if (Device.OS == TargetPlatform.WinPhone)
			{

				storeHtml = new HtmlView { BackgroundColor = Color.Transparent, WidthRequest = App.WebviewW, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout2.Children.Add (storeHtml);

				storeHtml2 = new HtmlView { BackgroundColor = Color.Transparent, WidthRequest = App.WebviewW, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

				infoHtml = new HtmlView { BackgroundColor = Color.Transparent, WidthRequest = App.WebviewW, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout3.Children.Add (infoHtml);

				infoHtml2 = new HtmlView{ BackgroundColor = Color.Transparent, WidthRequest = App.WebviewW, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };


                // imgView

                    storeImage = new Image {
                        BackgroundColor = Color.Transparent,
                        Aspect = Aspect.AspectFit
                    };
                Layout1.Children.Add(new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { storeImage }
                        }
                    });

                    storeImage2 = new Image {
                        BackgroundColor = Color.Transparent,
                        Aspect = Aspect.AspectFit
                    };
                Layout5.Children.Add(new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { storeImage2 }
                        }
                });
                Layout5.Children.Add(new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { storeHtml2 }
                        }
                });
   
                    storeImage3 = new Image {
                        BackgroundColor = Color.Transparent,
                        Aspect = Aspect.AspectFit
                    };
                Layout6.Children.Add(new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { storeImage3 }
                        }
                    });

                Layout6.Children.Add(new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Children = { infoHtml2 }
                        }
                    });

			}
			else {
				
				// storeView
				storeView = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH1, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				// Text webviews use height WebviewH1 and image webviews use WebviewH2; Layout5 and
				// Layout6 get an image followed by the second text view, as in the WinPhone
				// branch.
				Layout2.Children.Add (storeView);

				storeView2 = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH1,
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };


				// infoView
				infoView = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH1, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout3.Children.Add (infoView);

				infoView2 = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH1,
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

				// imgView
				imgView = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH2, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout1.Children.Add (imgView);

				imgView2 = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH2, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout5.Children.Add (imgView2);

				Layout5.Children.Add (storeView2);

				imgView3 = new Mywebview { WidthRequest = App.WebviewW, HeightRequest = App.WebviewH2, 
					HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				Layout6.Children.Add (imgView3);

				Layout6.Children.Add (infoView2);
		
			}

			// OnPlatform takes iOS, Android, WinPhone in that order, so the top padding is 5 on
			// iOS and WinPhone and the bottom padding is 5 only on WinPhone.
			aLayout.Padding = new Thickness(10, Device.OnPlatform<int>(5,0,5), 10, Device.OnPlatform<int>(0,0,5));

			storeLabel = new Label {
				VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center, 		
				TextColor = App.VeryDarkBlue,
				FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
				FontAttributes = FontAttributes.Bold,
				Text = string.Empty,
			};

			Layout4.Children.Add (storeLabel);

			//Font
			Button1.Font = Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold);
			Button2.Font = Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold);
			Button4.Font = Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold);
			Button5.Font = Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold);
			Button6.Font = Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold);

			Button1.Clicked += Button1_Click;
			Button2.Clicked += Button2_Click;
			Button4.Clicked += Button4_Click;
			Button5.Clicked += Button5_Click;
			Button6.Clicked += Button6_Click;

	  		// Five modes match the five panels switched in Button6_Click, and the page starts on
	  		// mode 1.
	  		totalMode = 5;
			orderMode = 1;
			isSound =false;


            // Ads are skipped when BuyApp contains "Buy". Otherwise ShowAds is tested before it is
            // incremented, so the interstitial appears at counts 0, 8, 16 and so on.
            if (Myapp.Helpers.Settings.BuyApp.Contains("Buy"))
            { }
            else
            {
                if (Myapp.Helpers.Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }
                Myapp.Helpers.Settings.ShowAds++;
            }
		}

		protected override void OnBindingContextChanged()
		{
			// The cast throws if the binding context is not a Gadget. Its pricenew gives the
			// starting position, and brand with priceold keys both the count query and the list
			// query.
			parentItem = (Gadget)BindingContext;
			wItem = App.WebviewW;
			hItem = App.WebviewH;
			orderItem = parentItem.pricenew;

			totalItem = App.StoreDatabase.GetCountGadget(parentItem.brand, parentItem.priceold);
			myStore = App.StoreDatabase.GetItemsKeyon(parentItem.brand, parentItem.priceold);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Set on every appearance so that OnDisappearing calls ShowMe on the ad service.
			Myapp.Helpers.Settings.ShowMe = true;

			ReadItem();

			// Only the first panel is shown on appearance.
			Layout1.IsVisible = true;
			Layout2.IsVisible = false;
			Layout3.IsVisible = false;
			Layout5.IsVisible = false;
			Layout6.IsVisible = false;
		}

        protected override void OnDisappearing()
        {

			if (Myapp.Helpers.Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }

			base.OnDisappearing();
		}

		async void Button1_Click(object sender, EventArgs e)
		{
			// The alert is awaited, so the favorite is written only after the user dismisses the
			// dialog.
			await DisplayAlert("Add Favorite", "Doa favorite saved", "OK");

			Pesult result = new Pesult();
			// The new id is the current row count plus one; for example, 3 saved rows give id 4.
			result.itemid = App.PesultDatabase.GetCount() + 1;
			result.brand = myItem.brand;
			result.pricenew = orderItem;
			result.priceold = myItem.priceold;

			// The description gets the same language-dependent title that DisplayItem puts in
			// storeLabel.
			if (Myapp.Helpers.Settings.DisplayLanguage.Contains("Indonesia"))
			{
				result.description = myItem.image1;
			}
			else
			{
				result.description = myItem.image2;
			}
			App.PesultDatabase.SaveItem (result);

			App.PesultDatabase.UpdateStamp();
		}

		void Button2_Click(object sender, EventArgs e)
		{
			if (Device.OS == TargetPlatform.WinPhone)
			{
				// Only the path separator differs by platform; for example, brand "A" and gadget
				// "7" give "A/mp3/A7.mp3" off WinPhone.
				DependencyService.Get<IMysound>().Play(myItem.brand + "\\mp3\\" + myItem.brand + myItem.gadget + ".mp3");
			}
			else
			{
				DependencyService.Get<IMysound>().Play(myItem.brand + "/mp3/" + myItem.brand + myItem.gadget + ".mp3");
			}
		}

		void Button3_Click(object sender, EventArgs e)
		{
		}

		void Button4_Click(object sender, EventArgs e)
		{
			// Position 1 is the lower bound, and clicks there do nothing.
			if (orderItem > 1)
			{
				orderItem = orderItem - 1;

				ReadItem();
			}
		}

		void Button5_Click(object sender, EventArgs e)
		{
			// totalItem is the upper bound. Because ReadItem looks up pricenew equal to the new
			// position, positions are expected to run from 1 to totalItem.
			if (orderItem < totalItem)
			{
				orderItem = orderItem + 1;

				ReadItem();
			}
		}

		void Button6_Click(object sender, EventArgs e)
		{
			// Cycles 1→2→3→4→5→1. Modes 4 and 5 map to Layout5 and Layout6, while Layout4 holds
			// storeLabel and is never hidden here.
			if (orderMode < totalMode)
			{
				orderMode++;
			}
			else {
				orderMode = 1;
			}

			// Every panel is hidden first so that exactly one ends up visible.
			Layout1.IsVisible = false;
			Layout2.IsVisible = false;
			Layout3.IsVisible = false;
			Layout5.IsVisible = false;
			Layout6.IsVisible = false;

			if (orderMode == 1)
			{
				Layout1.IsVisible = true;
			}
			else if (orderMode == 2)
			{
				Layout2.IsVisible = true;
			}
			else if (orderMode == 3)
			{
				Layout3.IsVisible = true;
			}
			else if (orderMode == 4)
			{
				Layout5.IsVisible = true;
			}
			else if (orderMode == 5)
			{
				Layout6.IsVisible = true;
			}
		}

		void Button7_Click(object sender, EventArgs e)
		{
		}

		void ReadItem()
		{
			// A record whose pricenew equals orderItem must exist in myStore, because DisplayItem
			// reads fields of the result directly.
			myItem = myStore.Find (item => item.pricenew == orderItem);

			DisplayItem(myItem); 

			if (isSound)
			{
				if (Device.OS == TargetPlatform.WinPhone)
				{
					DependencyService.Get<IMysound>().Play(myItem.brand + "\\mp3\\" + myItem.brand + myItem.gadget + ".mp3");
				}
				else
				{
					DependencyService.Get<IMysound>().Play(myItem.brand + "/mp3/" + myItem.brand + myItem.gadget + ".mp3");
				}
			}
				
		}

		void DisplayItem(Store item)
		{
			string infoText = string.Empty;

			// Indonesian uses image1 as the title and image3 as the info text; any other language
			// uses image2 and image4.
			if (Myapp.Helpers.Settings.DisplayLanguage.Contains("Indonesia"))
			{
				storeLabel.Text = item.image1;
				infoText = item.image3;
			}
			else {
				storeLabel.Text = item.image2;
				infoText = item.image4;
			}
				
			// Any exception while building or assigning the HTML is swallowed, and the image step
			// below still runs.
			try
			{
				// The plain versions use FMicro/FSmall font sizes. The green versions repeat the
				// same text at the smaller FNano/FMicro sizes and go to the second views shown in
				// Layout5 and Layout6.
				var htmlText = "<html><body><center><font style='font-size:" + Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall) + "px'><b>" + item.description + "</b></font></center></body></html>";
				var htmlArab = "<html><body><center><font color='#4b993f' style='font-size:" + Device.OnPlatform(App.FNano, App.FNano, App.FMicro) + "px'><b>" + item.description + "</b></font></center></body></html>";

				var htmlText2 = "<html><body><center><font style='font-size:" + Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall) + "px'><b>" + infoText + "</b></font></center></body></html>";
				var htmlArab2 = "<html><body><center><font color='#4b993f' style='font-size:" + Device.OnPlatform(App.FNano, App.FNano, App.FMicro) + "px'><b>" + infoText + "</b></font></center></body></html>";


				// WinPhone assigns raw HTML to HtmlView.Content, while other platforms wrap it in
				// an HtmlWebViewSource for the webviews.
				if (Device.OS == TargetPlatform.WinPhone)
				{
					this.storeHtml.Content = htmlText;
					this.storeHtml2.Content = htmlArab;
					this.infoHtml.Content = htmlText2;
					this.infoHtml2.Content = htmlArab2;

				}
				else {
					this.storeView.Source = new HtmlWebViewSource { Html = htmlText };
					this.storeView2.Source = new HtmlWebViewSource { Html = htmlArab };
					this.infoView.Source = new HtmlWebViewSource { Html = htmlText2 };
					this.infoView2.Source = new HtmlWebViewSource { Html = htmlArab2 };
				}
			}
			catch (Exception)
			{
			}

			if (Device.OS == TargetPlatform.WinPhone)
			{
				// WinPhone looks up a png under the brand's png folder and other platforms look up
				// an svg, with IMypath.GetImage resolving the final path or URI.
				DisplayImage(DependencyService.Get<IMypath>().GetImage(item.brand + "\\png", item.brand + item.gadget + ".png"));
			}
			else {
				DisplayImage(DependencyService.Get<IMypath>().GetImage(item.brand + "/svg", item.brand + item.gadget + ".svg"));
			}
		}

		void DisplayImage(string imageuri)
		{
			try
			{
				// The width comes from wItem, which is App.WebviewW captured at binding time, so
				// the image is scaled to the webview width.
				var html = "<html><body><center><img src='" + imageuri + "' width='" + wItem + "' style='vertical-align:text-top;' /></center></body></html>";

				if (Device.OS == TargetPlatform.WinPhone)
				{
					// On WinPhone the same path string is used directly as the Source of all three
					// Image controls.
					storeImage.Source = imageuri;
					storeImage2.Source = imageuri;
					storeImage3.Source = imageuri;
				}
				else {
					// The same HTML is loaded into all three image webviews, one in each of panels
					// 1, 4 and 5.
					imgView.Source = new HtmlWebViewSource { Html = html };
					imgView2.Source = new HtmlWebViewSource { Html = html };
					imgView3.Source = new HtmlWebViewSource { Html = html };
				}

			}
			catch (Exception)
			{
			}
		}

		int PMultiChange(int source)
		{
			// Scales by App.PMulti and truncates toward zero; if PMulti is 1.5, 10 gives 15 and 7
			// gives 10 (10.5 truncated).
			return ((int)(source * App.PMulti));
		}
	}
}
