using System.Drawing;
using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Pen = IxvoTran.Drawing.Pen;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a value on a scatter series.
	/// </summary>
	public class Scatter : ChartElement
	{
		/// <summary>
		/// Initializes a new instance of the Scatter class.
		/// </summary>
		public Scatter(): base()
		{
			// An empty label and zero value and size mean a new point is blank until layout fills
			// it in.
			label = "";
			position = PointF.Empty;
			value = 0;
			sz = 0;
			shape = Shape.Circle;
			// Each point gets its own brush and pen, so changing one point's fill or outline does
			// not affect the others.
			brush = new SolidBrush(Color.LightBlue);
			pen = new Pen(Color.Black);
			rect = RectangleF.Empty;
			valuePos = PointF.Empty;
		}

		/// <summary>
		/// Gets the label of the scatter point.
		/// </summary>
		public string Label
		{
			get { return label; }
		}


		/// <summary>
		/// The rectangle reserved for the label during layout, empty until it has been calculated.
		/// </summary>
		internal RectangleF LabelLayoutRect
		{
			get { return rect; }
		}

		/// <summary>
		/// Gets the value assigned to the scatter point.
		/// </summary>
		public double Value
		{
			get { return value; }
		}

		internal double Size
		{
			get { return sz; }
			set { sz = value; }
		}

		internal Shape Shape
		{
			get { return shape; }
			set { shape = value; }
		}

		internal Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		internal Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}

		internal PointF position;
		internal string label;
		internal double value;
		internal PointF valuePos;
		private double sz;
		private Shape shape;
		private Brush brush;
		private Pen pen;
		internal RectangleF rect;
	}
}
