/*
 * Holds the per-column settings of a spreadsheet column: its index, a title, collapsed and
 * page-break flags, and an arbitrary tag object.
 */
using System;

namespace IxvoTran.Spreadsheet
{
	class ColumnStorage
    {
		private int index;
		private string title;
		private bool isCollapsed;
		private bool pageBreak;
        private Object tag;

        public ColumnStorage(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}

        public bool PageBreak
        {
            get { return pageBreak; }
            set { pageBreak = value; }
        }

        public Object Tag
        {
            get { return tag; }
            set { tag = value; }    
        }

        /// <summary>
        /// Index is not checked, so a column that only has an index counts as default; any title,
        /// collapsed flag, page break or tag makes it non-default.
        /// </summary>
        internal bool IsDefault
        {
            get { return Title == null && !IsCollapsed && !PageBreak && Tag == null; }
        }
	}
}
