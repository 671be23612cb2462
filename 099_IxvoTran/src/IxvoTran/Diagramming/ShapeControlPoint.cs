using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A point of a shape that users drag to change a formula parameter of the shape's node,
	/// given in percent of the node's bounds (0 to 100 on each axis) with the range the point
	/// may move in.
	/// </summary>
	/// <remarks>
	/// Written from its callers: a <see cref="ShapeAdjustmentHandle"/> refers to the control
	/// point it drags, and <see cref="ControlPointEventArgs"/> reports the point whose parameter
	/// changed together with the parameter's old and new value (a <see cref="ShapeFormulaParam"/>,
	/// whose X and Y are the point's position). The parameter is found in the node by
	/// <see cref="Name"/>.
	/// </remarks>
	public class ShapeControlPoint
	{
		/// <summary>
		/// Initializes a control point that may move anywhere in the node's bounds.
		/// </summary>
		/// <param name="name">The name of the formula parameter the point drives.</param>
		/// <param name="defaultX">The default horizontal position, in percent.</param>
		/// <param name="defaultY">The default vertical position, in percent.</param>
		public ShapeControlPoint(string name, float defaultX, float defaultY)
			: this(name, defaultX, defaultY, 0, 100, 0, 100)
		{
		}

		/// <summary>
		/// Initializes a control point that may move within a range.
		/// </summary>
		public ShapeControlPoint(string name, float defaultX, float defaultY,
			float minX, float maxX, float minY, float maxY)
		{
			Name = name;
			DefaultX = defaultX;
			DefaultY = defaultY;
			MinX = Math.Min(minX, maxX);
			MaxX = Math.Max(minX, maxX);
			MinY = Math.Min(minY, maxY);
			MaxY = Math.Max(minY, maxY);
		}

		/// <summary>
		/// Gets the name of the formula parameter the point drives.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the default horizontal position, in percent of the node's width.
		/// </summary>
		public float DefaultX { get; private set; }

		/// <summary>
		/// Gets the default vertical position, in percent of the node's height.
		/// </summary>
		public float DefaultY { get; private set; }

		/// <summary>
		/// Gets the smallest horizontal position, in percent.
		/// </summary>
		public float MinX { get; private set; }

		/// <summary>
		/// Gets the largest horizontal position, in percent.
		/// </summary>
		public float MaxX { get; private set; }

		/// <summary>
		/// Gets the smallest vertical position, in percent.
		/// </summary>
		public float MinY { get; private set; }

		/// <summary>
		/// Gets the largest vertical position, in percent.
		/// </summary>
		public float MaxY { get; private set; }

		/// <summary>
		/// Returns the parameter value at the point's default position.
		/// </summary>
		public ShapeFormulaParam CreateDefaultValue()
		{
			return new ShapeFormulaParam(DefaultX, DefaultY);
		}

		/// <summary>
		/// Returns the parameter value for a point of the diagram the point was dragged to:
		/// the point in percent of the node's bounds, kept within the point's range.
		/// </summary>
		public ShapeFormulaParam ValueFromPoint(PointF point, RectangleF nodeBounds)
		{
			float x = nodeBounds.Width > 0 ? (point.X - nodeBounds.X) * 100 / nodeBounds.Width : DefaultX;
			float y = nodeBounds.Height > 0 ? (point.Y - nodeBounds.Y) * 100 / nodeBounds.Height : DefaultY;
			return new ShapeFormulaParam(
				Math.Max(MinX, Math.Min(MaxX, x)),
				Math.Max(MinY, Math.Min(MaxY, y)));
		}

		/// <summary>
		/// Returns the point of the diagram a parameter value places the control point at.
		/// </summary>
		public PointF PointFromValue(ShapeFormulaParam value, RectangleF nodeBounds)
		{
			float x = value != null ? value.X : DefaultX;
			float y = value != null ? value.Y : DefaultY;
			return new PointF(nodeBounds.X + nodeBounds.Width * x / 100, nodeBounds.Y + nodeBounds.Height * y / 100);
		}
	}
}
