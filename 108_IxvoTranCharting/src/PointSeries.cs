namespace IxvoTran.Charting
{
    using System;
    using System.Collections.Generic;
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif

    /// <summary>
    /// Represents a series that contains data for a chart in which the items are points.
    /// </summary>
    public class PointSeries : Series
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointSeries"/> class.
        /// </summary>
        /// <param name="points">The data for the chart.</param>
        /// <param name="labels">The labels for the chart items.</param>
        public PointSeries(IList<PointF> points, IList<string> labels)
        {
            // The lists are stored by reference and are not copied. Points must not be null before
            // Size or GetValue is used.
            this.points = points;
            this.labels = labels;
        }

        /// <summary>
        /// Returns the value of an item.
        /// </summary>
        /// <param name="index">The index of the item to check.</param>
        /// <param name="dimension">Who's asking - the X axis or the Y axis.</param>
        public double GetValue(int index, int dimension)
        {
            // Dimension 0 is X and dimension 1 is Y, with the float values widened to double. Any
            // other dimension returns 0.
            if (dimension == 0)
            {
                return this.points[index].X;
            }
            else if (dimension == 1)
                return this.points[index].Y;
            else
                return 0;
        }

        /// <summary>
        /// Returns the label for an item.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        /// <param name="kind">The kind of the label being queried.</param>
        public string GetLabel(int index, LabelKinds kind)
        {
            // The kind is ignored. When labels are given, the list must be at least as long as any
            // index queried, otherwise the indexer throws.
            return (this.labels == null) ? null : this.labels[index];
        }

        /// <summary>
        /// Determines whether an item is emphasized.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        public bool IsEmphasized(int index)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the items are sorted along the X axis.
        /// </summary>
        public bool IsSorted(int dimension)
        {
            // This always returns false, whatever the dimension, so consumers cannot rely on any
            // ordering of the points.
            return false;
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Size
        {
            get 
            {
                return this.points.Count; 
            }
        }

        /// <summary>
        /// Gets the number of dimensions of the items.
        /// </summary>
        public int Dimensions 
        { 
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Specifies which labels the series supports. They differ per series kind.
        /// </summary>
        public LabelKinds SupportedLabels
        {
            get
            {
                return LabelKinds.InnerLabel;
            }
        }

        /// <summary>
        /// Gets or sets the data for the chart.
        /// </summary>
        public IList<PointF> Points
        {
            get { return this.points; }
            set
            {
                // DataChanged is raised only when a different list instance is assigned. Editing
                // the current list in place raises nothing.
                if (this.points != value)
                {
                    this.points = value;
                    this.OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the labels for the chart items.
        /// </summary>
        public IList<string> Labels
        {
            get { return this.labels; }
            set
            {
                if (this.labels != value)
                {
                    this.labels = value;
                    this.OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the chart.
        /// </summary>
        public string Title { get; set; }

        private IList<PointF> points;
        private IList<string> labels;

        /// <summary>
        /// Occurs when the data is changed.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Fires the <see cref="DataChanged"/> event.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            // This is protected virtual, so a derived series can raise the event or extend it when
            // it changes its data in other ways.
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
    }
}
