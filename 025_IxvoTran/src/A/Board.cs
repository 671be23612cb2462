/*
 * Draws a fixed label on a translucent gradient box sized to the text. The brush and text are
 * static and shared by every Board, so a font size set during one OnRender applies to all
 * instances.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

using IxvoTran.Common.Wpf;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;

namespace A
{
	internal class Board : UIElement
	{
		#region Static fields

		private static readonly Brush BackgroundBrush;
		private static readonly FormattedText LabelText;

		#endregion

		/// <summary>
		/// Initializes static members of the Board class
		/// </summary>
		static Board()
		{
			BackgroundBrush = new LinearGradientBrush(
				Color.FromArgb(200, 255, 255, 255),
				Color.FromArgb(200, 150, 150, 255),
				30);

			LabelText = new FormattedText(
				"[[", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, 
				new Typeface("Miriam"), 12, Brushes.Black);

			// prevent making board invisible
			VisibilityProperty.OverrideMetadata(typeof(Board),
				new UIPropertyMetadata(Visibility.Visible, null, CoerceVisibility));
		}

		public Board()
		{
		}

		/// <summary>
		/// Any Visibility value set on a Board is coerced back to Visible.
		/// </summary>
		private static object CoerceVisibility(
			DependencyObject d,
			object baseValue)
		{
			return Visibility.Visible;
		}

		protected override void OnRender(
			DrawingContext drawingContext)
		{
			JZA parent = VisualTreeHelper.GetParent(this) as JZA;
			if (parent != null)
			{
				// The font stays at 12 unless the parent is a JZA whose diagram has a measure
				// unit; in that case, 12 WPF points are converted into that unit.
				if (parent.Diagram.MeasureUnit != null)
					LabelText.SetFontSize(
						GraphicsUnit.WpfPoint.Convert(12, parent.Diagram.MeasureUnit));
			}

			drawingContext.DrawRectangle(
				BackgroundBrush,
				null,
				new Rect(0, 0, LabelText.Width, LabelText.Height));

			drawingContext.DrawText(
				LabelText,
				new Point(0, 0));
		}
	}
}
