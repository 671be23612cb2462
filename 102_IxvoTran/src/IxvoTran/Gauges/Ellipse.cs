using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// An ellipse filling the bounds of the element: the unit square in relative coordinates,
	/// the render size in absolute ones.
	/// </summary>
	public class Ellipse : PathFigure
	{
		internal override GraphicsPath CreatePath(bool renderStroke, bool relative)
		{
			GraphicsPath path = new GraphicsPath();
			if (RelativeCoordinates && !relative)
				path.AddEllipse(Utils.UnitSquare);
			else
				path.AddEllipse(Utils.ToRectangleF(RenderSize));
			return path;
		}
	}
}
