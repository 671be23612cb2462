/*
 * Holds the settings of one numbered group: a title, collapsed and page-break flags and an
 * arbitrary tag. Groups sort by Index alone, and a group counts as default when every setting
 * except Index is unset.
 */
using System;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	internal class GraphicalGroup : IComparable<GraphicalGroup>
	{
		public GraphicalGroup(int index)
		{
			Index = index;
		}

		#region IComparable<GraphicalGroup> Members

		public int CompareTo(GraphicalGroup other)
		{
			int cur = Index;
			return cur.CompareTo(other.Index);
		}

		#endregion

		private int index;
		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		private string title;
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		private bool isCollapsed;
		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}

		private bool pageBreak;
		public bool PageBreak
		{
			get { return pageBreak; }
			set { pageBreak = value; }
		}

		private object tag;
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Index is ignored here, so groups with different indexes but no title, flags or tag all
		/// count as default.
		/// </summary>
		internal bool IsDefault
		{
			get
			{
				return Title == null &&
					!IsCollapsed &&
					!PageBreak &&
					Tag == null;
			}
		}
	}
}
