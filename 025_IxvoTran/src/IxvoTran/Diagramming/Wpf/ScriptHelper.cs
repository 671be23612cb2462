using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The object the diagram gives scripts (shape formulas and other expressions the Scripting
	/// engine evaluates) to create the values they need. Written from its caller (the diagram's
	/// script host field) after 139's Silverlight helper.
	/// </summary>
	public class ScriptHelper
	{
		/// <summary>Returns the shape of the catalog with the id, or null.</summary>
		public Shape ShapeFromId(string shapeId)
		{
			return Shape.FromId(shapeId);
		}

		/// <summary>Creates a point.</summary>
		public Point CreatePoint(double x, double y)
		{
			return new Point(x, y);
		}

		/// <summary>Creates a rectangle.</summary>
		public Rect CreateRect(double x, double y, double width, double height)
		{
			return new Rect(x, y, width, height);
		}

		/// <summary>Creates a size.</summary>
		public Size CreateSize(double width, double height)
		{
			return new Size(width, height);
		}
	}
}
