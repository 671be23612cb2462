/*
 * A tree-list view for analysis grids that hands column header clicks, group moves, context menus,
 * row double-clicks and empty drop targets to a helper created in its constructor. On row-cell
 * context menus it adds commands to expand or collapse a node's children or the node's whole
 * sibling level. Each expand or collapse path ends with UpdateRows. It reports no DataTable,
 * always allows changes, and raises export started and finished events through the grid-view
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;
using DorsaVel.Converters;
using DorsaVel.Reports;
using Sydadex.Sql;

namespace BellaLin.View
{
    public class HierarchicalTreeListView : TreeListView, IAnalysisGridView, ITableViewForQueries
    {
        /// <summary>
        /// A change to ShowSearchControl is forwarded to the helper's static handler, with the view
        /// cast to GridDataViewBase.
        /// </summary>
        public static readonly DependencyProperty ShowSearchControlProperty = DependencyProperty.Register(nameof(ShowSearchControl), typeof(bool), typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata((d, e) => GridViewHelperBase.OnShowSearchControlChanged((GridDataViewBase)d, e)));
        public static readonly DependencyProperty ShowDeveloperOptionsProperty = DependencyProperty.Register(nameof(ShowDeveloperOptions), typeof(bool), typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(DataPanel), typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata());
        /// <summary>
        /// Typed as GridViewHelperForQueries but built as an AnalysisGridViewHelper in the
        /// constructor; CreateEmptyDropTarget casts it back to the declared type.
        /// </summary>
        protected GridViewHelperForQueries _GridViewHelper;

        // ----------------------------------------------------------------------
        static HierarchicalTreeListView()
        {
            // The helper's shared metadata overrides are applied first. Then this type gets the
            // conditional-formatting and fixed-column menus enabled and an automatic vertical
            // scrollbar by default.
            GridViewHelperBase.OverrideViewMetadata<HierarchicalTreeListView>();
            TreeListView.AllowConditionalFormattingMenuProperty.OverrideMetadata(typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata(true));
            TreeListView.AllowFixedColumnMenuProperty.OverrideMetadata(typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata(true));
            TreeListView.VerticalScrollbarVisibilityProperty.OverrideMetadata(typeof(HierarchicalTreeListView), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
        }

        // ------------------------------------------------------------------
        public bool ShowSearchControl
        {
            get { return (bool)GetValue(ShowSearchControlProperty); }
            set { SetValue(ShowSearchControlProperty, value); }
        }

        // ------------------------------------------------------------------
        public bool ShowDeveloperOptions
        {
            get { return (bool)GetValue(ShowDeveloperOptionsProperty); }
            set { SetValue(ShowDeveloperOptionsProperty, value); }
        }

        // --------------------------------------------------------------------
        public DataTable DataTable => null;

        // ----------------------------------------------------------------------
        public DataPanel Panel
        {
            get { return (DataPanel)GetValue(PanelProperty); }
            set { SetValue(PanelProperty, value); }
        }

        // --------------------------------------------------------------------
        public bool AllowChanges => true;

        // ----------------------------------------------------------------------
        public IEnumerable<GridColumnBase> GridColumns { get => DataControl.Cast<GridControl>().Columns; }

        // ----------------------------------------------------------------------
        public bool IsSelectingColumns => _GridViewHelper.IsSelectingColumns;

        // ----------------------------------------------------------------------
        public HierarchicalTreeListView()
        {
            // Both handlers are attached before the helper exists. They only use _GridViewHelper
            // when an event fires, by which time the next line has assigned it.
            ShowGridMenu += OnShowGridMenu;
            RowDoubleClick += OnRowDoubleClick;
            _GridViewHelper = new AnalysisGridViewHelper(this);
            GetSelectedCells();
        }

        // ------------------------------------------------------------------
        protected override void OnColumnHeaderClick(ColumnBase column, bool isShift, bool isCtrl)
        {
            // The helper sees the header click before the base view processes it.
            _GridViewHelper.OnColumnHeaderClick(column, isShift, isCtrl);
            base.OnColumnHeaderClick(column, isShift, isCtrl);
        }

        // ------------------------------------------------------------------
        protected override void HandleGroupMoveAction(ColumnBase source, int newVisibleIndex, HeaderPresenterType moveFrom, HeaderPresenterType moveTo, MergeGroupPosition mergeGroupPosition = MergeGroupPosition.None)
        {
            // mergeGroupPosition is passed to the base, which therefore keeps the requested
            // placement.
            base.HandleGroupMoveAction(source, newVisibleIndex, moveFrom, moveTo, mergeGroupPosition);
            // The helper is told about the move after the base has applied it, and it does not
            // receive the merge position.
            _GridViewHelper.HandleGroupMoveAction(source, newVisibleIndex, moveFrom, moveTo);
        }

        // ------------------------------------------------------------------
        protected virtual void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            _GridViewHelper.OnShowGridMenu(sender, e);
            // The expand and collapse items are appended after the helper has built its own menu
            // items.
            if (e.MenuType == GridMenuType.RowCell)
            {
                AddExpandCollapseCommands(e);
            }
        }

        // ------------------------------------------------------------------
        protected override void OnChangeNodeExpanded(object commandParameter)
        {
            base.OnChangeNodeExpanded(commandParameter);
            // Rows are refreshed after every single-node expand toggle made through the view's
            // command.
            UpdateRows();
        }

        // ------------------------------------------------------------------
        void AddExpandCollapseCommands(GridMenuEventArgs e)
        {
            // This check repeats the caller's, so the method adds nothing for other menu types
            // wherever it is called from.
            if (e.MenuType == GridMenuType.RowCell)
            {
                var node = GetNodeByRowHandle(e.MenuInfo.RowHandle);
                ((PopupMenu)e.MenuInfo.Menu).Items.Add(new BarItemSeparator());
                // Siblings are the parent's children, or the top-level Nodes for a root node.
                // EmptyIfNull turns a null collection into an empty one.
                var siblingNodes = (node.ParentNode != null ? node.ParentNode.Nodes : Nodes).EmptyIfNull();
                // The node counts as its own sibling. For example, a leaf whose sibling has
                // children gets only Expand All and Collapse All, while a node with children gets
                // all four commands after the separator.
                bool siblingNodesHaveNodes = siblingNodes.Any(n => n.HasChildren);
                if (node.HasChildren)
                {
                    ((PopupMenu)e.MenuInfo.Menu).Items.Add(new Comando(Literals.ExpandChildren, (_) => ExpandNodes(node.Nodes)).CrearBarItem());
                }

                if (siblingNodesHaveNodes)
                {
                    ((PopupMenu)e.MenuInfo.Menu).Items.Add(new Comando(Literals.ExpandAll, (_) => ExpandNodes(siblingNodes)).CrearBarItem());
                }

                if (node.HasChildren)
                {
                    ((PopupMenu)e.MenuInfo.Menu).Items.Add(new Comando(Literals.CollapseChildren, (_) => CollapseNodes(node.Nodes)).CrearBarItem());
                }

                if (siblingNodesHaveNodes)
                {
                    ((PopupMenu)e.MenuInfo.Menu).Items.Add(new Comando(Literals.CollapseAll, (_) => CollapseNodes(siblingNodes)).CrearBarItem());
                }
            }
        }

        // ------------------------------------------------------------------
        void CollapseNodes(IEnumerable<TreeListNode> nodes)
        {
            // UpdateRows runs once after the whole loop rather than per node.
            foreach (var node in nodes.EmptyIfNull())
            {
                CollapseNode(node.RowHandle);
            }
            UpdateRows();
        }

        // ------------------------------------------------------------------
        void ExpandNodes(IEnumerable<TreeListNode> nodes)
        {
            foreach (var node in nodes.EmptyIfNull())
            {
                ExpandNode(node.RowHandle);
                // Expanding is deep, because each node is opened and then ExpandAll opens its
                // descendants. CollapseNodes, by contrast, only calls CollapseNode on the nodes it
                // is given.
                node.ExpandAll();
            }
            UpdateRows();
        }

        // ------------------------------------------------------------------
        void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            _GridViewHelper.OnRowDoubleClick(sender, e);
        }
        // ------------------------------------------------------------------
        protected override IDropTarget CreateEmptyDropTarget()
        {
            // The helper is cast to its declared query type to reach CreateEmptyDropTarget.
            return _GridViewHelper.Cast<GridViewHelperForQueries>().CreateEmptyDropTarget();
        }

        #region ITableView
        // ----------------------------------------------------------------------
        public event EventHandler ExportStartedEvent;

        // ----------------------------------------------------------------------
        public event EventHandler ExportFinishedEvent;

        // ----------------------------------------------------------------------
        void IGridView.RaiseExportStarted()
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from affecting it. The event args are passed as null.
            var handler = ExportStartedEvent;
            handler?.Invoke(this, null);
        }

        // ----------------------------------------------------------------------
        void IGridView.RaiseExportFinished()
        {
            var handler = ExportFinishedEvent;
            handler?.Invoke(this, null);
        }

        // ----------------------------------------------------------------------
        public string GetCellText(int rowHandle, int visibleColumnIndex)
        {
            // The text is the cell's display text as formatted by the view, not its raw value.
            return GetRowCellDisplayText(rowHandle, visibleColumnIndex);
        }
        #endregion
    }
}
