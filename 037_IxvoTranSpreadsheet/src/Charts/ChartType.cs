namespace IxvoTran.Spreadsheet.Charts
{
    /// <summary>
    ///  Defines the supported chart types.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// VerticalClustered column chart.
        /// </summary>
        Column,

        /// <summary>
        /// Vertical stacked column chart.
        /// </summary>
        ColumnStacked,

        /// <summary>
        /// Vertical stacked column chart with normalized stacks.
        /// </summary>
        ColumnStacked100Percent,

        /// <summary>
        /// HorizontalClustered bar chart.
        /// </summary>
        Bar,

        /// <summary>
        /// Horizontal stacked bar chart.
        /// </summary>
        BarStacked,

        /// <summary>
        /// Horizontal stacked bar chart with normalized stacks.
        /// </summary>
        BarStacked100Percent,

        /// <summary>
        /// Pie chart.
        /// </summary>
        Pie,

        /// <summary>
        /// Pie chart with sectors separated from the center.
        /// </summary>
        PieExploded,

        /// <summary>
        /// Doughnut chart.
        /// </summary>
        Donut,

        /// <summary>
        /// Doughnut chart with sectors separated from the center.
        /// </summary>
        DonutExploded,

        /// <summary>
        /// Line chart.
        /// </summary>
        Line,

        /// <summary>
        /// Line chart with liness only through the data marks.
        /// </summary>
        LineMarks,

        /// <summary>
        /// Stacked line chart.
        /// </summary>
        LineStacked,

        /// <summary>
        /// Stacked line chart with normalized stacks.
        /// </summary>
        LineStacked100Percent,

        /// <summary>
        /// Line chart with data marks.
        /// </summary>
        LineWithMarks,

        /// <summary>
        /// Stacked line chart with data marks.
        /// </summary>
        LineWithMarksStacked,

        /// <summary>
        /// Stacked line chart with data marks and normalized stacks.
        /// </summary>
        LineWithMarksStacked100Percent,

        /// <summary>
        /// Line chart with stenciled lines.
        /// </summary>
        SmoothLine,

        /// <summary>
        /// Stacked line chart with stenciled lines.
        /// </summary>
        SmoothLineStacked,

        /// <summary>
        /// Stacked line chart with stenciled lines and normalized stacks.
        /// </summary>
        SmoothLineStacked100Percent,

        /// <summary>
        /// Line chart with stenciled lines and shape marks.
        /// </summary>
        SmoothLineWithMarks,

        /// <summary>
        /// Stacked line chart w with stenciled lines and shape marks.
        /// </summary>
        SmoothLineWithMarksStacked,

        /// <summary>
        /// Stacked line chart with stenciled lines and shape marks and normalized stacks.
        /// </summary>
        SmoothLineWithMarksStacked100Percent,

        /// <summary>
        /// Area chart.
        /// </summary>
        Area,

        /// <summary>
        /// Stacked area chart.
        /// </summary>
        AreaStacked,

        /// <summary>
        /// Stacked area chart with normalized stacks.
        /// </summary>
        AreaStacked100Percent,

        /// <summary>
        /// Area chart with stenciled border.
        /// </summary>
        SmoothArea,

        /// <summary>
        /// Stacked area chart with stenciled border.
        /// </summary>
        SmoothAreaStacked,

        /// <summary>
        /// Stacked area chart with stenciled border and normalized stacks.
        /// </summary>
        SmoothAreaStacked100Percent,

        /// <summary>
        /// Scatter chart with shape marks.
        /// </summary>
        ScatterWithMarks,

        /// <summary>
        /// Scatter chart with lines.
        /// </summary>
        ScatterWithLines,

        /// <summary>
        /// Scatter chart with lines and shape marks.
        /// </summary>
        ScatterWithLinesAndMarks,

        /// <summary>
        /// Scatter chart with stenciled lines.
        /// </summary>
        ScatterWithSmoothLines,

        /// <summary>
        /// Scatter chart with stenciled lines and shape marks.
        /// </summary>
        ScatterWithSmoothLinesAndMarks,

        /// <summary>
        /// Bubble chart.
        /// </summary>
        Bubble,

        /// <summary>
        /// Radar chart.
        /// </summary>
        RadarWithLines,

        /// <summary>
        /// Radar chart with data marks.
        /// </summary>
        RadarWithMarks,

        /// <summary>
        /// Radar chart with lines and marks.
        /// </summary>
        RadarWithLinesAndMarks,

        /// <summary>
        /// Radar chart with filled area.
        /// </summary>
        RadarFilled,

        /// <summary>
        /// Radar chart with filled area and lines.
        /// </summary>
        RadarFilledWithLines,

        /// <summary>
        /// Overlayed column chart.
        /// </summary>
        ColumnOverlayed,

        /// <summary>
        /// Overlayed bar chart.
        /// </summary>
        BarOverlayed,

        /// <summary>
        /// Candlestick chart.
        /// </summary>
        Candlestick,

        /// <summary>
        /// Heatmap chart.
        /// </summary>
        Heatmap,

        /// <summary>
        /// Funnel chart.
        /// </summary>
        Funnel,

        /// <summary>
        /// Tower chart.
        /// </summary>
        Tower
    }
}
