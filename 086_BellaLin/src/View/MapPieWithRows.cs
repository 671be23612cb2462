/*
 * A map pie item that keeps the data rows behind it and sizes, colors and labels itself from its
 * segments. When the map view asks for proportional circles, its size follows the square root of
 * the total times a base factor, with a floor of 10; otherwise it is a fixed 35. A negative total
 * is treated specially only when the first row has exactly two columns: it is sized by absolute
 * value and painted with the colorizer's second color. The tooltip pattern is built from each
 * segment's indicator attribute.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Map;
using System.Linq;
using System.Data;
using System.Windows.Media;
using Microsoft.VisualBasic.CompilerServices;
using System;
using ValmeZo;
using DorsaVel;

namespace BellaLin.View
{
    // ----------------------------------------------------------------------
    public class MapPieWithRows : MapPie
    {
        /// <summary>
        /// Every segment must carry an attribute under this key holding a QueryColumn, because the
        /// tooltip builder casts its value directly.
        /// </summary>
        public const string SegmentIndicatorAttributteName = "Indicator";
        private readonly List<DataRow> _Rows;
        public IEnumerable<DataRow> Rows { get => _Rows.AsEnumerable<DataRow>(); }
        readonly double BaseSizeCalc;
        readonly MapView MapView;

        // ------------------------------------------------------------------
        public MapPieWithRows(Coordinate coordinate, string id, double baseSizeCalc, MapView mapView)
        {
            _Rows = new List<DataRow>();
            BaseSizeCalc = baseSizeCalc;
            ItemId = id;
            // The position is the current Location offset by the coordinate's longitude and
            // latitude. Both nullable parts must have values, or .Value throws.
            Location = Location.Offset(coordinate.Longitude.Value, coordinate.Latitude.Value);
            MapView = mapView;
        }

        // ------------------------------------------------------------------
        public void UpdateSize()
        {
            if (MapView.CircleProportionalSizeFromIndicator)
            {
                var total = base.TotalValue;
                if (Conversions.ToBoolean(TieneBolaNegativa()))
                {
                    // Si el valor de la bola es negativa el tamaño es en base al valor absoluto
                    total = System.Math.Abs(TotalValue);
                }
                // For example, BaseSizeCalc 4 and total 100 give a size of sqrt(400) = 20. A
                // negative total outside the special case gives NaN, which is set to 0 and then
                // raised to the floor of 10.
                double size = Math.Sqrt(BaseSizeCalc * total);
                if (double.IsNaN(size))
                {
                    size = 0;
                }
                Size = Math.Max(size, 10);
            }
            else
            {
                Size = 35;
            }
        }

        // ------------------------------------------------------------------
        public void UpdateToolTipPatternFromSegments()
        {
            // En base a los segmentos asigna el tooltip
            if (Segments.Count == 1)
            {
                var indicatorAtt = (QueryColumn)Segments.Single().Attributes[SegmentIndicatorAttributteName].Value;
                // With one segment, the tooltip shows value 0 formatted with that segment's column
                // format.
                this.ToolTipPattern = string.Format("%V0:{0}%", indicatorAtt.StringFormat);
            }
            else
            {
                var parts = Segments.Select(segment =>
                {
                    var index = Segments.IndexOf(segment);
                    var indicatorAtt = (QueryColumn)segment.Attributes[SegmentIndicatorAttributteName].Value;
                    // For the segment at index 1 this yields "%A1%: %V1:fmt% (%VP1:P2%)", with its
                    // percentage to two decimals. The lines are joined with CRLF.
                    return string.Format("%A{0}%: %V{1}:{2}% (%VP{3}:P2%)", index, index, indicatorAtt.StringFormat, index);
                });
                ToolTipPattern = string.Join("\r\n", parts);
            }
        }

        // ------------------------------------------------------------------
        private object TieneBolaNegativa()
        {
            // Returns a boxed bool, which callers convert with Conversions.ToBoolean. It is true
            // only for a negative total whose first row has exactly two items.
            return TotalValue < 0 && Rows.FirstOrDefault() != null && Rows.FirstOrDefault().ItemArray.Count() == 2;
        }

        // ------------------------------------------------------------------
        protected override void ColorizeCore(MapColorizer colorizer)
        {
            // En caso de tener un valor negativo (en este caso solo se soportan 2 columnas (latitud y longitud)
            // Pone la bola con el segundo color del colorizador
            if (Conversions.ToBoolean(TieneBolaNegativa()) && colorizer.Colors.Count > 1)
            {
                // A one-color key colorizer built from the original colorizer's second color, so
                // the pie is painted from that single color.
                var keyColorColorizer = new KeyColorColorizer()
                {
                    ItemKeyProvider = new IdItemKeyProvider()
                };
                keyColorColorizer.Colors.Add(colorizer.Colors[1]);
                base.ColorizeCore(keyColorColorizer);
            }
            else
            {
                // Used when the total is not in the negative case or the colorizer has fewer than
                // two colors.
                base.ColorizeCore(colorizer);
            }
        }

        // ------------------------------------------------------------------
        public void AddRow(DataRow row)
        {
            // Rows are appended in call order, and duplicates are not checked.
            _Rows.Add(row);
        }
    }
}
