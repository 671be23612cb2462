using System.Drawing;
using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Charting
{
	/// <summary>
	/// This class represents a bubble in a Circular bar chart.
	/// </summary>
	/// <remarks>
	/// An object of this type represents a single data value.
	/// It provides properties for initial setup and for retrieving 
	/// the value and its label. 
	/// </remarks>
	public sealed class Bubble : ChartElement
	{
		/// <summary>
		/// Brush that fills the interior of the bubble.
		/// </summary>
		internal Brush brush;

		/// <summary>
		/// Pen that paints the boundary of the bubble.
		/// </summary>
		internal Pen pen;

		/// <summary>
		/// Radius of the bubble.
		/// </summary>
		internal float radius;

		/// <summary>
		/// Data value.
		/// </summary>
		internal double val;

		/// <summary>
		/// Specifies whether label will be shown above or below the bubble, 
		/// or right on the data point when value is in interval [0..1].
		/// </summary>
		internal int labelPos;

		/// <summary>
		/// Text of the label associated with the bubble.
		/// </summary>
		internal string labelText;

		/// <summary>
		/// Center of the bubble.
		/// </summary>
		internal PointF position;

		/// <summary>
		/// Landing point of the line connecting the bubble with its label.
		/// </summary>
		internal PointF labelLine;

		/// <summary>
		/// Position of the label.
		/// </summary>
		internal RectangleF labelRect;

		/// <summary>
		/// Initializes new instance of the <b>Bubble</b> class.
		/// </summary>
		public Bubble()
		{
			// Each bubble gets its own brush and pen, so changing one bubble's drawing settings
			// leaves the others alone.
			brush = new SolidBrush( Color.LightBlue );
			pen = new Pen( Color.Black );
			radius = 10;

			// Empty position and label geometry stay in place until layout assigns real values.
			position = PointF.Empty;
			labelLine = PointF.Empty;
			labelRect = RectangleF.Empty;
			// Starts as an empty string rather than null, so Label never returns null unless it is
			// later set to null.
			labelText = "";
			val = 0;
			// Zero is the default label placement.
			labelPos = 0;
		}

		/// <summary>
		/// Returns the data value of this Bubble.
		/// </summary>
		public double Value
		{
			get{ return this.val; }
		}

		/// <summary>
		/// Returns the label value of this Bubble.
		/// </summary>
		public string Label
		{
			get{ return this.labelText; }
		}

		/// <summary>
		/// Exposes the label rectangle without copying it; RectangleF is a value type, so callers
		/// get their own copy.
		/// </summary>
		internal RectangleF LabelLayoutRect
		{
			get{ return this.labelRect; }
		}

		internal Pen Pen
		{
			get{ return pen; }
		}
	}
}
