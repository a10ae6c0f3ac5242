/*
 * Lists a fixed array of other apps and declares several small view types used across the app.
 * Myother shows Myconstants.array_other through OtherCell rows and follows the same ad counter and
 * ShowMe pattern as the other pages. It clears ShowMe on selection without navigating anywhere.
 * ButtonRate, Myadmob, Mylistview, Myshare and Myinapp add no behavior to their base classes here.
 * OtherCell builds an image-and-label row bound to an item's image and gadget values and, on iOS
 * only, sizes itself from the gadget text length.
 */
using Myapp.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace Myapp
{
    public partial class Myother : ContentPage
    {
        private Other[] otherSource = Myconstants.array_other;

        public Myother()
        {
            InitializeComponent();
			Title = "Apps";

            DataTemplate dataTemplate = new DataTemplate(typeof(OtherCell));

            this.List1.ItemTemplate = dataTemplate;
            this.List1.HasUnevenRows = true;

            if (Device.OS == TargetPlatform.Android)
            {
                // The row height is scaled by App.PMulti; with 1.5 it becomes 105.
                this.List1.RowHeight = PMultiChange(70);
            }

            this.List1.ItemSelected += List1_ItemSelected;

            if (Settings.BuyApp.Contains("Buy"))
            {

            }
            else
            {
                // Shared counter: an ad is requested at counts 0, 8, 16 and so on, then the count
                // moves on.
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
   
            // The source is reassigned on every appearance, not only once in the constructor.
            this.List1.ItemsSource = this.otherSource;
        }

        protected override void OnDisappearing()
        {
            if (Settings.ShowMe)
            {
                DependencyService.Get<IMyadmobinter>().ShowMe();
            }
            base.OnDisappearing();
        }

        private void List1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing ShowMe makes the next OnDisappearing skip the ad service's ShowMe call; no
            // page is opened here.
            Settings.ShowMe = false;
        }

        private int PMultiChange(int source)
        {
            return (Int32)(source * App.PMulti);
        }
    }

    public class ButtonRate : Button
    {
        public ButtonRate()
        {
        }

    }

    public class Myadmob : View
    {

        public Myadmob()
        {
        }

    }

    public class Mylistview : ListView
    {
        public Mylistview()
        {

        }
    }

    public class Myshare : ContentPage
    {
        public Myshare()
        {
        }
    }

    public class Myinapp : ContentPage
    {
        public Myinapp()
        {
        }
    }

    public class OtherCell : ViewCell
    {
        public OtherCell()
        {
            var gadgetLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<int>(App.FSmall, App.FSmall, App.FMedium),
                FontAttributes = FontAttributes.Bold,
            };
            gadgetLabel.SetBinding(Label.TextProperty, "gadget");

            var gadgetimage = new Image
            {
                WidthRequest = App.MenuW1,
                HeightRequest = App.MenuW1,
            };
            gadgetimage.SetBinding(Image.SourceProperty, "image");

            // Top and bottom padding of 5 applies only on Windows Phone. The 1 and 4 star columns
            // give the image a fifth of the width and the label four fifths.
            Grid grid = new Grid
            {
                Padding = new Thickness(5, Device.OnPlatform(0, 0, 5), 5, Device.OnPlatform(0, 0, 5)),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                        {
                            new RowDefinition{Height = new GridLength(1, GridUnitType.Star)}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition{Width = new GridLength(4, GridUnitType.Star)}
                        }
            };
            StackLayout stackLayout = new StackLayout
            {
                Padding = new Thickness(5, 5, 5, 5)
            };
            stackLayout.Children.Add(gadgetimage);
            grid.Children.Add(stackLayout, 0, 0);
            grid.Children.Add(gadgetLabel, 1, 0);

            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Device.OS == TargetPlatform.iOS)
            {
                try
                {
                    // If the binding context is not an Other or its gadget is null, the exception
                    // is caught and Height stays unchanged.
                    Other t = (Other)BindingContext;
                    // Thresholds and heights both scale by App.PMulti. With 1, a 70-character name
                    // passes 60 but not 90 and gets height 100. With 2, the limits become 180, 120
                    // and 60 and the heights 240, 200, 160 or 120.
                    if (t.gadget.Length > PMultiChange(90))
                    {
                        this.Height = PMultiChange(120);
                    }
                    else if (t.gadget.Length > PMultiChange(60))
                    {
                        this.Height = PMultiChange(100);
                    }
                    else if (t.gadget.Length > PMultiChange(30))
                    {
                        this.Height = PMultiChange(80);
                    }
                    else
                    {
                        this.Height = PMultiChange(60);
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Multiplies by App.PMulti and truncates toward zero, so 70 with 1.25 gives 87.5, stored
        /// as 87.
        /// </summary>
        private int PMultiChange(int source)
        {
            return (Int32)(source * App.PMulti);
        }
    }
}
