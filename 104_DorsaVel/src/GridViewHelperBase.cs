using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;

namespace DorsaVel
{
    /// <summary>
    /// The shared behaviour of the suite's grid views: the search panel switch, copying the rows
    /// (as tab-separated text and as an HTML table) and the grid menu's copy item.
    /// </summary>
    public class GridViewHelperBase
    {
        public IGridView View { get; }
        public Comando CopyResultCommand { get; }

        protected DataViewBase DataView => View as DataViewBase;
        public DataControlBase DataControl => DataView?.DataControl;
        public System.Collections.Generic.IEnumerable<GridColumn> VisibleColumns => DataView?.VisibleColumns ?? Enumerable.Empty<GridColumn>();

        public GridViewHelperBase(IGridView view)
        {
            View = view;
            CopyResultCommand = new Comando(Common.Language.Literals.Copy, _ => CopySelection(CopyTypes.All), _ => View.DataTable != null);
        }

        public static void OnShowSearchControlChanged(GridDataViewBase view, DependencyPropertyChangedEventArgs e) =>
            view.ShowSearchPanelMode = true.Equals(e.NewValue) ? ShowSearchPanelMode.Always : ShowSearchPanelMode.Never;

        /// <summary>
        /// The suite's grids start without the search panel.
        /// </summary>
        public static void OverrideViewMetadata<T>() where T : DataViewBase =>
            DataViewBase.ShowSearchPanelModeProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(ShowSearchPanelMode.Never));

        /// <summary>
        /// Adds the copy item to the grid's menu.
        /// </summary>
        public virtual void OnShowGridMenu(object sender, GridMenuEventArgs e) =>
            e.MenuInfo?.Menu?.Items.Add(CopyResultCommand.CrearBarItem());

        public void CopySelection(CopyTypes copyType) => Clipboard.SetDataObject(CreateDataObjectToCopy(copyType), true);

        /// <summary>
        /// The rows of the view's table, as text (tab-separated, with the column names) and as HTML.
        /// </summary>
        protected virtual DataObject CreateDataObjectToCopy(CopyTypes copyType)
        {
            var data = new DataObject();
            var table = View.DataTable;
            if (table == null) return data;
            var columns = table.Columns.Cast<DataColumn>().ToList();
            var text = new StringBuilder(string.Join("\t", columns.Select(c => c.Caption))).AppendLine();
            var html = new StringBuilder("<table><tr>").Append(string.Concat(columns.Select(c => "<th>" + System.Net.WebUtility.HtmlEncode(c.Caption) + "</th>"))).Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                text.AppendLine(string.Join("\t", columns.Select(c => Convert.ToString(row[c]))));
                html.Append("<tr>").Append(string.Concat(columns.Select(c => "<td>" + System.Net.WebUtility.HtmlEncode(Convert.ToString(row[c])) + "</td>"))).Append("</tr>");
            }
            html.Append("</table>");
            data.SetText(text.ToString());
            if (copyType != CopyTypes.Text) data.SetData(DataFormats.Html, html.ToString());
            return data;
        }
    }
}
