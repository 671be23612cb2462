using System;
using System.Linq;

namespace ValmeZo
{
    /// <summary>
    /// What kind of view each panel type is shown in: its family (SuperType), and whether it is a
    /// table, a chart, a map or a gauge, drawn on axes or scattered.
    /// </summary>
    public static class ExtensionesDePanelType
    {
        /// <summary>
        /// The family a panel type belongs to (the tree map is drawn as a map).
        /// </summary>
        public static PanelSuperType SuperType(this PanelType tipo)
        {
            switch (tipo)
            {
                case PanelType.Table: case PanelType.DynamicTable: case PanelType.PivotTable: case PanelType.HierarchicalTable: case PanelType.CardView:
                    return PanelSuperType.Table;
                case PanelType.Bars: case PanelType.BarsStacked: case PanelType.BarsFullStacked:
                case PanelType.BarsHorizontal: case PanelType.BarsHorizontalStacked: case PanelType.BarsHorizontalFullStacked:
                    return PanelSuperType.Bar;
                case PanelType.Areas: case PanelType.AreasStacked: case PanelType.AreasFullStacked:
                case PanelType.AreasCorved: case PanelType.AreasCorvedStacked: case PanelType.AreasCorvedFullStacked: case PanelType.AreasStep:
                    return PanelSuperType.Area;
                case PanelType.Line: case PanelType.LineCorved: case PanelType.LineStep:
                    return PanelSuperType.Line;
                case PanelType.Pie: case PanelType.Donut: case PanelType.NestedDonut:
                    return PanelSuperType.Pie;
                case PanelType.PointsXY: case PanelType.Bubble: case PanelType.DispersionCronogramaMESYGantt:
                    return PanelSuperType.PointsXY;
                case PanelType.GaugeLeft: case PanelType.GaugeRight: case PanelType.GaugeSemiCircle: case PanelType.GaugeFullCircle: case PanelType.GaugeCar:
                    return PanelSuperType.Gauge;
                case PanelType.Funnel:
                    return PanelSuperType.Funnel;
                case PanelType.Stock: case PanelType.CandleStick:
                    return PanelSuperType.Stock;
                case PanelType.MapCircular: case PanelType.MapColorized: case PanelType.TreeMap:
                    return PanelSuperType.Map;
                case PanelType.DateSelector:
                    return PanelSuperType.Selector;
                case PanelType.Scheduler:
                    return PanelSuperType.Scheduler;
                default:
                    return PanelSuperType.Undefined;
            }
        }

        /// <summary>
        /// The first panel type of a family.
        /// </summary>
        public static PanelType DefaultPanelType(this PanelSuperType superTipo)
        {
            return Enum.GetValues(typeof(PanelType)).Cast<PanelType>().First(t => t.SuperType() == superTipo);
        }

        public static bool EsTabla(this PanelType tipo) => tipo.SuperType() == PanelSuperType.Table;

        public static bool EsMapa(this PanelType tipo) => tipo.SuperType() == PanelSuperType.Map;

        public static bool EsVelocimetro(this PanelType tipo) => tipo.SuperType() == PanelSuperType.Gauge;

        /// <summary>
        /// The types drawn in a chart control: bars, areas, lines, pies, points, funnel and stock.
        /// </summary>
        public static bool EsGrafico(this PanelType tipo)
        {
            switch (tipo.SuperType())
            {
                case PanelSuperType.Bar: case PanelSuperType.Area: case PanelSuperType.Line: case PanelSuperType.Pie:
                case PanelSuperType.PointsXY: case PanelSuperType.Funnel: case PanelSuperType.Stock:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The charts drawn on X and Y axes, whose series may each take another of these types.
        /// </summary>
        public static bool EsDeEjes(this PanelType tipo)
        {
            switch (tipo.SuperType())
            {
                case PanelSuperType.Bar: case PanelSuperType.Area: case PanelSuperType.Line:
                case PanelSuperType.PointsXY: case PanelSuperType.Stock:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The scatter charts: each point placed by its values (points and bubbles).
        /// </summary>
        public static bool EsDeDispersion(this PanelType tipo) => tipo.SuperType() == PanelSuperType.PointsXY;

        /// <summary>
        /// Whether the chart may show its indicators as arguments and its dimension as series
        /// (bars, areas and lines).
        /// </summary>
        public static bool PermiteIntercambiarArgumentos(this PanelType tipo)
        {
            var superTipo = tipo.SuperType();
            return superTipo == PanelSuperType.Bar || superTipo == PanelSuperType.Area || superTipo == PanelSuperType.Line;
        }

        /// <summary>
        /// Whether the arguments are swapped for this type: only where the type allows it.
        /// </summary>
        public static bool SentidoRealArgumentosIntercambiados(this PanelType tipo, bool intercambiados) => intercambiados && tipo.PermiteIntercambiarArgumentos();

        public static AngulosVelocimetro FormaVelocimetro(this PanelType tipo)
        {
            switch (tipo)
            {
                case PanelType.GaugeLeft: return AngulosVelocimetro.CuartoIzquierdo;
                case PanelType.GaugeRight: return AngulosVelocimetro.CuartoDerecho;
                case PanelType.GaugeSemiCircle: return AngulosVelocimetro.Semicircular;
                case PanelType.GaugeFullCircle: return AngulosVelocimetro.Circular;
                case PanelType.GaugeCar: return AngulosVelocimetro.TresCuartos;
                default: return AngulosVelocimetro.Ninguno;
            }
        }
    }
}
