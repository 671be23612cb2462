/*
 * Measures a Line item as the box between its start and end points. Percent X values are converted
 * against the available width, and the box is shifted by the margin. The result becomes the design
 * bounds, and no children are measured.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;
using IxvoTran.Drawing;

internal class LineNode : ReportItemNode
{
	#region Constructor
	public LineNode(Line item, LayoutNode parent)
		: base(item, parent)
	{
	}
	#endregion

	#region Public Overrides

	public override void Measure(SizeF available, MeasureContext s)
	{
		Line line = Item as Line;

		PointF startXY = (PointF)line.StartPoint;
		if((line.StartPoint.XUnit == MeasureUnit.Percent) ||
			(line.StartPoint.XUnit == MeasureUnit.PercentRemainder))
		{
			// Percent and PercentRemainder are treated the same; e.g. X 25 with a width of 400
			// gives 100. Y values are never converted.
			startXY.X = available.Width * startXY.X / 100f;
		}

		PointF endXY = (PointF)line.EndPoint;
		if((line.EndPoint.XUnit == MeasureUnit.Percent) ||
			(line.EndPoint.XUnit == MeasureUnit.PercentRemainder))
		{
			endXY.X = available.Width * endXY.X / 100f;
		}

		RectangleF rect = new RectangleF(
			Math.Min(startXY.X, endXY.X),
			Math.Min(startXY.Y, endXY.Y),
			Math.Abs(startXY.X - endXY.X),
			Math.Abs(startXY.Y - endXY.Y));

		Margins margin = Margin;
		rect.X += margin.Left;
		rect.Y += margin.Top;

		DesignBounds = rect;
	}
	#endregion
}
