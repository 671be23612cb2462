using IxvoTran.Drawing;
using System;
using System.Drawing;
using System.Linq;
#if !MAUI && !XAMARIN
using SolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Charting
{
  /// <summary>
  /// Allows mouse manipulation of 2D chart axis scales.
  /// </summary>
  /// <remarks>
  /// Add a controller to a Plot2D control to enable interactive zooming over it with 
  /// the left mouse button. The user can zoom the view in either the horizontal axis, or
  /// the vertical, depending on how the controller was constructed.
  /// </remarks>
  /// <example>
  /// <code>
  /// // create a controller that zoomes the view by the x axis,
  /// // so that it is acting when the mouse is dragged over the y axis
  /// ZoomController xZoom = new ZoomController(plot2D1.RenderContext, false);
  /// plot2D1.Controllers.Add(xZoom);
  /// 
  /// // create a controller that zooms the view by the y axis,
  /// // so that it is acting when the mouse is dragged over the x axis
  /// ZoomController yZoom = new ZoomController(plot2D1.RenderContext, true);
  /// plot2D1.Controllers.Add(yZoom);
  /// </code>
  /// </example>
  public class ZoomController : Plot2DController
  {
    /// <summary>
    /// Initializes a new instance of ZoomController.
    /// </summary>
    /// <param name="renderContext">The render context of the parent Plot2D control.</param>
    /// <param name="vertical">Specifies whether the user drags the mouse over the y axis, 
    /// or the x axis.</param>
    /// <remarks>
    /// The second parameter defines if this controller allows zooming vertically or
    /// horizontally. The user switches between horizontal and vertical usage by dragging the mouse over
    /// respectively the Y and X axis.
    /// </remarks>
    /// <example>
    /// <code>
    /// // create a controller that zoomes the view by the x axis,
    /// // so that it is acting when the mouse is dragged over the y axis
    /// ZoomController xZoom = new ZoomController(plot2D1.RenderContext, false);
    ///
    /// // create a controller that zooms the view by the y axis,
    /// // so that it is acting when the mouse is dragged over the x axis
    /// ZoomController yZoom = new ZoomController(plot2D1.RenderContext, true);
    /// </code>
    /// </example>
    public ZoomController(RenderContext renderContext, bool vertical)
      : base(renderContext, vertical)
    {
    }

    /// <exclude />
    public override void OnMouseDown(double x, double y)
    {
      base.OnMouseDown(x, y);
      // Only the coordinate along the zoomed direction is kept: y for vertical zooming, x for
      // horizontal.
      startCoord = Vertical ? y : x;
    }

    /// <exclude />
    public override void OnMouseMove(double x, double y)
    {
      base.OnMouseMove(x, y);
      // Layout is invalidated so DrawInteraction repaints the shaded band at the new drag
      // position.
      Component.InvalidateLayout();
      
      endCoord = Vertical ? y : x;

      Component.InvalidateLayout();
    }

    /// <exclude />
    public override void OnMouseUp(double x, double y)
    {
      base.OnMouseUp(x, y);
      double l = Vertical ? y : x;
      // A drag shorter than 5 pixels counts as a click: no zoom is applied and only the band is
      // cleared by a repaint.
      if (Math.Abs(startCoord - l) < 5)
      {
        Component.Invalidate();
        return;
      }

      Plot2D plot = Component as Plot2D;
      if (plot == null)
        return;

      double start = Math.Min( startCoord, l );
      double end = Math.Max( startCoord, l );
      // Pixel y grows downward while axis values grow upward, so the ends are swapped to keep
      // MaxValue above MinValue. For example a drag from 40 to 120 maps 40 to the max and 120 to
      // the min.
      if (Vertical)
      {
        double t = start;
        start = end;
        end = t;
      }

      var axes = Vertical ? plot.GetYAxes( renderContext ) : plot.GetXAxes( renderContext );

      // After a zoom-out the history is collapsed to the unzoomed ranges, so one restore returns to the
      // full view. Otherwise the current range is saved so it can be restored later.
      if (plot.zoomHistory.IsZoomedOut)
      {
        plot.zoomHistory.PushZoomedState( axes );
        plot.zoomHistory.IsZoomedOut = false;
      }
      else plot.zoomHistory.PushAxisRanges( axes );

      double minDiff = plot.Tolerance( );

      // Zooming stops once any axis range is already below the plot's minimum, so repeated drags
      // cannot shrink the range without limit. The history entry saved above is still kept.
      foreach(var axis in axes)
      {
        if ( axis.MaxValue.HasValue && axis.MinValue.HasValue &&
          Math.Abs( axis.MaxValue.Value - axis.MinValue.Value ) < minDiff )
          return;
      }

      foreach ( var axis in axes )
      {
        // Both ends are converted before the axis is updated, and the same pixel span is applied
        // to every axis in the group.
        var newMax = PlotToAxisValue( axis, end );
        var newMin = PlotToAxisValue( axis, start );
        axis.MaxValue = newMax;
        axis.MinValue = newMin;
      }

      Component.InvalidateLayout();      
    }

    /// <exclude />
    public override void DrawInteraction(IGraphics graphics)
    {
      // The band is ordered by min and max so that it draws the same way whichever direction the
      // mouse moves.
      double start = Math.Min(startCoord, endCoord);
      double end = Math.Max(startCoord, endCoord);

#if MAUI || XAMARIN
      SolidBrush shade = new SolidBrush(Color.FromArgb(100, Color.White));
#else
      using (SolidBrush shade = new SolidBrush(
        Color.FromArgb(100, Color.White)))
#endif
      {
        if (Vertical)
          graphics.FillRectangle(shade, 0,
            (float)start,
            (float)Component.ActualWidth,
            (float)(end - start));

        else graphics.FillRectangle(shade,
          (float)start,
          0,
          (float)(end - start),
          (float)Component.ActualHeight);
      }
    }

    double startCoord;
    double endCoord;
  }
}
