/*
 * Event argument types that carry one Column or one ColumnRange. Each is created only inside the
 * assembly through an internal constructor and gives handlers the value read-only, since the
 * setters are private.
 */
using System;

#nullable disable

namespace IxvoTran.Spreadsheet
{
    public class ColumnEventArgs : EventArgs
    {
        Column column;

        internal ColumnEventArgs(Column column)
        {
            Column = column;
        }

        public Column Column
        {
            get => column;
            private set => column = value;
        }
    }

    public class ColumnRangeEventArgs : EventArgs
    {
        ColumnRange columnRange;

        internal ColumnRangeEventArgs(ColumnRange columnRange)
        {
            ColumnRange = columnRange;
        }

        public ColumnRange ColumnRange
        {
            get => columnRange;
            private set => columnRange = value;
        }
    }
}
