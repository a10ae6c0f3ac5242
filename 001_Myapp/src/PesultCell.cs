/*
 * Builds a list cell that shows an item's description in bold, with font sizes chosen per platform
 * from App constants. On iOS, whenever the bound item changes, the cell grows taller in steps
 * based on the description's length. Both the length thresholds and the height steps are scaled by
 * App.PMulti.
 */
using Xamarin.Forms;

namespace Myapp
{
    public class PesultCell : ViewCell
    {

        public PesultCell()
        {
            var descLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<double>(App.FMicro, App.FMicro, App.FSmall),
                FontAttributes = FontAttributes.Bold,
            };
            // The "description" path is resolved against the cell's BindingContext, which the list
            // sets to each item.
            descLabel.SetBinding(Label.TextProperty, "description");
            
            var stampLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<double>(App.FFemto, App.FFemto, App.FPico),
            };
            stampLabel.SetBinding(Label.TextProperty, "stampx");

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(5, 5, 5, 5),
            };
            stackLayout.Children.Add(descLabel);
            View = stackLayout;
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Only iOS changes the height here; other platforms keep whatever height the cell
            // already has.
            if(Device.OS == TargetPlatform.iOS) {
                try
                {
                    // A null context or null description throws at the Length check, and a
                    // non-Pesult context throws at the cast; the empty catch leaves Height
                    // unchanged.
                    var s = (Pesult)BindingContext;
                    // Example with PMulti 1: a 100-character description fails the 120 test and
                    // passes the 80 test, adding 60; the later fixed 15 makes the total increase
                    // 75.
                    if (s.description.Length > PMultiChange(120))
                    {
                        Height = Height + PMultiChange(75);
                    }
                    else if (s.description.Length > PMultiChange(80))
                    {
                        Height = Height + PMultiChange(60);
                    }
                    else if (s.description.Length > PMultiChange(40))
                    {
                        Height = Height + PMultiChange(45);
                    }
                    else
                    {
                        Height = Height + PMultiChange(30);
                    }
                    Height = Height + PMultiChange(15);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// The cast truncates toward zero, so with PMulti 1.5 a source of 15 gives 22.
        /// </summary>
        int PMultiChange(int source) { return (int)(source*App.PMulti); }

    }

}
