using DevExpress.Xpf.Charts;

namespace DorsaVel
{
    /// <summary>
    /// Titles of a chart's axes: a text shows the title, null removes it.
    /// </summary>
    public static class ExtensionesDeChartControl
    {
        public static void SetAxisXTitle(this XYDiagram2D diagram, string title) => diagram.ActualAxisX.SetTitle(title);

        public static void SetAxisYTitle(this XYDiagram2D diagram, string title) => diagram.ActualAxisY.SetTitle(title);

        static void SetTitle(this Axis2D axis, string title) => axis.Title = title == null ? null : new AxisTitle { Content = title };
    }
}
