using System;
using ValmeZo;
using DorsaVel;
using System.Windows.Media;

namespace BellaLin
{
    /// <summary>
    /// Maps each panel type to the 32x32 icon shown for it.
    /// </summary>
    public static class ExtensionesDePanelType
    {
        /// <summary>
        /// Most icons come from the DevExpress image library by category and file name; types with
        /// no matching DevExpress image use bitmaps bundled under /Resources/img/32x32 instead.
        /// </summary>
        public static ImageSource Image(PanelType tipo)
        {
            switch (tipo)
            {
                // Horizontal bar variants have no DevExpress image here, so each vertical bar case
                // loads from DevExpress while its horizontal twin loads a bundled file.
                case PanelType.ChartBar:
                    return DXFunctions.CargarImagenDevExpress("chart", "Bar_32x32.png");
                case PanelType.ChartBarHorizontal:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/BarHorizontal_32x32.png");
                case PanelType.ChartStackedBar:
                    return DXFunctions.CargarImagenDevExpress("chart", "StackedBar_32x32.png");
                case PanelType.ChartStackedBarHorizontal:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/StackedBarHorizontal_32x32.png");
                case PanelType.ChartFullStackedBar:
                    return DXFunctions.CargarImagenDevExpress("chart", "FullStackedBar_32x32.png");
                case PanelType.ChartFullStackedBarHorizontal:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/FullStackedBarHorizontal_32x32.png");
                case PanelType.ChartArea:
                    return DXFunctions.CargarImagenDevExpress("chart", "Area_32x32.png");
                case PanelType.ChartAreaStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StackedArea_32x32.png");
                case PanelType.ChartAreaFullStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "FullStackedArea_32x32.png");
                case PanelType.ChartAreaSpline:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "SplineArea_32x32.png");
                case PanelType.ChartAreaSplineStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StackedSplineArea_32x32.png");
                case PanelType.ChartAreaSplineFullStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "FullStackedSplineArea_32x32.png");
                case PanelType.ChartAreaStep:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StepArea_32x32.png");
                case PanelType.ChartLine:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Line_32x32.png");
                case PanelType.ChartSpline:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Spline_32x32.png");
                case PanelType.ChartPoint:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Point_32x32.png");
                case PanelType.ChartStepLine:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Stepline_32x32.png");
                case PanelType.ChartPie:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Pie_32x32.png");
                case PanelType.ChartDoughnut:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "PieStyleDonut_32x32.png");
                case PanelType.ChartNestedDoughnut:
                    // The nested doughnut uses a bundled image, unlike the plain doughnut above.
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/PieStyleNestedDonut_32x32.png");
                case PanelType.ChartBubble:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Bubble_32x32.png");
                case PanelType.GridSql:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql.png");
                case PanelType.GridLinq:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_dynamic.png");
                case PanelType.GridPivote:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql_pivot.png");
                case PanelType.GridHierarquiques:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql_hierarchy.png");
                case PanelType.DatoResumen:
                    // The category segment is passed already URL-encoded, so the space in it is
                    // written as %20.
                    return Wpf.DXFunctions.CargarImagenDevExpress("business%20objects", "BOContact2_32x32.png");
                case PanelType.EscalaLeftQuarterCircular:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleLeftQuarterCircular_32x32.png");
                case PanelType.EscalaRightQuarterCircular:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleRightQuarterCircular_32x32.png");
                case PanelType.EscalaHalfCircular:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleHalfCircular_32x32.png");
                case PanelType.EscalaFullCircular:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleFullCircular_32x32.png");
                case PanelType.EscalaThreeForthCircular:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleThreeForthCircular_32x32.png");
                case PanelType.Funnel:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/Funnel_32x32.png");
                case PanelType.CandleStick:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "OpenHighLowCloseStock_32x32.png");
                case PanelType.CandleStickForex:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "OpenHighLowCloseCandleStick_32x32.png");
                case PanelType.Mapa:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/earth_pie.png");
                case PanelType.MapaVacio:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/earth.png");
                case PanelType.TreeMap:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "TopLeftHorizontalInside_32x32.png");
                case PanelType.Filter:
                    return Wpf.DXFunctions.CargarImagenDevExpress("filter", "InsertRangeFilter_32x32.png");
                case PanelType.Scheduler:
                    return Wpf.DXFunctions.CargarImagenDevExpress("scheduling", "Calendar_32x32.png");
                // Every PanelType value needs its own case; a new value without one throws here
                // when its icon is requested.
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipo));
            }
        }
    }
}
