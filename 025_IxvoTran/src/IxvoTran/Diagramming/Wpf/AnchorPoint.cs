using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// AnchorPoint stands in no WPF copy (099 holds a GDI+ port); written from its WPF callers:
	// ConnectionPoint (GetPositionInRect, GetPositionOnNode, AllowIncoming/AllowOutgoing, X/Y),
	// the node's anchor drawing and the XML and JSON readers (the (x, y) constructor,
	// SaveToJson/LoadFromJson).
	/// <summary>
	/// A point of a node where links can be attached, given in percents of the node's size.
	/// </summary>
	public class AnchorPoint
	{
		/// <summary>
		/// Initializes a new instance of the AnchorPoint class at the node's center.
		/// </summary>
		public AnchorPoint()
			: this(50, 50)
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPoint class that accepts links in both
		/// directions.
		/// </summary>
		public AnchorPoint(double x, double y)
			: this(x, y, true, true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPoint class.
		/// </summary>
		public AnchorPoint(double x, double y, bool allowIncoming, bool allowOutgoing)
			: this(x, y, allowIncoming, allowOutgoing, MarkStyle.Cross)
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPoint class.
		/// </summary>
		public AnchorPoint(double x, double y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle)
		{
			X = x;
			Y = y;
			AllowIncoming = allowIncoming;
			AllowOutgoing = allowOutgoing;
			MarkStyle = markStyle;
			Column = -1;
		}

		/// <summary>Gets or sets the horizontal position, in percents of the node's width.</summary>
		public double X { get; set; }

		/// <summary>Gets or sets the vertical position, in percents of the node's height.</summary>
		public double Y { get; set; }

		/// <summary>Gets or sets whether links can end at the point.</summary>
		public bool AllowIncoming { get; set; }

		/// <summary>Gets or sets whether links can start at the point.</summary>
		public bool AllowOutgoing { get; set; }

		/// <summary>Gets or sets how the point is marked when anchors are shown.</summary>
		public MarkStyle MarkStyle { get; set; }

		/// <summary>Gets or sets the table column the point belongs to, or -1.</summary>
		public int Column { get; set; }

		/// <summary>Gets or sets the color of the mark.</summary>
		public Color Color { get; set; }

		/// <summary>Gets or sets an application-defined object.</summary>
		public object Tag { get; set; }

		/// <summary>
		/// Returns the point's position in the specified rectangle.
		/// </summary>
		internal Point GetPositionInRect(Rect rect)
		{
			return new Point(rect.X + X * rect.Width / 100, rect.Y + Y * rect.Height / 100);
		}

		/// <summary>
		/// Returns the point's position on the specified node, in diagram coordinates.
		/// </summary>
		internal Point GetPositionOnNode(DiagramNode node)
		{
			return node.TransformItemToDiagram(GetPositionInRect(node.GetLocalBounds()));
		}

		/// <summary>
		/// Draws the point's mark at the specified location.
		/// </summary>
		internal void Draw(DrawingContext graphics, Point location, double size, GraphicsUnit unit)
		{
			Brush brush = new SolidColorBrush(Color.A == 0 ? Colors.Black : Color);
			Pen pen = new Pen(brush, Constants.GetPixel(unit));
			double h = size / 2;
			switch (MarkStyle)
			{
				case MarkStyle.Cross:
					graphics.DrawLine(pen, new Point(location.X - h, location.Y), new Point(location.X + h, location.Y));
					graphics.DrawLine(pen, new Point(location.X, location.Y - h), new Point(location.X, location.Y + h));
					break;
				case MarkStyle.X:
					graphics.DrawLine(pen, new Point(location.X - h, location.Y - h), new Point(location.X + h, location.Y + h));
					graphics.DrawLine(pen, new Point(location.X - h, location.Y + h), new Point(location.X + h, location.Y - h));
					break;
				case MarkStyle.Circle:
					graphics.DrawEllipse(null, pen, location, h, h);
					break;
				case MarkStyle.Rectangle:
					graphics.DrawRectangle(null, pen, new Rect(location.X - h, location.Y - h, size, size));
					break;
			}
		}

		/// <summary>
		/// Returns a copy of the point.
		/// </summary>
		public AnchorPoint Clone()
		{
			return (AnchorPoint)MemberwiseClone();
		}

		/// <summary>
		/// Saves the point into a JSON object.
		/// </summary>
		internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("x", X);
			obj.Add("y", Y);
			obj.Add("allowIncoming", AllowIncoming);
			obj.Add("allowOutgoing", AllowOutgoing);
			obj.Add("markStyle", (int)MarkStyle);
			obj.Add("column", Column);
			obj.Add("color", context.WriteColor(Color));
		}

		/// <summary>
		/// Loads the point from a JSON object.
		/// </summary>
		internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			X = (double)obj["x"];
			Y = (double)obj["y"];
			if (obj.GetValue("allowIncoming") != null)
				AllowIncoming = (bool)obj["allowIncoming"];
			if (obj.GetValue("allowOutgoing") != null)
				AllowOutgoing = (bool)obj["allowOutgoing"];
			if (obj.GetValue("markStyle") != null)
				MarkStyle = (MarkStyle)(int)obj["markStyle"];
			if (obj.GetValue("column") != null)
				Column = obj["column"];
			if (obj.GetValue("color") != null)
				Color = context.ReadColor(obj["color"]);
		}
	}
}
