/*
 * A list cell that shows a bound item's "gadget" text as one bold black label. On iOS it also
 * grows the cell's height in steps by the length of that text. Both the length limits and the
 * added heights are scaled by App.PMulti.
 */
using Xamarin.Forms;

namespace Myapp
{
	public class GadgetCell : ViewCell
	{
		public GadgetCell ()
		{
			var gadgetLabel = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = Device.OnPlatform<int>(App.FMicro,App.FMicro,App.FSmall),
                FontAttributes = FontAttributes.Bold,
			};
			// Binds the label to the "gadget" property of whatever object becomes the cell's
			// BindingContext.
			gadgetLabel.SetBinding (Label.TextProperty, "gadget");

			var stack = new StackLayout {
                Padding = new Thickness(5, 5, 5, 5),				
				Children = {
					gadgetLabel,
				}
			};
            View = stack;
        }
        /// <summary>
        /// Scales a base size by App.PMulti and truncates toward zero; if PMulti were 1.5, 120
        /// would give 180.
        /// </summary>
        int PMultiChange(int source)
        {
            return (int)(source * App.PMulti);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only iOS gets the extra height; other platforms keep whatever row height the list
            // gives them.
            if (Device.OS == TargetPlatform.iOS) {
                try
                {
                    // If the context is not a Gadget, t is null, the next line throws, and the
                    // empty catch leaves Height unchanged.
                    Gadget t = this.BindingContext as Gadget;
                    // The limits are checked from largest to smallest, so the first match wins;
                    // with PMulti 1, a 100-character text fails the 120 test, passes the 80 test
                    // and adds 60.
                    if (t.gadget.Length > PMultiChange(120))
                    {
                        // This adds to the current Height rather than setting it.
                        this.Height += PMultiChange(75);
                    }
                    else if (t.gadget.Length > PMultiChange(80))
                    {
                        this.Height += PMultiChange(60);
                    }
                    else if (t.gadget.Length > PMultiChange(40))
                    {
                        this.Height += PMultiChange(45);
                    }
                    else
                    {
                        this.Height += PMultiChange(30);
                    }
                }
                catch 
                { }
            }
            
        }
    }    
}
