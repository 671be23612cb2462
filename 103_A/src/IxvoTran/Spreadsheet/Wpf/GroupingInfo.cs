using System;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents the container class for row and column grouping.
	/// </summary>
    internal class GroupingInfo : IComparable<GroupingInfo>
    {
        #region Fields

        private int index;
        private string title;
        private bool isCollapsed;
        private bool pageBreak;
        private object tag;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingInfo"/> class.
        /// </summary>
        /// <param name="index">The row or column index.</param>
        public GroupingInfo(int index)
        {
            Index = index;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the row or column zero-based index.
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// Indicates whether this grouping is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return this.isCollapsed; }
            set { this.isCollapsed = value; }
        }

        /// <summary>
        /// Indicates whether a page break should occur after a specific row or column.
        /// </summary>
        public bool PageBreak
        {
            get { return this.pageBreak; }
            set { this.pageBreak = value; }
        }

        /// <summary>
        /// Gets or sets an arbitrary object associated with this grouping.
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        internal bool IsDefault
        {
            get
            {
                // A grouping is default when every optional setting is unset. Index is not part of
                // the test.
                return (Title == null) &&
                  (IsCollapsed == false) &&
                  (PageBreak == false) &&
                  (Tag == null);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Orders groupings by Index only. other must not be null, or a NullReferenceException is
        /// thrown.
        /// </summary>
        public int CompareTo(GroupingInfo other)
        {
            return Index.CompareTo(other.Index);
        }

        #endregion Methods
    }
}
