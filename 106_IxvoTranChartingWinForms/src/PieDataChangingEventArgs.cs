using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Event data raised before a pie value edit is applied; setting Cancel keeps the old value.
	/// Only the four values passed to the constructor are carried, and none can change afterwards.
	/// </summary>
	public class PieDataChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
		int m_index;
		int m_relatedIndex;
		double m_oldValue;
		double m_newValue;

		/// <summary>
		/// Creates a new instance of the PieDataChangingEventArgs class.
		/// </summary>
		public PieDataChangingEventArgs(int index, int relatedIndex, 
			double newValue, double oldValue)
		{
			// The constructor takes newValue before oldValue, so callers must pass them in that
			// order.
			m_index = index;
			m_relatedIndex = relatedIndex;
			m_newValue = newValue;
			m_oldValue = oldValue;
		}

		/// <summary>
		/// Gets the index of the Collection where the changed array is placed.
		/// </summary>
		public int Index { get { return m_index; } }

		/// <summary>
		/// Gets the index of the next value in the array.
		/// </summary>
		public int RelatedIndex { get { return m_relatedIndex; } }

		/// <summary>
		/// Gets the new value desired for the selected array.
		/// </summary>
		public double NewValue { get { return m_newValue; } }

		/// <summary>
		/// Gets the old value in the array.
		/// </summary>
		public double OldValue { get { return m_oldValue; } }
	}
}
