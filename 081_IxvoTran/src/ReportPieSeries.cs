/*
 * Pie series that can label each slice with its share of the total, as inner or outer label,
 * depending on the owning PieChart's label types.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Reporting;

internal class ReportPieSeries : IxvoTran.Charting.PieSeries
{
    PieChart pieChartRef;
    /// <summary>
    /// Sum of all values, computed once at construction; it stays 0 when values is null.
    /// </summary>
    double valuesSum;

    public ReportPieSeries(PieChart chart, IList<double> values, IList<string> innerLabels, IList<string> outerLabels)
        : base(values, innerLabels, outerLabels)
    {
        pieChartRef = chart;
        if (values != null)
            valuesSum = values.Sum();
    }

    /// <summary>
    /// Percent labels divide by the stored sum: values {1, 3} give 3 / 4 = 0.75 for slice 1,
    /// formatted with a table format string. The label type is read from the chart at each call.
    /// </summary>
    public override string GetLabel(int slice, IxvoTran.Charting.LabelKinds kind)
    {
        if (kind == IxvoTran.Charting.LabelKinds.InnerLabel && 
            pieChartRef.InnerLabelType == IxvoTran.Charting.LabelType.Percents &&
            Data != null)
        {
            return (Data[slice] / valuesSum).ToString(StringTable.zs(12887));
        }
        if (kind == IxvoTran.Charting.LabelKinds.OuterLabel && 
            pieChartRef.OuterLabelType == IxvoTran.Charting.LabelType.Percents &&
            Data != null)
        {
            return (Data[slice] / valuesSum).ToString(StringTable.zs(12887));
        }
        return base.GetLabel(slice, kind);
    }
}
