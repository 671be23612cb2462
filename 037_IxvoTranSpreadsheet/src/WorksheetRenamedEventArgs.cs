/*
 * Event data for worksheet requests and renames, plus a generic variant pairing any renamed item
 * with its previous name. Each value is set once in a constructor through a private setter.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class RequestWorksheetEventArgs : WorksheetEventArgs
    {
        private int relativeIndex;

        public RequestWorksheetEventArgs(Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// This form carries a relative index and a null worksheet, while the worksheet form leaves
        /// RelativeIndex at its default of 0.
        /// </summary>
        public RequestWorksheetEventArgs(int relativeIndex)
            : base(null)
        {
            this.RelativeIndex = relativeIndex;
        }

        public int RelativeIndex
        {
            get { return relativeIndex; }
            private set { relativeIndex = value; }
        }
    }

    /// <summary>
    /// OldName keeps the name from before the rename; the new name is read from the worksheet
    /// itself.
    /// </summary>
    internal class WorksheetRenamedEventArgs : WorksheetEventArgs
    {
        private string oldName;

        public WorksheetRenamedEventArgs(Worksheet worksheet, string oldName)
            : base(worksheet)
        {
            OldName = oldName;
        }

        public string OldName
        {
            get { return oldName; }
            private set { oldName = value; }
        }
    }

    /// <summary>
    /// Same pattern as WorksheetRenamedEventArgs, but for an item of any type T instead of a
    /// worksheet.
    /// </summary>
    internal class ItemRenamedEventArgs<T>
        : EventArgs
    {
        private
        T
        item
        ;
        private
        string
        oldName
        ;

        public
        ItemRenamedEventArgs
        (
        T
        item,
        string
        oldName
        )
        {
            Item = item
            ;
            OldName = oldName
            ;
        }

        public
        T Item
        {
            get { return
                item
            ; }
            private set { item
                =
                value
                ; }
        }

        public
        string
        OldName
        {
            get { return oldName; }
            private set { oldName = value; }
        }
    }
}
