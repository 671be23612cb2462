using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a guideline that aligns a side of a node with a side of 
	/// another node.
	/// </summary>
	internal class AlignmentGuide
	{
		/// <summary>
		/// The row or column that this guide is applied to.
		/// </summary>
		internal double location;

		/// <summary>
		/// The coordinate that will be assigned to the node.
		/// </summary>
		internal double align;

		/// <summary>
		/// Gets a value indicating whether <see cref="align"/> represents a row or a column.
		/// </summary>
		internal bool column;

		/// <summary>
		/// The node that this guide is applied to.
		/// </summary>
		internal DiagramNode target;

		/// <summary>
		/// The node that the guide connects to the target.
		/// </summary>
		internal DiagramItem touched;

		internal Pen pen;
		internal Line line;

		/// <summary>
		/// Creates a new instance of the AlignmentGuide class.
		/// </summary>
		/// <param name="loc">A value indicating the row or column that will be aligned.</param>
		/// <param name="align">A value indicating the row or column to align to.</param>
		/// <param name="col">Indicates whether the coordinates are for columns or rows.</param>
		/// <param name="target">The item to be aligned.</param>
		/// <param name="pen">The pen used to draw the guide.</param>
		internal AlignmentGuide(
			double loc,
			double align,
			bool col,
			DiagramNode target, Pen pen)
		{
			location = loc;
			this.align = align;
			column = col;
			this.target = target;
			this.pen = pen;

			// The dash array is copied rather than shared, so the pen's dash collection is not
			// handed to the Line as well.
			line = new Line
			{
				Stroke = pen.Brush,
				StrokeThickness = pen.Thickness,
				StrokeDashArray = pen.DashStyle.Dashes != null
					? Utilities.Clone(pen.DashStyle.Dashes)
					: null
			};
		}

		internal void Show(Panel overlayPanel)
		{
			Point target = this.TargetPoint;
			Point touched = this.TouchedPoint;
			line.X1 = target.X;
			line.Y1 = target.Y;
			line.X2 = touched.X;
			line.Y2 = touched.Y;

			// Show adds the line to the panel without removing it first, so each Show needs a Hide
			// before the next one.
			overlayPanel.Children.Add(line);
		}

		internal void Hide(Panel overlayPanel)
		{
			overlayPanel.Children.Remove(line);
		}

		/// <summary>
		/// The point on the target's top-left corner, moved onto the guide: Y takes align for a
		/// column guide, X for a row guide.
		/// </summary>
		internal Point TargetPoint
		{
			get
			{
				Point result = Utilities.TopLeft(target.Bounds);

				if (column)
					result.Y = align;
				else
					result.X = align;

				return result;
			}
		}

		/// <summary>
		/// Same projection as TargetPoint but for the touched item, so the drawn line runs between
		/// the two items along the aligned coordinate.
		/// </summary>
		internal Point TouchedPoint
		{
			get
			{
				Point result = Utilities.TopLeft(touched.GetBounds());

				if (column)
					result.Y = align;
				else
					result.X = align;

				return result;
			}
		}
	}
}
