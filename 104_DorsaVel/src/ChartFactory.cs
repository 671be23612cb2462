using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Xpf.Charts;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// The DevExpress chart that shows each chart panel type: its series and diagram kinds, and the
    /// palette of a ChartPalette. A point's argument is its date, else its number, else its text.
    /// </summary>
    public static class ChartFactory
    {
        private static readonly Dictionary<PanelType, Type> SeriesTypes = new Dictionary<PanelType, Type>
        {
            { PanelType.Bars, typeof(BarSideBySideSeries2D) },
            { PanelType.BarsStacked, typeof(BarStackedSeries2D) },
            { PanelType.BarsFullStacked, typeof(BarFullStackedSeries2D) },
            { PanelType.BarsHorizontal, typeof(BarSideBySideSeries2D) },
            { PanelType.BarsHorizontalStacked, typeof(BarStackedSeries2D) },
            { PanelType.BarsHorizontalFullStacked, typeof(BarFullStackedSeries2D) },
            { PanelType.Areas, typeof(AreaSeries2D) },
            { PanelType.AreasStacked, typeof(AreaStackedSeries2D) },
            { PanelType.AreasFullStacked, typeof(AreaFullStackedSeries2D) },
            { PanelType.AreasCorved, typeof(SplineAreaSeries2D) },
            { PanelType.AreasCorvedStacked, typeof(SplineAreaStackedSeries2D) },
            { PanelType.AreasCorvedFullStacked, typeof(SplineAreaFullStackedSeries2D) },
            { PanelType.AreasStep, typeof(AreaStepSeries2D) },
            { PanelType.Line, typeof(LineSeries2D) },
            { PanelType.LineCorved, typeof(SplineSeries2D) },
            { PanelType.LineStep, typeof(LineStepSeries2D) },
            { PanelType.Pie, typeof(PieSeries2D) },
            { PanelType.Donut, typeof(PieSeries2D) },
            { PanelType.NestedDonut, typeof(NestedDonutSeries2D) },
            { PanelType.PointsXY, typeof(PointSeries2D) },
            { PanelType.Bubble, typeof(BubbleSeries2D) },
            { PanelType.DispersionCronogramaMESYGantt, typeof(BubbleSeries2D) },
            { PanelType.Funnel, typeof(FunnelSeries2D) },
            { PanelType.Stock, typeof(StockSeries2D) },
            { PanelType.CandleStick, typeof(CandleStickSeries2D) }
        };

        /// <summary>
        /// The hole of a donut, in percent of its radius.
        /// </summary>
        private const double DonutHoleRadiusPercent = 50;

        public static Type TipoGraficoDevExpress(PanelType panelType) => SeriesTypes[panelType];

        public static Series CreateSeriesInstanceByPanelType(PanelType panelType)
        {
            var series = (Series)Activator.CreateInstance(TipoGraficoDevExpress(panelType));
            if (panelType == PanelType.Donut)
                ((PieSeries2D)series).HoleRadiusPercent = DonutHoleRadiusPercent;
            return series;
        }

        /// <summary>
        /// Pies, donuts and funnels have no axes; every other chart is drawn on X and Y axes,
        /// turned for the horizontal bars.
        /// </summary>
        public static Type DiagramTypeFromPanelType(PanelType panelType) =>
            typeof(XYSeries).IsAssignableFrom(TipoGraficoDevExpress(panelType)) ? typeof(XYDiagram2D) : typeof(SimpleDiagram2D);

        public static Diagram CreateDiagramByPanelType(PanelType panelType)
        {
            if (DiagramTypeFromPanelType(panelType) == typeof(SimpleDiagram2D))
                return new SimpleDiagram2D();
            return new XYDiagram2D { Rotated = panelType == PanelType.BarsHorizontal || panelType == PanelType.BarsHorizontalStacked || panelType == PanelType.BarsHorizontalFullStacked };
        }

        /// <summary>
        /// The DevExpress palette whose name is the palette's display text; none for the default one.
        /// </summary>
        public static PredefinedPalette PaletaColoresDevExpress(ChartPalette palette)
        {
            if (palette == ChartPalette.Default)
                return null;
            string name = palette.DescriptionAttribute();
            return typeof(PredefinedPalette).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(PredefinedPalette)) && !t.IsAbstract)
                .Select(t => (PredefinedPalette)Activator.CreateInstance(t))
                .FirstOrDefault(p => p.PaletteName == name);
        }

        /// <summary>
        /// A time span argument scale goes back to the default one, where each argument is a category.
        /// </summary>
        public static void SetDefaultScaleType(Series series) => series.ArgumentScaleType = ScaleType.Qualitative;

        public static object CurrentArgument(this SeriesPoint point) => (object)point.DateTimeArgument ?? (object)point.NumericalArgument ?? point.Argument;

        public static bool IsUsingArgument(SeriesPoint point, object argument)
        {
            if (argument is DateTime)
                return Equals(point.DateTimeArgument, argument);
            if (argument.GetType().IsNumericType())
                return point.NumericalArgument == Convert.ToDouble(argument);
            return point.Argument == argument.ToString();
        }

        /// <summary>
        /// A value that falls on a point already drawn is added to it.
        /// </summary>
        public static void CombineValue(SeriesPoint point, double value) => point.Value = double.IsNaN(point.Value) ? value : point.Value + value;

        /// <summary>
        /// A funnel without dimensions: one point per column of the table's row, named by the column.
        /// </summary>
        public static void PopulateFunnelWithoutDimensions(Series series, DataTable table)
        {
            if (table.Rows.Count == 0)
                return;
            DataRow row = table.Rows[0];
            foreach (DataColumn column in table.Columns)
                series.Points.Add(new SeriesPoint(column.ColumnName, row[column] == DBNull.Value ? double.NaN : Convert.ToDouble(row[column])) { Tag = row });
        }
    }
}
