using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// A list of lane headers: the column or row headers of a grid, where adding or removing a
	/// header adds or removes its lane, or the SubHeaders of a header. Written from its callers
	/// (141's lane converters and DiagramCallbackHandler, which add headers to it), after 139's
	/// Lanes/HeaderCollection.cs.
	/// </summary>
	public class HeaderCollection : Collection<Header>
	{
		private readonly Grid grid;
		private readonly bool columns;

		/// <summary>
		/// Initializes a new, empty list of headers that belongs to no grid.
		/// </summary>
		public HeaderCollection()
		{
		}

		internal HeaderCollection(Grid grid, List<Header> headers, bool columns)
			: base(headers)
		{
			this.grid = grid;
			this.columns = columns;
		}

		protected override void InsertItem(int index, Header item)
		{
			if (grid == null)
				base.InsertItem(index, item);
			else if (columns)
				grid.InsertColumn(index, item);
			else
				grid.InsertRow(index, item);
		}

		protected override void RemoveItem(int index)
		{
			if (grid == null)
				base.RemoveItem(index);
			else if (columns)
				grid.RemoveColumn(index);
			else
				grid.RemoveRow(index);
		}

		protected override void SetItem(int index, Header item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			while (Count > 0)
				RemoveItem(Count - 1);
		}
	}
}
