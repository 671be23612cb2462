/*
 * WPF control that shows a DataTable as a DevExpress tree map, using the query columns to choose
 * label, value and grouping fields. Actualizar rebuilds the flat data adapter only when the bound
 * table instance changes. Once DataPanel.ComprobacionesMapas accepts the columns, the last
 * dimension labels the tiles, the first indicator sizes them, and the remaining dimensions become
 * groups, added later on the dispatcher. Selection is exposed as data rows, can be set or cleared
 * from outside, and is re-raised through SelectionChanged. Palette copies its colors into
 * CustomPalette whenever it changes.
 */
using ValmeZo;
using DorsaVel;
using DorsaVel.Reports;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.TreeMap;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace BellaLin.View
{
    public partial class TreeMapView : UserControl, IPanelContentView, IControlConSeleccion
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DataTable), typeof(TreeMapView));

        public static readonly DependencyProperty ColumnsSourceProperty =
DependencyProperty.Register("ColumnsSource", typeof(ValmeZo.QueryColumnCollection), typeof(TreeMapView));

        /// <summary>
        /// Only this property has a change callback; DataSource and ColumnsSource take effect when
        /// Actualizar is called.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
DependencyProperty.Register("Palette", typeof(PredefinedPalette), typeof(TreeMapView), new FrameworkPropertyMetadata(PaletteChanged));

        public TreeMapView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Always true, since no setter exists.
        /// </summary>
        private bool _UpdateOnActivateView = true;
        public bool UpdateOnActivateView
        {
            get { return _UpdateOnActivateView; }
        }

        public DataTable DataSource
        {
            get => (DataTable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public QueryColumnCollection ColumnsSource
        {
            get => (QueryColumnCollection)GetValue(ColumnsSourceProperty);
            set => SetValue(ColumnsSourceProperty, value);
        }

        public PredefinedPalette Palette
        {
            get => (PredefinedPalette)GetValue(PaletteProperty);
            set => SetValue(PaletteProperty, value);
        }

        private static void PaletteChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var c = (TreeMapView)obj;
            // Clearing first means a null palette leaves an empty custom palette instead of the
            // previous colors.
            c.CustomPalette.Colors.Clear();
            if (c.Palette != null)
            {
                var loopTo = c.Palette.Count - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    var color = c.Palette[i];
                    c.CustomPalette.Colors.Add(color);
                }
            }
        }

        /// <summary>
        /// The tree map's adapter must be a TreeMapFlatDataAdapter, or this cast throws.
        /// </summary>
        public TreeMapFlatDataAdapter DataAdapter => (TreeMapFlatDataAdapter)TreeMap.DataAdapter;

        public event MouseButtonEventHandler SelectionChanged;

        public IEnumerable<DataRow> FilasSeleccionadas
        {
            // Keeps only DataRowView items whose rows are not deleted, and returns a materialized
            // list so callers get a snapshot.
            get => TreeMap.SelectedItems.Cast<object>().Where(item => item is DataRowView).Select((item) => new { item, drv = (DataRowView)item }).Where(c => !(c.drv.Row.RowState == DataRowState.Deleted)).Select(c => c.drv.Row).ToList();
        }

        public void Actualizar()
        {
            // The comparison is by reference, so refilling the same DataTable instance does not
            // rebuild; only a different table does.
            if (!object.ReferenceEquals(LoadedDataTable, DataSource))
            {
                LoadedDataTable = DataSource;
                // A null or empty result means the columns pass the map checks; any other text
                // clears the adapter.
                var res = DataPanel.ComprobacionesMapas(ColumnsSource, DataSource, PanelType.TreeMap);
                if (string.IsNullOrEmpty(res))
                {
                    DataAdapter.Groups.Clear();
                    DataAdapter.DataSource = DataSource;
                    DataAdapter.LabelDataMember = ColumnsSource.Dimensiones.LastOrDefault()?.AliasInterno;
                    DataAdapter.ValueDataMember = ColumnsSource.Indicadores.FirstOrDefault()?.AliasInterno;
                    // With indicator format N0 the pattern becomes "{L}: {V:N0}"; with no
                    // indicator it becomes "{L}: {V:}".
                    TreeMap.ToolTipPattern = string.Format("{{L}}: {{V:{0}}}", ColumnsSource.Indicadores.FirstOrDefault()?.StringFormat);
                    TreeMap.ToolTipGroupPattern = string.Format("{{L}}: {{V:{0}}}", ColumnsSource.Indicadores.FirstOrDefault()?.StringFormat);
                    // Groups are added later at Render priority, after the data source and members
                    // set above.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Every dimension except the last becomes a group, in order. With 3
                        // dimensions, loopTo is 1, so dimensions 0 and 1 form groups and dimension
                        // 2 labels the tiles.
                        var loopTo = ColumnsSource.Dimensiones.Count() - 2;
                        for (int i = 0, loopTo2 = loopTo; i <= loopTo2; i++)
                            DataAdapter.Groups.Add(new TreeMapGroupDefinition() { GroupDataMember = ColumnsSource.Dimensiones.ElementAtOrDefault(i).AliasInterno });
                    }), System.Windows.Threading.DispatcherPriority.Render);
                }
                else
                {
                    // LoadedDataTable already points to this table, so calling again with the same
                    // table leaves the adapter empty.
                    DataAdapter.Groups.Clear();
                    DataAdapter.LabelDataMember = string.Empty;
                    DataAdapter.ValueDataMember = string.Empty;
                    DataAdapter.DataSource = null;
                }
            }
        }

        public void ClearSelection()
        {
            if(TreeMap.SelectedItems != null)
            {
                TreeMap.SelectedItems.Clear();
            }
        }

        public void SetSeleccion(IEnumerable<DataRowView> rowViews)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // rowViews must implement IList, such as a list or an array, or the cast throws.
                TreeMap.SelectedItems = (IList)rowViews;
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        

        /// <summary>
        /// The table last handed to Actualizar, kept so it can skip rebuilding for the same
        /// instance.
        /// </summary>
        private DataTable LoadedDataTable;

        private void TreeMapSelectionChanged(object sender, MouseButtonEventArgs e)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            var ev = SelectionChanged;
            if (ev != null)
                ev(this, e);
        }
    }
}
