/*
 * Holds one row's optional settings next to its row index, and compares instances by that index
 * alone, so rows can be sorted by position.
 */
using System; 
using System.Linq; 
 
namespace IxvoTran.Spreadsheet.Wpf 
{ 
	internal class RowStorage : IComparable<RowStorage> 
	{ 
		public RowStorage(int index) 
		{ 
			Index = index; 
		} 
 
		public int CompareTo(RowStorage other) 
		{ 
			return Index.CompareTo(other.Index); 
		} 
 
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
 
		internal bool IsDefault 
		{ 
			get 
			{ 
				// Index is not checked here, so a row is default when its title and tag are null
				// and it is neither collapsed nor marked with a page break.
				return Title == null && !IsCollapsed && !PageBreak && Tag == null; 
			} 
		} 
	} 
} 
