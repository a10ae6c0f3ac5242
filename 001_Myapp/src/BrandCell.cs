/*
 * Lays out a list row for a brand, with a shaded total count beside the bold brand name. Both
 * labels bind by property name to the row's binding context. On iOS the cell also sets its own
 * height from the brand name's length once the context arrives, with the height and the length
 * thresholds both scaled by App.PMulti.
 */
using System;
using Xamarin.Forms;

namespace Myapp
{
	public class BrandCell : ViewCell
	{
		public BrandCell()
		{

			var titleLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				FontSize = Device.OnPlatform(App.FSmall, App.FSmall, App.FMedium),
				FontAttributes = FontAttributes.Bold
			};
			titleLabel.SetBinding(Label.TextProperty, "brand");

			var countLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex("1565C0"),
				BackgroundColor = Color.FromHex("ECEFF1"),
				FontSize = Device.OnPlatform(App.FMicro, App.FMicro, App.FSmall),
				FontAttributes = FontAttributes.Bold
			};
			countLabel.SetBinding(Label.TextProperty, "total");


			// The two star columns split the width 1:4, so the count takes the left fifth and the
			// name fills the rest.
			View = new Grid
			{
				Padding = new Thickness(5, Device.OnPlatform(0, 0, 5), 5, Device.OnPlatform(0, 0, 5)),
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition
					{
						Width = new GridLength(4, GridUnitType.Star)
					},
				},

				Children =
				{
					{countLabel, 0, 0},
					{titleLabel, 1, 0},
				}
			};
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Height steps up with name length: with PMulti at 1, a 45-character name passes 30
			// but not 60 and gets height 60, and anything over 90 gets 100.
			if (Device.OS == TargetPlatform.iOS)
			{
				// A context that is not a Brand, or a null brand name, throws here; the exception
				// is swallowed and the height stays unset.
				try
				{
					var md = (Brand)BindingContext;
					if (md.brand.Length > PMultiChange(90))
					{
						Height = PMultiChange(100);
					}
					else if (md.brand.Length > PMultiChange(60))
					{
						Height = PMultiChange(80);
					}
					else if (md.brand.Length > PMultiChange(30))
					{
						Height = PMultiChange(60);
					}
					else
					{
						Height = PMultiChange(40);
					}
				}
				catch (Exception)
				{
				}
			}
		}
		/// <summary>
		/// Multiplies by App.PMulti and truncates toward zero, so 40 at 1.5 gives 60.
		/// </summary>
		int PMultiChange(int source)
		{
			return (int)(source * App.PMulti);
		}
	}
}
