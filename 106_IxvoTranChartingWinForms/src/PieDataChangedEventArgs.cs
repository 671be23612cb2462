namespace IxvoTran.Charting.WinForms
{
	using System;

	/// <summary>
	/// Provides event data for the PieChartView.DataChanged event.
	/// </summary>
	public class PieDataChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Nothing writes these fields after construction, so every listener sees the same values.
		/// </summary>
		int index;
		int relatedIndex;
		double newValue;
		double oldValue;
		/// <summary>
		/// Initializes a new instance of the PieDataChangedEventArgs class.
		/// </summary>
		/// <param name="index">
		/// The data element and/or series index.
		/// </param>
		/// <param name="relatedIndex">
		/// The related data element index for 3D data.
		/// </param>
		/// <param name="newValue">
		/// New data element value.
		/// </param>
		/// <param name="oldValue">
		/// Old data element value.
		/// </param>
		public PieDataChangedEventArgs(int index, int relatedIndex, double newValue, double oldValue)
		{
			// The new value comes before the old one, as in the line chart's event data. Swapping
			// the last two arguments compiles and reports the change backwards.
			this.index = index;
			// The related index is stored without checking, including when the data is not 3D.
			this.relatedIndex = relatedIndex;
			this.newValue = newValue;
			this.oldValue = oldValue;
		}

		/// <summary>
		/// Gets the index of the data element and/or series.
		/// </summary>
		public int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Gets the index of the related data element.
		/// </summary>
		public int RelatedIndex
		{
			get
			{
				return this.relatedIndex;
			}
		}

		/// <summary>
		/// Gets the new value of the data element.
		/// </summary>
		public double NewValue
		{
			get
			{
				return this.newValue;
			}
		}

		/// <summary>
		/// Gets the old value of the data element.
		/// </summary>
		public double OldValue
		{
			get
			{
				return this.oldValue;
			}
		}
	}
}
