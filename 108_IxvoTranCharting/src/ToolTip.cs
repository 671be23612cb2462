using System.Drawing;
#if !MAUI && !XAMARIN
using System.Windows.Forms;
#endif
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
  /// <summary>
  /// Supports configuring appearance and content of the tooltip.
  /// See <see cref="ChartView.ShowToolTip"/>.
  /// </summary>
  public static class ToolTip
  {
    /// <summary>
    /// The static constructor runs once, before the first member access, and sets only the
    /// paddings. Every other setting keeps its type default until assigned: Text, Font, Brush, Pen
    /// and TextBrush start as null, and both offsets start at 0.
    /// </summary>
    static ToolTip()
    {
      // These values are shared by every chart in the process, so a change made for one view
      // applies to tooltips shown by all of them.
      HorizontalPadding = 4;
      VerticalPadding = 2;
    }

    /// <summary>
    /// Gets or sets the text displayed by the tooltip.
    /// </summary>
    public static string Text { get; set; }

    /// <summary>
    /// Gets or sets the position of the tooltip.
    /// </summary>
    public static PointD Position { get; set; }

    /// <summary>
    /// Gets or sets the horizontal padding of the tooltip.
    /// </summary>
    public static int HorizontalPadding { get; set; }

    /// <summary>
    /// Gets or sets the vertical padding of the tooltip.
    /// </summary>
    public static int VerticalPadding { get; set; }

    /// <summary>
    /// Gets or sets the horizontal offset of the tooltip relative 
    /// to its original position.
    /// </summary>
    public static int HorizontalOffset { get; set; }

    /// <summary>
    /// Gets or sets the vertical offset of the tooltip relative 
    /// to its original position.
    /// </summary>
    public static int VerticalOffset { get; set; }

    /// <summary>
    /// Gets or sets the text font used to draw the tooltip text.
    /// </summary>
    public static Font Font { get; set; }

    /// <summary>
    /// Gets or sets the brush used to fill the tooltip's background.
    /// </summary>
    public static IxvoTran.Drawing.Brush Brush { get; set; }

    /// <summary>
    /// Gets or sets the pen for drawing tooltip's borders.
    /// </summary>
    public static IxvoTran.Drawing.Pen Pen { get; set; }

    /// <summary>
    /// Gets or sets the brush for drawing the tooltip's text.
    /// </summary>
    public static IxvoTran.Drawing.Brush TextBrush { get; set; }
  }
}
