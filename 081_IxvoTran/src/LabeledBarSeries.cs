/*
 * Overrides the X-axis label lookup of a bar series: a null label list or an index past its end
 * gives null, and any other index gives the stored label. Other label kinds and both constructors
 * pass straight to BarSeries.
 */
using System;
using IxvoTran.Charting;

/// <summary>
/// Provides enhanced access to the X axis labels of a BarChart series.
/// </summary>
class LabeledBarSeries : BarSeries
{
    public LabeledBarSeries(
        System.Collections.Generic.IList<double> yValues,
        System.Collections.Generic.IList<string> xAxisLabels,
        System.Collections.Generic.IList<string> textLabels)
        : base(yValues, xAxisLabels, textLabels)
    {
    }

    public LabeledBarSeries(
        System.Collections.Generic.IList<double> yValues,
        System.Collections.Generic.IList<string> xAxisLabels,
        System.Collections.Generic.IList<string> textLabels,
        System.Collections.Generic.IList<string> barLabels)
        : base(yValues, xAxisLabels, textLabels, barLabels)
    {
    }

    public override string GetLabel(int index, LabelKinds kind)
    {
        if (kind == LabelKinds.XAxisLabel)
        {
            // With three labels, index 2 returns the third label and index 3 returns null.
            if (XAxisLabels == null || index >= XAxisLabels.Count)
                return null;
            else
                return XAxisLabels[index];
        }
        else
            return base.GetLabel(index, kind);
    }
}
