/*
 * Draws a fixed text notice on a translucent gradient rectangle and cannot be hidden, since its
 * Visibility is coerced to Visible. The font size is recomputed on each render from the parent
 * diagram's measure unit and, under a DiagramPresenter, divided by the zoom so the notice keeps a
 * steady on-screen size.
 */
using System.Windows;
using System.Globalization;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
#pragma warning disable 0169

namespace A {
  internal class EYY : UIElement {
    #region Static fields

    private static readonly Brush backgroundBrush;
    /// <summary>
    /// Shared by every instance, so a font size set in one render applies to all of them.
    /// </summary>
    private static readonly FormattedText noticeText;

    #endregion

    #region Static constructor

    static EYY() {

      noticeText = new FormattedText(VEY.O(36387), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(VEY.O(15523)), 12,
        Brushes.Black, null);

      // Any Visibility assigned to the element is coerced back to Visible by CoerceVisibility.
      VisibilityProperty.OverrideMetadata(typeof(EYY), new UIPropertyMetadata(Visibility.Visible, null, CoerceVisibility));

      backgroundBrush = new LinearGradientBrush(Color.FromArgb(200, 255, 255, 255), Color.FromArgb(200, 150, 150, 255), 30);
      backgroundBrush.Freeze();
    }

    #endregion

    #region Static methods

    private static object CoerceVisibility(DependencyObject d, object baseValue) {

      return Visibility.Visible;
    }

    #endregion

    protected override void OnRender(DrawingContext drawingContext) {

      FYY q = VisualTreeHelper.GetParent(this) as FYY;
      if (q != null) {
        if (q.Diagram.MeasureUnit != null) {
          noticeText.SetFontSize(GraphicsUnit.WpfPoint.Convert(12, q.Diagram.MeasureUnit));
        }
      }
      
      DiagramPresenter dp = VisualTreeHelper.GetParent(this) as DiagramPresenter;
      if (dp != null) {
        if (dp.Diagram.MeasureUnit != null) {
          // Dividing by ZoomFactor / 100 cancels the zoom: at a ZoomFactor of 200 the size is
          // halved, offsetting the doubled scale.
          noticeText.SetFontSize(GraphicsUnit.WpfPoint.Convert(12, dp.Diagram.MeasureUnit) * 100 / dp.ZoomFactor);
        }
      }

      // The background is sized to the measured text and both are drawn at the element's origin.
      drawingContext.DrawRectangle(backgroundBrush, null, new System.Windows.Rect(0, 0, noticeText.Width, noticeText.Height));
      drawingContext.DrawText(noticeText, new Point());
    }
  }
}
