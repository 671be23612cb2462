using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents data series whose values are dates and times.
	/// </summary>
	public class DateTimeSeries : Series
	{
		/// <summary>
		/// Initializes a new DateTimeSeries instance.
		/// </summary>
		/// <param name="dates">List of dates along the X axis. These values will appear as ticks
		/// on the axis instead of the default ones.</param>
		/// <param name="values">List of Y or Z values - depends on the one being orthogonal to the X axis.</param>
		/// <param name="minDate">Tells where the X axis must start.</param>
		/// <param name="maxDate">Tells where the X axis must end.</param>
		public DateTimeSeries(
			System.Collections.Generic.IList<DateTime> dates, 
			System.Collections.Generic.IList<double> values, 
			DateTime minDate, 
			DateTime maxDate)
		{
			// The lists are kept by reference, not copied. dates and values must have the same
			// count, since Size uses dates only.
			this.dates = dates;
			this.values = values;
			this.minDate = minDate;
			this.maxDate = maxDate;
			this.minValue = 0;
			this.maxValue = 1;
		}
		private System.Collections.Generic.IList<double> values;

		/// <summary>
		/// Gets the value at the given data point along the specified data source dimension.
		/// </summary>
		/// <param name="index">Index of a data point in the series.</param>
		/// <param name="dimension">0 for X data dimension; 1 for Y data dimension.</param>
		/// <returns>The data at the specified index and dimension.</returns>
		public double GetValue(int index, int dimension)
		{
			if (dimension == 0)
			{
				// Maps ticks linearly into [minValue, maxValue], which is 0..1 by default. For
				// example, a date halfway between MinDate and MaxDate gives 0.5. Equal MinDate and
				// MaxDate divide by zero, giving NaN or Infinity.
				double valFactor = (dates[index].Ticks - minDate.Ticks) / (( double )maxDate.Ticks - ( double )minDate.Ticks);
				return minValue + (maxValue - minValue) * valFactor;
			}
			else if (dimension == 1)
				return values[index];
			
			return 0;
		}

		/// <summary>
		/// Gets the label at the specified index. Only one label can be
		/// returned from one pair of values.
		/// </summary>
		/// <param name="index">Index of the data point for which the label is requested.</param>
		/// <param name="kind">Describes the location where the label shoud appear.</param>
		/// <returns>The label corresponding to the given data point information.</returns>
		public virtual string GetLabel(int index, LabelKinds kind)
		{
			// Only an exact XAxisLabel request produces text; combined flags return an empty
			// string.
			if (kind == LabelKinds.XAxisLabel)
				return ChartGeometry.FormatDateTime(dates[index].Ticks, DateTimeFormat, CustomDateTimeFormat, labelPrefix ?? "", labelSuffix ?? "");
			
			return string.Empty;
		}

		/// <summary>
		/// Determines whether the specified datasource dimensoin is sorted.
		/// </summary>
		/// <param name="dimension">Tells which dimension to check - x or y.</param>
		/// <returns>true if the dimension is sorted, false otherwise.</returns>
		public bool IsSorted(int dimension)
		{
			// Always unsorted, so range searches scan every point even when the dates are in
			// order.
			return false;
		}
		/// <summary>
		/// Determines whether the specified datapoint should be drawn in a different
		/// fasion. There is no standard visual representation of emphasized datapoints.
		/// </summary>
		/// <param name="index">Index of a datapoint in the series.</param>
		/// <returns>false;</returns>
		public bool IsEmphasized(int index)
		{
			return false;
		}

		/// <summary>
		/// Gets the size of the series, i.e. the count of the underlying data points.
		/// </summary>
		public int Size
		{
			get { return dates.Count; }
		}

		/// <summary>
		/// Gets the count of the data dimensions, this data source provides.
		/// </summary>
		public int Dimensions
		{
			get { return 2; }
		}

		/// <summary>
		/// Gets or sets the series title (curently unused)
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		private string title;

		/// <summary>
		/// Occurs when the data source is changed.
		/// </summary>
		public event EventHandler DataChanged;

		/// <summary>
		/// Called when the series data has changed.
		/// </summary>
		protected virtual void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Gets a value indicating what types of labels the series supports.
		/// </summary>
		public virtual LabelKinds SupportedLabels
		{
			get { return LabelKinds.XAxisLabel; }
		}

		/// <summary>
		/// Gets or sets the values on the X axis. This list must contain
		/// DateTime values, whose count must be equal to the count of the
		/// Values list.
		/// </summary>
		public System.Collections.Generic.IList<DateTime> Dates
		{
			get { return dates; }
			set
			{
				// Reassigning the same list raises nothing, so in-place edits to the list need
				// another way to trigger a refresh.
				if (dates == value)
					return;
				dates = value;
				OnDataChanged();
			}
		}
		private System.Collections.Generic.IList<DateTime> dates;

		/// <summary>
		/// Gets or sets the minimum of the Y (or Z if the series is horizontal) values.
		/// </summary>
		public double MinValue
		{
			get { return minValue; }
			set 
			{
				if (minValue == value)
					return;
				minValue = value;
				OnDataChanged(); 
			}
		}
		private double minValue;

		/// <summary>
		/// Gets or sets the maximum of the Y (or Z if the series is horizontal) values.
		/// </summary>
		public double MaxValue
		{
			get { return maxValue; }
			set
			{
				if (maxValue == value)
					return;
				maxValue = value;
				OnDataChanged(); 
			}
		}
		private double maxValue;

		/// <summary>
		/// Gets or sets the minimum of the values, located on the X axis.
		/// </summary>
		public DateTime MinDate
		{
			get { return minDate; }
			set
			{
				if (minDate == value)
					return;

				minDate = value;
				OnDataChanged();
			}
		}

		private DateTime minDate;

		/// <summary>
		/// Gets or sets the maximum of the values, located on the X axis.
		/// </summary>
		public DateTime MaxDate
		{
			get { return maxDate; }
			set
			{
				if (maxDate == value)
					return;
				maxDate = value;
				OnDataChanged();
			}
		}
		private DateTime maxDate;

		/// <summary>
		/// Gets or sets the format with which the values along the X axis are displayed.
		/// </summary>
		public DateTimeFormat DateTimeFormat
		{
			get { return dateTimeFormat; }
			set
			{
				if (dateTimeFormat == value)
					return;
				dateTimeFormat = value;
				OnDataChanged();
			}
		}
		private DateTimeFormat dateTimeFormat;

		/// <summary>
		/// Gets or sets a custom format string with which values on the X axis are being displayed.
		/// </summary>
		/// <remarks>
		/// Set the DateTimeFormat property to 'DateTimeFormat.Custom' to use this format string.
		/// </remarks>
		/// <see cref="DateTimeSeries.DateTimeFormat"/>
		public string CustomDateTimeFormat
		{
			get { return customDateTimeFormat; }
			set 
			{
				if (customDateTimeFormat == value)
					return;
				customDateTimeFormat = value;
				OnDataChanged();
			}
		}
		private string customDateTimeFormat;

		/// <summary>
		/// A string that goes before every chart value label.
		/// </summary>
		public string LabelPrefix
		{
			get { return labelPrefix; }
			set 
			{
				if (labelPrefix == value)
					return;
				labelPrefix = value;
				OnDataChanged();
			}
		}		
		private string labelPrefix;

		/// <summary>
		/// A string that goes after every chart value label.
		/// </summary>
		public string LabelSuffix
		{
			get { return labelSuffix; }
			set 
			{
				if (labelSuffix == value)
					return;
				labelSuffix = value;
				OnDataChanged();
			}
		}
		private string labelSuffix;
	}
}
