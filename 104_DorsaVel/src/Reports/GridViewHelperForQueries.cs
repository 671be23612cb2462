using System.Linq;
using DevExpress.Xpf.Grid;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The grid helper of a query's result: sorting by header clicks (Ctrl+click adds columns to
    /// the sort while IsSelectingColumns), moving columns (the query's columns follow), and the
    /// menu of a dimension's cell (filter by its value).
    /// </summary>
    public class GridViewHelperForQueries : GridViewHelperBase
    {
        public GridViewHelperForQueries(IGridView view) : base(view) { }

        public bool IsSelectingColumns { get; private set; }

        public void OnColumnHeaderClick(ColumnBase column, bool isShift, bool isCtrl) => IsSelectingColumns = isCtrl;

        public void HandleGroupMoveAction(ColumnBase source, int newVisibleIndex, HeaderPresenterType moveFrom, HeaderPresenterType moveTo)
        {
            if (source.DataContext is QueryColumnViewModel col) EnsureColumnCorrectIndex(col, newVisibleIndex, moveFrom);
        }

        /// <summary>
        /// Puts the moved column at its new place among the query's columns.
        /// </summary>
        protected virtual void EnsureColumnCorrectIndex(QueryColumnViewModel col, int newVisibleIndex, HeaderPresenterType moveFrom)
        {
            var columns = col.Query()?.Columns;
            if (columns == null || !columns.Contains(col.Column)) return;
            columns.Move(columns.IndexOf(col.Column), System.Math.Max(0, System.Math.Min(newVisibleIndex, columns.Count - 1)));
        }

        public override void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            base.OnShowGridMenu(sender, e);
            if (e.MenuType == GridMenuType.RowCell && e.MenuInfo.Column?.DataContext is QueryColumnViewModel col && col.Column.BusinessItem?.HasListOfValues() == true)
                AddSelectionCommandsForDimensionColumn(col.Column, DataView?.GetRowCellValue(e.MenuInfo.RowHandle, e.MenuInfo.Column), e.MenuInfo.Menu);
        }

        /// <summary>
        /// The menu items that filter the query by the value of a dimension's cell (keep it, leave
        /// it out).
        /// </summary>
        protected virtual void AddSelectionCommandsForDimensionColumn(QueryColumn c, object value, DataControlPopupMenu menu)
        {
            var query = menu.MenuInfo?.Column?.DataContext is QueryColumnViewModel vm ? vm.Query() : null;
            if (query == null) return;
            menu.Items.Add(new Comando(Common.Language.Literals.Select, _ => query.Predicates.Predicados.AddPredicate(new Predicate { BusinessItem = c.BusinessItem, Values = { value } })).CrearBarItem());
            menu.Items.Add(new Comando(Common.Language.Literals.Exclude, _ => query.Predicates.Predicados.AddPredicate(new Predicate { BusinessItem = c.BusinessItem, Values = { value }, Exclude = true })).CrearBarItem());
        }

        // Neither the views that forward a row's double click nor the model give it any work.
        public void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e) { }

        // Neither the views that ask for an empty header area's drop target nor the model make one.
        public DevExpress.Xpf.Core.IDropTarget CreateEmptyDropTarget() => null;
    }
}
