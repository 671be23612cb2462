/*
 * Orders report rows for sorting. The constructor records each column whose Sort is not None as a
 * (SortPriority, column index) pair and orders those pairs by descending priority. Compare first
 * applies resource grouping when the report's options ask for it, then walks the recorded columns
 * in that order and returns the first nonzero result. Each row's Values list must line up by index
 * with report.Columns.
 */
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Reporting
{
    internal class ReportRowComparer : IComparer<ItemResourceContext>
    {
        private Report report;
        private List<Pair<int, int>> sortColumns;



        public ReportRowComparer(Report report) : base()
        {
            this.report = report;
            sortColumns = new List<Pair<int, int>>();
            for (int i = 0; i < this.report.Columns.Count; i++)
            {
                ReportColumn column = this.report.Columns[i];
                if (column.Sort != Sort.None)
                {
                    // First holds the priority used for ordering; Second is the index into both
                    // Columns and each row's Values.
                    sortColumns.Add(new Pair<int, int>(column.SortPriority, i));
                }
            }
            // Larger priorities are compared first, so priorities 1 and 3 give the order 3, then
            // 1.
            sortColumns.Sort(new DescendingPriorityComparer());
        }



        public int Compare(ItemResourceContext x, ItemResourceContext y)
        {
            List<Pair<object, string>> xValues = x.Values;
            List<Pair<object, string>> yValues = y.Values;
            if (report.Options.GroupType != ItemGroupType.None)
            {
                if (x.Resource != null && y.Resource != null)
                {
                    // Within one resource, the row with no item sorts before that resource's rows
                    // that have an item.
                    if (x.Resource == y.Resource)
                    {
                        if (x.Item == null && y.Item != null)
                        {
                            return -1;
                        }
                        else if (x.Item != null && y.Item == null)
                        {
                            return 1;
                        }
                    }
                    // Rows of different resources, or two itemless rows of the same resource, are
                    // ordered by resource name alone. Only two item rows of the same resource fall
                    // through to the column comparison.
                    if (x.Item == null || y.Item == null || x.Resource != y.Resource)
                    {
                        return string.Compare(x.Resource.Name, y.Resource.Name);
                    }
                }
            }
            foreach (Pair<int, int> sortColumn in sortColumns)
            {
                int index = sortColumn.Second;
                ReportColumn column = report.Columns[index];
                int direction = 1;
                if (column.Sort == Sort.Descending)
                {
                    direction = -1;
                }
                Pair<object, string> xValue = xValues[index];
                Pair<object, string> yValue = yValues[index];
                object xData = xValue.First;
                object yData = yValue.First;
                // Dates compare by value, and equal dates fall through to the text comparison
                // below.
                if (xData is System.DateTime && yData is System.DateTime)
                {
                    System.DateTime xDate = (System.DateTime)xData;
                    System.DateTime yDate = (System.DateTime)yData;
                    if (xDate > yDate)
                    {
                        return direction;
                    }
                    else if (xDate < yDate)
                    {
                        return direction * -1;
                    }
                }
                string xText = xValue.Second;
                string yText = yValue.Second;
                // Descending columns flip the sign: comparing "a" with "b" gives a negative result
                // when ascending and a positive one when descending.
                int result = direction * string.Compare(xText, yText);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }



        private class DescendingPriorityComparer : IComparer<Pair<int, int>>
        {
            public int Compare(Pair<int, int> x, Pair<int, int> y)
            {
                // Negating the default comparison puts larger First values before smaller ones.
                return -System.Collections.Comparer.Default.Compare(x.First, y.First);
            }
        }
    }
}
