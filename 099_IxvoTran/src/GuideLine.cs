using System;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif

// Represents a guide line between a node
// and a diagram item.
internal class GuideLine
{
	/// <summary>
	/// Distance along the guide direction; the drawing code shown does not read it.
	/// </summary>
	internal float offset;

	// Fixed coordinate for the line (either x or y).
	internal float fixedCoordinate;

	// Tells if the layout direction is along the y axis.
	internal bool isVertical;

	internal DiagramNode fromNode;

	// Destination diagram item.
	internal DiagramItem toItem;

	// Pen values for the diagram line.
	internal IxvoTran.Drawing.Pen pen;

	// Initializes a new instance of the class.
	internal GuideLine(float offset, float coordinate, bool verticalDirection,	
		DiagramNode node, IxvoTran.Drawing.Pen pen) 
	{ 
		this.offset = offset;
		fixedCoordinate = coordinate;
		isVertical = verticalDirection;
		fromNode = node;
		this.pen = pen;
	}

	// Renders the line.
	internal void Draw(IGraphics g)
	{
		// A new GDI pen is created for each draw and disposed after the line is drawn.
		GdiPen gdiPen = pen.CreateGdiPen(g);
		g.DrawLine(gdiPen, Point1, Point2);
		gdiPen.Dispose();
	}

	// Gets the first line point.
	internal PointF Point1
	{
		get
		{
			// Both endpoints share fixedCoordinate, so the line is always parallel to one axis.
			PointF result = fromNode.GetCenter();
			if (isVertical)
				result.Y = fixedCoordinate;
			else
				result.X = fixedCoordinate;
			return result;
		}
	}

	// Gets the second line point.
	internal PointF Point2
	{
		get 
		{
			// toItem must be set after construction because the constructor leaves it null.
			PointF result = InternalUtils.GetCenter(toItem.GetBounds());
			if (isVertical) 
				result.Y = fixedCoordinate;
			else
				result.X = fixedCoordinate;
			return result;
		}
	}

	// Gets the bounding rectangle of the line.
	internal RectangleF GetHitBounds()
	{
#if MAUI
		float halfWidth = (float)pen.Width / 2;
#else
		float halfWidth = pen.Width / 2;
#endif

		// correct lines with 0.0f thickness
		if (halfWidth == 0)
			halfWidth = 0.2f;

		PointF p1 = Point1;
		PointF p2 = Point2;

		return RectangleF.FromLTRB(
			Math.Min(p1.X, p2.X) - halfWidth,
			Math.Min(p1.Y, p2.Y) - halfWidth,
			Math.Max(p1.X, p2.X) + halfWidth,
			Math.Max(p1.Y, p2.Y) + halfWidth);			
	}
}
