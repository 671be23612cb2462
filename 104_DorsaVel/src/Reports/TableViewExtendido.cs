using System.Linq;
using ValmeZo;
using Sydadex.Sql;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Printing;

namespace DorsaVel.Reports
{
    /// <summary>
    /// A grid view for query results. Header clicks, group moves, row double-clicks and empty drop
    /// targets are forwarded to a GridViewHelperForQueries.
    /// </summary>
    public class TableViewExtendido : DorsaVel.Controls.SydadexTableView, ITableViewForQueries
    {
        public TableViewExtendido() : base()
        {
            RowDoubleClick += this.OnRowDoubleClick;
        }

        public bool IsSelectingColumns
        {
            get
            {
                // The cast holds because CreateHelper always builds a GridViewHelperForQueries.
                return _GridViewHelperBase.Cast<GridViewHelperForQueries>().IsSelectingColumns;
            }
        }

        protected override GridViewHelperBase CreateHelper()
        {
            return new GridViewHelperForQueries(this);
        }

        protected override void OnColumnHeaderClick(ColumnBase column, bool isShift, bool isCtrl)
        {
            //Cada vez que se le hace un click a la cabecera del GridView estamos, efectivamente, ordenando las columnas del GridView, con o sin control...
            _GridViewHelperBase.Cast<GridViewHelperForQueries>().OnColumnHeaderClick(column, isShift, isCtrl);

            //En el único caso en que no ordenamos el GridView es cuando solo hay una columna ordenada, se está manteniendo pulsado control la tecla y la columna del click  está actualmente ordenada
            if (!(SortInfo.Count == 1 & isCtrl) || !column.IsSorted)
            {
                base.OnColumnHeaderClick(column, isShift, isCtrl);
            }
        }

        protected override void HandleGroupMoveAction(ColumnBase source, int newVisibleIndex, HeaderPresenterType moveFrom, HeaderPresenterType moveTo, MergeGroupPosition mergeGroupPosition = default(MergeGroupPosition))
        {
            // The base move runs first, so the helper sees the columns already regrouped.
            base.HandleGroupMoveAction(source, newVisibleIndex, moveFrom, moveTo, mergeGroupPosition);
            _GridViewHelperBase.Cast<GridViewHelperForQueries>().HandleGroupMoveAction(source, newVisibleIndex, moveFrom, moveTo);
        }

        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            _GridViewHelperBase.Cast<GridViewHelperForQueries>().OnRowDoubleClick(RuntimeHelpers.GetObjectValue(sender), e);
        }

        protected override DevExpress.Xpf.Core.IDropTarget CreateEmptyDropTarget()
        {
            return this._GridViewHelperBase.Cast<GridViewHelperForQueries>().CreateEmptyDropTarget();
        }
    }
}
