/*
 * Draws a fixed message over a semi-transparent gradient rectangle and keeps this element visible.
 * The static text, frozen brush and visibility coercion are shared by every instance. Each render
 * rescales the shared text to the diagram's measure unit before drawing.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	class TrialText : UIElement
	{
		private static readonly Brush Brush;
		private static readonly FormattedText Message;

		static TrialText()
		{
            Message = new FormattedText(
                "IxvoTran.Diagramming for WPF, trial version",
				System.Globalization.CultureInfo.InvariantCulture,
				FlowDirection.LeftToRight,
                new Typeface("Arial"),
                12,
                System.Windows.Media.Brushes.Black);

            // The coercion callback returns Visible for any value, so setting Visibility to Hidden
            // or Collapsed has no effect.
            VisibilityProperty.OverrideMetadata(
                typeof(TrialText),
                new UIPropertyMetadata(
                    Visibility.Visible,
                    null,
                    new CoerceValueCallback(CoerceVisibility)));

            Brush = new LinearGradientBrush(
            	Color.FromArgb(200, 255, 255, 255),
            	Color.FromArgb(200, 150, 150, 255), 30);
            Brush.Freeze();
        }

        private static object CoerceVisibility(DependencyObject d, object value)
        {
            return Visibility.Visible;
        }

		protected override void OnRender(DrawingContext drawingContext)
		{
			TranslateLayer panel = VisualTreeHelper.GetParent(this) as TranslateLayer;
            if (panel != null && panel.Diagram.MeasureUnit != null)
				Message.SetFontSize(GraphicsUnit.WpfPoint.Convert(12, panel.Diagram.MeasureUnit));

			// Under a DiagramPresenter the converted size is also divided by ZoomFactor/100; at
			// zoom 200 it is halved.
			DiagramPresenter parent = VisualTreeHelper.GetParent(this) as DiagramPresenter;
            if (parent != null && parent.Diagram.MeasureUnit != null)
				Message.SetFontSize((GraphicsUnit.WpfPoint.Convert(12, parent.Diagram.MeasureUnit) * 100) / parent.ZoomFactor);

			// The background rectangle matches the text's measured width and height at the font
			// size just set.
			drawingContext.DrawRectangle(
				Brush,
				null,
                new Rect(0, 0, Message.Width, Message.Height));
			
			drawingContext.DrawText(
				Message,
                new Point());
		}
	}
}
