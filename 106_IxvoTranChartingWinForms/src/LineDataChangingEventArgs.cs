using System;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Event data raised before a dragged line point is applied; setting Cancel rejects the edit.
	/// Both X and Y are carried, so a drag along one axis can still report the other value.
	/// </summary>
	public class LineDataChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
		int m_xIndex;
		int m_yIndex;
		int m_seriesIndex;
		double m_oldXValue;
		double m_oldYValue;
		double m_newXValue;
		double m_newYValue;

		/// <summary>
		/// Creates a new instance of the LineDataChangingEventArgsClass.
		/// </summary>
		public LineDataChangingEventArgs(int xIndex, int yIndex, int seriesIndex,
			double newXValue, double newYValue, double oldXValue, double oldYValue)
		{
			// The new X and Y values come before the old ones in the constructor, unlike the order
			// of the properties below.
			m_xIndex = xIndex;
			m_yIndex = yIndex;
			m_seriesIndex = seriesIndex;
			m_newXValue = newXValue;
			m_newYValue = newYValue;
			m_oldXValue = oldXValue;
			m_oldYValue = oldYValue;
		}

		/// <summary>
		/// Gets the Index of the X axis of the changed value.
		/// </summary>
		public int XIndex { get { return m_xIndex; } }

		/// <summary>
		/// Gets the Index of the Y axis of the changed value.
		/// </summary>
		public int YIndex { get { return m_yIndex; } }

		/// <summary>
		/// Gets the Index of the series, where the changed value is placed.
		/// </summary>
		public int SeriesIndex { get { return m_seriesIndex; } }

		/// <summary>
		/// Gets the new X value for the selected index and series.
		/// </summary>
		public double NewXValue { get { return m_newXValue; } }

		/// <summary>
		/// Gets the new Y value for the selected index and series.
		/// </summary>
		public double NewYValue { get { return m_newYValue; } }

		/// <summary>
		/// Gets the old X value for the selected index and series.
		/// </summary>
		public double OldXValue { get { return m_oldXValue; } }

		/// <summary>
		/// Gets the old Y value for the selected index and series. 
		/// </summary>
		public double OldYValue
		{
			get { return m_oldYValue; }
		}
	}
}
