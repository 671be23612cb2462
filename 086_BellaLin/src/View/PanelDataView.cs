using System.Data;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Reports;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// A view of a panel's result (map, gauge, pivot table, date range): the result table and its
    /// columns, bound from the panel's view model; it is refreshed each time it is shown.
    /// </summary>
    public abstract class PanelDataView : UserControl, IPanelContentView
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DataTable), typeof(PanelDataView));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(QueryColumnCollection), typeof(PanelDataView));

        public bool UpdateOnActivateView => true;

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

        public abstract void Actualizar();
    }
}
