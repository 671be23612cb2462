using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeDataTable
    {
        public static IEnumerable<DataRow> DataRows(this DataTable table) => Enumerable.Cast<DataRow>(table.Rows);

        /// <summary>
        /// The numbers of a column, its empty cells left out.
        /// </summary>
        static IEnumerable<double> Numbers(DataTable table, string column) =>
            table.DataRows().Where(r => !r.IsNull(column)).Select(r => Convert.ToDouble(r[column], CultureInfo.InvariantCulture));

        /// <summary>
        /// The average of a number column; 0 when it holds no value.
        /// </summary>
        public static double Avg(this DataTable table, string column) => Numbers(table, column).DefaultIfEmpty(0).Average();

        /// <summary>
        /// The greatest value of a number column; 0 when it holds no value.
        /// </summary>
        public static double MaxValue(this DataTable table, string column) => Numbers(table, column).DefaultIfEmpty(0).Max();

        /// <summary>
        /// An aggregate expression ("Min([Start])") over all the rows, as that type.
        /// </summary>
        public static T Compute<T>(this DataTable table, string expression) =>
            (T)Convert.ChangeType(table.Compute(expression, null), typeof(T), CultureInfo.InvariantCulture);

        /// <summary>
        /// The views of the rows in their table's default view (the rows it doesn't show left out).
        /// </summary>
        public static IEnumerable<DataRowView> DataRowViews(this IEnumerable<DataRow> rows)
        {
            var set = new HashSet<DataRow>(rows.EmptyIfNull());
            return set.Select(r => r.Table).Distinct().SelectMany(t => Enumerable.Cast<DataRowView>(t.DefaultView)).Where(v => set.Contains(v.Row));
        }
    }
}
