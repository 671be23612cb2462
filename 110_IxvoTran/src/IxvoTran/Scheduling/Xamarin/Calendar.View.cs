#if XAMARIN
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The Calendar's fields and members that its partials use and no part holds: the storage of
    /// its events and settings, the theme change, the view update steps, the schedule's change
    /// handlers and the pointer and menu helpers.
    /// </summary>
    public partial class Calendar
    {
        #region Fields

        bool isRightToLeft;
        bool ensureVisibleSelection;
        bool keepItemSelection;
        bool dragItemsOnDisabledAreas;
        DateTime currentTime = DateTime.MinValue;
        string licenseKey;
        bool smoothScrolling;
        Point panOrigin;
        bool isPanning;
        Type interactiveItemType;
        bool fullMonthLayout;
        string contactNameFormat;
        int buttonSize;
        int buttonOffset;
        double scrollZoneSize;
        int minItemLength;
        bool allowInplaceEdit;
        bool allowContextMenu;
        global::k hg;
        global::ItemSelectionEntry hi;
        bool ho;
        IDateRangeListener dateRangeListener;
        static DateTime prevTick = DateTime.Now;
        static bool newMonthTransition;

        EventHandler<DateChangedEventArgs> visibleDateChanged;
        EventHandler scroll;
        EventHandler<MenuEventArgs> menuCreated;
        EventHandler<ResourceDateEventArgs> dateClick;
        EventHandler<DateEventArgs> monthCellClick;
        EventHandler<ItemTouchEventArgs> itemClick;
        EventHandler<ItemConfirmEventArgs> itemDeleting;
        EventHandler<RecurringItemConfirmEventArgs> recurringItemDeleting;
        EventHandler<ItemEventArgs> itemDeleted;
        EventHandler<ItemConfirmEventArgs> itemInplaceEditStarting;
        EventHandler<ItemEditConfirmEventArgs> itemInplaceEditEnding;
        EventHandler<ItemEventArgs> itemInplaceEdited;
        EventHandler<ItemConfirmEventArgs> itemCreating;
        EventHandler<ItemEventArgs> itemCreated;
        EventHandler<ItemModifyConfirmEventArgs> itemModifying;
        EventHandler<ItemModifiedEventArgs> itemModified;
        EventHandler<ItemEventArgs> itemModificationCanceled;
        EventHandler<DateEventArgs> monthHeaderClick;
        EventHandler<DateEventArgs> monthWeekHeaderClick;
        EventHandler<DateEventArgs> listViewHeaderClick;
        EventHandler<DateEventArgs> timetableColumnHeaderClick;
        EventHandler<DrawEventArgs> itemDrawing;
        EventHandler beginItemDrawing;
        EventHandler endItemDrawing;
        EventHandler<DrawEventArgs> drawing;
        EventHandler<DrawEventArgs> draw;
        EventHandler<CalendarTextEventArgs> customizeText;
        EventHandler<DateEventArgs> resourceViewTopTimelineClick;
        EventHandler<DateEventArgs> resourceViewMiddleTimelineClick;
        EventHandler<DateEventArgs> resourceViewBottomTimelineClick;
        EventHandler<ResourceDateEventArgs> resourceViewRowHeaderClick;
        EventHandler itemDeleteSelection;

        #endregion

        #region Theme

        /// <summary>
        /// Occurs when another theme is applied; the settings cascade their styles from it.
        /// </summary>
        public event EventHandler ThemeChanged;

        /// <summary>
        /// Raises the ThemeChanged event.
        /// </summary>
        protected virtual void OnThemeChanged(EventArgs e)
        {
            if (ThemeChanged != null)
                ThemeChanged(this, e);
        }

        #endregion

        #region View

        /// <summary>
        /// Makes the view controller once the schedule is in place, and builds the view.
        /// </summary>
        void schedule_Create()
        {
            if (controller == null)
                controller = new CalendarController(this);
            UpdateView(ViewUpdate.Reset);
        }

        Rectangle GetViewBounds()
        {
            return new Rectangle(0, 0, Width, Height);
        }

        void UpdateLayout()
        {
            controller.RecalculateLayout(false);
        }

        /// <summary>
        /// True for the views whose items are laid out anew when items come or go.
        /// </summary>
        bool RequiresLayout
        {
            get { return IsSchedulingModes || calendarView == CalendarView.ResourceView; }
        }

        internal bool IsAnimating { get; set; }

        internal Point LastPointerPosition { get; set; }

        void UpdateSelectionStyle()
        {
            UpdateView(ViewUpdate.Redraw);
        }

        /// <summary>
        /// The calendar system and formats follow the culture; the view is built again once it exists.
        /// </summary>
        void UpdateLocalization()
        {
            dateTimeCalendar = culture.Calendar;
            if (controller != null)
                UpdateView(ViewUpdate.All);
        }

        void ResetDates(DateTime? minimumDate, DateTime? maximumDate)
        {
            controller.SetVisibleRange(minimumDate.Value, maximumDate.Value);
        }

        Item GetItemAt(Point point)
        {
            return controller.GetItemAt(point);
        }

        DateTime GetDateAt(Point point)
        {
            return controller.GetDateAt(point);
        }

        Resource GetResourceAt(Point point)
        {
            return controller.GetResourceAt(point);
        }

        internal int GetItemListLane(Item item)
        {
            return GetListViewItemParams(item).ListLane;
        }

        #endregion

        #region Custom drawing and the licence notice

        bool ShouldDrawCustom()
        {
            return (customDraw & CustomDrawElements.CalendarComplete) != 0;
        }

        void DrawCustomElement(CustomDrawElements element, Style style, Rectangle bounds, string text,
            IxvoTran.Drawing.IGraphics graphics, int index, DateTime date, TimeSpan start, TimeSpan end)
        {
            OnDraw(new DrawEventArgs(element, style, bounds, text, graphics, index, date, start, end, null, null));
        }

        /// <summary>
        /// Shows the evaluation notice once per process, on the first page there is.
        /// </summary>
        void ShowLicenseNotice()
        {
            Page page = Application.Current?.MainPage;
            if (page != null)
            {
                licenseNoticeShown = true;
                page.DisplayAlert(null, StringResources.GetString(17226), "OK");
            }
        }

        #endregion

        #region Schedule

        void schedule_OnChanged(object sender, EventArgs e)
        {
            UpdateView(ViewUpdate.All);
        }

        void OnItemRecurrenceReset(object sender, ItemEventArgs e)
        {
            UpdateView(ViewUpdate.All);
        }

        void OnItemStartTimeChanged(object sender, ItemTimeEventArgs e)
        {
            UpdateView(ViewUpdate.Layout);
        }

        void OnItemEndTimeChanged(object sender, ItemTimeEventArgs e)
        {
            UpdateView(ViewUpdate.Layout);
        }

        void OnItemVisualsChanged(object sender, ItemEventArgs e)
        {
            UpdateView(ViewUpdate.Redraw);
        }

        /// <summary>
        /// Writes the view settings (the current view, the date and the grouping) under the
        /// element, or under the document's root when it is null.
        /// </summary>
        void SaveViewSettings(XDocument document, XElement parent)
        {
            XElement settings = new XElement("ViewSettings",
                new XAttribute("CurrentView", calendarView),
                new XAttribute("Date", date.ToString("s", CultureInfo.InvariantCulture)),
                new XAttribute("GroupType", groupType));
            (parent ?? document.Root).Add(settings);
        }

        #endregion

        #region In-place editing and the context menu

        internal void AcceptItemEdit()
        {
            Invalidate();
        }

        internal void CancelItemEdit()
        {
            Invalidate();
        }

        void OnContextMenuClosed(object sender, EventArgs e)
        {
            Invalidate();
        }

        #endregion

        #region Touch entry points of the platforms that report no touch size, time or flags

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HandleTouchDown(int id, Point location)
        {
            HandleTouchDown(id, location, Size.Zero, 0, 0, 0);
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HandleTouchMove(int id, Point location)
        {
            HandleTouchMove(id, location, Size.Zero, 0, 0, 0);
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HandleTouchUp(int id, Point location)
        {
            HandleTouchUp(id, location, Size.Zero, 0, 0, 0);
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void HandleLongPress(int id, Point location)
        {
            HandleLongPress(id, location, Size.Zero, 0, 0, 0);
        }

        #endregion
    }
}
#endif
