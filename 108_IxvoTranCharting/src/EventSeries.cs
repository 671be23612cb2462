using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a data series that contains event regions.
	/// </summary>
	public class EventSeries : Series
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		/// <param name="values">List of events, this series contains.</param>
		public EventSeries(IList<ChartEvent> values)
		{
			this.values = values;
		}

		#region Series implementation

		/// <summary>
		/// Gets the value at the given data point along the specified data source dimension.
		/// </summary>
		/// <param name="index">Index of a data point in the series.</param>
		/// <param name="dimension">Defines the length of the event, based on the X axos.</param>
		/// <returns>The data at the specified index and dimension.</returns>
		public double GetValue(int index, int dimension)
		{
			// Dimension 1 is the duration rather than a Y value, and dimension 2 carries the event
			// value.
			if (dimension == 0)
				return values[index].Time;
			else if (dimension == 1)
				return values[index].Duration;
			else if (dimension == 2)
				return values[index].Value;
			return 0;
		}

		/// <summary>
		/// Gets the label at the specified index. Only one label can be
		/// returned from one pair of values.
		/// </summary>
		/// <param name="index">Index of the data point for which the label is requested.</param>
		/// <param name="kind">Describes the location where the label shoud appear.</param>
		/// <returns>The label corresponding to the given data point information.</returns>
		public string GetLabel(int index, LabelKinds kind)
		{
			if (kind == LabelKinds.XAxisLabel)
				return values[index].Time.ToString();
			else if (kind == LabelKinds.InnerLabel)
				return values[index].InnerLabel;
			else if (kind == LabelKinds.OuterLabel)
				return values[index].OuterLabel;
			else if (kind == LabelKinds.ToolTip)
				return values[index].ToolTip;
			return string.Empty;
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
		/// Determines whether the specified datasource dimensoin is sorted.
		/// </summary>
		/// <param name="dimension">Tells which dimension to check - x or y.</param>
		/// <returns>true if the dimension is sorted, false otherwise.</returns>
		public bool IsSorted(int dimension)
		{
			// The X dimension is reported as sorted without checking, so Values must be in
			// ascending Time order. Otherwise min/max shortcuts and binary searches give wrong
			// results.
			return dimension == 0;
		}

		/// <summary>
		/// Gets the size of the series, i.e. the count of the underlying data points.
		/// </summary>
		public int Size
		{
			get { return values.Count; }
		}

		/// <summary>
		/// Gets the count of the data dimensions, this data source provides.
		/// </summary>
		public int Dimensions
		{
			get { return 3; }
		}

		#endregion

		#region IDataSeries Members

		/// <summary>
		/// Gets or sets a value indicating what types of labels the series supports.
		/// </summary>
		public LabelKinds SupportedLabels
		{
			get { return supportedLabels; }
            set { supportedLabels = value; }
        }

		/// <summary>
		/// The list of event values.
		/// </summary>
		public IList<ChartEvent> Values
		{
			get { return values; }
			set
			{
				if (values == value)
					return;
				values = value;
				OnDataChanged();
			}
		}
		private IList<ChartEvent> values;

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
		/// Raises the DataChanged event.
		/// </summary>
		protected virtual void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// The label kinds this series supports.
		/// </summary>
		private LabelKinds supportedLabels = (LabelKinds)(
			LabelKinds.InnerLabel | 
			LabelKinds.OuterLabel | 
			LabelKinds.ToolTip | 
			LabelKinds.XAxisLabel);

	}

	/// <summary>
	/// Represents a telementary event with a time, duration, value and labels.
	/// </summary>
	public class ChartEvent
	{
		/// <summary>
		/// Creates a new instance of the ChartEvent
		/// </summary>
		public ChartEvent() : this(0, 1, 1)
		{}

		/// <summary>
		/// Creates a new instance of the ChartEvent, using the specified data.
		/// </summary>
		public ChartEvent(double time, double duration, double value)
		{
			this.Time = time;
			this.Duration = duration;
			this.Value = value;
		}

		/// <summary>
		/// The time along the X axis, when the event occurred.
		/// </summary>
		public double Time
		{
			get { return time; }
			set { time = value; }
		}
		private double time;

		/// <summary>
		/// The duration of the event along the X axis.
		/// </summary>
		public double Duration
		{
			get { return duration; }
			set { duration = value; }
		}
		private double duration;


		/// <summary>
		/// The value of the event.
		/// </summary>
		public double Value
		{
			get { return value; }
			set { this.value = value; }
		}
		private double value;

		/// <summary>
		/// The label to be displayed inside the event.
		/// </summary>
		public string InnerLabel
		{
			get { return innerLabel; }
			set { innerLabel = value; }
		}
		private string innerLabel;
		
		/// <summary>
		/// The label to be displayed outside the event.
		/// </summary>
		public string OuterLabel
		{
			get { return outerLabel; }
			set { outerLabel = value; }
		}
		private string outerLabel;

		/// <summary>
		/// Gets or sets the tooltip of an event.
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}
		private string toolTip;
	}
}
