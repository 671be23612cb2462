using System;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
    /// <summary>
    /// Event data raised before a dragged bar value is applied; setting Cancel keeps the old value.
    /// </summary>
    public class BarDataChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        int m_index;
        int m_seriesIndex;
        double m_oldValue;
        double m_newValue;

		/// <summary>
		/// Creates a new instance of the BarDataChangingEventAvgs class.
		/// </summary>
        public BarDataChangingEventArgs(int index, int seriesIndex,
           double newValue, double oldValue)
        {
            // The constructor takes newValue before oldValue, the reverse of the property order
            // below.
            m_index = index;
            m_seriesIndex = seriesIndex;
            m_newValue = newValue;
            m_oldValue = oldValue;
        }

		/// <summary>
		/// Gets the index of collecction, where the changed value is found.
		/// </summary>
        public int Index { get { return m_index; } }

		/// <summary>
		/// Gets the index of the Series that holds the changed data.
		/// </summary>
        public int SeriesIndex { get { return m_seriesIndex; } }

		/// <summary>
		/// Gets the new data value for the selscted index and series.
		/// </summary>
        public double NewValue { get { return m_newValue; } }

		/// <summary>
		/// Gets the old data value for the selscted index and series.
		/// </summary>
        public double OldValue { get { return m_oldValue; } }
    }
}
