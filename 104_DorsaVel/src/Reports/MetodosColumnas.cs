using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using ValmeZo;

namespace DorsaVel.Reports
{
    public static class MetodosColumnas
    {
        private static readonly ConditionalWeakTable<QueryColumnCollection, QueryColumnViewModelCollection> ViewModelsByColumns = new ConditionalWeakTable<QueryColumnCollection, QueryColumnViewModelCollection>();

        /// <summary>
        /// The view models of the columns: the same ones on every call, until DesVincular.
        /// </summary>
        public static QueryColumnViewModelCollection ViewModels(this QueryColumnCollection columns) => ViewModelsByColumns.GetValue(columns, c => new QueryColumnViewModelCollection(c));

        /// <summary>
        /// A new column on a formula the user writes in the expression editor (over the query's
        /// catalog and its dashboard's parameters); none when the editor is cancelled.
        /// </summary>
        public static QueryColumn NuevaColumnaCalculada(this QueryColumnCollection columns)
        {
            var expression = Paneles.PanelEditorDeExpresiones.EditarExpresion(new SydadexExpression(), columns.Query?.Panel?.Dashboard, columns.Query?.Catalog);
            return expression == null ? null : columns.AddColumna(expression);
        }

        /// <summary>
        /// The view models stop following the columns; the next ViewModels call makes new ones.
        /// </summary>
        public static void DesVincular(this QueryColumnCollection columns)
        {
            if (ViewModelsByColumns.TryGetValue(columns, out var viewModels))
            {
                viewModels.DesVincular();
                ViewModelsByColumns.Remove(columns);
            }
        }

        /// <summary>
        /// A value as the column's business item formats it (the grid column's DataContext is its
        /// view model).
        /// </summary>
        public static string FormatValue(this ColumnBase column, object value) =>
            (column.DataContext as QueryColumnViewModel)?.Column.BusinessItem?.FormatValue(value) ?? Convert.ToString(value);

        /// <summary>
        /// Adds a total summary of the column with the column's own aggregation, unless the grid
        /// has one for it.
        /// </summary>
        public static void AddDefaultTotalSummaryIfNotExists(this GridControl grid, QueryColumnViewModel column)
        {
            if (grid.TotalSummary.Any(s => s.FieldName == column.AliasInterno))
                return;
            var type = column.ActualAggregationFunction;
            grid.TotalSummary.Add(new GridSummaryItem
            {
                FieldName = column.AliasInterno,
                SummaryType = type == AggregationTypes.Avg ? SummaryItemType.Average
                    : type == AggregationTypes.Min || type == AggregationTypes.Max || type == AggregationTypes.Count ? (SummaryItemType)Enum.Parse(typeof(SummaryItemType), type.ToString())
                    : SummaryItemType.Sum
            });
        }

        /// <summary>
        /// The copy holds the view's image beside its rows.
        /// </summary>
        public static bool IncludeImage(this CopyTypes copyType) => copyType == CopyTypes.TableAndImage;

        /// <summary>
        /// Puts the rows of the visible columns in the data object: as text, a header line and a
        /// line a row, tab separated; except for a text copy, also as an HTML table.
        /// </summary>
        public static void SetTable(this DataObject data, QueryColumnCollection columns, IEnumerable<DataRow> rows, CopyTypes copyType)
        {
            var visible = columns.Where(c => c.Visible).ToList();
            var lines = new List<IEnumerable<string>> { visible.Select(c => c.AliasInterno) };
            lines.AddRange(rows.Select(r => visible.Select(c => c.BusinessItem?.FormatValue(r[c.AliasInterno]) ?? Convert.ToString(r[c.AliasInterno]))));
            data.SetText(string.Join(Environment.NewLine, lines.Select(l => string.Join("\t", l))));
            if (copyType == CopyTypes.Text)
                return;
            var html = new StringBuilder("<table>");
            for (int i = 0; i < lines.Count; i++)
                html.Append("<tr>").Append(string.Concat(lines[i].Select(v => (i == 0 ? "<th>" : "<td>") + WebUtility.HtmlEncode(v) + (i == 0 ? "</th>" : "</td>")))).Append("</tr>");
            data.SetText(ClipboardHtml(html.Append("</table>").ToString()), TextDataFormat.Html);
        }

        /// <summary>
        /// The clipboard's HTML format: a header giving the byte offsets of the document and of
        /// the fragment in it.
        /// </summary>
        private static string ClipboardHtml(string fragment)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            const string start = "<html><body><!--StartFragment-->", end = "<!--EndFragment--></body></html>";
            int headerLength = string.Format(header, 0, 0, 0, 0).Length;
            int startFragment = headerLength + start.Length, endFragment = startFragment + Encoding.UTF8.GetByteCount(fragment);
            return string.Format(header, headerLength, endFragment + end.Length, startFragment, endFragment) + start + fragment + end;
        }
    }
}
