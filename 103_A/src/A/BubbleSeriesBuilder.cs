/*
 * Builds a charting-library bubble series from a spreadsheet series. The values from LN become the
 * Y data. X data comes from ON when it yields an array. The spreadsheet chart's font name, size,
 * bold and italic settings are copied onto the series labels.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Charts;
using System.Windows.Documents;

namespace         A
{
    internal class BubbleSeriesBuilder : CIP
    {
        public BubbleSeriesBuilder(Chart chart) : base(chart)
        {
        }

        protected override IxvoTran.Charting.Wpf.ChartSeries V(IxvoTran.Charting.Wpf.Chart target, Series series)
        {
            IxvoTran.Charting.Wpf.BubbleSeries res = new IxvoTran.Charting.Wpf.BubbleSeries();

            double[] data = LN(series);
            res.YData = new DoubleCollection(data);

            double[] labels = ON(series);
            // When ON returns null, XData is filled from HN(data.Length, 1), so XData is always
            // assigned.
            res.XData = labels != null ? new DoubleCollection(labels) : new DoubleCollection(HN(data.Length, 1));

            if (PN(series) != null)
            {
                // When PN is non-null, the labels are the same Y values, not the PN result.
                res.Labels = new DoubleCollection(data);
            }
            res.LabelFontFamily = new FontFamily(Chart.FontName);
            res.LabelFontSize = WZP.IP(Chart.FontSize);
            res.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
            res.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

            return res;
        }
    }
}
