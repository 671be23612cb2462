/*
 * Builds the resource view as one row per visible resource and answers the calendar's queries
 * about it. BuildChildren computes one date range from the bottom timeline settings and creates a
 * ResourceRow for each resource, all with that same range. Render creates the presenter that
 * displays the view, and Update, EnsureVisible and the grid queries pass through that presenter.
 * Questions about item elements and dates are answered by the rows, and many of them read only the
 * first row because all rows share a range. The presenter field is set only by Render or by the
 * Presenter setter, so every method that uses it depends on one of those running first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Collections;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
    internal class ResourceViewCell : ScheduleViewBase
    {
        private List<IViewElement> children = new List<IViewElement>();
        private DateTime startDate;
        private DateTime endDate;
        private ResourceViewCellPresenter presenter;

        public ResourceViewCell(
            Calendar calendar,
            IViewElement parent)
            : base(calendar, parent)
        {
        }

        /// <summary>
        /// The event-handler signature lets this be attached to a presenter event. It asks the
        /// presenter to recreate its definitions, and it does nothing until Render has created a
        /// presenter.
        /// </summary>
        internal void RefreshPresenter(object sender, PresenterEventArgs e)
        {
            if (presenter != null)
                presenter.CreateDefinitions();
        }

        /// <summary>
        /// The update goes to the presenter first and then to the cell of each row presenter it
        /// holds. Before Render there is no presenter, so the call is ignored. Every element of
        /// ChildrenElements must be a ResourceRowCellPresenter, or the foreach cast throws.
        /// </summary>
        public override void Update(UpdateType type, object parameter)
        {
            if (presenter != null)
            {
                presenter.Update(type, parameter);

                foreach (ResourceRowCellPresenter child in presenter.ChildrenElements)
                    child.Cell.Update(type, parameter);
            }
        }

        /// <summary>
        /// Each call creates a new presenter and replaces the stored one. After that, Update,
        /// EnsureVisible and the grid queries reach only the newest presenter.
        /// </summary>
        public override FrameworkElement Render()
        {
            presenter = new ResourceViewCellPresenter(Calendar, this);
            return presenter;
        }

        private void ReplaceScrollbarIfVisible(DependencyObject obj)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(obj);
            bool isScrollBarPresent = false;

            for (int i = 0; i < childCount; i++)
            {
                var scrollBar = VisualTreeHelper.GetChild(obj, i) as ScrollBar;
                if (scrollBar != null)
                    isScrollBarPresent = true;
            }

            if (!isScrollBarPresent)
            {
                for (int i = 0; i < childCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    ReplaceScrollbarIfVisible(child);
                }
            }
        }

        private void CellContainer_MouseLeftButtonUp(
            object sender, 
            DateEventArgs e)
        {
            Calendar.RaiseResourceViewTopTimelineClick(e.Date, e.Bounds);
        }

        private void CellContainer_MouseLeftButtonDown(
            object sender, 
            DateEventArgs e)
        {
            Calendar.RaiseResourceViewMiddleTimelineClick(e.Date, e.Bounds);
        }

        private void CellContainer_MouseRightButtonDown(
            object sender, 
            DateEventArgs e)
        {
            Calendar.RaiseResourceViewBottomTimelineClick(e.Date, e.Bounds);
        }

        /// <summary>
        /// Recomputes the shared date range and rebuilds the row list from scratch. Clearing the
        /// list first keeps repeated calls from adding duplicate rows.
        /// </summary>
        public override void BuildChildren()
        {
            TimelineSettings bottomTimelineSettings = 
                Calendar.ResourceViewSettings.BottomTimelineSettings;

            startDate = Calendar.Date;
            // The start date is aligned to the bottom timeline's unit and unit count.
            startDate = CalendarDates.GetFirstDateAfter(
                startDate,
                bottomTimelineSettings.Unit,
                bottomTimelineSettings.UnitCount);

            // If the aligned start lands after Calendar.Date, one GetPreviousDate step with the
            // same unit moves it back. For example, if the calendar date were 10:30, the unit one
            // hour, and the alignment gave 11:00, the start would be stepped back to 10:00.
            if (startDate > Calendar.Date)
            {
                startDate = CalendarDates.GetPreviousDate(
                    startDate,
                    bottomTimelineSettings.Unit,
                    bottomTimelineSettings.UnitCount);
            }

            // The end date is aligned with GetFirstDateAfter alone, and unlike the start it gets
            // no correction step.
            endDate = Calendar.EndDate;
            endDate = CalendarDates.GetFirstDateAfter(
                endDate,
                bottomTimelineSettings.Unit,
                bottomTimelineSettings.UnitCount);

            ICollection collection = Calendar.GetVisibleResourceList();

            // A null resource list leaves the view with no rows. Every row gets the same startDate
            // and endDate, which is why the date and count queries below read only the first row.
            children.Clear();

            if (collection != null)
            {
                foreach (Resource res in collection)
                {
                    children.Add(new ResourceRow(
                        Calendar,
                        this,
                        startDate,
                        endDate,
                        res,
                        0));
                }
            }
        }

        /// <summary>
        /// Render must have run first, because this reads the presenter's grid directly.
        /// </summary>
        public override List<FrameworkElement> GetAllGridElements()
        {
            List<FrameworkElement> result = new List<FrameworkElement>();
            result.Add(presenter.ChildrenGrid);
            return result;
        }

        public List<FrameworkElement> GetContentGridChildren()
        {
            return presenter.ChildrenElements;
        }

        /// <summary>
        /// Collects each row's elements for the item and joins them in row order, so the result
        /// holds one batch per row.
        /// </summary>
        public override List<FrameworkElement> GetAllItemElements(Item item)
        {
            List<FrameworkElement> result = new List<FrameworkElement>();

            for (int i = 0; i < children.Count; i++)
            {
                List<FrameworkElement> childResult = children[i].GetAllItemElements(item);

                foreach (FrameworkElement element in childResult)
                    result.Add(element);
            }

            return result;
        }

        public override List<FrameworkElement> GetAllItemElementsInRoot()
        {
            List<FrameworkElement> result = new List<FrameworkElement>();

            for (int i = 0; i < children.Count; i++)
            {
                List<FrameworkElement> childResult = children[i].GetAllItemElementsInRoot();

                foreach (FrameworkElement element in childResult)
                    result.Add(element);
            }

            return result;
        }

        public override void DeleteItems(ICollection items)
        {
            foreach (IViewElement child in Children)
                child.DeleteItems(items);
        }

        /// <summary>
        /// With no rows there is no range to report, so MinValue here and MaxValue in GetLastDate
        /// act as open bounds.
        /// </summary>
        public override System.DateTime GetFirstDate()
        {
            if (children == null || children.Count == 0)
                return DateTime.MinValue;

            var headerContent = children[0] as ResourceRow;
            return headerContent.GetFirstDate();
        }

        public override System.DateTime GetLastDate()
        {
            if (children == null || children.Count == 0)
                return DateTime.MaxValue;

            var headerContent = children[0] as ResourceRow;
            return headerContent.GetLastDate();
        }

        /// <summary>
        /// The visible range comes from the first row's presenter. The start comes from the Tag of
        /// its first displayed element and the end from the Tag of its last, each cast to
        /// ScheduleViewBase.
        /// </summary>
        public override System.DateTime GetFirstVisibleDate()
        {
            if (children == null || children.Count == 0)
                return DateTime.MinValue;

            var headerContent = children[0] as ResourceRow;

            List<FrameworkElement> elements = headerContent.Presenter.ChildrenElements;
            return (elements[0].Tag as ScheduleViewBase).GetFirstDate();
        }

        public override System.DateTime GetLastVisibleDate()
        {
            if (children == null || children.Count == 0)
                return DateTime.MaxValue;

            var headerContent = children[0] as ResourceRow;
            List<FrameworkElement> elements = headerContent.Presenter.ChildrenElements;
            return (elements[elements.Count - 1].Tag as ScheduleViewBase).GetLastDate();
        }

        public override List<IViewElement> Children
        {
            get
            {
                return children;
            }
        }

        public override void Accept(ICellVisitor visitor)
        {
            visitor.VisitResourceViewCell(this);
        }

        /// <summary>
        /// Without an item, the presenter is asked to show the date one bottom-timeline period
        /// after the given date. With an item, it is asked to show the item's end time. Both
        /// branches return true.
        /// </summary>
        public override bool EnsureVisible(DateTime date, Resource param, Item item)
        {
            if (item == null)
            {
                TimelineSettings settings = Calendar.ResourceViewSettings.BottomTimelineSettings;
                DateTime nextDate = CalendarDates.GetNextDate(date, settings.Unit, settings.UnitCount);
                presenter.EnsureVisible(nextDate, param);
            }
            else
            {
                presenter.EnsureVisible(item.EndTime, param);
            }

            return true;
        }

        /// <summary>
        /// Taken from the first row alone. The count is 0 when there are no rows or when that row
        /// has no Children list.
        /// </summary>
        internal int VisibleCellCount
        {
            get
            {
                if (Children != null && Children.Count > 0)
                {
                    if (Children[0].Children != null)
                        return (Children[0] as ResourceRow).VisibleCells;
                }

                return 0;
            }
        }

        internal int ChildCellCount
        {
            get
            {
                if (Children != null && Children.Count > 0)
                {
                    if (Children[0].Children != null)
                        return (Children[0] as ResourceRow).Children.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Lanes are counted only for styles other than ByWidth. Each row adds MaxLane + 1, so rows
        /// with MaxLane 0 and 2 give 1 + 3 = 4.
        /// </summary>
        internal int LaneCount
        {
            get
            {
                if (Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.ByWidth)
                    return 0;

                int count = 0;

                if (Children != null && Children.Count > 0)
                {
                    foreach (ResourceRow child in Children)
                        count += child.MaxLane + 1;
                }

                return count;
            }
        }

        /// <summary>
        /// The setter lets outside code replace the presenter that Render would otherwise create,
        /// which changes what every presenter-based method uses.
        /// </summary>
        internal ResourceViewCellPresenter Presenter 
        {
            get { return presenter; }
            set { presenter = value; }
        }
    }
}
