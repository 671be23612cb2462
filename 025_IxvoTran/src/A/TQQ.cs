/*
 * A UIElement that draws one fixed text on a translucent gradient rectangle sized to fit that
 * text. Its Visibility is coerced so it is always Visible. The font size starts at 12 WPF points
 * and is converted into the diagram's MeasureUnit. Under a DiagramPresenter, the size is also
 * divided by the zoom so the text keeps its on-screen size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class TQQ : UIElement
    {
        private static readonly Brush BackgroundBrush;

        /// <summary>
        /// Static, so every TQQ shares it; SetFontSize in OnRender changes it for all instances.
        /// </summary>
        private static readonly FormattedText Text;

        static TQQ()
        {
            Text = new FormattedText(EZQ.K(36387), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(EZQ.K(15523)), 12.0, Brushes.Black, null);
            // Any value assigned to Visibility is replaced with Visible, so the element cannot be
            // hidden through that property.
            UIElement.VisibilityProperty.OverrideMetadata(typeof(TQQ), new UIPropertyMetadata(Visibility.Visible, null, new CoerceValueCallback(CoerceVisibility)));
            // An alpha of 200 lets content show through; freezing makes the shared brush
            // unmodifiable and usable across threads.
            BackgroundBrush = new LinearGradientBrush(Color.FromArgb(200, 255, 255, 255), Color.FromArgb(200, 150, 150, 255), 30.0);
            BackgroundBrush.Freeze();
        }

        private static object CoerceVisibility(DependencyObject element, object value)
        {
            return Visibility.Visible;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The parent can be a ZQQ or a DiagramPresenter, and each case sets the size its own
            // way.
            ZQQ zQQ = VisualTreeHelper.GetParent(this) as ZQQ;
            if (zQQ != null && zQQ.Diagram.MeasureUnit != null)
            {
                Text.SetFontSize(GraphicsUnit.WpfPoint.Convert(12.0, zQQ.Diagram.MeasureUnit));
            }
            DiagramPresenter diagramPresenter = VisualTreeHelper.GetParent(this) as DiagramPresenter;
            if (diagramPresenter != null && diagramPresenter.Diagram.MeasureUnit != null)
            {
                // At ZoomFactor 200, the converted size is multiplied by 100/200 and halves, which
                // cancels the presenter's 2x zoom.
                Text.SetFontSize(GraphicsUnit.WpfPoint.Convert(12.0, diagramPresenter.Diagram.MeasureUnit) * 100.0 / diagramPresenter.ZoomFactor);
            }
            // Text.Width and Height are measured after the font size change, so the background
            // always fits the current text.
            drawingContext.DrawRectangle(BackgroundBrush, null, new Rect(0.0, 0.0, Text.Width, Text.Height));
            drawingContext.DrawText(Text, default(Point));
        }
    }
}
