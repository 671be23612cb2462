using IxvoTran.Drawing;
using IxvoTran.Charting.Components;

#nullable enable

namespace IxvoTran.Charting
{
    /// <summary>
    /// Common properties of elements containing bars (e.g. Bar3DElement, BarElement).
    /// </summary>
    public interface BarContainer
    {

        /// <summary>
        /// Gets or sets whether the bars in the element are horizontal. 
        /// </summary>
        bool HorizontalBars { get; set; }


        /// <summary>
        /// Ratio of the gap between bars to the bar width, as a fraction rather than in pixels.
        /// </summary>
        double BarSpacingRatio { get; set; }

        bool StackOuterLabels { get; set; }

        /// <summary>
        /// A null rotation leaves the label angle to the element's default.
        /// </summary>
        double? OuterLabelRotation { get; set; }
        double? InnerLabelRotation { get; set; }
    }
}
