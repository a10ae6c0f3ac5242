/*
 * Shows one item at a time from a group of Store rows, chosen by the Gadget set as the binding
 * context, with its description as HTML and its picture, and lets the user step through the group
 * by buttons, a slider or a timed autoplay. OnBindingContextChanged must run before the page
 * appears: it sets the image size, item count and slider range and loads myStore, which ReadItem
 * then searches by orderItem. ReadItem turns the current orderItem into the shown text, image and
 * optional sound, and clears the isDraw flag. Windows uses an HtmlView and a native image, other
 * platforms two web views, so each display step branches on Device.OS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Myapp
{
    public partial class DetailStore2 : ContentPage
    {

        private Label storeLabel;
        private Label infoLabel;
        private Label timerLabel;
        /// <summary>
        /// Number of items in the current group, read from the database; it is the slider maximum
        /// and the last step of navigation and autoplay.
        /// </summary>
        private int totalItem;
        /// <summary>
        /// Current 1-based position in the group; ReadItem looks up the Store whose pricenew equals
        /// it.
        /// </summary>
        private int orderItem;
        /// <summary>
        /// Width and height in pixels used for the image HTML; both are set in
        /// OnBindingContextChanged.
        /// </summary>
        private int wItem;
        private int hItem;
        /// <summary>
        /// Seconds left before autoplay advances; shown in timerLabel.
        /// </summary>
        private int tCount;
        /// <summary>
        /// Base autoplay delay; the delay per item is this plus the group's priceold, so group 3
        /// waits 5 seconds.
        /// </summary>
        private int playTime = 2;
        /// <summary>
        /// Timer generation counter: each start or stop of autoplay bumps it so older timers stop
        /// on their next tick.
        /// </summary>
        private int playRun;

        private Gadget parentItem;

        private Store myItem;
        private Mywebview infoView;
        private Mywebview imgView;

        private bool isSound;
        private bool isText;
        private bool isPlay;

        /// <summary>
        /// While true, the slider's ValueChanged handler ignores changes, so code can set the
        /// slider without a second ReadItem; it starts true so the first slider setup does nothing
        /// before myStore is loaded.
        /// </summary>
        private bool isDraw;
        private Slider storeSlider;
        private HtmlView storeHtml;

        private List<Store> myStore;

        private string mTitle;
        private string mButton;

        private string mBookmark;

        public DetailStore2()
        {

            InitializeComponent();

            Title = "Informasi";

            Button1.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button2.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button3.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button4.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button5.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button6.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button8.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);
            Button9.Font = Font.SystemFontOfSize(App.FMedium, FontAttributes.Bold);

            Button1.Clicked += Button1_Click;
            Button2.Clicked += Button2_Click;
            Button3.Clicked += Button3_Click;
            Button4.Clicked += Button4_Click;
            Button5.Clicked += Button5_Click;
            Button6.Clicked += Button6_Click;
            Button8.Clicked += Button8_Click;
            Button9.Clicked += Button9_Click;

            // Windows shows text in an HtmlView and the picture in the XAML image; other platforms
            // render both as HTML in web views.
            if (Device.OS == TargetPlatform.Windows)
            {
                storeHtml = new HtmlView
                {
                    BackgroundColor = Color.Transparent,
                    WidthRequest = App.WebviewW,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Layout2.Children.Add(storeHtml);

                storeImage.IsVisible = true;
                storeImage.BackgroundColor = Color.Transparent;
                storeImage.Aspect = Aspect.AspectFit;
            }
            else
            {
                infoView = new Mywebview
                {
                    WidthRequest = App.WebviewW,
                    HeightRequest = App.WebviewH1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Layout2.Children.Add(infoView);

                imgView = new Mywebview
                {
                    WidthRequest = App.WebviewW,
                    HeightRequest = App.WebviewH2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Proportional bounds 0,0,1,1 with all flags make the image view fill Layout1.
                AbsoluteLayout.SetLayoutFlags(imgView, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(imgView, new Rectangle(0, 0, 1, 1));
                Layout1.Children.Add(imgView);
            }

            storeLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
                Text = "0/0"
            };

            Layout4.Children.Add(storeLabel);

            // Hidden until autoplay starts; it shows the countdown in tCount.
            timerLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("4b993f"),
                FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
                Text = "0",
                IsVisible = false
            };

            Layout4.Children.Add(timerLabel);

            storeSlider = new Slider
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // No ads when the purchase setting contains "Buy"; otherwise an ad shows when the
            // counter is a multiple of 8 (0, 8, 16 …), and the counter goes up on every open.
            if (Helpers.Settings.BuyApp.Contains("Buy"))
            {

            }
            else
            {
                if (Helpers.Settings.ShowAds % 8 == 0)
                {
                    DependencyService.Get<IMyadmobinter>().Show();
                }

                Helpers.Settings.ShowAds = Helpers.Settings.ShowAds + 1;
            }

            isSound = false;
            isText = true;
            isPlay = false;

            isDraw = true;
        }

        /// <summary>
        /// Reads the Gadget from the binding context and sets the title, image size, item count,
        /// slider and item list, so it must run before OnAppearing calls ReadItem.
        /// </summary>
        protected override void OnBindingContextChanged()
        {

            parentItem = (Gadget)BindingContext;

            wItem = App.WebviewW;

            // Picks the image aspect by brand and group, all in integer maths that truncates: for
            // a0, group 1 is square at WebviewH2, groups 2 to 7 use height = width/2 (width 320
            // gives 160), and others use 160/570 (width 350 gives 98); other brands use 3:4 below
            // group 3 (width 400 gives 300) and 5:7 from group 3 on (width 700 gives 500).
            if (parentItem.brand == "a0")
            {
                mTitle = "Learn Iqra ";
                mButton = "button1";

                if (parentItem.priceold == 1)
                {
                    hItem = App.WebviewH2;
                    wItem = hItem;
                }
                else if (parentItem.priceold > 1 && parentItem.priceold < 8)
                {
                    hItem = (wItem * 160) / 320;
                }
                else
                {
                    hItem = (wItem * 160) / 570;
                }
            }
            else
            {
                mTitle = "Iqra Book ";
                mButton = "button2";

                if (parentItem.priceold < 3)
                {
                    hItem = (wItem * 300) / 400;
                }
                else
                {
                    hItem = (wItem * 500) / 700;
                }
            }

            Title = mTitle + parentItem.priceold;

            // Image name is built from the button prefix, group and "b.png", such as button13b.png
            // for a0 group 3.
            iButton6.Source = mButton + parentItem.priceold + "b.png";

            orderItem = parentItem.pricenew;

            totalItem = App.StoreDatabase.GetCountGadget(parentItem.brand, parentItem.priceold);

            // Maximum is set before Minimum so that raising Minimum to 1 stays within range
            // whenever totalItem is at least 1.
            storeSlider.Maximum = totalItem;
            storeSlider.Minimum = 1;
            storeSlider.Value = orderItem;

            // Only user drags get through: code paths set isDraw before changing Value, and
            // ReadItem clears it afterwards.
            storeSlider.ValueChanged += (sender, e) =>
            {
                if (!isDraw)
                {
                    orderItem = (int)storeSlider.Value;
                    ReadItem();
                }
            };

            // The three random-generation calls run before the group's items are fetched by brand
            // and priceold.
            App.StoreDatabase.GenRandom1();
            App.StoreDatabase.GenRandom2(parentItem.brand, parentItem.priceold);
            App.StoreDatabase.GenRandom3();

            myStore = App.StoreDatabase.GetItemsKeyonRandom(parentItem.brand, parentItem.priceold);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Sets the shared ShowMe flag that OnDisappearing checks before calling the ad
            // service's ShowMe.
            Helpers.Settings.ShowMe = true;
            ReadItem();
        }

        protected override void OnDisappearing()
        {
            if (Helpers.Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Shows a confirmation first and, after it is dismissed, saves a Pesult for the current
        /// item with a description such as "Iqra Book 3 - 12".
        /// </summary>
        private async void Button1_Click(object sender, EventArgs e)
        {

            if (parentItem.brand == "a0")
            {
                mBookmark = "Iqra ";
            }
            else
            {
                mBookmark = "Iqra Book ";
            }

            await DisplayAlert("Bookmark Iqra", "Bookmark saved " + mBookmark + parentItem.priceold + " - " + orderItem, "OK");

            var result = new Pesult();

            // Id is the stored row count plus one.
            result.itemid = App.PesultDatabase.GetCount() + 1;

            result.brand = myItem.brand;
            result.pricenew = orderItem;
            result.priceold = myItem.priceold;
            result.description = mBookmark + parentItem.priceold + " - " + orderItem;

            App.PesultDatabase.SaveItem(result);
            App.PesultDatabase.UpdateStamp();

        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // The sound path is brand, mp3 folder, then brand plus gadget with .mp3, with
            // backslashes on Windows and slashes elsewhere.
            if (Device.OS == TargetPlatform.Windows)
            {
                DependencyService.Get<IMysound>().Play(myItem.brand + "\\mp3\\" + myItem.brand + myItem.gadget + ".mp3");
            }
            else
            {
                DependencyService.Get<IMysound>().Play(myItem.brand + "/mp3/" + myItem.brand + myItem.gadget + ".mp3");
            }
        }

        /// <summary>
        /// Toggles autoplay and always starts a new one-second timer under a fresh playRun; after a
        /// stop, that timer ends on its first tick because isPlay is false.
        /// </summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            if (isPlay)
            {
                isPlay = false;

                tCount = 0;
                iButton3.Source = "button33.png";

                timerLabel.IsVisible = false;
            }
            else
            {
                isPlay = true;

                // Countdown restarts at playTime plus priceold seconds.
                tCount = playTime + parentItem.priceold;
                iButton3.Source = "button34.png";

                timerLabel.IsVisible = true;
            }

            var run = ++playRun;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // A newer click has started another timer, so this one stops.
                if (run != playRun)
                {
                    return false;
                }

                tCount--;
                timerLabel.Text = tCount.ToString();

                // At the last item autoplay ends and the play icon and countdown are reset.
                if (orderItem == totalItem)
                {
                    isPlay = false;
                    iButton3.Source = "button33.png";
                    timerLabel.IsVisible = false;
                    return false;
                }

                if (isPlay)
                {
                    if (tCount.Equals(0))
                    {

                        // Countdown hit zero: move to the next item, set the slider under the
                        // isDraw guard, and redraw on the main thread.
                        orderItem = orderItem + 1;
                        isDraw = true;
                        storeSlider.Value = orderItem;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ReadItem();
                        });

                        tCount = playTime + parentItem.priceold;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            });

        }

        private void Button4_Click(object sender, EventArgs e)
        {

            // Steps back only above the first item; isDraw keeps the slider update from triggering
            // a second ReadItem.
            if (orderItem > 1)
            {
                orderItem = orderItem - 1;
                isDraw = true;
                storeSlider.Value = orderItem;
                ReadItem();
            }

        }

        private void Button5_Click(object sender, EventArgs e)
        {

            // Steps forward only below totalItem, in the same guarded way as Button4_Click.
            if (orderItem < totalItem)
            {
                orderItem = orderItem + 1;
                isDraw = true;
                storeSlider.Value = orderItem;
                ReadItem();
            }

        }

        private void Button6_Click(object sender, EventArgs e)
        {

            Navigation.PopAsync();

        }

        private void Button7_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles whether ReadItem plays the item's sound on each change and swaps the speaker
        /// icon.
        /// </summary>
        private void Button8_Click(object sender, EventArgs e)
        {
            if (isSound)
            {
                isSound = false;
                iButton8.Source = "button38.png";
            }
            else
            {
                isSound = true;
                iButton8.Source = "button39.png";
            }

        }

        /// <summary>
        /// Reveals the description view, which ReadItem hides on every item change.
        /// </summary>
        private void Button9_Click(object sender, EventArgs e)
        {
            isText = true;

            if (Device.OS == TargetPlatform.Windows)
            {
                storeHtml.IsVisible = true;
            }
            else
            {
                infoView.IsVisible = true;
            }
        }

        private void SetTextFalse()
        {
            isText = false;

            if (Device.OS == TargetPlatform.Windows)
            {
                storeHtml.IsVisible = false;
            }
            else
            {
                infoView.IsVisible = false;
            }
        }

        /// <summary>
        /// Hides the description, finds and shows the item at orderItem, plays its sound when sound
        /// is on, and finally clears isDraw to re-enable slider input.
        /// </summary>
        private void ReadItem()
        {
            SetTextFalse();

            // myStore must hold a Store with pricenew equal to orderItem; Find returns null
            // otherwise and DisplayItem reads that item's fields.
            myItem = myStore.Find(x => x.pricenew == orderItem);

            DisplayItem(myItem);

            if (isSound)
            {
                if (Device.OS == TargetPlatform.Windows)
                {
                    DependencyService.Get<IMysound>().Play(myItem.brand + "\\mp3\\" + myItem.brand + myItem.gadget + ".mp3");
                }
                else
                {
                    DependencyService.Get<IMysound>().Play(myItem.brand + "/mp3/" + myItem.brand + myItem.gadget + ".mp3");
                }
            }

            isDraw = false;

        }

        private void DisplayItem(Store item)
        {

            // Counter text such as "5/20" from the item position and total.
            storeLabel.Text = item.pricenew + "/" + totalItem;

            // Any exception while building or setting the HTML is caught and ignored, leaving the
            // previous text shown.
            try
            {

                var content = "<html><body>" +
                            "<center>" +
                            "<font color='#4b993f' style='font-size:" + Device.OnPlatform(App.FMicro, App.FMicro, App.FMicro) + "px'>" +
                            "<b>" + item.description + "</b>" +
                            "</font>" +
                            "</center>" +
                            "</body></html>";

                if (Device.OS == TargetPlatform.Windows)
                {
                    storeHtml.Content = content;
                }
                else
                {

                    infoView.Source = new HtmlWebViewSource
                    {
                        Html = content
                    };
                }

            }
            catch (Exception)
            {
            }

            // Windows loads a PNG from the brand's png folder; other platforms load an SVG from
            // its svg folder, both named brand plus gadget.
            if (Device.OS == TargetPlatform.Windows)
            {

                DisplayImage(DependencyService.Get<IMypath>().GetImage(
                   item.brand + "\\png",
                   item.brand + item.gadget + ".png"
                ));

            }
            else
            {
                DisplayImage(DependencyService.Get<IMypath>().GetImage(
                   item.brand + "/svg",
                   item.brand + item.gadget + ".svg"
                ));
            }
        }

        /// <summary>
        /// On Windows the path goes straight to the XAML image and the HTML is built but not used;
        /// elsewhere the HTML img tag is sized to wItem by hItem.
        /// </summary>
        private void DisplayImage(string imageuri)
        {
            try
            {
                var content = "<html><body>" +
                    "<center>" +
                    "<img src='" + imageuri + "' width='" + wItem + "' height='" + hItem + "' />" +
                    "</center>" +
                    "</body></html>";


                if (Device.OS == TargetPlatform.Windows)
                {
                    storeImage.Source = imageuri;
                }
                else
                {
                    imgView.Source = new HtmlWebViewSource
                    {
                        Html = content
                    };
                }
            }
            catch (Exception)
            {
            }
        }

        private int PMultiChange(int source)
        {
            return (int)(source * App.PMulti);
        }
    }
}
