using System.Collections.Generic;
using System.Data;
using System.Linq;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// The rows of a table grouped level by level by the values of some of its columns: the items
    /// of a tree grid, the first level at the root.
    /// </summary>
    public class Hierarchy : List<HierarchyItem>
    {
        public Hierarchy(DataTable table, List<QueryColumn> levels) : base(HierarchyItem.Group(table.Rows.Cast<DataRow>(), levels, 0))
        {
        }

        /// <summary>
        /// The items of the last level that hold any of the rows.
        /// </summary>
        public IEnumerable<HierarchyItem> GetAffectedItemsBy(IEnumerable<DataRow> rows)
        {
            var set = new HashSet<DataRow>(rows);
            return this.SelectMany(i => i.Leaves()).Where(i => i.Rows.Any(set.Contains));
        }
    }
}
