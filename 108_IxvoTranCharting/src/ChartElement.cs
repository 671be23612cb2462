using System;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Base class of the elements that make up a chart.
	/// </summary>
	public abstract class ChartElement
	{
		/// <summary>
		/// Index of the series this element belongs to.
		/// </summary>
		internal int seriesIndex;

		/// <summary>
		/// Index of the data value this element represents.
		/// </summary>
		internal int dataIndex;

		/// <summary>
		/// Initializes new instance of the <b>ChartElement</b> class.
		/// </summary>
		public ChartElement()
		{
			// -1 marks an element not yet bound to a series or data value.
			this.seriesIndex = -1;
			dataIndex = -1;
		}

		/// <summary>
		/// Returns the index of the series this element belongs to.
		/// </summary>
		public int SeriesIndex
		{
			get{ return this.seriesIndex; }
		}

		/// <summary>
		/// Returns the index of the data value this element represents.
		/// </summary>
		public int DataIndex
		{
			get{ return dataIndex; }
		}
	}
}
