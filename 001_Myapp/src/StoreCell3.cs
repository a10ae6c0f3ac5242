/*
 * List row for a Store. The left three-quarters stacks brand over gadget, and the right quarter
 * shows image1. On iOS the row height grows in steps by gadget length, with both the length
 * thresholds and the height steps scaled by App.PMulti.
 */
using Xamarin.Forms;

namespace Myapp
{
    public class StoreCell3 : ViewCell
    {
        public StoreCell3()
        {
            Label brand = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FPico, App.FPico, App.FNano),
                FontAttributes = FontAttributes.Bold
            };
            // The bindings name Store properties as strings and resolve against each row's item.
            brand.SetBinding(Label.TextProperty, new Binding("brand"));

            Label gadget = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("2196F3"),
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
                FontAttributes = FontAttributes.Bold
            };
            gadget.SetBinding(Label.TextProperty, new Binding("gadget"));

            Label stamp = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro)
            };
            stamp.SetBinding(Label.TextProperty, new Binding("image1"));

            // Device.OnPlatform takes the iOS, Android and WinPhone values in that order, so the
            // vertical padding of 5 applies only on WinPhone.
            Grid grid = new Grid
            {
                Padding = new Thickness(5, Device.OnPlatform(0, 0, 5), 5, Device.OnPlatform(0, 0, 5)),
                RowSpacing = 0,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                }
            };

            grid.Children.Add(
               new StackLayout
               {
                   Children = {
                        brand,
                        gadget
                    }
               }, 0, 0);
            grid.Children.Add(stamp, 1, 0);

            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // With PMulti 1, a gadget of 100 characters passes the 80 threshold and adds 60, then
            // 20 more, for 80 in total. Height is increased from its current value rather than
            // assigned.
            if (Device.OS == TargetPlatform.iOS)
            {

                try
                {
                    // A non-Store context or a null gadget throws before any height is added, and
                    // the empty catch leaves Height unchanged.
                    Store store = (Store)BindingContext;

                    if (store.gadget.Length > PMultiChange(120))
                    {
                        Height += PMultiChange(75);
                    }
                    else if (store.gadget.Length > PMultiChange(80))
                    {
                        Height += PMultiChange(60);
                    }
                    else if (store.gadget.Length > PMultiChange(40))
                    {
                        Height += PMultiChange(45);
                    }
                    else
                    {
                        Height += PMultiChange(30);
                    }

                    Height += PMultiChange(20);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Uses the same truncating scale as ListStore3, so at PMulti 1.5 the 120 threshold becomes
        /// 180.
        /// </summary>
        int PMultiChange(int source)
        {
            return (int)(source * App.PMulti);
        }
    }
}
