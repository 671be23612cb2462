using IxvoTran.Scheduling.Reporting;

/// <summary>
/// Used to sort a list of items according to a sorting rule given by the options.
/// </summary>
internal class RowComparer : System.Collections.Generic.IComparer<ReportRow>
{
	private Report owner;
	private System.Collections.Generic.List<Pair<int, int>> sortColumnIndices;
	private System.Collections.Generic.List<ReportColumn> columns;
	
	/// <summary>
	/// Constructs an item comparer.
	/// </summary>
	/// <param name="owner">The report containing the options defining the sorting order.</param>
	public RowComparer(Report owner)
	{
		this.owner = owner;
		this.sortColumnIndices = new System.Collections.Generic.List<Pair<int, int>>();
		// The columns are copied once, so the indices stored below keep matching this list even if
		// the report's column collection changes later.
		this.columns = new System.Collections.Generic.List<ReportColumn>(this.owner.Columns);
		
		// The counter advances for every column, including unsorted ones, so each stored index
		// matches the column's position in a row's Values list.
		int i = 0;
		foreach (ReportColumn col in this.owner.Columns)
		{
			if (col.Sort == Sort.None)
			{
				++i;
				continue;
			}
			
			this.sortColumnIndices.Add(new Pair<int, int>(col.SortPriority, i));
			++i;
		}
		
		// The pairs are ordered by descending SortPriority, so the column with the highest
		// priority decides first.
		this.sortColumnIndices.Sort(new PriorityComparer());
	}
	
	/// <summary>
	/// Compares two items in order to determine their relationship
	/// in the sorting order determined by the report options.
	/// </summary>
	/// <remarks>
	/// Compares the items in order of their <see cref="ReportColumn.SortPriority"/> and
	/// determines their relationship. If a column's sorting order is set to
	/// <see cref="Sort.Descending"/> these two items' order is reversed.
	/// </remarks>
	/// <param name="x">First <see cref="ReportRow"/> to compare.</param>
	/// <param name="y">Second <see cref="ReportRow"/> to compare.</param>
	public int Compare(ReportRow x, ReportRow y)
	{
		System.Collections.Generic.List<Pair<object, string>> leftValues = x.Values;
		System.Collections.Generic.List<Pair<object, string>> rightValues = y.Values;
		
		// With grouping on, a row without an item comes before the item rows of the same resource.
		// Rows of different resources are ordered by resource name before any column is compared.
		if (this.owner.Options.GroupType != ReportGroupType.None)
		{
			if (x.Resource != null && y.Resource != null)
			{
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
				
				// The column sort applies only when both rows hold items of the same resource. Any
				// other pair of rows is decided by resource name alone.
				if (x.Item == null || y.Item == null || x.Resource != y.Resource)
				{
					return string.Compare(x.Resource.Name, y.Resource.Name);
				}
			}
		}
		
		foreach (Pair<int, int> sortInfo in this.sortColumnIndices)
		{
			int columnIndex = sortInfo.Second;
			ReportColumn sortedColumn = this.columns[columnIndex];
			
			int multiplier = 1;
			if (sortedColumn.Sort == Sort.Descending)
			{
				multiplier = -1;
			}
			
			Pair<object, string> leftValue = leftValues[columnIndex];
			Pair<object, string> rightValue = rightValues[columnIndex];
			
			object fl = leftValue.First;
			object fr = rightValue.First;
			// Dates are compared by time rather than by text. When two dates are equal, the text
			// comparison below still runs.
			if (fl is System.DateTime && fr is System.DateTime)
			{
				System.DateTime left = (System.DateTime)fl;
				System.DateTime right = (System.DateTime)fr;
				
				if (left > right)
				{
					return multiplier;
				}
				else if (left < right)
				{
					return multiplier * -1;
				}
			}
			
			string s1 = leftValue.Second;
			string s2 = rightValue.Second;
			
			// A descending column flips the sign of the result, and a tie falls through to the
			// next priority.
			int res = multiplier * string.Compare(s1, s2);
			if (res != 0)
			{
				return res;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Used to sort a list of tuples of sorting priorities along with column indices.
	/// </summary>
	private class PriorityComparer : System.Collections.Generic.IComparer<Pair<int, int>>
	{
		/// <summary>
		/// Compares two sorting priority and column index pairs by their sorting priority.
		/// </summary>
		/// <param name="x">First to compare.</param>
		/// <param name="y">Second to compare.</param>
		public int Compare(Pair<int, int> x, Pair<int, int> y)
		{
			// The negated result gives descending order. For example, priorities 1 and 5 put 5
			// first.
			return -System.Collections.Comparer.Default.Compare(
				x.First, y.First);
		}
	}
}
