/*
 * Holds per-row data kept apart from styling: an index, an optional title, collapsed and
 * page-break flags, and an attached tag object.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class RowStorage
    {
        public RowStorage(int index) { Index = index; }

        public int Index { get; set; }

        public string Title { get; set; }

        public bool IsCollapsed { get; set; }

        public bool PageBreak { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// Index is ignored here; a row counts as default only when none of the other four values
        /// is set.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return
                    Title == null &&
                    !IsCollapsed &&
                    !PageBreak &&
                    Tag == null;
            }
        }
    }
}
