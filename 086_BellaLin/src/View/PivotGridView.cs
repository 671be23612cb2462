using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.PivotGrid;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// The pivot table panel: the first visible dimension down the rows, the other dimensions
    /// across the columns and the indicators as data, until the user moves them; where each field
    /// stands is kept in the panel.
    /// </summary>
    public class PivotGridView : PanelDataView, IPanelViewWithStorableLayout
    {
        public static readonly DependencyProperty RowTotalsLocationProperty = DependencyProperty.Register("RowTotalsLocation", typeof(PivotTableRowTotalsLocation), typeof(PivotGridView), new FrameworkPropertyMetadata(OnTotalsChanged));

        public static readonly DependencyProperty ColumnTotalsLocationProperty = DependencyProperty.Register("ColumnTotalsLocation", typeof(PivotTableColumnTotalsLocation), typeof(PivotGridView), new FrameworkPropertyMetadata(OnTotalsChanged));

        public static readonly DependencyProperty ShowRowTotalsProperty = DependencyProperty.Register("ShowRowTotals", typeof(bool), typeof(PivotGridView), new FrameworkPropertyMetadata(true, OnTotalsChanged));

        public static readonly DependencyProperty ShowRowGrandTotalsProperty = DependencyProperty.Register("ShowRowGrandTotals", typeof(bool), typeof(PivotGridView), new FrameworkPropertyMetadata(true, OnTotalsChanged));

        public static readonly DependencyProperty ShowColumnTotalsProperty = DependencyProperty.Register("ShowColumnTotals", typeof(bool), typeof(PivotGridView), new FrameworkPropertyMetadata(true, OnTotalsChanged));

        public static readonly DependencyProperty ShowColumnGrandTotalsProperty = DependencyProperty.Register("ShowColumnGrandTotals", typeof(bool), typeof(PivotGridView), new FrameworkPropertyMetadata(true, OnTotalsChanged));

        private readonly PivotGridControl PivotGrid = new PivotGridControl();
        private DataTable LoadedDataTable;
        private string PendingLayout;

        public PivotGridView()
        {
            Content = PivotGrid;
        }

        public PivotTableRowTotalsLocation RowTotalsLocation { get => (PivotTableRowTotalsLocation)GetValue(RowTotalsLocationProperty); set => SetValue(RowTotalsLocationProperty, value); }
        public PivotTableColumnTotalsLocation ColumnTotalsLocation { get => (PivotTableColumnTotalsLocation)GetValue(ColumnTotalsLocationProperty); set => SetValue(ColumnTotalsLocationProperty, value); }
        public bool ShowRowTotals { get => (bool)GetValue(ShowRowTotalsProperty); set => SetValue(ShowRowTotalsProperty, value); }
        public bool ShowRowGrandTotals { get => (bool)GetValue(ShowRowGrandTotalsProperty); set => SetValue(ShowRowGrandTotalsProperty, value); }
        public bool ShowColumnTotals { get => (bool)GetValue(ShowColumnTotalsProperty); set => SetValue(ShowColumnTotalsProperty, value); }
        public bool ShowColumnGrandTotals { get => (bool)GetValue(ShowColumnGrandTotalsProperty); set => SetValue(ShowColumnGrandTotalsProperty, value); }

        private static void OnTotalsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (PivotGridView)d;
            v.PivotGrid.RowTotalsLocation = ExtensionesDePivotTableTotalsLocation.ToFieldRowTotalsLocation(v.RowTotalsLocation);
            v.PivotGrid.ColumnTotalsLocation = ExtensionesDePivotTableTotalsLocation.ToFieldColumnTotalsLocation(v.ColumnTotalsLocation);
            v.PivotGrid.ShowRowTotals = v.ShowRowTotals;
            v.PivotGrid.ShowRowGrandTotals = v.ShowRowGrandTotals;
            v.PivotGrid.ShowColumnTotals = v.ShowColumnTotals;
            v.PivotGrid.ShowColumnGrandTotals = v.ShowColumnGrandTotals;
        }

        /// <summary>
        /// Rebuilds the fields when another result table is bound, then puts back the layout
        /// the panel keeps.
        /// </summary>
        public override void Actualizar()
        {
            if (ReferenceEquals(LoadedDataTable, DataSource))
                return;
            LoadedDataTable = DataSource;
            PivotGrid.Fields.Clear();
            PivotGrid.DataSource = DataSource;
            if (DataSource is null || ColumnsSource is null)
                return;

            var dimensions = ColumnsSource.DimensionesUtiles().ToList();
            for (int i = 0; i < dimensions.Count; i++)
                PivotGrid.Fields.Add(new PivotGridField { FieldName = dimensions[i].AliasInterno, Caption = dimensions[i].AliasInterno, Area = i == 0 ? FieldArea.RowArea : FieldArea.ColumnArea, AreaIndex = i == 0 ? 0 : i - 1 });
            var indicators = ColumnsSource.IndicadoresUtiles().ToList();
            for (int i = 0; i < indicators.Count; i++)
                PivotGrid.Fields.Add(new PivotGridField { FieldName = indicators[i].AliasInterno, Caption = indicators[i].AliasInterno, Area = FieldArea.DataArea, AreaIndex = i });
            ApplyLayout(PendingLayout);
        }

        public void SaveLayout(DataPanel panel)
        {
            if (PivotGrid.Fields.Count == 0)
                return;
            using (var stream = new MemoryStream())
            {
                PivotGrid.SaveLayoutToStream(stream);
                panel.PivotGridFormato = Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The layout is put back at once on the fields there are, and again when the fields are
        /// next built.
        /// </summary>
        public void RestoreLayout(DataPanel panel)
        {
            PendingLayout = panel?.PivotGridFormato;
            ApplyLayout(PendingLayout);
        }

        private void ApplyLayout(string layout)
        {
            if (string.IsNullOrEmpty(layout))
                return;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(layout)))
                PivotGrid.RestoreLayoutFromStream(stream);
        }
    }
}
