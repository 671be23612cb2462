/*
 * Orders report rows for sorting. RowComparer reads the report's columns once in its constructor
 * and keeps the position of every sorted column, ordered from highest SortPriority to lowest. It
 * then compares two rows column by column in that order, after first keeping rows of a grouped
 * report together by resource. Pair is a small mutable two-value holder. It serves both for the
 * (priority, column index) entries and for each row's (value, display text) cells.
 */
using A;
using System.Collections;
using System.Collections.Generic;

namespace A
{
    internal class Pair<T0, T1>
    {
        private T0 first;
        private T1 second;
        public Pair() { }
        public Pair(T0 first, T1 second) { this.first = first; this.second = second; }
        public T0 First { get { return first; } set { first = value; } }
        public T1 Second { get { return second; } set { second = value; } }
    }
    internal class RowComparer : System.Collections.Generic.IComparer<ReportRow>
    {
        private IxvoTran.Scheduling.Reporting.Report report;
        private System.Collections.Generic.List<A.Pair<int, int>> sortColumns;
        private System.Collections.Generic.List<IxvoTran.Scheduling.Reporting.ReportColumn> columns;
        public RowComparer(IxvoTran.Scheduling.Reporting.Report report)
        {
            this.report = report;
            sortColumns = new System.Collections.Generic.List<A.Pair<int, int>>();
            columns = new System.Collections.Generic.List<IxvoTran.Scheduling.Reporting.ReportColumn>(this.report.Columns);
            int index = 0;
            foreach (IxvoTran.Scheduling.Reporting.ReportColumn column in this.report.Columns)
            {
                if (column.Sort != IxvoTran.Scheduling.Reporting.Sort.None)
                {
                    // The index is the column's position in report.Columns. Compare uses it to
                    // index each row's Values, so Values must line up with the columns, including
                    // hidden ones.
                    sortColumns.Add(new A.Pair<int, int>(column.SortPriority, index));
                }
                index++;
            }
            // Priorities 1 and 3 sort as [3, 1], so the column with priority 3 decides first.
            sortColumns.Sort(new A.RowComparer.SortPriorityComparer());
        }
        public int Compare(A.ReportRow x, A.ReportRow y)
        {
            System.Collections.Generic.List<A.Pair<object, string>> xValues = x.Values;
            System.Collections.Generic.List<A.Pair<object, string>> yValues = y.Values;
            // This applies only when both rows carry a resource. Rows of different resources order
            // by resource name. Within one resource, the row without an item, the group header,
            // comes first. A row with no resource, or two item rows of the same resource, fall
            // through to the column sort.
            if (report.Options.GroupType != IxvoTran.Scheduling.Reporting.GroupType.None)
            {
                if (x.Resource != null)
                {
                    if (y.Resource != null)
                    {
                        if (x.Resource == y.Resource)
                        {
                            if (x.Item == null) if (y.Item != null) return -1;
                            if (x.Item != null) if (y.Item == null) return 1;
                        }

                        if (x.Item == null || y.Item == null || x.Resource != y.Resource)
                            return string.Compare(x.Resource.Name, y.Resource.Name);
                    }
                }
            }

            foreach (A.Pair<int, int> sortColumn in sortColumns)
            {
                int columnIndex = sortColumn.Second;
                IxvoTran.Scheduling.Reporting.ReportColumn column = columns[columnIndex];
                int direction = 1;
                if (column.Sort == IxvoTran.Scheduling.Reporting.Sort.Descending)
                {
                    direction = -1;
                }

                A.Pair<object, string> xValue = xValues[columnIndex];
                A.Pair<object, string> yValue = yValues[columnIndex];
                object xData = xValue.First;
                object yData = yValue.First;
                // Dates compare by value. Equal dates, or any pair that is not two dates, fall
                // through to comparing the display text, and Descending reverses the sign.
                if (xData is System.DateTime && yData is System.DateTime)
                {
                    System.DateTime xDate = (System.DateTime)xData;
                    System.DateTime yDate = (System.DateTime)yData;
                    if (xDate > yDate) return direction;
                    if (xDate < yDate) return direction * -1;
                }

                string xText;
                string yText;
                xText = xValue.Second;
                yText = yValue.Second;
                int result = direction * string.Compare(xText, yText);
                if (result != 0) return result;
            }

            return 0;
        }
        private class SortPriorityComparer : System.Collections.Generic.IComparer<A.Pair<int, int>>
        {
            public int Compare(A.Pair<int, int> x, A.Pair<int, int> y)
            {
                // Negating the default comparison gives descending priority order.
                return -System.Collections.Comparer.Default.Compare(x.First, y.First);
            }
        }
    }
}
