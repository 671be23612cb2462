using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a two-dimensional data series.
	/// </summary>
	/// <remarks>
	/// The x-values and y-values of the series are stored as IList&lt;double> instances. 
	/// Instances of this class may be used directly or custom series type may be derived from this class.
	/// </remarks>
	/// <threadsafety static="true" instance="true" />
	public class Series2D : Series
	{
		private string title;
		private LabelKinds supportedLabels = LabelKinds.InnerLabel;
		/// <summary>
		/// The lists are kept as given, not copied, so changing them outside this class changes the
		/// series without raising DataChanged.
		/// </summary>
		private IList<double> xValues;
		private IList<double> yValues;
		private IList<string> labels;

		/// <summary>
		/// Initializes a series with a predefined list of values and optional labels.
		/// </summary>
		/// <param name="xValues">Values for x-axis.</param>
		/// <param name="yValues">Values for y-axis.</param>
		/// <param name="labels">Labels of the data points.</param>
		public Series2D(IList<double> xValues, IList<double> yValues, IList<string> labels)
		{
			// Nulls are stored as given; Size and GetValue dereference xValues and yValues.
			this.xValues = xValues;
			this.yValues = yValues;
			this.labels = labels;
		}

		/// <summary>
		/// Returns the specified value in the series.
		/// </summary>
		public virtual double GetValue(int index, int dimension)
		{
			// Dimensions other than 0 and 1 return 0 instead of throwing.
			if (dimension == 0)
				return xValues[index];
			else if (dimension == 1)
				return yValues[index];
			else return 0;
		}

		/// <summary>
		/// Returns the data label of the specified data point.
		/// </summary>
		public virtual string GetLabel(int index, LabelKinds kind)
		{
			// The kind is ignored, so every label kind reads the same entry; labels must be at
			// least as long as the value lists.
			return this.labels == null ? null : this.labels[index];
		}

		/// <summary>
		/// Tells whether the object is emphasized. Emphasized objects are rendered in a different color.
		/// </summary>
		public bool IsEmphasized(int index)
		{
			return false;
		}

		/// <summary>
		/// Tells whether the data series provides sorted values.
		/// </summary>
		public bool IsSorted(int dimension)
		{
			return false;
		}

		/// <summary>
		/// Gets the number of data points in the series.
		/// </summary>
		public virtual int Size
		{
			// Size follows the x list only, so a shorter y list fails in GetValue.
			get { return xValues.Count; }
		}

		/// <summary>
		/// Gets the number of dimensions (ie. axes, source of data for the series).
		/// </summary>
		public int Dimensions
		{
			get { return 2; }
		}

		/// <summary>
		/// Gets or sets the kinds of labels supported by the series.
		/// </summary>
		/// <remarks>
		/// If the label does not contain specific data for the kind, it is not rendered. For example, scatter chart
		/// may only render LabelKinds.InnerLabel data labels.
		/// </remarks>
		public virtual LabelKinds SupportedLabels
		{
			get { return this.supportedLabels; }
			set { this.supportedLabels = value; }
		}

		/// <summary>
		/// Gets or sets x values of the data points.
		/// </summary>
		public IList<double> XData
		{
			get { return xValues; }
			set
			{
				// Compared by reference, so assigning the same list after editing it raises no
				// event.
				if (xValues != value)
				{
					xValues = value;

					this.OnDataChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets y values of the data points.
		/// </summary>
		public IList<double> YData
		{
			get { return yValues; }
			set
			{
				if (yValues != value)
				{
					yValues = value;

					this.OnDataChanged();
				}
			}
		}

		/// <summary>
		/// Exposes the labels of the data points.
		/// </summary>
		public IList<string> Labels
		{
			get { return labels; }
			set
			{
				if (labels != value)
				{
					labels = value;

					this.OnDataChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string to be used as series title.
		/// </summary>
		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		/// <summary>
		/// Occurs when the data is changed.
		/// </summary>
		public event EventHandler DataChanged;

		/// <summary>
		/// Raises the DataChanged event.
		/// </summary>
		protected virtual void OnDataChanged()
		{
			// The delegate is read twice, so a handler removed on another thread in between could
			// be called as null.
			if (this.DataChanged != null)
				this.DataChanged(this, EventArgs.Empty);
		}
	}
}
