using System.Drawing.Drawing2D;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// The figure of a scale, the first child of every <see cref="BaseScale"/>. Its geometry is
	/// the scale's current figure and its fill and stroke are the scale's, which it asks for as
	/// ambient values.
	/// </summary>
	internal class ScaleFigure : PathFigure
	{
		readonly BaseScale scale;

		internal ScaleFigure(BaseScale scale)
		{
			this.scale = scale;
			RelativeCoordinates = false;
		}

		internal override GraphicsPath CreatePath(bool renderStroke, bool relative)
		{
			PathFigure figure = scale.CreateScaleFigure();
			if (figure == null)
				return new GraphicsPath();
			return figure.CreatePath(renderStroke, relative);
		}
	}
}
