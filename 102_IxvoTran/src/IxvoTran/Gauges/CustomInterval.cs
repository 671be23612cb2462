using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// A range of scale values whose ticks take a fill, stroke and label color of their own
	/// (<see cref="TickSettings.CustomIntervals"/>). A bound that is NaN leaves that side open.
	/// </summary>
	public class CustomInterval
	{
		float minValue = float.NaN;
		float maxValue = float.NaN;
		IxvoTran.Drawing.Brush fill;
		IxvoTran.Drawing.Pen stroke;
		Color foreground;

		/// <summary>
		/// Gets or sets the lowest value of the interval.
		/// </summary>
		public float MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}

		/// <summary>
		/// Gets or sets the highest value of the interval.
		/// </summary>
		public float MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}

		/// <summary>
		/// Gets or sets the fill of the ticks in the interval.
		/// </summary>
		public IxvoTran.Drawing.Brush Fill
		{
			get { return fill; }
			set { fill = value; }
		}

		/// <summary>
		/// Gets or sets the stroke of the ticks in the interval.
		/// </summary>
		public IxvoTran.Drawing.Pen Stroke
		{
			get { return stroke; }
			set { stroke = value; }
		}

		/// <summary>
		/// Gets or sets the color of the labels in the interval.
		/// </summary>
		public Color Foreground
		{
			get { return foreground; }
			set { foreground = value; }
		}
	}
}
