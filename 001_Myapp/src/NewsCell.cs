/*
 * A list cell that stacks a date, a gadget title and a custom6 line, each bound by property name
 * to the row's data. On iOS it also enlarges the cell's height according to the lengths of the
 * title and custom6 texts.
 */
using Xamarin.Forms;

namespace Myapp
{
	public class NewsCell : ViewCell
	{
		public NewsCell()
		{
			var gadgetLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.FromHex("1565C0"),
				FontSize = Device.OnPlatform(App.FNano, App.FNano, App.FMicro),
				FontAttributes = FontAttributes.Bold
			};
			gadgetLabel.SetBinding(Label.TextProperty,"gadget");
			var articlevalLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FPico, App.FPico, App.FNano),
				FontAttributes = FontAttributes.Bold
			};
			articlevalLabel.SetBinding(Label.TextProperty,"custom6");
			var dateLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FFemto, App.FFemto, App.FPico)
			};
			dateLabel.SetBinding(Label.TextProperty,"stampy");

			var overwall = new StackLayout {
				Padding = new Thickness (5, 5, 5, 5),
				Spacing = 0,
				Children = {
					dateLabel,
					gadgetLabel,
					articlevalLabel
				}
			};
			View = overwall;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Each text adds to Height by length band, with thresholds and increments scaled by
			// App.PMulti. With a PMulti of 1, a 90-character title adds 60 and a 30-character
			// custom6 adds 20, for 80 in total.
			if (Device.OS == TargetPlatform.iOS)
			{
				// A context that is not a Store, or a null text, throws here and is swallowed,
				// keeping any height already added.
				try
				{
					var store = (Store)BindingContext;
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

					if (store.custom6.Length > PMultiChange(120))
					{
						Height += PMultiChange(50);
					}
					else if (store.custom6.Length > PMultiChange(80))
					{
						Height += PMultiChange(40);
					}
					else if (store.custom6.Length > PMultiChange(40))
					{
						Height += PMultiChange(30);
					}
					else
					{
						Height += PMultiChange(20);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Scales by App.PMulti and truncates the result, so 75 at a PMulti of 1.5 gives 112.
		/// </summary>
		int PMultiChange(int source)
		{
			return (int)(source * App.PMulti);
		}
	}
}
