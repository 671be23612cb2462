/*
 * Read-only event data pairing a date with a bounding rectangle and an index, which can only be
 * created inside the assembly.
 */
using System;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    public class DateEventArgs : EventArgs
    {
        /// <summary>
        /// Uses -1 as the index when none is given.
        /// </summary>
        internal DateEventArgs(DateTime date, Rectangle bounds)
             : this(date, bounds, -1)
        {
        }

        internal DateEventArgs(DateTime date, Rectangle bounds, int index)
        {
            Date = date;
            Bounds = bounds;
            Index = index;
        }

        public DateTime Date { get; private set; }

        public Rectangle Bounds { get; private set; }

        public int Index { get; private set; }
    }
}
