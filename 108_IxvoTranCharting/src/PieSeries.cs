using System.Collections.Generic;
using IxvoTran.Charting;
#if !MAUI && !XAMARIN
using System.Windows.Forms.Design;
using System.Windows.Forms;
#endif
using IxvoTran.Drawing;
using System.ComponentModel.Design;
#if !MAUI && !XAMARIN
using Pen = IxvoTran.Drawing.Pen;
#endif
using IxvoTran.Charting.Design;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a sequence of scalar values.
    /// </summary>
    
    public class PieSeries : SimpleSeries
    {
        IList<string> outerLabels;

        /// <summary>
        /// Constructs a new instance of the PieSeries class.
        /// </summary>
        /// <param name="values">The slice values.</param>
        /// <param name="innerLabels">The labels drawn inside the slices.</param>
        /// <param name="outerLabels">The labels drawn outside the slices.</param>
        public PieSeries(IList<double> values, IList<string> innerLabels, IList<string> outerLabels)
            : base(values, innerLabels)
        {
            this.outerLabels = outerLabels;
        }

        /// <summary>
        /// An outer label is null when no outer label list exists; an index past the list's end
        /// throws.
        /// </summary>
        public override string GetLabel(int index, LabelKinds kind)
        {
            if (kind == LabelKinds.OuterLabel)
            {
                if (outerLabels == null)
                    return null;
                return outerLabels[index];
            }

            return base.GetLabel(index, kind);
        }

        public override LabelKinds SupportedLabels
        {
            get
            {
                // Adds outer labels to the base label kinds so renderers can check for them with
                // CanShowLabel.
                return base.SupportedLabels | LabelKinds.OuterLabel;
            }
        }

        /// <summary>
        /// Gets or sets the outer labels collection.
        /// </summary>
        public IList<string> OuterLabels
        {
            get { return outerLabels; }
            set
            {
                if (outerLabels == value)
                    return;

                outerLabels = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the inner labels collection.
        /// </summary>
        public IList<string> InnerLabels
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
        /// Gets or sets the detached slices collection.
        /// </summary>
        public IList<int> DetachedSlices
        {
            // Never returns null; when no indices are set, each call hands back a new empty list,
            // so adding to it changes nothing.
            get
            {
                return emphasizedIndices ?? new List<int>();
            }
            set
            {
                // Reference comparison: assigning the same list after changing it in place raises
                // no data change, so a new list must be assigned.
                if (emphasizedIndices == value)
                    return;
                emphasizedIndices = value;
                OnDataChanged();
            }
        }
    }
}

//eof
