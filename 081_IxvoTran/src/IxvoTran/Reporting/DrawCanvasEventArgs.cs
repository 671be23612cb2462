using System.Drawing;

using IxvoTran.Reporting;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Provides data for the <see cref="DrawCanvas.Draw"/> event.
	/// </summary>
	public class DrawCanvasEventArgs : DrawEventArgs
	{
		/// <summary>
		/// bounds is passed to the base class and exposed as Bounds; itemIndex and itemCount become
		/// RangeIndex and RangeCount.
		/// </summary>
		internal DrawCanvasEventArgs(object value, int pageIndex, int pageCount, int itemIndex, int itemCount, IGraphics g, RectangleF bounds) : base(g, bounds)
		{
			dataValue = value;
			this.pageIndex = pageIndex;
			this.pageCount = pageCount;
			rangeIndex = itemIndex;
			rangeCount = itemCount;
		}

		/// <summary>
		/// Gets the data value that is to be displayed.
		/// </summary>
		public object DataValue 
		{ 
			get { return dataValue; } 
		}

		/// <summary>
		/// Gets the index of the page on which the <see cref="DrawCanvas"/> is hosted.
		/// </summary>
		public int PageIndex
		{
			get { return pageIndex; }
		}

		/// <summary>
		/// Gets the total number of pages in the report.
		/// </summary>
		public int PageCount
		{
			get { return pageCount; }
		}

		/// <summary>
		/// Gets the index of the current item in a range of values.
		/// </summary>
		public int RangeIndex
		{
			get { return rangeIndex; }
		}

		/// <summary>
		/// Gets the total number of items in a range of values.
		/// </summary>
		public int RangeCount
		{
			get { return rangeCount; }
		}

		private object dataValue;
		private int pageIndex;
		private int pageCount;
		private int rangeIndex;
		private int rangeCount;
	}
}
