/*
 * Equality comparer for CalendarItem that defers to the items' own Equals and GetHashCode; a null
 * x or obj throws.
 */
using System;
using System.Collections.Generic;

namespace App.MultiCalendarCells
{
    internal class CellItemComparer : System.Collections.Generic.IEqualityComparer<CalendarItem>
    {
        public bool Equals(CalendarItem x, CalendarItem y)
        {
            return x.Equals((object)y);
        }

        public int GetHashCode(CalendarItem obj)
        {
            return obj.GetHashCode();
        }
    };
}
