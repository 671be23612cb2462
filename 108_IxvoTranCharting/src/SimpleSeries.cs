using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Used to display a simple one-dimensional series of values.
	/// </summary>
	/// <remarks>
	/// When creating an instance of this class, you must supply the data value series and the labels for the individual data values.
	/// The labels are displayed along axes and in tooltips. If you use bar chart type, values represent bar sizes, while
	/// tooltips can contain any additional information you like.
	/// </remarks>
	public class SimpleSeries: Series
	{
		private string title;

		// Data series whose values are displayed
		private IList<double> values;
		
		// Every value in a simple series has a label associated with it.
		// Labels are displayed along the x-axis and in the tooltips.
		protected IList<string> labels;

		// Tooltips displayed when the mouse hovers over individual data points
		// Might be null for bars and sectors.
		protected IList<string> tooltips;

		// Specifies the values that are emphasized
		protected IList<int> emphasizedIndices;

		private LabelKinds supported = LabelKinds.InnerLabel | LabelKinds.ToolTip;

		/// <summary>
		/// Constructs a simple series with a given set of values and labels.
		/// </summary>
		/// <param name="values">Data series values.</param>
		/// <param name="labels">Data series labels for points and bars.</param>
		public SimpleSeries(IList<double> values, IList<string> labels)
		{
			// The lists are stored by reference, so later changes made by the caller show through
			// without raising DataChanged.
			this.values = values;
			this.labels = labels;
		}
		
		/// <summary>
		/// Constructs a simple series with a given set of values, labels and tooltips.
		/// </summary>
		/// <param name="values">Data series values.</param>
		/// <param name="labels">Data series labels for points and bars.</param>
		/// <param name="tooltips">Tooltips that show up.</param>
		public SimpleSeries(IList<double> values, IList<string> labels, IList<string> tooltips)
		{
			this.values = values;
			this.labels = labels;
			this.tooltips = tooltips;
		}

		/// <summary>
		/// The dimension argument is ignored; a simple series has one dimension, so every dimension
		/// reads the same value.
		/// </summary>
		public double GetValue(int index, int dimension)
		{
			return values[index];
		}

		/// <summary>
		/// A tooltip request falls back to the label when no tooltips are set; other kinds always
		/// read the labels list.
		/// </summary>
		public virtual string GetLabel(int index, LabelKinds kind)
		{
			if (kind == LabelKinds.ToolTip)
				if (tooltips != null)
					return tooltips[index];

			// With no labels, every kind except a tooltip backed by a tooltips list yields null
			// rather than throwing.
			if (labels == null)
				return null;

			return labels[index];
		}

		public bool IsEmphasized(int index)
		{
			// No emphasized indices means nothing is emphasized; the list is searched linearly on
			// each call.
			if (emphasizedIndices == null)
				return false;

			return emphasizedIndices.Contains(index);
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public bool IsSorted(int dimension) { return false; }

		/// <summary>Gets the number of data points in the series.</summary>
		public int Size { get { return values.Count; } }

		public int Dimensions { get { return 1; } }

		/// <summary>
		/// Gets or sets the kind of labels contained in the series.
		/// The default value is InnerLabel | ToolTip.
		/// </summary>
		/// <remarks>
		/// Simple series support all kinds of labels, but a point label is visible
		/// only when the ShowPointLabels property of the renderer is set to true.
		/// </remarks>
		public virtual LabelKinds SupportedLabels
		{
			get { return supported; }
			set { supported = value; }
		}

		/// <summary>
		/// Text of the series title that is displayed in the legend.
		/// </summary>
		public string Title {
			get { return title; } 
			set { title = value;}
		}

        /// <summary>
        /// Gets or sets the values of the series.
        /// </summary>
        public IList<double> Data
        {
            get { return values;  }
            set
            {
                // Assigning the same list instance again raises no event, so in-place edits to the
                // list need another way to be signalled.
                if (values == value)
                    return;

                values = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the data point labels for this series.
        /// </summary>
        public IList<string> Labels
        {
            get { return labels; }
            set
            {
                if (labels == value)
                    return;

                labels = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the tooltips for this series.
        /// </summary>
        public IList<string> ToolTips
        {
            get { return tooltips; }
            set
            {
                if (tooltips == value)
                    return;

                tooltips = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Occurs when any data series is changed.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Invokes the DataChanged event.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            // The handler is read twice, so a handler removed on another thread in between can
            // still cause a null call.
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
	}
}
