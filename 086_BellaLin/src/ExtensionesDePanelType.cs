/*
 * Maps each PanelType value to a 32x32 icon. Most chart, gauge, filter, scheduling and card kinds
 * name a category and a file for DXFunctions.CargarImagenDevExpress. The horizontal bar variants,
 * the nested donut, tables, funnel and maps instead pass a /Resources/img/32x32 path to
 * Recursos.BitmapImage. The switch keeps no state between calls.
 */
using System;
using ValmeZo;
using DorsaVel;
using System.Windows.Media;

namespace BellaLin
{
    public static class ExtensionesDePanelType
    {
        public static ImageSource Image(this PanelType tipo)
        {
            // A new PanelType member needs a case here. Otherwise Image throws for it at run time,
            // because a C# switch does not force every enum member to be covered.
            switch (tipo)
            {
                case PanelType.Bars:
                    return DXFunctions.CargarImagenDevExpress("chart", "Bar_32x32.png");
                // Vertical bar icons come from the chart category, but each horizontal variant
                // loads its own image by path.
                case PanelType.BarsHorizontal:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/BarHorizontal_32x32.png");
                case PanelType.BarsStacked:
                    return DXFunctions.CargarImagenDevExpress("chart", "StackedBar_32x32.png");
                case PanelType.BarsHorizontalStacked:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/StackedBarHorizontal_32x32.png");
                // Full-stacked kinds take the FullStacked file name prefix, so BarsFullStacked
                // gives FullStackedBar_32x32.png.
                case PanelType.BarsFullStacked:
                    return DXFunctions.CargarImagenDevExpress("chart", "FullStackedBar_32x32.png");
                case PanelType.BarsHorizontalFullStacked:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/FullStackedBarHorizontal_32x32.png");
                case PanelType.Areas:
                    return DXFunctions.CargarImagenDevExpress("chart", "Area_32x32.png");
                case PanelType.AreasStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StackedArea_32x32.png");
                case PanelType.AreasFullStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "FullStackedArea_32x32.png");
                // The Corved kinds use the Spline file names, so AreasCorved shows
                // SplineArea_32x32.png and LineCorved shows Spline_32x32.png.
                case PanelType.AreasCorved:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "SplineArea_32x32.png");
                case PanelType.AreasCorvedStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StackedSplineArea_32x32.png");
                case PanelType.AreasCorvedFullStacked:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "FullStackedSplineArea_32x32.png");
                case PanelType.AreasStep:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "StepArea_32x32.png");
                case PanelType.Line:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Line_32x32.png");
                case PanelType.LineCorved:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Spline_32x32.png");
                case PanelType.PointsXY:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Point_32x32.png");
                case PanelType.LineStep:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Stepline_32x32.png");
                case PanelType.Pie:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Pie_32x32.png");
                case PanelType.Donut:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "PieStyleDonut_32x32.png");
                case PanelType.NestedDonut:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/PieStyleNestedDonut_32x32.png");
                // Bubble falls through to the next label, so Bubble and
                // DispersionCronogramaMESYGantt return the same Bubble_32x32.png icon.
                case PanelType.Bubble:
                case PanelType.DispersionCronogramaMESYGantt:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "Bubble_32x32.png");
                // Each table kind has its own icon path, which keeps plain, dynamic, pivot and
                // hierarchical tables distinct.
                case PanelType.Table:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql.png");
                case PanelType.DynamicTable:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_dynamic.png");
                case PanelType.PivotTable:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql_pivot.png");
                case PanelType.HierarchicalTable:
                    return DorsaVel.Recursos.BitmapImage("/Resources/img/32x32/table_sql_hierarchy.png");
                // The category is passed with its space already written as %20.
                case PanelType.CardView:
                    return Wpf.DXFunctions.CargarImagenDevExpress("business%20objects", "BOContact2_32x32.png");
                // Each gauge kind picks a gauges file by its arc shape: left and right quarter,
                // half, full, and the ThreeForthCircular file for GaugeCar.
                case PanelType.GaugeLeft:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleLeftQuarterCircular_32x32.png");
                case PanelType.GaugeRight:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleRightQuarterCircular_32x32.png");
                case PanelType.GaugeSemiCircle:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleHalfCircular_32x32.png");
                case PanelType.GaugeFullCircle:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleFullCircular_32x32.png");
                case PanelType.GaugeCar:
                    return Wpf.DXFunctions.CargarImagenDevExpress("gauges", "GaugeStyleThreeForthCircular_32x32.png");
                // Funnel and the two map kinds load their images by path, not from a category.
                case PanelType.Funnel:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/Funnel_32x32.png");
                case PanelType.Stock:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "OpenHighLowCloseStock_32x32.png");
                case PanelType.CandleStick:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "OpenHighLowCloseCandleStick_32x32.png");
                case PanelType.MapCircular:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/earth_pie.png");
                case PanelType.MapColorized:
                    return Wpf.Recursos.BitmapImage("/Resources/img/32x32/earth.png");
                case PanelType.TreeMap:
                    return Wpf.DXFunctions.CargarImagenDevExpress("chart", "TopLeftHorizontalInside_32x32.png");
                // DateSelector and Scheduler are the only kinds drawn from the filter and
                // scheduling categories.
                case PanelType.DateSelector:
                    return Wpf.DXFunctions.CargarImagenDevExpress("filter", "InsertRangeFilter_32x32.png");
                case PanelType.Scheduler:
                    return Wpf.DXFunctions.CargarImagenDevExpress("scheduling", "Calendar_32x32.png");
                // Reached by any value without a case, such as an integer cast to PanelType. The
                // exception names the tipo parameter.
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipo));
            }
        }
    }
}
