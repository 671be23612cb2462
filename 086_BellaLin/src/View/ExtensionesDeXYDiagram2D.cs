/*
 * Extension methods that set axis label text patterns on a 2D XY diagram from a query column's
 * string format, and can also set the axis title from the column's alias. The diagram-level
 * methods forward to the diagram's actual axis, and the titled variants apply the format before
 * setting the title.
 */
using ValmeZo;
using DorsaVel;
using DevExpress.Xpf.Charts;

namespace BellaLin.View
{
    internal static class ExtensionesDeXYDiagram2D
    {
        public static void EstablecerFormatoYTituloEjeY(this XYDiagram2D diagram, QueryColumn col)
        {
            diagram.EstablecerFormatoEjeY(col);
            diagram.SetAxisYTitle(col?.Alias);
        }

        public static void EstablecerFormatoEjeY(this XYDiagram2D diagram, QueryColumn col)
        {
            diagram.ActualAxisY.EstablecerFormatoEjeY(col);
        }

        /// <summary>
        /// Unlike the X axis, no null check: col must not be null, and an empty format gives
        /// "{V:}".
        /// </summary>
        public static void EstablecerFormatoEjeY(this AxisY2D axisY, QueryColumn col)
        {
                axisY.Label = new AxisLabel()
                {
                    TextPattern = string.Format("{{V:{0}}}", col.StringFormat)
                };
        }

        public static void EstablecerFormatoYTituloEjeX(this XYDiagram2D diagram, QueryColumn col)
        {
            diagram.EstablecerFormatoEjeX(col);
            // The X format step accepts a null column, so a null col reaches this call and passes
            // null as the title.
            diagram.SetAxisXTitle(col?.Alias);
        }

        public static void EstablecerFormatoEjeX(this XYDiagram2D diagram, QueryColumn col)
        {
            diagram.ActualAxisX.EstablecerFormatoEjeX(col);
        }

        public static void EstablecerFormatoEjeX(this AxisX2D axisX, QueryColumn col)
        {
            // A new label replaces the previous one, so any earlier label settings on this axis
            // are discarded.
            axisX.Label = new AxisLabel();
            // A null column or an empty format gives the plain "{V}" pattern; a format such as
            // "N2" gives "{V:N2}".
            if (string.IsNullOrEmpty(col?.StringFormat))
            {
                axisX.Label.TextPattern = "{V}";
            }
            else
            {
                axisX.Label.TextPattern = string.Format("{{V:{0}}}", col.StringFormat);
            }
        }
    }
}
