using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// A rectangle with rounded corners filling the bounds of the element.
	/// </summary>
	public class RoundRectangle : PathFigure
	{
		float roundness;

		/// <summary>
		/// Gets or sets the radius of the corners, in percent of the shorter side.
		/// </summary>
		public float Roundness
		{
			get { return roundness; }
			set
			{
				if (roundness == value)
					return;
				roundness = value;
				RequestArrange();
			}
		}

		internal override GraphicsPath CreatePath(bool renderStroke, bool relative)
		{
			// The corners are made round in absolute units and then scaled back to the unit
			// square where a relative path is asked for, so they stay round on a wide element.
			float width = RenderSize.Width;
			float height = RenderSize.Height;
			GraphicsPath path = new GraphicsPath();
			float radius = Math.Min(width, height) * Math.Max(0, Math.Min(roundness, 50)) / 100;
			if (radius > 0)
			{
				float d = radius * 2;
				path.AddArc(0, 0, d, d, 180, 90);
				path.AddArc(width - d, 0, d, d, 270, 90);
				path.AddArc(width - d, height - d, d, d, 0, 90);
				path.AddArc(0, height - d, d, d, 90, 90);
				path.CloseFigure();
			}
			else
			{
				path.AddRectangle(new RectangleF(0, 0, width, height));
			}

			if (RelativeCoordinates && !relative && width > 0 && height > 0)
			{
				using (Matrix unscale = new Matrix())
				{
					unscale.Scale(1 / width, 1 / height);
					path.Transform(unscale);
				}
			}
			return path;
		}
	}
}
