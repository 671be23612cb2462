/*
 * Builds one column for a single date: one DayCell child per resource in
 * Calendar.DisplayedResources, or one child with a null resource when that collection is null.
 * Most time and size queries are answered by the children: start-side values come from the first
 * child, end-side values from the last, and an empty child list falls back to DateTime.MinValue,
 * DateTime.MaxValue or the base values. The occupied field is set by Update, overrides the
 * calendar's visible column count, and is handed to each child when DoBuild creates it.
 * IsCompleteColumn combines that count with the horizontal scroll position to test whether a
 * child's index is in view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    internal class DayColumn : AbstractCell
    {
        /// <summary>
        /// A value of -1 means no column count has been set, so VisibleColumnCount falls back to
        /// Calendar.VisibleColumns.
        /// </summary>
        private int occupied = -1;
        private DateTime start;
        private List<Cell> children = new List<Cell>();

        /// <summary>
        /// Only the date part of day is kept, so every child is built for midnight of that date.
        /// </summary>
        public DayColumn(Calendar owner, Cell parent, DateTime day)
            : base(owner, parent)
        {
            this.start = day.Date;
            occupied = -1;

            // The children exist as soon as construction finishes; occupied is still -1 here, so
            // each child receives Update(-1, -1).
            DoBuild();
        }

        /// <summary>
        /// Builds the title from the parent range of the children, not from the date field, which
        /// the local start hides here. With equal bounds only one formatted date is returned;
        /// otherwise the two are joined with TitleSeparator.
        /// </summary>
        private string GetTitle()
        {
            WeekRangeSettings wr = Calendar.WeekRangeSettings;
            System.Globalization.DateTimeFormatInfo info = Calendar.GetFormat();
            DateTime start = ParentStartTime;
            DateTime end = ParentEndTime;

            string title = "";

            if (start != end)
            {
                title = start.ToString(wr.TitleFormat, info).Trim() + wr.TitleSeparator +
                    end.ToString(wr.TitleFormat, info).Trim();
            }
            else
            {
                title = start.ToString(wr.TitleFormat, info).Trim();
            }

            return title;
        }

        /// <summary>
        /// Visible indexes run from the scroll X position through X + VisibleColumnCount - 1, both
        /// inclusive. For example, X = 2 with 3 visible columns accepts indexes 2 to 4. A child
        /// that is not in the list gets index -1, which fails whenever the scroll position is not
        /// negative.
        /// </summary>
        public override bool IsCompleteColumn(Cell child)
        {
            int index = children.IndexOf(child);
			int start, end;
            Point pos = ScrollPosition;

            // The cast drops any fractional scroll offset, so 2.7 counts as column 2.
            start = (int)pos.X;
            end = (int)(ScrollPosition.X + VisibleColumnCount - 1); 

            if (index >= start && index <= end)
                return true;

            return false;
        }

        public override void Accept(CellVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override FrameworkElement Build()
        {   
            return base.Build();
        }

        public override void DoBuild()
        {
			WeekRangeSettings wr = Calendar.WeekRangeSettings;

            // A new list is assigned rather than the old one cleared, so a list taken earlier from
            // Children keeps the old cells.
            this.children = new List<Cell>();

            ICollection resources = Calendar.DisplayedResources;

            // A non-null but empty collection creates no children, which makes every delegating
            // property below return its fallback.
            if (resources == null)
            {
                DayCell hc = new DayCell(Calendar, this, this.start, null);
                children.Add(hc);

                hc.Update(-1, occupied);
            }
            else
            {
                foreach (Resource resource in resources)
                {
                    DayCell hc = new DayCell(Calendar, this, this.start, resource);
                    children.Add(hc);

					hc.Update(-1, occupied);
                }
            }
        }

        public override DateTime StartTime
        {
            get
            {
                if (children == null || children.Count == 0)
					return DateTime.MinValue;

                return children[0].StartTime;
            }
        }

        public override DateTime VisibleStartTime
        {
            get
            {
                if (children == null || children.Count == 0)
                    return base.VisibleStartTime;

                return children[0].VisibleStartTime;
            }
        }

        public override DateTime VisibleEndTime
        {
            get
            {
                if (children == null || children.Count == 0)
                    return base.VisibleEndTime;

                return children[children.Count - 1].VisibleEndTime;
            }
        }

        public override DateTime EndTime
        {
            get
            {
				if (children == null || children.Count == 0)
					return DateTime.MaxValue;

                return children[children.Count - 1].EndTime;
            }
        }

        /// <summary>
        /// Only the first child is asked, so a time covered only by a later child is reported as
        /// not contained.
        /// </summary>
        public override bool Contains(DateTime time)
        {
            if (children == null || children.Count == 0)
                return false;

            return children[0].Contains(time);
        }

        public override DateTime ParentStartTime
        {
            get
            {
				if (children == null || children.Count == 0)
					return DateTime.MinValue;

                return children[0].ParentStartTime;
            }
        }

        public override DateTime ParentEndTime
        {
            get
            {
				if (children == null || children.Count == 0)
					return DateTime.MaxValue;

                return children[children.Count - 1].ParentEndTime;
            }
        }

        /// <summary>
        /// The incoming offsetRows is stored as the occupied column count, and children are updated
        /// with the same column offset but -1 for rows.
        /// </summary>
        public override void Update(int offsetColumns, int offsetRows)
        {
            base.Update(offsetColumns, offsetRows);

			occupied = offsetRows;

            foreach (Cell c in children)
            {
                c.Update( offsetColumns, -1 );
            }
        }

        public override List<Cell> Children
        {
            get
            {
                return children;
            }
        }

        public override int RowCount
        {
            get
            {
                if (children == null || children.Count == 0)
                    return 0;

                return children[0].RowCount;
            }
        }

        /// <summary>
        /// Each child is one column, so this equals the number of resources, or 1 for the
        /// resource-less case.
        /// </summary>
        public override int ColumnCount
        {
            get
            {
                if (children == null)
                    return 0;

                return children.Count;
            }
        }

        public override int VisibleRowCount
        {
            get
            {
				if (children.Count > 0)
					return children[0].VisibleRowCount;

                return 0;
            }
        }

        public override int VisibleColumnCount
        {
            get
            {
				if (occupied != -1)
					return occupied;
				else
					return Calendar.VisibleColumns;
            }
        }
    }
}
