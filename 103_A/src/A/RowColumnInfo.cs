/*
 * Per-row or per-column settings keyed by an index and ordered by that index alone; IsDefault
 * reports whether the entry carries no title, collapse flag, page break or tag.
 */
namespace A
{
    using System;
    using System.Linq;

    internal class RowColumnInfo : IComparable<RowColumnInfo>
    {
        private int index;
        private string title;
        private bool isCollapsed;
        private bool pageBreak;
        private object tag;

        public RowColumnInfo(int index)
        {
            this.Index = index;
        }

        /// <summary>
        /// Compares only Index, so two entries with the same index sort as equal whatever their
        /// other settings; a null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(RowColumnInfo other)
        {
            return this.Index.CompareTo(other.Index);
        }

        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        public bool IsCollapsed
        {
            get
            {
                return this.isCollapsed;
            }
            set
            {
                this.isCollapsed = value;
            }
        }

        public bool PageBreak
        {
            get
            {
                return this.pageBreak;
            }
            set
            {
                this.pageBreak = value;
            }
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        internal bool IsDefault
        {
            get
            {
                // An empty Title string is not null, so it already makes the entry non-default.
                return (((!(this.Title != null) && !this.IsCollapsed) && !this.PageBreak) && (this.Tag == null));
            }
        }
    }
}
