using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a dataset that will be used to generate a heatmap plot.
    /// </summary>
    public class HeatmapSeries : Series
    {
        string title;
        IList<HeatmapPoint> values;
        /// <summary>
        /// By default a series has 4 dimensions, so each point's Radius is used. With 3, the
        /// renderer's default radius applies instead.
        /// </summary>
        int dimensions = 4;

        /// <summary>
        /// Initializes a new instance of the HeatmapSeries class.
        /// </summary>
        /// <param name="values">The datasource for this series.</param>
        public HeatmapSeries(IList<HeatmapPoint> values)
            : this(values, 4)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HeatmapSeries class.
        /// </summary>
        /// <param name="values">The datasource for this series.</param>
        /// <param name="dimensions">The number of dimensions used</param>
        public HeatmapSeries(IList<HeatmapPoint> values, int dimensions)
        {
            this.values = values;
            this.dimensions = dimensions;
        }

        /// <summary>
        /// Gets the value of this instance.
        /// </summary>
        /// <param name="index">The index of the value to retrieve.</param>
        /// <param name="dimension">The dimension value to retrieve.</param>
        /// <returns>
        /// The requested value.
        /// </returns>
        public double GetValue(int index, int dimension)
        {
            if (dimension == 0)
                return values[index].X;

            if (dimension == 1)
                return values[index].Y;

            if (dimension == 2)
                return values[index].Intensity;

            if (dimension == 3)
                return values[index].Radius;

            return 0.0d;
        }

        LabelKinds symbolLabels = LabelKinds.InnerLabel | LabelKinds.ToolTip;

        /// <summary>
        /// Gets the label for the given index of this instance.
        /// </summary>
        /// <param name="index">The index of the value to retrieve.</param>
        /// <param name="kind">The kind of the label to get.</param>
        /// <returns>
        /// The text of the requested label.
        /// </returns>
        public string GetLabel(int index, LabelKinds kind)
        {
            if (kind == LabelKinds.InnerLabel)
                return values[index].InnerLabel;
            if (kind == LabelKinds.ToolTip)
                return values[index].ToolTip;

            return string.Empty;
        }

        /// <summary>
        /// Checks whether the input at the given index is emphasized.
        /// </summary>
        /// <param name="index">The index of the value to check.</param>
        /// <returns>
        /// Whether the indexed input is emphasized.
        /// </returns>
        public bool IsEmphasized(int index)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the values in the given dimension are sorted.
        /// </summary>
        /// <param name="dimension">The dimension to check.</param>
        /// <returns>
        /// Whether the values in the given dimension are sorted.
        /// </returns>
        public bool IsSorted(int dimension)
        {
            return false;
        }

        /// <summary>
        /// Determines the number of values in this instance.
        /// </summary>
        /// <returns>
        /// The size of this instance.
        /// </returns>
        public int Size
        {
            get { return values.Count; }
        }

        /// <summary>
        /// Determines the number of dimensions in this instance.
        /// </summary>
        /// <returns>
        /// The number of dimensions in this instance.
        /// </returns>
        public int Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        /// <summary>
        /// Gets a value indicating the types of labels supported by this instance.
        /// </summary>
        /// <returns>
        /// The supported types of labels.
        /// </returns>
        public LabelKinds SupportedLabels
        {
            get { return symbolLabels; }
            set { symbolLabels = value; }
        }

        /// <summary>
        /// Gets or sets the datasource for this series.
        /// </summary>
        public IList<HeatmapPoint> Values
        {
            get { return values; }
            // Only replacing the whole list raises DataChanged. Changes made inside the same list
            // do not raise it.
            set
            {
                if (values == value)
                    return;

                values = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets a title for this dataset. Used as a key in the legend.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Occurs when the data changes.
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
    }
}
