/*
 * Builds image brushes that tile a hatch-pattern bitmap and tags them with the style and colours
 * they were made from. CreateInstance stores those values on the brush through the attached
 * properties registered in the static constructor, and IsHatchBrush looks for the locally set
 * style to recognise such brushes later.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides methods to create a brush that resembles various Hatch Styles.
	/// </summary>
	public class HatchBrush
	{
		static HatchBrush()
		{
			HatchStyleProperty = DependencyProperty.RegisterAttached(
				"HatchStyle",
				typeof(HatchStyle),
				typeof(HatchBrush),
				new PropertyMetadata(HatchStyle.Percent50));

			ForeColorProperty = DependencyProperty.RegisterAttached(
				"ForeColor",
				typeof(Color),
				typeof(HatchBrush),
				new PropertyMetadata(Colors.Black));

			BackColorProperty = DependencyProperty.RegisterAttached(
				"BackColor",
				typeof(Color),
				typeof(HatchBrush),
				new PropertyMetadata(Colors.White));
		}

		/// <summary>
		/// Only a locally set value counts, so an ImageBrush whose style was never set is not a
		/// hatch brush even though the property defaults to Percent50.
		/// </summary>
		internal static bool IsHatchBrush(Brush brush)
		{
			return brush is ImageBrush &&
				((ImageBrush)brush).ReadLocalValue(HatchStyleProperty) != DependencyProperty.UnsetValue;
		}

		internal static void SetDpiScale(ImageBrush brush, GraphicsUnit unit)
		{
			GraphicsUnit.WpfPoint.Convert(1.0, unit);
		}

		internal static DependencyProperty HatchStyleProperty;
		internal static DependencyProperty ForeColorProperty;
		internal static DependencyProperty BackColorProperty;

		/// <summary>
		/// Returns a brush that can be used to draw diagram shapes.
		/// </summary>
		public static Brush CreateInstance(HatchStyle hatchStyle, Color foreColor, Color backColor, Diagram diagram)
		{
			// A null diagram falls back to WpfPoint units.
			var unit = diagram != null ? diagram.MeasureUnit : GraphicsUnit.WpfPoint;
			var bitmap = HatchStyles.GetBitmap(hatchStyle, foreColor, backColor);

			var brush = new ImageBrush();
			brush.ImageSource = bitmap;
			// Stretch.None keeps the pattern at the bitmap's own size.
			brush.Stretch = Stretch.None;
			SetDpiScale(brush, unit);

			brush.SetValue(HatchBrush.HatchStyleProperty, hatchStyle);
			brush.SetValue(HatchBrush.ForeColorProperty, foreColor);
			brush.SetValue(HatchBrush.BackColorProperty, backColor);

			return brush;
		}
	}
}
