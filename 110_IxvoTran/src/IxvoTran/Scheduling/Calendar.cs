/*
 * Calendar is a scheduler control built on an AbsoluteLayout that keeps its view settings,
 * resource collections, selections and context menu, and paints itself through an IGraphics object
 * scaled to the display DPI. Change notifications from the settings objects, the selections and
 * the Contacts, Resources, Locations and Tasks collections all go into UpdateView, which uses the
 * ViewUpdate value to choose between rebuilding the controller, recomputing the layout and
 * repainting through Invalidate. Touch input is converted from device to document coordinates and
 * then passed to the TouchTracker, or to the context menu while it is open. Between BeginInit and
 * EndInit, UpdateView ignores every change except ViewUpdate.Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using IxvoTran.Drawing;
using Color = Xamarin.Forms.Color;
using Font = Xamarin.Forms.Font;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using Size = Xamarin.Forms.Size;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a scheduler control.
    /// </summary>
    public partial class Calendar : AbsoluteLayout
    {
        #region Outer graphics

        /// <summary>
        /// Set once SetTransform has been applied to the cached outerGraphics, so the DPI scaling
        /// is not stacked on later calls; it is cleared whenever a new graphics object is created.
        /// </summary>
        bool OuterGraphicsSet;

        bool enableAntiAlias = true;
        /// <summary>
        /// Specifies whether text should be antialiased.
        /// </summary>
        public bool EnableAntialiasing { get { return enableAntiAlias; } set { enableAntiAlias = value; } }

        #endregion

        #region Members

        bool dateChangePending;
        System.DateTime? prevMinimumDate;
        System.DateTime? prevMaximumDate;
        bool isUpdateLocked;
        bool suppressLayout;
        bool arrangeBegin;
        double prevWidth;
        int suppressCount;
        bool suppressLayoutChanged;
        bool allowAutoScroll;
        DragBehavior itemDragBehavior;
        bool suppressUpdateView;
        /// <summary>
        /// Backing delegates for the control's events, one per event, kept as fields rather than
        /// auto-events.
        /// </summary>
        EventHandler<Xamarin.Forms.DateChangedEventArgs> DateChangedE;
        EventHandler TimetableModifiedE;
        EventHandler<MenuEventArgs> MenuOpenedE;
        EventHandler<ResourceDateEventArgs> CreateItemE;
        EventHandler<DateEventArgs>  NavigatedE;
        EventHandler<ItemTouchEventArgs> ItemClickE;
        EventHandler<ItemConfirmEventArgs> ItemConfirmedE;
        EventHandler<RecurringItemConfirmEventArgs> RecConfirmE;
        EventHandler<ItemEventArgs> ItemContextChangedE;
        EventHandler<ItemConfirmEventArgs> ItemMovingE;
        EventHandler<ItemEditConfirmEventArgs> ItemEditorOpenE;
        EventHandler<ItemEventArgs> ItemEditingE;
        EventHandler<ItemConfirmEventArgs> ItemEditConfirmedE;
        EventHandler<ItemEventArgs> ItemModifyingE;
        EventHandler<ItemModifyConfirmEventArgs> ItemModifiedE;
        EventHandler<ItemModifiedEventArgs> ItemModifiedEE;
        EventHandler<ItemEventArgs> ItemGotTimespanE;
        EventHandler<DateEventArgs>  ClickDateE;
        EventHandler<DateEventArgs>  ClickDateMonthE;
        EventHandler<DateEventArgs>  ClickTimespanE;
        EventHandler<DateEventArgs>  ClickTimespanMonthE;
        EventHandler<DrawEventArgs> DrawItemE;
        EventHandler DrawItemStartedE;
        EventHandler DrawItemFinishedE;
        EventHandler<DrawEventArgs> DrawCustomTimelineE;
        EventHandler<DrawEventArgs> DrawCustomTimelineHeaderE;
        EventHandler<CalendarTextEventArgs> GetHeaderTextE;
        EventHandler<DateEventArgs>  GetHourTextE;
        EventHandler<DateEventArgs>  GetHeaderSubtextE;
        EventHandler<DateEventArgs> GetHeaderMonthTextE;
        EventHandler<ResourceDateEventArgs>  GetHeaderResourceTextE;
        EventHandler<ItemSelectionEventArgs> SelectionChangedE;
        EventHandler StyleChangedE;
        EventHandler<ItemConfirmEventArgs> ItemResizingE;
        EventHandler<ItemConfirmEventArgs> ItemResizedE;
        EventHandler MinItemLengthChangedE;
        EventHandler<ItemListLaneChangedEventArgs> ItemListLaneChangedE;
        EventHandler<ItemsEventArgs> ItemsDeletedE;
        EventHandler<ItemConfirmEventArgs> ItemCreatedE;
        EventHandler<RepaintEventArgs> RepaintE;

        /// <summary>
        /// Static, so it is shared by every Calendar instance in the process: once set, no later
        /// Paint call on any instance calls ShowLicenseNotice.
        /// </summary>
        internal static bool licenseNoticeShown;
        IGraphics outerGraphics;
        Schedule schedule;
        System.DateTime date;
        DayOfWeek firstDayOfWeek;
        System.DateTime suppressedDateChange;
        ResourceCollection<Contact> contactsCollection;
        ResourceCollection<Resource> resourcesCollection;
        ResourceCollection<Location> locationsCollection;
        ResourceCollection<IxvoTran.Scheduling.Task> tasksCollection;
        GroupType groupType;
        CultureInfo culture;
        System.Globalization.DateTimeFormatInfo dateTimeFormat;
        System.Globalization.Calendar dateTimeCalendar;
        IxvoTran.Scheduling.LocalizationInfo localizationInfo;
        string expressionId;
        Theme theme;
        CalendarView calendarView;
        CustomDrawElements customDraw;
        MonthSettings monthView;
        ListViewSettings listView;
        TimetableSettings timetableView;
        ResourceViewSettings resourceView;
        WeekRangeSettings weekRange;
        ItemSettings itemSettings;
        /// <summary>
        /// dateStyles, globalDateStyles and dayOfWeekStyles start as empty lists, so code that
        /// reads them never sees null.
        /// </summary>
        List<DateStyle> dateStyles = new List<DateStyle>();
        List<DateStyle> globalDateStyles = new List<DateStyle>();
        List<DayOfWeekStyle> dayOfWeekStyles = new List<DayOfWeekStyle>();
        Type appointmentType;
        bool uiTimezone;
        string helpKeyword;
        int changedWeekFirstDay;
        int changedWeekFirstWeek;
        /// <summary>
        /// Readonly: the collection object itself is never replaced, so the CollectionChanged
        /// handler attached in the constructor stays attached for the control's lifetime.
        /// </summary>
        readonly System.Collections.ObjectModel.ObservableCollection<ItemEffect> effects = new System.Collections.ObjectModel.ObservableCollection<ItemEffect>();

        Selection myselection;
        ItemSelection myitemSelection;
        CalendarController controller;
        TouchTracker touchTracker;
        ModifiedItemsList modItemsList;

        bool pointerDown;
        bool focus;
        Point m_pLastMouse;

        bool layoutSuppressed;
        bool scale;

        ContextMenu myContextMenu;
        Dictionary<Item, ModifiedItemInfo> oldProperties;
        int modifyID;

        #endregion Members


        #region Control

        #region Initialize

        #region CTOR

        /// <summary>
        /// Initializes a new instance of the Calendar class.
        /// </summary>
        public Calendar()
            : this(CultureInfo.CurrentCulture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Calendar class.
        /// </summary>
        public Calendar(CultureInfo culture)
        {
            // The theme field is set directly, without ApplyTheme, so no ThemeChanged event or
            // view update runs before the settings objects and controller exist.
            theme = IxvoTran.Scheduling.Theme.Standard;

            myselection = new Selection(this);
            // The selection handlers are attached before any property setter runs, so style
            // changes made later in construction reach UpdateSelectionStyle.
            myselection.Changed += new EventHandler(OnSelection_Changed);
            myselection.SelectedElementsStyleChanged +=new EventHandler(OnSelection_SelectedElementsStyleChanged);
            myitemSelection = new ItemSelection();
            myitemSelection.CollectionChanged+=new EventHandler<NotifyCollectionChangedEventArgs>(OnItemSelection_CollectionChanged);
            calendarView = CalendarView.Month;            //setting it directly since it does not affect anything yet
            this.date =  System.DateTime.Today;
            this.AllowInplaceEdit = true;
            this.AllowContextMenu = true;
            this.AllowAutoScroll = true;
            this.ScrollZoneSize = 15;
            this.customDraw = CustomDrawElements.None;
            this.changedWeekFirstDay = 1;
            this.changedWeekFirstWeek = 0;
            // The week starts on Saturday by default; changedWeekFirstDay and changedWeekFirstWeek
            // above are set to 1 and 0.
            this.firstDayOfWeek = DayOfWeek.Saturday;
            this.groupType = GroupType.None;
            this.helpKeyword = StringResources.GetString(17246);
            this.MinItemLength = 0;
            this.EnsureVisibleSelection = true;
            this.KeepItemSelection = true;
            this.suppressedDateChange = System.DateTime.MinValue;
            this.DragBehavior = DragBehavior.Select;
            this.DragItemsOnDisabledAreas = true;
            this.modItemsList = null;
            this.appointmentType = typeof(Appointment);

            // Each view settings object gets a back reference to this control, and its
            // DateStylesChanged event is sent to OnSettingsChanged, which passes the ViewUpdate
            // value from the event args to UpdateView.
            monthView = new MonthSettings(this);
            monthView.DateStylesChanged += new EventHandler<ViewChangedEventArgs>(OnSettingsChanged);

            listView = new ListViewSettings(this);
            listView.DateStylesChanged += new EventHandler<ViewChangedEventArgs>(OnSettingsChanged);

            timetableView = new TimetableSettings(this);
            timetableView.DateStylesChanged += new EventHandler<ViewChangedEventArgs>(OnSettingsChanged);
            // Notifications are held back while the initial date is added to Dates (the view is
            // not built yet), then switched back on.
            timetableView.Dates.AutoSort = false;
            timetableView.Dates.Add(date);
            timetableView.Dates.AutoSort = true;

            resourceView = new ResourceViewSettings(this);
            resourceView.DateStylesChanged += new EventHandler<ViewChangedEventArgs>(OnSettingsChanged);

            weekRange = new WeekRangeSettings(this);
            weekRange.DateStylesChanged += new EventHandler<ViewChangedEventArgs>(OnSettingsChanged);

            // Item settings changes go through OnStyleChanged, which always asks for a Layout
            // update.
            itemSettings = new ItemSettings(this);
            itemSettings.SettingsChanged +=new EventHandler(OnStyleChanged);

            // Each resource collection forwards its changes to a handler that updates the view and
            // copies newly added entries into the Schedule.
            contactsCollection = new ResourceCollection<Contact>();
            contactsCollection.CollectionChanged+= new NotifyCollectionChangedEventHandler(OnContacts_CollectionChanged);
            resourcesCollection = new ResourceCollection<Resource>();
            resourcesCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnResources_CollectionChanged);
            locationsCollection = new ResourceCollection<Location>();
            locationsCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnLocations_CollectionChanged);
            tasksCollection = new ResourceCollection<IxvoTran.Scheduling.Task>();
            tasksCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnTasks_CollectionChanged);

            // layoutSuppressed is true while the context menu is created, so any OnSizeAllocated
            // call in that window returns right after the base call.
            layoutSuppressed = true;

            myContextMenu = new ContextMenu(this);
            myContextMenu.ContextMenuClosed+=new EventHandler(OnContextMenuClosed);
            myContextMenu.ContextMenuClicked+=new EventHandler<MenuEventArgs>(OnMenuCreated);

            layoutSuppressed = false;

            // Culture is assigned before the format is cloned, and the clone gives the control its
            // own writable DateTimeFormatInfo, so changes to it do not touch the culture's shared
            // format object.
            Culture = culture;
            dateTimeFormat = culture.DateTimeFormat.Clone() as System.Globalization.DateTimeFormatInfo;

            // The Schedule is assigned before schedule_Create runs.
            this.Schedule = new Schedule();
            schedule_Create();

            effects.CollectionChanged += new NotifyCollectionChangedEventHandler(OnEffectsCollection_Changed);

            touchTracker = new TouchTracker(this);

            // A default size of 300 by 400 is requested; the host layout may still allocate a
            // different size.
            WidthRequest = 300;
            HeightRequest = 400;

            EnableAntialiasing = true;
        }

        #endregion CTOR

        /// <summary>
        /// Set by BeginInit and cleared by EndInit. While it is true, UpdateView only acts on
        /// ViewUpdate.Reset and OnSizeAllocated does not update controller.ViewBounds.
        /// </summary>
        internal bool inInit;
        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit()
        {
            this.inInit = true;
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
        {
            // inInit must be cleared first, so the ResetDates and schedule_Create calls below are
            // not blocked by the init guard.
            this.inInit = false;

            // Dates stored during initialization are reapplied only when both the minimum and the
            // maximum were recorded; if only one is set, nothing is reapplied.
            if (prevMinimumDate.HasValue && prevMaximumDate.HasValue)
            {
                ResetDates(prevMinimumDate, prevMaximumDate);
            }

            this.schedule_Create();
        }

        #endregion Initialize

        #region Theme

        /// <summary>
        /// Sets the visual style of the calendar.
        /// </summary>
        public void ApplyTheme(Theme theme)
        {
            // Calls the two-argument overload with reset false, so element styles keep their
            // current values.
            ApplyTheme(theme, false);
        }

        /// <summary>
        /// Sets the visual style of the calendar and optionally resets element styles.
        /// </summary>
        public void ApplyTheme(Theme theme, bool reset)
        {
            // A null theme throws ArgumentNullException with a formatted resource message.
            if (theme == null)
                throw new ArgumentNullException("theme", string.Format(IxvoTran.Scheduling.Resources.ExNullArgument, "theme"));

            // The reset runs before the equality check, so asking for the current theme with reset
            // true still restores the default element styles but raises no ThemeChanged event.
            if (reset)
                Reset();

            if (this.theme == theme)
                return;

            // ThemeChanged is raised before the full rebuild, so handlers run before the view is
            // rebuilt with the new theme.
            this.theme = theme;
            OnThemeChanged(System.EventArgs.Empty);
            UpdateView(ViewUpdate.All);
        }

        /// <summary>
        /// Restores defaults on each view settings object, the item settings and the selection;
        /// each settings object has its own reset method name.
        /// </summary>
        void Reset()
        {
            monthView.Reset();
            listView.ResetToDefault();
            timetableView.ResetAll();
            resourceView.Defaults();
            weekRange.Reset();
            itemSettings.ResetSettings();
            myselection.ResetSettings();
        }

        internal Theme ThemeInternal() { return theme; }

        #endregion

        #region Painting

        #region Invalidate

        /// <summary>
        /// Invalidates the entire Calendar control and causes the control to be redrawn.
        /// </summary>
        public void Invalidate()
        {
            // The whole-control repaint is passed to OnRepaint as Rectangle.Zero, while the
            // overload below passes the caller's rectangle unchanged.
            OnRepaint(new RepaintEventArgs(Rectangle.Zero));
        }

        /// <summary>
        /// Invalidates the specified region of the control (adds it to the scheduler's update
        /// region, which is the area that will be repainted the next time the OnPaint method is called).
        /// </summary>
        /// <param name="rect">A <see cref="Rectangle"/> that represents the region to invalidate.
        /// </param>
        public void Invalidate(Rectangle rect)
        {
            OnRepaint(new RepaintEventArgs (rect));
        }

        #endregion Invalidate.

        #region Paint

        /// <summary>
        /// Paints a region of the control to the specified graphics object.
        /// </summary>
        /// <param name="graphics">
        /// A <see cref="IxvoTran.Drawing.IGraphics"/> object to paint to.</param>
        /// <param name="rect">A <see cref="Rectangle"/> representing the region to paint.</param>
        public void Paint(IGraphics graphics, Rectangle rect)
        {
            // The background is filled over rect only, but the controller then draws with a
            // RenderContext that is not limited to rect.
            graphics.FillRectangle(new IxvoTran.Drawing.SolidBrush(BackgroundColor), rect);
            controller.Draw(new RenderContext(graphics));

            // When custom drawing is enabled, one CalendarComplete element is drawn over the
            // control's Bounds with no style or text, hour -1, the current Date and zero time
            // spans.
            if (ShouldDrawCustom())
            {
                CustomDrawElements cde = CustomDrawElements.CalendarComplete;
                Style style = null;
                Rectangle bounds = Bounds;
                string txt = null;
                IGraphics g = graphics;
                int hour = -1;
                DateTime datetime = this.Date;
                TimeSpan ts = TimeSpan.Zero, ts1 = TimeSpan.Zero;

                DrawCustomElement(cde, style, bounds, txt, g, hour, datetime, ts, ts1);
            }

            // When cvw is set, Paint returns here and skips both the license notice and the text
            // drawn at the bottom-left.
            if (cvw)
                return;

            if (!Calendar.licenseNoticeShown)
                ShowLicenseNotice();

            Font font = Font.SystemFontOfSize(14d).WithAttributes(FontAttributes.Bold);

            // The brush is black with an opacity value of 105 applied through
            // Extensions.WithOpacity.
            IxvoTran.Drawing.Brush textBrush = new IxvoTran.Drawing.SolidBrush(Extensions.WithOpacity(Color.Black, 105));
            double height = graphics.GetFontHeight(font);

            // The text sits one third of a line height in from the left and above the bottom edge.
            // For example, with a font height of 18, linePos is 6, so the string is drawn at x 6
            // and y Height - 24.
            double linePos = height / 3.0;

            graphics.DrawString(StringResources.GetString(17226), font, textBrush, linePos, Height - height - linePos);
        }

        /// <summary>
        /// Updates the layout of the scheduler when its size changes.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // While layout is suppressed the base allocation still runs, but the controller
            // bounds, layout and repaint are skipped.
            if (this.layoutSuppressed)
                return;
            // During initialization the controller's ViewBounds are not refreshed here, but
            // UpdateLayout and Invalidate still run.
            if (!inInit)
                controller.ViewBounds = GetViewBounds();

            UpdateLayout();
            Invalidate();
        }
        #endregion Paint

        #region Graphics

        /// <summary>
        /// Gets the graphics service used to paint the scheduler.
        /// </summary>
        /// <returns>A IxvoTran.Drawing.IGraphics object that represents the graphics service
        /// used to paint the scheduler, or null if no graphics context is ready.</returns>
        public IGraphics GetGraphics()
        {
            // The first graphics object created is cached and returned on every later call, so all
            // callers share one instance.
            if (outerGraphics != null)
            {
                return outerGraphics;
            }

            // If no platform graphics context is ready yet, null is returned and nothing is
            // cached, so the next call tries again.
            if (IxvoTran.Drawing.GraphicsFactory.IsContextReady)
            {
                outerGraphics = IxvoTran.Drawing.GraphicsFactory.CreateGraphics();
            }
            else
            {
                return null;
            }

            // A newly created graphics object has not been scaled yet; clearing the flag makes
            // GetGraphicsInternal apply SetTransform to it.
            OuterGraphicsSet = false;
            return outerGraphics;
        }

        internal IGraphics GetGraphicsInternal()
        {
            IGraphics g = GetGraphics();
            if (g == null)
                return null;

            // The DPI transform is applied once per cached graphics object. On Android the flag is
            // never set, so SetTransform runs on every call.
            if (!OuterGraphicsSet)
            {
                SetTransform(g);

                if (PlatformProvider.PlatformType != PlatformType.Android)
                    OuterGraphicsSet = true;
            }

            return g;
        }

        #endregion Graphics

        #region Scale

        /// <summary>
        /// Sets the transform of the graphics to ensure that the scheduler is being
        /// drawn in 100% scale.
        /// </summary>
        public void SetTransform(IGraphics graphics)
        {
            // On desktop no scaling is applied. On other idioms the graphics are scaled by the
            // ratio of their DPI to the display DPI; for example, a graphics DpiX of 96 with a
            // display DpiX of 192 gives a horizontal scale of 0.5.
            if (Device.Idiom != TargetIdiom.Desktop)
            {
                var ds = DependencyService.Get<IPlatformProvider>().GetDisplayService();
                graphics.ScaleTransform(
                    graphics.DpiX / ds.DpiX,
                    graphics.DpiY / ds.DpiY
                );
            }
        }

        #endregion Scale

        #region Document - device

        /// <summary>
        /// When no graphics object is available the point is returned unchanged, so callers always
        /// get a point back, possibly still in device units.
        /// </summary>
        internal Point DeviceToDoc(Point a)
        {
            IxvoTran.Drawing.IGraphics g = GetGraphicsInternal();
            if (g == null)
                return a;
            return Utilities.DeviceToDoc(g, a);
        }

        internal void HandlePointerDown(Point a, ItemClickedFlags b) { controller.HandlePointerDown(a, b); }

        #endregion Document - device

        #endregion Painting

        #endregion Control

        #region Touch Handling

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleTouchDown(int id, Point location, Size size, int time, int mask, int flags)
        {
            // Any touch down marks the context menu as focused and requests focus for the control
            // before the point is converted and passed to the tracker.
            myContextMenu.SetFocused(true);
            Focus();

            location = DeviceToDoc(location);

            touchTracker.PointerDown(location);
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleTouchMove(int id, Point location, Size size, int time, int mask, int flags)
        {
            // Moves are dropped while the context menu is open, so a drag cannot start underneath
            // it.
            if (myContextMenu.IsOpen)
                return;

            location = DeviceToDoc(location);
            // The last converted position is stored so that RepeatPointerMove can replay it later.
            LastPointerPosition = location;

            touchTracker.PointerMove(location);
        }

        /// <summary>
        /// Handles mouse wheel changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleWheelChange(int id, Point location, Size size, int time, int delta)
        {
            // The wheel only scrolls in the resource view, and only when the converted point lies
            // inside the controller's content bounds. A positive delta lowers ScrollY by one and a
            // negative delta raises it by one, whatever the size of the delta; a zero delta does
            // nothing.
            if (!myContextMenu.IsOpen)
            {
                CalendarView v = CurrentView;
                if (v == CalendarView.ResourceView)
                {
                    Point a = DeviceToDoc(location);
                    if (controller.ContentBounds.Contains(a) && delta > 0)
                        ScrollY--;
                    else if (controller.ContentBounds.Contains(a) && delta < 0)
                        ScrollY++;
                }
            }
        }

        /// <summary>
        /// Passes the last stored pointer position to the tracker again, without new input, but
        /// only while the pointer is down and the context menu is closed.
        /// </summary>
        internal void RepeatPointerMove()
        {
            if (pointerDown && !myContextMenu.IsOpen)
                touchTracker.PointerMove(LastPointerPosition);
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleTouchUp(int id, Point location, Size size, int time, int mask, int flags)
        {
            location = DeviceToDoc(location);

            // With the menu closed, the release goes to the tracker as the end of a gesture, and
            // the menu code below is skipped.
            if (!myContextMenu.IsOpen)
            {
                touchTracker.PointerUp(location);
                return;
            }

            // The item, date and resource are read from the menu context before Close is called,
            // and the button's Clicked event is raised only after the menu has closed. A release
            // that hits no button just closes the menu.
            IMenuButton button = myContextMenu.HitTest(location);
            Item item = myContextMenu.Context.Item;
            DateTime itemDate = myContextMenu.Context.Date;
            Resource resource = myContextMenu.Context.Resource;
            myContextMenu.Close();

            if (button != null)
                button.RaiseClicked(new MenuButtonEventArgs(item, itemDate, location.X, location.Y, resource));
        }

        /// <summary>
        /// Handles touch gestures.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleLongPress(int id, Point location, Size size, int time, int mask, int flags)
        {
            // The tracker is told about the long press before the context menu opens, and the menu
            // gets the item, date and resource found at that document point.
            Point point = DeviceToDoc(location);
            touchTracker.LongPress(point);

            if (AllowContextMenu)
                myContextMenu.Show(GetItemAt(point), GetDateAt(point), point, GetResourceAt(point));
        }
        #endregion

        #region Update

        /// <summary>
        /// Updates the scheduler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Update()
        {
            // Update does nothing until a controller exists.
            if (controller == null)
                return;

            // The controller's visible range is reset to its own current start and end dates, and
            // then the layout is recomputed and repainted.
            controller.SetVisibleRange(controller.GetStartDate(), controller.GetEndDate());
            UpdateView(ViewUpdate.Layout);
        }

        private void OnSettingsChanged(object sender, ViewChangedEventArgs e)
        {
            UpdateView(e.Change);
        }

        /// <summary>
        /// True only for the List, Timetable and WeekRange views. Month and ResourceView, for
        /// example, return false, so grouping changes there do not trigger a rebuild.
        /// </summary>
        internal bool IsSchedulingModes
        {
            get
            {
                return calendarView == CalendarView.List ||
                    calendarView == CalendarView.Timetable ||
                    calendarView == CalendarView.WeekRange;
            }
        }

        /// <summary>
        /// A contacts change rebuilds the view only when contacts are the grouping in a scheduling
        /// view; when contacts act as a filter it only repaints, in any view.
        /// </summary>
        private void OnContacts_CollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            if (IsSchedulingModes && this.groupType == GroupType.GroupByContacts)
                UpdateView(ViewUpdate.All);

            if (this.groupType == GroupType.FilterByContacts)
                UpdateView(ViewUpdate.Redraw);

            // Added contacts are copied into schedule.Contacts unless they are already there.
            // Removed contacts are not removed from the schedule.
            if (e.NewItems != null)
            {
                foreach (Contact c in e.NewItems)
                {
                    if (!schedule.Contacts.Contains(c))
                        schedule.Contacts.Add(c);
                }
            }
        }

        /// <summary>
        /// Same pattern as the contacts handler: a rebuild when grouped by resources in a
        /// scheduling view, a redraw when filtering by resources, and new resources added to the
        /// schedule without duplicates.
        /// </summary>
        void OnResources_CollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            if (IsSchedulingModes && this.groupType == GroupType.GroupByResources)
                UpdateView(ViewUpdate.All);

            if (this.groupType == GroupType.FilterByResources)
                UpdateView(ViewUpdate.Redraw);

            if (e.NewItems != null)
            {
                foreach (Resource r in e.NewItems)
                {
                    if (!schedule.Resources.Contains(r))
                        schedule.Resources.Add(r);
                }
            }
        }

        /// <summary>
        /// Same pattern for locations: a grouping change causes a rebuild, a filter change causes a
        /// redraw, and only added locations are mirrored into the schedule.
        /// </summary>
        void OnLocations_CollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            if (IsSchedulingModes && this.groupType == GroupType.GroupByLocations)
                UpdateView(ViewUpdate.All);

            if (this.groupType == GroupType.FilterByLocations)
                UpdateView(ViewUpdate.Redraw);

            if (e.NewItems != null)
            {
                foreach (Location l in e.NewItems)
                {
                    if (!schedule.Locations.Contains(l))
                        schedule.Locations.Add(l);
                }
            }
        }

        /// <summary>
        /// Same pattern for tasks; removed tasks stay in schedule.Tasks.
        /// </summary>
        void OnTasks_CollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            if (IsSchedulingModes && this.groupType == GroupType.GroupByTasks)
                UpdateView(ViewUpdate.All);

            if (this.groupType == GroupType.FilterByTasks)
                UpdateView(ViewUpdate.Redraw);

            if (e.NewItems != null)
            {
                foreach (IxvoTran.Scheduling.Task t in e.NewItems)
                {
                    if (!schedule.Tasks.Contains(t))
                        schedule.Tasks.Add(t);
                }
            }
        }

        /// <summary>
        /// Handlers are detached from removed effects and attached to added ones, so only effects
        /// still in the collection trigger repaints when a property changes. Every collection
        /// change also repaints once.
        /// </summary>
        void OnEffectsCollection_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ItemEffect ie in e.OldItems)
                {
                    ie.PropertyChanged -= OnEffect_PropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (ItemEffect ie in e.NewItems)
                {
                    ie.PropertyChanged += OnEffect_PropertyChanged;
                }
            }

            Invalidate();
        }

        private void OnEffect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        internal void UpdateView(ViewUpdate change)
        {
            // During initialization every change except Reset is dropped. A Reset passes through
            // and runs a full rebuild, layout and repaint.
            if (inInit && change != ViewUpdate.Reset)
                return;

            // Each level adds to the one below it: All and Reset rebuild the controller; Layout,
            // All and Reset recompute ViewBounds and the layout; those three plus Redraw repaint.
            // Any other ViewUpdate value has no effect here.
            if (change == ViewUpdate.All || change == ViewUpdate.Reset)
                controller.Rebuild();

            if (change == ViewUpdate.Layout || change == ViewUpdate.All || change == ViewUpdate.Reset)
            {
                controller.ViewBounds = GetViewBounds();
                UpdateLayout();
            }

            if (change == ViewUpdate.Layout || change == ViewUpdate.All ||
                change == ViewUpdate.Reset || change == ViewUpdate.Redraw)
                Invalidate();
        }

        void OnStyleChanged(object sender, EventArgs e)
        {
            UpdateView(ViewUpdate.Layout);
        }

        void OnSelection_Changed(object sender, EventArgs e)
        {
            UpdateSelectionStyle();
        }

        void OnSelection_SelectedElementsStyleChanged(object sender, EventArgs e)
        {
            UpdateSelectionStyle();
        }

        /// <summary>
        /// Any change to the item selection only needs a repaint; layout is untouched.
        /// </summary>
        private void OnItemSelection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateView(ViewUpdate.Redraw);
        }

        /// <summary>
        /// Drops selected items that are no longer in schedule.Items, and then updates the view.
        /// </summary>
        private void OnSubscribe_Unsubscribe(object sender, EventArgs e)
        {
            int i = 0;
            while (i < myitemSelection.Count)
            {
                Item item = myitemSelection.Items[i];
                // After a removal the next item moves into index i, so the loop checks the same
                // index again instead of advancing. For example, with a selection of A, B, C where
                // B is gone: at i 1, B is removed, C moves to index 1 and is checked next.
                if (!schedule.Items.Contains(item))
                {
                    myitemSelection.Remove(item);
                    // When the removed item was the last one, i now equals Count, so control falls
                    // through to the increment and the loop ends.
                    if (i < myitemSelection.Count)
                        continue;
                }

                ++i;
            }

            // The timetable view, or any state where RequiresLayout is true, needs a layout pass;
            // otherwise a repaint is enough.
            if (calendarView == CalendarView.Timetable || RequiresLayout)
                UpdateView(ViewUpdate.Layout);
            else
                UpdateView(ViewUpdate.Redraw);
        }

        #endregion Update
    }
}
