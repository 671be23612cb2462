/*
 * Represents one alignment guide: a WPF Line, styled from a Pen, that connects a node to the item
 * it is aligned with. The constructor builds the line, AddToCanvas computes its end points and
 * places it in a panel, and RemoveFromCanvas takes it out again. Each end sits at the center of
 * one item's bounds, with the coordinate across the guide replaced by linePosition.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Draws nice alignment guides when items are being resized or moved.
	/// </summary>
	internal class AlignmentGuide
	{
		internal double position;
		internal double linePosition;
		internal bool horizontal;
		internal DiagramNode node;
		internal DiagramItem alignedItem;
		internal Pen pen;
		internal System.Windows.Shapes.Line line;
		
		internal AlignmentGuide(
			double position, double linePosition, bool horizontal, DiagramNode node, Pen pen)
		{
			this.position = position;
			this.linePosition = linePosition;
			this.horizontal = horizontal;
			this.node = node;
			this.pen = pen;

			line = new System.Windows.Shapes.Line()
			{
				Stroke = pen.Brush,
				StrokeThickness = pen.Thickness,
                StrokeDashArray =
                    pen.DashStyle.Dashes != null ?
                    Utilities.Clone(
                        pen.DashStyle.Dashes)
                    : null
			};
		}

		internal void AddToCanvas(Panel panel)
		{
			Point p1 = Point1;
			Point p2 = Point2;

			line.X1 = p1.X;
			line.Y1 = p1.Y;
			line.X2 = p2.X;
			line.Y2 = p2.Y;

			panel.Children.Add(line);
		}

		internal void RemoveFromCanvas(Panel panel)
		{
			panel.Children.Remove(line);
		}

		internal Point Point1
		{
			get
			{
				// Example: a horizontal guide with linePosition 40 over node bounds (0,0,100,60)
				// starts from center (50,30) and returns (50,40).
				Point point = Utilities.GetCenter(node.Bounds);
				if (horizontal)
					point.Y = linePosition;
				else
					point.X = linePosition;

				return point;
			}
		}

		internal Point Point2
		{
			get
			{
				// alignedItem is not set by the constructor; it must be assigned before
				// AddToCanvas reads this property.
				Point point = Utilities.GetCenter(alignedItem.GetBounds());
				if (horizontal)
					point.Y = linePosition;
				else
					point.X = linePosition;

				return point;
			}
		}
	}
}
