using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    public partial class Calendar
    {
        /// <summary>
        /// Gets or sets the culture that the control uses.
        /// </summary>
        /// <remarks>
        /// This culture determines the calendar, the format patterns used to format
        /// dates, time and numbers, and more. As a result of the culture change an
        /// upate of the control is invoked.
        /// </remarks>
        /// <example>
        /// myCalendar.Culture = new CultureInfo("en-US");
        /// </example>
        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                if (value == null)
                {
                    object[] args = new object[] { IxvoTran.Scheduling.Resources.PropCulture };
                    throw new ArgumentNullException("value", string.Format(IxvoTran.Scheduling.Resources.ExNullArgument, args));
                }

                // If a DateTimeFormat was already assigned, it is replaced below by a writable
                // clone of the new culture's format, so edits made to the old format object are
                // dropped. If none was assigned, it stays null.
                culture = value;

                // force reapplication of DateTimeFormat settings
                if (dateTimeFormat != null)
                    dateTimeFormat = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;

                UpdateLocalization();
            }
        }

        /// <summary>
        /// Offset of the visible time interval on the X axis.
        /// </summary>
        /// <remarks>
        /// When the layout has been scrolled along the X axis, this property
        /// reflects the current scroll offset.
        /// 
        /// This value has no effect for <see cref="CalendarView.Month"/> or
        /// <see cref="CalendarView.MonthWeek"/> views.
        /// </remarks>
        /// <example>
        /// myCalendar.ScrollX = 100;
        /// </example>
        /// <seealso cref="ScrollY"/>
        public int ScrollX
        {
            // Passed straight to the layout object; no range check is made here.
            get { return controller.ScrollX; }
            set { controller.ScrollX = value; }
        }

        /// <summary>
        /// Offset of the visible time interval on the Y axis.
        /// </summary>
        /// <remarks>
        /// When the layout has been scrolled along the Y axis, this property
        /// reflects the current scroll offset.
        /// 
        /// This value has no effect for <see cref="CalendarView.Month"/> or
        /// <see cref="CalendarView.MonthWeek"/> views.
        /// </remarks>
        /// <example>
        /// myCalendar.ScrollY = 100;
        /// </example>
        /// <seealso cref="ScrollX"/>
        public int ScrollY
        {
            get { return controller.ScrollY; }
            set { controller.ScrollY = value; }
        }

        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        /// <remarks>
        /// The view can be one of Month, MonthWeek, List, TimeTable and
        /// ResourceView.
        /// <seealso cref="CalendarView"/>
        /// </remarks>
        /// <example>
        /// myCalendar.CurrentView = CalendarView.Timetable;
        /// </example>
        public CalendarView CurrentView
        {
            get { return calendarView; }
            set
            {
                if (calendarView != value)
                {
                    calendarView = value;
                    // Layout is recalculated only when the view really changes; assigning the
                    // current view does nothing.
                    controller.RecalculateLayout(true);
                    UpdateLocalization();
                }
            }
        }

        /// <summary>
        /// Gets or sets the schedule that provides the data for the control.
        /// </summary>
        /// <remarks>
        /// The Schedule object is the representation of the data that shows on the screen.
        /// It provides facility to store the items into an xml file and to load them from
        /// one too. Two very important methods of the Schedule class are <b>AddItem</b>
        /// and <b>AddRecurrentItem</b>. With this methods the non-recurrent and recurrent
        /// items are created.
        /// </remarks>
        /// <example>
        /// // Last Monday
        /// DateTime last = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek-1);
        /// 
        /// DailyItem a = new DailyItem();
        /// a.HeaderText = "DailyItem";
        /// a.StartTime = last.AddDays(1).AddHours(-5).AddMinutes(-1);
        /// a.EndTime = last.AddDays(1).AddHours(-4);
        /// a.RecurrentState = RecurrentState.Master;
        /// a.Recurrence.Range.StartDate = last;
        /// myCalendar.Schedule.ResetRecurrence(a);
        /// 
        /// WeeklyItem wItem = new WeeklyItem();
        /// wItem.HeaderText = "WeeklyItem";
        /// wItem.StartTime = last.AddDays(1).AddHours(-1);
        /// wItem.EndTime = last.AddDays(1);
        /// wItem.RecurrentState = RecurrentState.Master;
        /// wItem.Recurrence.Range.StartDate = last;
        /// myCalendar.Schedule.ResetRecurrence(wItem);
        /// 
        /// // OnceItem inside myCalendar.ItemType
        /// Item oItem = new Item();
        /// oItem.HeaderText = "OnceItem";
        /// oItem.StartTime = last.AddDays(1).AddHours(5);
        /// oItem.EndTime = last.AddDays(1).AddHours(6);
        /// myCalendar.Schedule.Items.Add(oItem);
        /// 
        /// // infinitely recurrent item inside myCalendar.ItemType
        /// Item mItem = new Item();
        /// mItem.HeaderText = "MonthItem";
        /// mItem.StartTime= new DateTime(DateTime.Today.Year,DateTime.Today.Month,1,15,0,0);
        /// mItem.EndTime= new DateTime(DateTime.Today.Year,DateTime.Today.Month,1,16,0,0);
        /// Recurrence r=new Recurrence();
        /// r.Months = new int[]{1,3,5,7,9,11};
        /// r.Days=new int[]{5,15,25};
        /// r.Range = new NumberedRange(DateTime.Now.AddMonths(1), 0);
        /// mItem.RecurrentState = RecurrentState.Master;
        /// mItem.Recurrence = r;
        /// myCalendar.Schedule.ResetRecurrence(mItem);
        /// 
        /// // RecurrenceItem inside myCalendar.ItemType
        /// Item item = new Item();
        /// item.HeaderText = "NewItem";
        /// item.StartTime=DateTime.Now;
        /// item.EndTime=DateTime.Now.AddHours(1);
        /// myCalendar.Schedule.Items.Add(item);
        /// 
        /// myCalendar.CurrentView = CalendarView.Timetable;
        /// </example>
        public Schedule Schedule
        {
            get { return schedule; }
            set
            {
                if (value == null)
                {
                    object[] args = new object[] { IxvoTran.Scheduling.Resources.PropSchedule };
                    throw new ArgumentNullException(IxvoTran.Scheduling.Resources.ParamValue, string.Format(IxvoTran.Scheduling.Resources.ExNullArgument, args));
                }

                // Reassigning the same instance does nothing, so handlers are never attached
                // twice. The old schedule is unhooked first so its events stop reaching this
                // control and it no longer holds a reference to it. The six handlers removed here
                // must match the six added below.
                if (schedule != value)
                {
                    // Skipped on the first assignment, when no schedule is attached yet.
                    if (schedule != null)
                    {
                        schedule.Changed -= schedule_OnChanged;
                        schedule.ItemsChanged -= OnSubscribe_Unsubscribe;
                        schedule.RecurrenceReset -= OnItemRecurrenceReset;
                        schedule.ItemStartTimeChanged -= OnItemStartTimeChanged;
                        schedule.ItemEndTimeChanged -= OnItemEndTimeChanged;
                        schedule.ItemVisualsChanged -= OnItemVisualsChanged;
                    }

                    schedule = value;
                    schedule.Changed += schedule_OnChanged;
                    schedule.ItemsChanged += OnSubscribe_Unsubscribe;
                    schedule.RecurrenceReset += OnItemRecurrenceReset;
                    schedule.ItemStartTimeChanged += OnItemStartTimeChanged;
                    schedule.ItemEndTimeChanged += OnItemEndTimeChanged;
                    schedule.ItemVisualsChanged += OnItemVisualsChanged;
                    UpdateLocalization();
                }
            }
        }

        internal bool HasRecurrentItem
        {
            get
            {
                // Scans all items and stops at the first recurrence master; returns false for an
                // empty schedule.
                foreach (Item item in schedule.Items)
                {
                    if (item.RecurrenceState == RecurrenceState.Master)
                        return true;
                }
                return false;
            }
        }

        internal int RepaintDisplacement
        {
            get
            {
                if (!IsAnimating)
                    return 0;
                // Zero unless animating. Otherwise this is the scroll offset along the list view's
                // orientation: Y for vertical, X otherwise.
                return listView.Orientation == Orientation.Vertical ? controller.ScrollY : controller.ScrollX;
            }
        }

        /// <summary>
        /// Gets properties controlling the Month view.
        /// </summary>
        public MonthSettings MonthSettings
        {
            get { return monthView; }
        }

        /// <summary>
        /// Gets properties controlling the Agenda view.
        /// </summary>
        public ListViewSettings ListViewSettings
        {
            get { return listView; }
        }

        internal CellSettings EffectiveListViewHeaderSettings
        {
            get
            {
                // Only the List view uses the list cell settings; Month and every other view use
                // the month day settings.
                switch (CurrentView)
                {
                    case CalendarView.Month:
                        return monthView.DaySettings;
                    case CalendarView.List:
                        return listView.CellSettings;
                    default:
                        return monthView.DaySettings;
                }
            }
        }

        /// <summary>
        /// Gets properties controlling the Timetable view.
        /// </summary>
        public TimetableSettings TimetableSettings
        {
            get { return timetableView; }
        }

        /// <summary>
        /// Gets properties controlling the Resource view.
        /// </summary>
        public ResourceViewSettings ResourceViewSettings
        {
            get { return resourceView; }
        }

        /// <summary>
        /// Gets range settings for the Timetable and ResourceView views.
        /// </summary>
        /// <example>
        /// calendar.WeekRangeSettings.StartDay = DayOfWeek.Monday;
        /// </example>
        public WeekRangeSettings WeekRangeSettings
        {
            get { return weekRange; }
        }

        /// <summary>
        /// Gets properties controling the size of calendar items.
        /// </summary>
        public ItemSettings ItemSettings
        {
            get { return itemSettings; }
        }

        /// <summary>
        /// Gets or sets the reference date of the calendar.
        /// </summary>
        /// <remarks>
        /// The calendar view that is displayed depends on this value: Months, weeks or day.
        /// 
        /// When displaying the Timetable view, this sets the only date displayed.
        /// </remarks>
        /// <example>
        /// myCalendar.Date = DateTime.Now;
        /// </example>
        public DateTime Date
        {
            get { return date; }
            set
            {
                if (value != date)
                {
                    DateTime oldDate = date;
                    date = value;
                    // The timetable follows the date only when it shows exactly one date and that
                    // date equals the old one. For example, Dates holding just day D, with Date
                    // also D, becomes day D+1 when Date moves to D+1. With several dates, or a
                    // single different date, Dates is left as is.
                    if (timetableView.Dates.Count == 1 && timetableView.Dates[0] == oldDate)
                        timetableView.Dates[0] = value;
                    UpdateLocalization();
                }
            }
        }

        /// <summary>
        /// Gets the <b>Selection</b> object of the control.
        /// </summary>
        /// <remarks>
        /// This object provides facilities to select a given date range. When in such a mode
        /// (Single, Extended or Multiple), the selection is shaped automaticaly by the dates
        /// range of the active view.
        /// </remarks>
        public Selection Selection
        {
            get { return myselection; }
        }

        /// <summary>
        /// Gets the <b>ItemSelection</b> object of the control.
        /// </summary>
        public ItemSelection ItemSelection
        {
            get { return myitemSelection; }
        }

        /// <summary>
        /// Gets list that contains stylization for individual days.
        /// </summary>
        /// <seealso cref="MonthStyles"/>
        /// <seealso cref="DayOfWeekStyles"/>
        /// <seealso cref="DateStyle"/>
        public List<DateStyle> DayStyles
        {
            get { return dateStyles; }
        }

        /// <summary>
        /// Gets list that contains stylization for individual months.
        /// </summary>
        /// <remarks>
        /// The dates are only the month and the year, the value of the day is ignored.
        /// </remarks>
        /// <seealso cref="DayStyles"/>
        /// <seealso cref="DayOfWeekStyles"/>
        /// <seealso cref="DateStyle"/>
        public List<DateStyle> MonthStyles
        {
            get { return globalDateStyles; }
        }

        /// <summary>
        /// Gets list that contains stylization for days of the week.
        /// </summary>
        /// <seealso cref="DayStyles"/>
        /// <seealso cref="MonthStyles"/>
        /// <seealso cref="DateStyle"/>
        public List<DayOfWeekStyle> DayOfWeekStyles
        {
            get { return dayOfWeekStyles; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether inline editing of calendar items is allowed.
        /// </summary>
        /// <remarks>
        /// Each time an item is created, a text box will be shown next to it so
        /// that the user can enter the item's HeaderText right away.
        /// Inline editing works in all calendar views. On mobile devices a long
        /// tap is required to invoke the edit box. In all forms of inline editing
        /// some of the item parameters are reset to their default value. If you
        /// want to use inline edit together with custom item values you need to
        /// handle the ItemInplaceEditEnding event.
        /// </remarks>
        /// <seealso cref="ItemInplaceEditStarting"/>
        /// <seealso cref="ItemInplaceEditEnding"/>
        /// <seealso cref="ItemInplaceEdited"/>
        public bool AllowInplaceEdit
        {
            get { return allowInplaceEdit; }
            set { allowInplaceEdit = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the context menu of the 
        /// calendar is enabled.
        /// </summary>
        /// <remarks>
        /// A context menu will be shown when the user taps over the app.
        /// When the tap is on a calendar item, the menu provides commands
        /// that manipulate it. When the tap is on an empty area of the control
        /// the menu provides options for scrolling the control.
        /// </remarks>
        /// <seealso cref="CurrentView"/>
        public bool AllowContextMenu
        {
            get { return allowContextMenu; }
            set { allowContextMenu = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic scrolling during drag operations is allowed.
        /// </summary>
        public bool AllowAutoScroll
        {
            get { return allowAutoScroll; }
            set { allowAutoScroll = value; }
        }

        /// <summary>
        /// Gets or sets the size in pixels of the zone where automatic scrolling is triggered.
        /// </summary>
        public double ScrollZoneSize
        {
            get { return scrollZoneSize; }
            set { scrollZoneSize = value; }
        }

        internal bool FullMonthLayout
        {
            get { return fullMonthLayout; }
            set
            {
                if (fullMonthLayout != value)
                {
                    // PropertyChanging fires before the field changes and PropertyChanged after,
                    // and neither fires when the value is unchanged. The next three properties
                    // follow the same pattern.
                    OnPropertyChanging("FullMonthLayout");

                    fullMonthLayout = value;

                    OnPropertyChanged("FullMonthLayout");
                }
            }
        }

        internal bool SmoothScrolling
        {
            get { return smoothScrolling; }
            set
            {
                if (smoothScrolling != value)
                {
                    OnPropertyChanging("SmoothScrolling");

                    smoothScrolling = value;

                    OnPropertyChanged("SmoothScrolling");
                }
            }
        }

        internal bool IsPanning
        {
            get { return isPanning; }
            set
            {
                if (isPanning != value)
                {
                    OnPropertyChanging(nameof(IsPanning));

                    isPanning = value;

                    OnPropertyChanged(nameof(IsPanning));
                }
            }
        }

        internal Point PanOrigin
        {
            get { return panOrigin; }
            set
            {
                if (panOrigin != value)
                {
                    OnPropertyChanging(nameof(PanOrigin));

                    panOrigin = value;

                    OnPropertyChanged(nameof(PanOrigin));
                }
            }
        }

        /// <summary>
        /// Gets or sets the date and time format for the local time zone.
        /// </summary>
        /// <remarks>
        /// This property determines the format string when the control displays dates.
        /// 
        /// Supported format strings are
        /// d = current month as number
        /// dd = number of the day of the current month (ex. [01, 31])
        /// %d = number of the day of the current month (ex. [1, 31])
        /// ddd = short name of the current week's day
        /// MM = current month as number
        /// %M = current month as number in case below 10
        /// M = current month as short name
        /// MMM = current month as full name
        /// yy = last 2 digits of the current year
        /// yyyy = full name of the current year
        /// h = 12 hour format of the current hour with one digit
        /// hh = 12 hour format of the current hour (ex. [01, 12])
        /// %h = 12 hour format of the current hour (ex. [1, 12])
        /// H = 24 hour format of the current hour with one digit
        /// HH = 24 hour format of the current hour (ex. [01, 23])
        /// %H = 24 hour format of the current hour (ex. [1, 23])
        /// mm = minute value (ex. [0, 59])
        /// %m = minute value (ex. [00, 59])
        /// ss = second value (ex. [0, 59])
        /// %s = second value (ex. [00, 59])
        /// 
        /// This value has no effect for <see cref="CalendarView.Month"/> or
        /// <see cref="CalendarView.MonthWeek"/> views.
        /// </remarks>
        /// <seealso cref="Date"/>
        public DateTimeFormatInfo DateTimeFormat
        {
            get { return dateTimeFormat; }
            set
            {
                if (dateTimeFormat != value)
                {
                    dateTimeFormat = value;
                    // Compared by reference, so assigning another object triggers a time update,
                    // while editing the current object in place does not. Null is accepted here,
                    // and a later Culture change then leaves the format null.
                    UpdateView(ViewUpdate.All);
                }
            }
        }

        /// <summary>
        /// Gets or sets calendar.
        /// </summary>
        public System.Globalization.Calendar SystemCalendar
        {
            get { return dateTimeCalendar; }
            set
            {
                if (dateTimeCalendar != value)
                {
                    dateTimeCalendar = value;
                    // Same reference comparison as DateTimeFormat; null is accepted.
                    UpdateView(ViewUpdate.All);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the interactive items in this calendar.
        /// </summary>
        public Type InteractiveItemType
        {
            get { return interactiveItemType; }
            set
            {
                // Accepts null, Item itself, or any subclass of Item. IsSubclassOf is false for
                // Item itself, so the inner Equals check is what admits it; any other type throws
                // ArgumentException.
                Type interactiveType = typeof(Item);
                if (value != null && !value.GetTypeInfo().IsSubclassOf(interactiveType))
                {
                    if (!value.Equals(interactiveType))
                    {
                        object[] args = new object[] { value.ToString(), IxvoTran.Scheduling.Resources.PropInteractiveType, interactiveType.ToString() };
                        throw new ArgumentException(string.Format(IxvoTran.Scheduling.Resources.ExBadType, args));
                    }
                }

                if (interactiveItemType != value)
                    interactiveItemType = value;
            }
        }

        /// <summary>
        /// Gets or sets element visibility.
        /// </summary>
        public CustomDrawElements CustomDraw
        {
            get { return customDraw; }
            set
            {
                if (customDraw == value)
                    return;

                customDraw = value;

                // Only a repaint is requested; no layout update follows.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets offset between the navigation buttons and the calendar's bounds.
        /// </summary>
        public int ButtonOffset
        {
            get { return buttonOffset; }
            set
            {
                int _value = value;
                // Zero is accepted and only negative values throw. An unchanged value returns
                // before any notification.
                if (_value < 0)
                {
                    object[] args = new object[] { value, IxvoTran.Scheduling.Resources.PropButtonOffset, 0 };
                    throw new ArgumentOutOfRangeException(IxvoTran.Scheduling.Resources.ParamValue, string.Format(IxvoTran.Scheduling.Resources.ExBelowLowBound, args));
                }
                if (buttonOffset == value)
                    return;

                buttonOffset = value;

                // The resource string is what listeners receive as the changed property's name.
                OnPropertyChanged(IxvoTran.Scheduling.Resources.PropButtonOffset);
            }
        }

        /// <summary>
        /// Gets or sets the size of the naviagation buttons.
        /// </summary>
        /// <remarks>
        /// Calendar provides only left and right navigation buttons. They navigate to 
        /// the previous or next month, week or day. This depends on the current view.
        /// </remarks>
        public int ButtonSize
        {
            get { return buttonSize; }
            set
            {
                int _value = value;
                // Same bound as ButtonOffset: zero is allowed, negative values throw, and an
                // unchanged value raises nothing.
                if (_value < 0)
                {
                    object[] args = new object[] { value, IxvoTran.Scheduling.Resources.PropButtonSize, 0 };
                    throw new ArgumentOutOfRangeException(IxvoTran.Scheduling.Resources.ParamValue, string.Format(IxvoTran.Scheduling.Resources.ExBelowLowBound, args));
                }

                if (buttonSize == value)
                    return;

                buttonSize = value;

                OnPropertyChanged(IxvoTran.Scheduling.Resources.PropButtonSize);
            }
        }

        /// <summary>
        /// Gets or sets the size of the menu.
        /// </summary>
        public int MenuSize
        {
            get { return controller.MenuSize; }
            set
            {
                int _value = value;
                // Same lower bound as ButtonSize, but the value is kept on the layout object and
                // no property change is raised.
                if (_value < 0)
                {
                    object[] args = new object[] { value, IxvoTran.Scheduling.Resources.PropMenuSize, 0 };
                    throw new ArgumentOutOfRangeException(IxvoTran.Scheduling.Resources.ParamValue, string.Format(IxvoTran.Scheduling.Resources.ExBelowLowBound, args));
                }

                if (controller.MenuSize == value)
                    return;

                controller.MenuSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the theme of the calendar.
        /// </summary>
        /// <remarks>
        /// If you want to change the theme after the calendar has already been loaded,
        /// you need to re-open the calendar (e.g. by switching to another page and back).
        /// </remarks>
        public ThemeType Theme
        {
            get
            {
                // Built-in themes are recognized by comparing with the three shared Theme
                // instances; any other instance reports Custom.
                if (theme == IxvoTran.Scheduling.Theme.Standard)
                    return ThemeType.Standard;
                else if (theme == IxvoTran.Scheduling.Theme.Dark)
                    return ThemeType.Dark;
                else if (theme == IxvoTran.Scheduling.Theme.Light)
                    return ThemeType.Light;
                else
                    return ThemeType.Custom;
            }
            set
            {
                // Custom has no theme object to apply; a custom theme is set through CustomTheme
                // instead.
                if (value == ThemeType.Custom)
                    throw new ArgumentException(IxvoTran.Scheduling.Resources.ExCustomTheme, "value");

                switch (value)
                {
                    case ThemeType.Standard:
                        ApplyTheme(IxvoTran.Scheduling.Theme.Standard, false);
                        break;
                    case ThemeType.Dark:
                        ApplyTheme(IxvoTran.Scheduling.Theme.Dark, false);
                        break;
                    case ThemeType.Light:
                        ApplyTheme(IxvoTran.Scheduling.Theme.Light, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom theme of this instance.
        /// </summary>
        public Theme CustomTheme
        {
            get
            {
                // Null whenever one of the built-in themes is active, including when a built-in
                // instance was assigned through this property.
                return Theme == ThemeType.Custom ? theme : null;
            }
            set
            {
                // Null falls back to the standard theme, after which this getter returns null.
                if (theme != value)
                    ApplyTheme(value ?? IxvoTran.Scheduling.Theme.Standard);
            }
        }

        /// <summary>
        /// Gets or sets the first day of the weekend.
        /// </summary>
        public DayOfWeek FirstWeekendDay
        {
            get { return firstDayOfWeek; }
            set
            {
                if (firstDayOfWeek != value)
                {
                    firstDayOfWeek = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets the second day of the weekend.
        /// </summary>
        internal DayOfWeek SecondWeekendDay
        {
            // The weekend is two consecutive days: the second is the day after the first, wrapping
            // past the last value back to 0. If FirstWeekendDay converts to 6, the result is
            // converted from (6 + 1) % 7 = 0.
            get { return ((firstDayOfWeek.ToInt() + 1) % 7).ToDayOfWeek(); }
        }

        /// <summary>
        /// Gets the contact list.
        /// </summary>
        public ResourceCollection<Contact> Contacts
        {
            get { return contactsCollection; }
        }

        /// <summary>
        /// Gets the resource list.
        /// </summary>
        public ResourceCollection<Resource> Resources
        {
            get { return resourcesCollection; }
        }

        /// <summary>
        /// Gets the location list.
        /// </summary>
        public ResourceCollection<Location> Locations
        {
            get { return locationsCollection; }
        }

        /// <summary>
        /// Gets the task list.
        /// </summary>
        public ResourceCollection<Task> Tasks
        {
            get { return tasksCollection; }
        }

        /// <summary>
        /// Gets or sets what type of grouping is applied to schedule items.
        /// </summary>
        public GroupType GroupType
        {
            get { return groupType; }
            set
            {
                if (groupType != value)
                {
                    groupType = value;
                    // The effective grouping may still be None; see CurrentGroupType.
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a string that determines the visible format of a contact.
        /// </summary>
        /// <remarks>
        /// The possible values of this parameter are:
        /// {0} - FirstName
        /// {1} - LastName
        /// {2} - Email
        /// </remarks>
        public string ContactNameFormat
        {
            get { return contactNameFormat; }
            set
            {
                if (value == null)
                {
                    object[] args = new object[] { IxvoTran.Scheduling.Resources.PropContactNameFormat };
                    throw new ArgumentNullException("value", string.Format(IxvoTran.Scheduling.Resources.ExNullArgument, args));
                }
                if (contactNameFormat != value)
                {
                    // Only a repaint follows a change; an equal string does nothing.
                    contactNameFormat = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets control's localization properties.
        /// </summary>
        public LocalizationInfo LocalizationInfo
        {
            get
            {
                // Created on first read, so this getter never returns null. Assigning null makes
                // the next read create a fresh default instance.
                if (localizationInfo == null)
                    localizationInfo = new LocalizationInfo();
                return localizationInfo;
            }
            set
            {
                localizationInfo = value;
            }
        }
        
        /// <summary>
        /// Specifies minimum item duration when dragging interactions are performed on the calendar.
        /// </summary>
        /// <remarks>
        /// This value has no effect when the size of an item is controlled by its drawxxx methods.
        /// </remarks>
        public int MinItemLength
        {
            get { return minItemLength; }
            set
            {
                minItemLength = value;
            }
        }

        /// <summary>
        /// The grouping actually used for layout. If the chosen grouping's collection is empty,
        /// this falls back to None, so views lay out ungrouped instead of producing zero columns or
        /// rows. Filter types and None pass through unchanged.
        /// </summary>
        internal GroupType CurrentGroupType
        {
            get
            {
                // choose group type depending on which resources exist
                switch (groupType)
                {
                    case GroupType.GroupByContacts:
                    {
                        if (contactsCollection.Count == 0)
                            return GroupType.None;
                        break;
                    }
                    case GroupType.GroupByResources:
                    {
                        if (resourcesCollection.Count == 0)
                            return GroupType.None;
                        break;
                    }
                    case GroupType.GroupByLocations:
                    {
                        if (locationsCollection.Count == 0)
                            return GroupType.None;
                        break;
                    }
                    case GroupType.GroupByTasks:
                    {
                        if (tasksCollection.Count == 0)
                            return GroupType.None;
                        break;
                    }
                }
                return groupType;
            }
        }

	}
}
