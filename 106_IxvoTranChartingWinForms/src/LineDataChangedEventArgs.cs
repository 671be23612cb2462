namespace IxvoTran.Charting.WinForms
{
	using System;

	/// <summary>
	/// Provides event data for the <see cref="LineChartView.DataChanged"/> event.
	/// </summary>
	public class LineDataChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The fields are set only in the constructor and nothing writes them afterwards. Every
		/// listener sees the same values, whatever order the handlers run in.
		/// </summary>
		int xIndex;
		int yIndex;
		int seriesIndex;
		double newXValue;
		double newYValue;
		double oldXValue;
		double oldYValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="LineDataChangedEventArgs"/> class.
		/// </summary>
		/// <param name="xIndex">Horizontal data element index.</param>
		/// <param name="yIndex">Vertical data element index.</param>
		/// <param name="seriesIndex">Series index.</param>
		/// <param name="newXValue">New horizontal value.</param>
		/// <param name="newYValue">New vertical value.</param>
		/// <param name="oldXValue">Old horizontal value.</param>
		/// <param name="oldYValue">Old vertical value.</param>
		public LineDataChangedEventArgs(int xIndex, int yIndex, int seriesIndex, 
			double newXValue, double newYValue, double oldXValue, double oldYValue)
		{
			// No index is range-checked here, so a negative or stale index reaches listeners
			// unchanged. NaN or infinite values also pass through as given.
			this.xIndex = xIndex;
			this.yIndex = yIndex;
			this.seriesIndex = seriesIndex;
			// The constructor takes the new values before the old ones, unlike the usual
			// old-then-new order. A caller who swaps them gets no error, and listeners then read
			// the edit reversed.
			this.newXValue = newXValue;
			this.newYValue = newYValue;
			this.oldXValue = oldXValue;
			this.oldYValue = oldYValue;
		}

		/// <summary>
		/// Gets the horizontal value data element index.
		/// </summary>
		public int XIndex
		{
			get
			{
				return this.xIndex;
			}
		}

		/// <summary>
		/// Gets the vertical value data element index.
		/// </summary>
		public int YIndex
		{
			get
			{
				return this.yIndex;
			}
		}

		/// <summary>
		/// Gets the series index.
		/// </summary>
		public int SeriesIndex
		{
			get
			{
				return this.seriesIndex;
			}
		}

		/// <summary>
		/// Gets the new horizontal data value.
		/// </summary>
		public double NewXValue
		{
			get
			{
				return this.newXValue;
			}
		}

		/// <summary>
		/// Gets the new vertical data value.
		/// </summary>
		public double NewYValue
		{
			get
			{
				return this.newYValue;
			}
		}

		/// <summary>
		/// Gets the old horizontal data value.
		/// </summary>
		public double OldXValue
		{
			get
			{
				return this.oldXValue;
			}
		}

		/// <summary>
		/// Gets the old vertical data value.
		/// </summary>
		public double OldYValue
		{
			get
			{
				return this.oldYValue;
			}
		}
	}
}
