using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a three-dimensional data series.
	/// </summary>
	/// <remarks>
	/// The x-values, y-values and z-values of the series are all stored as IList&lt;double> instances.
	/// </remarks>
	/// <threadsafety static="true" instance="false" />
	public class Series3D : Series
	{
		/// <summary>
		/// Fields are stored as passed in, with no copying or validation.
		/// </summary>
		string title;
		IList<double> xValues;
		IList<double> yValues;
		IList<double> zValues;
		IList<string> labels;

		/// <summary>
		/// Initializes a series with a predefined list of values and optional labels.
		/// </summary>
		/// <param name="xValues">Values for x-axis.</param>
		/// <param name="yValues">Values for y-axis.</param>
		/// <param name="zValues">Values for z-axis.</param>
		/// <param name="labels">Labels of the data points.</param>
		public Series3D(IList<double> xValues, IList<double> yValues, IList<double> zValues, IList<string> labels)
		{
			// Nulls are accepted here and only fail when Size or GetValue is called.
			this.xValues = xValues;
			this.yValues = yValues;
			this.zValues = zValues;
			this.labels = labels;
		}

		/// <summary>
		/// Returns the specified value in the series.
		/// </summary>
		public double GetValue(int index, int dimension)
		{
			// Any dimension outside 0 to 2 yields 0.
			if (dimension == 0)
				return xValues[index];
			else if (dimension == 1)
				return yValues[index];
			else if (dimension == 2)
				return zValues[index];
			else
				return 0;
		}

		/// <summary>
		/// Returns the data label of the specified data point.
		/// </summary>
		public string GetLabel(int index, LabelKinds kind)
		{
			// Labels must cover every index below Size, or an index error is thrown when a label
			// is read.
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
		public int Size
		{
			// The x list alone sets the point count; y and z lists must be at least as long.
			get { return xValues.Count; }
		}

		/// <summary>
		/// Gets the number of dimensions (ie. axes, source of data for the series).
		/// </summary>
		public int Dimensions
		{
			get { return 3; }
		}

		/// <summary>
		/// Gets the kinds of labels supported by the series.
		/// </summary>
		/// <remarks>
		/// If the label does not contain specific data for the kind, it is not rendered. For example, scatter chart
		/// may only render LabelKinds.InnerLabel data labels.
		/// </remarks>
		public LabelKinds SupportedLabels
		{
			// Fixed to InnerLabel and read-only, unlike Series2D, so tooltip labels are never
			// enabled for 3D series.
			get { return LabelKinds.InnerLabel; }
		}

		/// <summary>
		/// Gets or sets x values of the data points.
		/// </summary>
		public IList<double> XData
		{
			get { return xValues; }
			set
			{
				// A reference check only; in-place edits to the same list must raise change notice
				// some other way.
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
		/// Gets or sets z values of the data points.
		/// </summary>
		public IList<double> ZData
		{
			get { return zValues; }
			set
			{
				if (zValues != value)
				{
					zValues = value;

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
			// This class has no locking, in line with the thread-safety remark that instances are
			// not thread-safe.
			if (this.DataChanged != null)
				this.DataChanged(this, EventArgs.Empty);
		}
	}
}
