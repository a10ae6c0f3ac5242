/*
 * Builds a list cell that shows a store item's price beside a text bound to either image1 or
 * image2, chosen by whether the display language setting contains "Indonesia". On iOS, the same
 * language test picks which string's length decides how much extra row height the cell gets, with
 * every threshold and height step scaled by App.PMulti.
 */
using Xamarin.Forms;

namespace Myapp
{
	public class StoreCell : ViewCell
	{
		public StoreCell()
		{
			var img1Label = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform( App.FMicro, App.FMicro, App.FSmall ),
				FontAttributes = FontAttributes.Bold
			};

			// The language setting is read once, at construction, so a cell keeps its binding
			// choice even if the setting changes later.
			if (Helpers.Settings.DisplayLanguage.Contains ("Indonesia")) {
				img1Label.SetBinding (Label.TextProperty, "image1");
			} else {
				img1Label.SetBinding (Label.TextProperty, "image2");
			}

			var priceLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.FromHex( "4b993f" ),
				FontSize = Device.OnPlatform( App.FMicro, App.FMicro, App.FSmall ),
				FontAttributes = FontAttributes.Bold
			};

			priceLabel.SetBinding( Label.TextProperty, "pricenew" );

			// The two star columns split the width 1:8, so the price gets one ninth and the text
			// eight ninths.
			var g = new Grid
			{
				Padding = new Thickness( 5, Device.OnPlatform( 0, 0, 5 ), 5, Device.OnPlatform( 0, 0, 5 ) ),
				RowSpacing = 0, BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				RowDefinitions = { new RowDefinition(){ Height = new GridLength( 1, GridUnitType.Star ) } },
				ColumnDefinitions = {
					new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star ) },
					new ColumnDefinition( ) { Width = new GridLength( 8, GridUnitType.Star ) }
				},
			};

			g.Children.Add( priceLabel, 0, 0 );
			g.Children.Add( img1Label, 1, 0 );

			View = g;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Height is added to, not set, each time the binding context changes.
			if (Device.OS == TargetPlatform.iOS) {
				// Any exception, such as a BindingContext that is not a Store or a null text, is
				// caught silently.
				try {
					var store = (Store)BindingContext;

					if ( Helpers.Settings.DisplayLanguage.Contains ("Indonesia") ) {
						// Example: with PMulti 1, a 100-character string is over 80 but not over
						// 120, so Height grows by 60.
						if (store.image1.Length > PMultiChange(120))
							Height += PMultiChange (75);
						else if (store.image1.Length > PMultiChange(80))
							Height += PMultiChange (60);
						else if (store.image1.Length > PMultiChange(40))
							Height += PMultiChange (45);
						else
							Height += PMultiChange (30);
						
					} else {
						if (store.image2.Length > PMultiChange(120))
							Height += PMultiChange (75);
						else if (store.image2.Length > PMultiChange(80))
							Height += PMultiChange (60);
						else if (store.image2.Length > PMultiChange(40))
							Height += PMultiChange (45);
						else
							Height += PMultiChange (30);
					}

				} catch { }
			}
		}

		/// <summary>
		/// Truncates toward zero after scaling, so 45 with PMulti 1.5 gives 67.
		/// </summary>
		private int PMultiChange(int source) => (int)(source * App.PMulti);
	}
}
