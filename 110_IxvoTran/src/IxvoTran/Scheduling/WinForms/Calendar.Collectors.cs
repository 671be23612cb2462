/*
 * Gathers the distinct objects reachable from the active schedule (reminders, custom brush sets,
 * item styles, single brushes, recurrences and their exceptions) into ArrayLists. Each collector
 * walks schedule collections in a fixed order, skips nulls, and skips objects already present, so
 * a shared object appears once, at the position where it was first met.
 * CollectRecurrenceExceptions builds on CollectRecurrences, while BuildItemsWithExceptions
 * flattens schedule items together with exception items. Small helpers clear the ten cached view
 * states, read an exception's deletion flag and order items by lane data from FindViewData.
 */
namespace IxvoTran.Scheduling.WinForms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Design;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using IxvoTran;
    using IxvoTran.Scheduling;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a calendar and scheduling component.
    /// </summary>
    public partial class Calendar : Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Enumerates all reminders owned by the schedule's items.
        /// </summary>
        internal ArrayList CollectReminders()
        {
            ArrayList result = new ArrayList();

            // Tasks are scanned before items, so a reminder shared by a task and an item is placed
            // at the task's position; ArrayList.Contains matches by Equals, which makes each
            // membership check a linear scan.
            foreach (Task task in activeSchedule.Tasks)
                if (task.Reminder != null &&
                    !result.Contains(task.Reminder))
                    result.Add(task.Reminder);

            foreach (Item it in activeSchedule.Items)
                if (it.Reminder != null && !result.Contains(it.Reminder))
                    result.Add(it.Reminder);

            return result;
        }

        /// <summary>
        /// Enumerates all custom brushes objects owned by the schedule's items.
        /// </summary>
        internal ArrayList CollectCustomBrushes()
        {
            // Only tasks, locations, contacts and resources are scanned, in that order; items
            // contribute no brush sets here, and a set shared by several owners is listed once.
            ArrayList result = new ArrayList();

            foreach (Task ti in activeSchedule.Tasks)
                if (ti.CustomBrushes != null &&
                    !result.Contains(ti.CustomBrushes))
                    result.Add(ti.CustomBrushes);

            foreach (Location lo in activeSchedule.Locations)
                if (lo.CustomBrushes != null &&
                    !result.Contains(lo.CustomBrushes))
                    result.Add(lo.CustomBrushes);

            foreach (Contact ct in activeSchedule.Contacts)
                if (ct.CustomBrushes != null &&
                    !result.Contains(ct.CustomBrushes))
                    result.Add(ct.CustomBrushes);

            foreach (Resource rs in activeSchedule.Resources)
                if (rs.CustomBrushes != null &&
                    !result.Contains(rs.CustomBrushes))
                    result.Add(rs.CustomBrushes);

            return result;
        }

        /// <summary>
        /// Enumerates all styles owned by the schedule's items.
        /// </summary>
        internal ArrayList CollectItemStyles()
        {
            ArrayList result = new ArrayList();

            // Four style slots are checked per item in the order normal, selected, pointed,
            // pointed-selected; if an item uses one style object for both Style and SelectedStyle,
            // it is added once, at the Style position.
            foreach (Item it in activeSchedule.Items)
            {
                if (it.Style != null &&
                    !result.Contains(it.Style))
                    result.Add(it.Style);

                if (it.SelectedStyle != null &&
                    !result.Contains(it.SelectedStyle))
                    result.Add(it.SelectedStyle);

                if (it.PointedStyle != null &&
                    !result.Contains(it.PointedStyle))
                    result.Add(it.PointedStyle);

                if (it.PointedSelectedStyle != null &&
                    !result.Contains(it.PointedSelectedStyle))
                    result.Add(it.PointedSelectedStyle);
            }

            return result;
        }

        /// <summary>
        /// Enumerates all brushes owned by the components or the schedule's
        /// items.
        /// </summary>
        internal ArrayList CollectAllBrushes()
        {
            // Owners are visited in the order contacts, locations, resources, tasks, then item
            // styles; within each owner or style the primary or fill brush is added before the
            // secondary or header brush, and repeated brush objects are kept once.
            ArrayList result = new ArrayList();

            foreach (Contact c in activeSchedule.Contacts)
            {
                if (c.CustomBrushes.PrimaryBrush != null
                    && !result.Contains(c.CustomBrushes.PrimaryBrush))
                    result.Add(c.CustomBrushes.PrimaryBrush);

                if (c.CustomBrushes.SecondaryBrush != null
                    && !result.Contains(c.CustomBrushes.SecondaryBrush))
                    result.Add(c.CustomBrushes.SecondaryBrush);
            }

            foreach (Location c in activeSchedule.Locations)
            {
                if (c.CustomBrushes.PrimaryBrush != null
                    && !result.Contains(c.CustomBrushes.PrimaryBrush))
                    result.Add(c.CustomBrushes.PrimaryBrush);

                if (c.CustomBrushes.SecondaryBrush != null
                    && !result.Contains(c.CustomBrushes.SecondaryBrush))
                    result.Add(c.CustomBrushes.SecondaryBrush);
            }

            foreach (Resource c in activeSchedule.Resources)
            {
                if (c.CustomBrushes.PrimaryBrush != null
                    && !result.Contains(c.CustomBrushes.PrimaryBrush))
                    result.Add(c.CustomBrushes.PrimaryBrush);

                if (c.CustomBrushes.SecondaryBrush != null
                    && !result.Contains(c.CustomBrushes.SecondaryBrush))
                    result.Add(c.CustomBrushes.SecondaryBrush);
            }

            foreach (Task c in activeSchedule.Tasks)
            {
                // A task without a custom brush set contributes nothing and is skipped before its
                // brushes are read.
                if (c.CustomBrushes == null)
                    continue;

                if (c.CustomBrushes.PrimaryBrush != null
                    && !result.Contains(c.CustomBrushes.PrimaryBrush))
                    result.Add(c.CustomBrushes.PrimaryBrush);

                if (c.CustomBrushes.SecondaryBrush != null
                    && !result.Contains(c.CustomBrushes.SecondaryBrush))
                    result.Add(c.CustomBrushes.SecondaryBrush);
            }

            foreach (Item it in activeSchedule.Items)
            {
                // Each of the four style slots is checked for null before its Brush and
                // HeaderBrush are read, so an item with no styles adds nothing.
                if (it.Style != null)
                {
                    if (it.Style.Brush != null
                        && !result.Contains(it.Style.Brush))
                        result.Add(it.Style.Brush);

                    if (it.Style.HeaderBrush != null
                        && !result.Contains(it.Style.HeaderBrush))
                        result.Add(it.Style.HeaderBrush);
                }

                if (it.SelectedStyle != null)
                {
                    if (it.SelectedStyle.Brush != null
                        && !result.Contains(it.SelectedStyle.Brush))
                        result.Add(it.SelectedStyle.Brush);

                    if (it.SelectedStyle.HeaderBrush != null
                        && !result.Contains(it.SelectedStyle.HeaderBrush))
                        result.Add(it.SelectedStyle.HeaderBrush);
                }

                if (it.PointedStyle != null)
                {
                    if (it.PointedStyle.Brush != null
                        && !result.Contains(it.PointedStyle.Brush))
                        result.Add(it.PointedStyle.Brush);

                    if (it.PointedStyle.HeaderBrush != null
                        && !result.Contains(it.PointedStyle.HeaderBrush))
                        result.Add(it.PointedStyle.HeaderBrush);
                }

                if (it.PointedSelectedStyle != null)
                {
                    if (it.PointedSelectedStyle.Brush != null
                        && !result.Contains(it.PointedSelectedStyle.Brush))
                        result.Add(it.PointedSelectedStyle.Brush);

                    if (it.PointedSelectedStyle.HeaderBrush != null
                        && !result.Contains(it.PointedSelectedStyle.HeaderBrush))
                        result.Add(it.PointedSelectedStyle.HeaderBrush);
                }
            }

            return result;
        }

        /// <summary>
        /// Enumerates all Recurrences in the calendar
        /// </summary>
        /// <returns>A list of all Recurrence objecs in the calendar</returns>
        internal ArrayList CollectRecurrences()
        {
            // A recurrence object shared by several items is listed once, in the order of the
            // first item that holds it.
            ArrayList result = new ArrayList();

            foreach (Item it in activeSchedule.Items)
                if (it.Recurrence != null
                    && !result.Contains(it.Recurrence))
                    result.Add(it.Recurrence);

            return result;
        }

        /// <summary>
        /// Gets a list of all RecurrenceExceptions in the calendar
        /// </summary>
        internal ArrayList CollectRecurrenceExceptions()
        {
            ArrayList result = new ArrayList();

            // Exception lists are appended whole with AddRange and without the duplicate check the
            // other collectors use; the result follows the order of the recurrences and then of
            // each exception list.
            foreach (Recurrence recur in CollectRecurrences())
                result.AddRange(recur.Exceptions);

            return result;
        }

        /// <summary>
        /// Returns a new collection holding every schedule item followed by every exception item.
        /// For example, items A (whose recurrence has exceptions E1 and E2) and B give A, B, E1,
        /// E2. This reads the Schedule property, not the activeSchedule field that the collectors
        /// use.
        /// </summary>
        ItemCollection BuildItemsWithExceptions()
        {
            ItemCollection result = new ItemCollection();
            // Adding the plain items first keeps them in their schedule order ahead of all
            // exception items.
            result.AddRange(Schedule.Items);

            foreach (Item it in Schedule.Items)
            {
                if (it.Recurrence != null)
                    foreach (RecurrenceException ex in it.Recurrence.Exceptions)
                        result.Add(ex.Item);
            }

            return result;
        }

        /// <summary>
        /// Drops the references to all ten cached view states at once, so any later reader finds
        /// each of them null.
        /// </summary>
        private void ClearCachedViewStates()
        {
            this.cachedViewState1 = null;
            this.cachedViewState2 = null;
            this.cachedViewState3 = null;
            this.cachedViewState4 = null;
            this.cachedViewState5 = null;
            this.cachedViewState6 = null;
            this.cachedViewState7 = null;
            this.cachedViewState8 = null;
            this.cachedViewState9 = null;
            this.cachedViewState10 = null;
        }

        /// <summary>
        /// Returns the IsDeleted flag of the first exception whose Item compares equal to the given
        /// item with ==; an empty list or a list with no match yields false, which makes an
        /// unmatched item count as not deleted.
        /// </summary>
        private bool IsExceptionDeleted(IList exceptions, Item item)
        {
            foreach (RecurrenceException ex in exceptions)
                if (ex.Item == item)
                    return ex.IsDeleted;
            return false;
        }

        /// <summary>
        /// Static, so it is set once, in local time, when the Calendar type is first initialized
        /// and is shared by all instances.
        /// </summary>
        private static DateTime startupTime = DateTime.Now;

        /// <summary>
        /// Comparison for sorting items: the lane value decides first, ascending, using the view
        /// data returned by FindViewData for each item.
        /// </summary>
        private int CompareItemsByLane(Item x, Item y)
        {
            LaneState xInfo = FindViewData(x);
            LaneState yInfo = FindViewData(y);

            if (xInfo.ListLane != yInfo.ListLane)
                return xInfo.ListLane.CompareTo(yInfo.ListLane);

            // Negating the result orders items within the same lane by ForcePriority descending.
            // For example, priorities 5 and 3 give 5.CompareTo(3) positive, negated to negative,
            // so the item with priority 5 sorts first.
            return -xInfo.ForcePriority.CompareTo(yInfo.ForcePriority);
        }

        /// <summary>
        /// Performs data loading through a single data adapter.
        /// </summary>
        public delegate void ProcessDataAdapter(System.Data.Common.DataAdapter adapter);
    }
}
