using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Map;
using DorsaVel.Reports;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// The map panel: one pie a place. The first two visible dimensions of the result are the
    /// latitude and the longitude; the rows of a place are summed into one segment an indicator.
    /// </summary>
    public class MapView : PanelDataView, IControlConSeleccion
    {
        public static readonly DependencyProperty CircleProportionalSizeFromIndicatorProperty = DependencyProperty.Register("CircleProportionalSizeFromIndicator", typeof(bool), typeof(MapView), new FrameworkPropertyMetadata(true, (d, e) => ((MapView)d).UpdateSizes()));

        /// <summary>
        /// The area of the largest pie, in square pixels, when sizes follow the indicator.
        /// </summary>
        private const double LargestPieArea = 3600;

        private readonly MapControl Map = new MapControl();
        private readonly VectorLayer Layer = new VectorLayer();
        private readonly MapItemStorage Storage = new MapItemStorage();
        private DataTable LoadedDataTable;

        public MapView()
        {
            Layer.Data = Storage;
            Layer.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, e);
            Map.Layers.Add(Layer);
            Content = Map;
        }

        public event EventHandler SelectionChanged;

        public bool CircleProportionalSizeFromIndicator
        {
            get => (bool)GetValue(CircleProportionalSizeFromIndicatorProperty);
            set => SetValue(CircleProportionalSizeFromIndicatorProperty, value);
        }

        private IEnumerable<MapPieWithRows> Pies => Storage.Items.OfType<MapPieWithRows>();

        /// <summary>
        /// Reloads only when another result table is bound; a result that fails the map checks
        /// leaves the map empty.
        /// </summary>
        public override void Actualizar()
        {
            if (ReferenceEquals(LoadedDataTable, DataSource))
                return;
            LoadedDataTable = DataSource;
            Storage.Items.Clear();
            if (DataSource is null || !string.IsNullOrEmpty(DataPanel.ComprobacionesMapas(ColumnsSource, DataSource, PanelType.MapCircular)))
                return;

            var dimensions = ColumnsSource.DimensionesUtiles().Take(2).ToList();
            var indicators = ColumnsSource.IndicadoresUtiles().ToList();
            if (dimensions.Count < 2)
                return;

            var places = DataSource.Rows.Cast<DataRow>()
                .Select(row => new { row, coordinate = CoordinateOf(row, dimensions[0], dimensions[1]) })
                .Where(p => p.coordinate.Latitude.HasValue && p.coordinate.Longitude.HasValue)
                .GroupBy(p => (p.coordinate.Latitude.Value, p.coordinate.Longitude.Value))
                .ToList();
            var totals = places.Select(place => indicators.Sum(i => place.Sum(p => ValueOf(p.row, i)))).ToList();
            var largest = totals.Select(Math.Abs).DefaultIfEmpty(0).Max();
            double baseSizeCalc = largest > 0 ? LargestPieArea / largest : 0;

            foreach (var place in places)
            {
                var pie = new MapPieWithRows(place.First().coordinate, $"{place.Key.Item1};{place.Key.Item2}", baseSizeCalc, this);
                foreach (var p in place)
                    pie.AddRow(p.row);
                foreach (var indicator in indicators)
                {
                    var segment = new PieSegment { Argument = indicator.Alias ?? indicator.AliasInterno, Value = place.Sum(p => ValueOf(p.row, indicator)) };
                    segment.Attributes.Add(new MapItemAttribute { Name = MapPieWithRows.SegmentIndicatorAttributteName, Value = indicator });
                    pie.Segments.Add(segment);
                }
                pie.UpdateSize();
                pie.UpdateToolTipPatternFromSegments();
                Storage.Items.Add(pie);
            }
        }

        private static Coordinate CoordinateOf(DataRow row, QueryColumn latitude, QueryColumn longitude)
        {
            return new Coordinate { Latitude = NumberOf(row[latitude.AliasInterno]), Longitude = NumberOf(row[longitude.AliasInterno]) };
        }

        private static double ValueOf(DataRow row, QueryColumn indicator) => NumberOf(row[indicator.AliasInterno]) ?? 0;

        private static double? NumberOf(object value)
        {
            if (value is null || value is DBNull)
                return null;
            try
            {
                return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private void UpdateSizes()
        {
            foreach (var pie in Pies)
                pie.UpdateSize();
        }

        /// <summary>
        /// The rows of the selected pies.
        /// </summary>
        public IEnumerable<DataRow> FilasSeleccionadas => Layer.SelectedItems.OfType<MapPieWithRows>().SelectMany(p => p.Rows).Where(r => r.RowState != DataRowState.Deleted).ToList();

        public void ClearSelection()
        {
            Layer.SelectedItems.Clear();
        }

        /// <summary>
        /// Selects the pies that hold any of the rows.
        /// </summary>
        public void SetSeleccion(IEnumerable<DataRowView> rowViews)
        {
            var rows = new HashSet<DataRow>(rowViews.Select(v => v.Row));
            Layer.SelectedItems.Clear();
            foreach (var pie in Pies.Where(p => p.Rows.Any(rows.Contains)))
                Layer.SelectedItems.Add(pie);
        }
    }
}
