using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Reports
{
    /// <summary>
    /// One value of a hierarchy's level: the rows that hold it, grouped again by the next level.
    /// </summary>
    public class HierarchyItem
    {
        public string Name { get; }
        public IReadOnlyList<DataRow> Rows { get; }
        public List<HierarchyItem> Items { get; }

        private HierarchyItem(string name, IReadOnlyList<DataRow> rows, List<HierarchyItem> items)
        {
            Name = name;
            Rows = rows;
            Items = items;
        }

        internal static List<HierarchyItem> Group(IEnumerable<DataRow> rows, IList<QueryColumn> levels, int level) =>
            level >= levels.Count ? new List<HierarchyItem>()
            : rows.GroupBy(r => r[levels[level].AliasInterno]).Select(g => new HierarchyItem(Convert.ToString(g.Key), g.ToList(), Group(g, levels, level + 1))).ToList();

        internal IEnumerable<HierarchyItem> Leaves() => Items.Count == 0 ? new[] { this } : Items.SelectMany(i => i.Leaves());

        public bool SelectsRow(DataRow row) => Rows.Contains(row);

        /// <summary>
        /// The sum of a number column over the item's rows; none for other columns or without values.
        /// </summary>
        public object EvaluateTotal(QueryColumn column)
        {
            if (Rows.Count == 0 || !Rows[0].Table.Columns[column.AliasInterno].DataType.IsNumericType())
                return null;
            var values = Rows.Select(r => r[column.AliasInterno]).Where(v => v != DBNull.Value).ToList();
            return values.Count == 0 ? null : (object)values.Sum(v => Convert.ToDouble(v));
        }
    }
}
