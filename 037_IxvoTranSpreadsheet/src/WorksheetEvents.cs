/*
 * Event argument types for worksheet events, all built internally and carrying the worksheet they
 * concern. The validation variant adds a Cancel flag that handlers can set. The mouse variant adds
 * the button, position and click count, each fixed at construction.
 */
using System;
using System.Windows.Forms;

#nullable disable

namespace IxvoTran.Spreadsheet
{
    public class WorksheetEventArgs : EventArgs
    {
        Worksheet worksheet;

        internal WorksheetEventArgs(Worksheet worksheet)
        {
            Worksheet = worksheet;
        }

        public Worksheet Worksheet
        {
            get => worksheet;
            private set => worksheet = value;
        }
    }

    public class WorksheetValidationEventArgs : WorksheetEventArgs
    {
        bool cancel;

        internal WorksheetValidationEventArgs(Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// The only writable property here; the class just stores the value, so any effect depends
        /// on the code that raised the event reading it back.
        /// </summary>
        public bool Cancel
        {
            get => cancel;
            set => cancel = value;
        }
    }

    public class WorksheetMouseEventArgs : WorksheetEventArgs
    {
        MouseButtons button;
        int x;
        int y;
        int clicks;

        /// <summary>
        /// Values are stored exactly as passed, with no checks on coordinates or click count.
        /// </summary>
        internal WorksheetMouseEventArgs(Worksheet worksheet,
            MouseButtons button, int x, int y, int clicks)
            : base(worksheet)
        {
            Button = button;
            X = x;
            Y = y;
            Clicks = clicks;
        }

        public MouseButtons Button
        {
            get => button;
            private set => button = value;
        }

        public int X
        {
            get => x;
            private set => x = value;
        }

        public int Y
        {
            get => y;
            private set => y = value;
        }

        public int Clicks
        {
            get => clicks;
            private set => clicks = value;
        }
    }
}
