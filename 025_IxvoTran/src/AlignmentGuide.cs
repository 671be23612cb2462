/*
 * Draws a straight guide line from a source node to a target item, with both ends held to one
 * shared coordinate. Each end starts at the top-left corner of its element's bounds, and then its
 * Y (when IsHorizontal) or its X is replaced by LineCoordinate. The line is therefore always
 * horizontal or vertical. OnRender draws relative to Point1.
 */
using IxvoTran;
using IxvoTran.Diagramming.Wpf;
using System;
using System.Windows;
using System.Windows.Media;

internal class AlignmentGuide : UIElement
{
    internal AlignmentGuide(double inP, double SP, bool XHoriz, DiagramNode IN, Pen inSP)
    {
        Span = inP;
        LineCoordinate = SP;
        IsHorizontal = XHoriz;
        SourceNode = IN;
        LinePen = inSP;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        Rect rect = this.GetStartBounds();

        Point lineStart = Point1;
        Point lineEnd = Point2;

        // Moves both ends so that Point1 is the origin. For example, with IsHorizontal,
        // LineCoordinate 50, source corner (10,20) and target corner (200,80), the line runs from
        // (0,0) to (190,0).
        lineStart.Offset(-rect.Location.X, -rect.Location.Y);
        lineEnd.Offset(-rect.Location.X, -rect.Location.Y);

        // Snapping to device pixels keeps a thin line crisp instead of blurred across two pixel
        // rows.
        lineStart = IxvoTran.Utilities.SnapToDevicePixel(lineStart, this);
        lineEnd = IxvoTran.Utilities.SnapToDevicePixel(lineEnd, this);

        drawingContext.DrawLine(LinePen, lineStart, lineEnd);
    }

    internal Rect GetStartBounds()
    {
        return new Rect(Point1, Point1);
    }

    internal double Span;
    internal double LineCoordinate;
    internal bool IsHorizontal;
    internal DiagramNode SourceNode;
    /// <summary>
    /// The constructor does not set this. It must be assigned before Point2 is read or the guide is
    /// rendered.
    /// </summary>
    internal DiagramItem TargetItem;
    internal Pen LinePen;

    internal Point Point1
    {
        get
        {
            Point result = SourceNode.Bounds.TopLeft;
            if (IsHorizontal)
                result.Y = LineCoordinate;
            else
                result.X = LineCoordinate;
            return result;
            
        } //end get
    } // end Point1

    internal Point Point2
    {
        get
        {
            Point result = TargetItem.GetBounds().TopLeft;
            if (IsHorizontal)
                result.Y = LineCoordinate;
            else
                result.X = LineCoordinate;
            return result;
        }      //end get
    } // end Point2
}
