using DevExpress.Xpf.Charts;

namespace DorsaVel
{
    /// <summary>
    /// Titles of a chart's axes: a text shows the title, null removes it. A series' arguments as categories.
    /// </summary>
    public static class ExtensionesDeChartControl
    {
        public static void SetAxisXTitle(this XYDiagram2D diagram, string title) => diagram.ActualAxisX.SetTitle(title);

        public static void SetAxisYTitle(this XYDiagram2D diagram, string title) => diagram.ActualAxisY.SetTitle(title);

        public static void SetAxisTitle(this SecondaryAxisY2D axis, string title) => axis.SetTitle(title);

        /// <summary>
        /// Shows each argument of the series as a category: a date or number argument becomes its
        /// text in the axis label's format (or its plain text when there is none).
        /// </summary>
        public static void SetQualitative(this Series series, string format)
        {
            series.ArgumentScaleType = ScaleType.Qualitative;
            foreach (var point in series.Points)
            {
                if (point.DateTimeArgument != null)
                    point.Argument = point.DateTimeArgument.Value.ToString(format);
                else if (point.NumericalArgument != null)
                    point.Argument = point.NumericalArgument.Value.ToString(format);
            }
        }

        static void SetTitle(this Axis2D axis, string title) => axis.Title = title == null ? null : new AxisTitle { Content = title };
    }
}
