using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A marker placed on an element's path: the marker geometry moved to its place, with the pen
	/// and brush it is drawn with.
	/// </summary>
	public class GdiMarker
	{
		private readonly SvgMarker svgMarker;
		private readonly PathGeometry path;
		private readonly Pen pen;
		private readonly Brush brush;
		private readonly Matrix penTransform;

		public GdiMarker(SvgMarker svgMarker, PathGeometry path, Pen pen, Brush brush, Matrix penTransform)
		{
			this.svgMarker = svgMarker;
			this.path = path;
			this.pen = pen;
			this.brush = brush;
			this.penTransform = penTransform;
		}

		/// <summary>
		/// The bounds of the placed geometry, widened by half the pen's thickness.
		/// </summary>
		public Rect GetBounds()
		{
			if (path == null)
				return Rect.Empty;

			Rect bounds = path.GetFlattenedPathGeometry().Bounds;
			if (!bounds.IsEmpty && pen != null)
				bounds.Inflate(pen.Thickness / 2, pen.Thickness / 2);
			return bounds;
		}

		public PathGeometry Path
		{
			get { return path; }
		}

		public Pen Pen
		{
			get { return pen; }
		}

		public Brush Brush
		{
			get { return brush; }
		}

		public SvgMarker SvgMarker
		{
			get { return svgMarker; }
		}

		public Matrix PenTransform
		{
			get { return penTransform; }
		}
	}
}
