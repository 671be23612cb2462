/*
 * Builds a Silverlight calendar control and sets up every piece of its state in the constructor.
 * The constructor creates the per-state style tables, the selection objects, three stopped timers,
 * one settings object per view with a Changed handler on each, and the contact, resource, location
 * and task collections. It then copies the culture's date format, places two scroll bars in a 2×2
 * grid that becomes the control's content, and assigns a fresh Schedule. All of this runs while
 * initializationDepth is raised, and isConstructed is set only after the depth drops back. The
 * first visual-tree rebuild is deferred to the Loaded event.
 */
namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    using IxvoTran.Licensing.Silverlight;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using App.MultiCalendarCells;

    public partial class Calendar : UserControl
    {
        private int suspendLayoutDepth;
        private UIElement hostElement;
        private bool isLoadPending;
        private string cachedText;
        internal Schedule ScheduleData;
        private EventHandler<ItemMouseEventArgs> itemMouseHandler;
        private EventHandler<ResourceDateEventArgs> resourceDateHandler;
        private EventHandler<DateChangedEventArgs> dateChangedHandler;
        private EventHandler plainHandlerOne;
        private EventHandler<DateEventArgs> dateHandlerOne;
        private EventHandler<DateEventArgs> dateHandlerTwo;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerOne;
        private EventHandler<RecurringItemConfirmEventArgs> recurringConfirmHandler;
        private EventHandler<ItemEventArgs> itemHandlerOne;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerTwo;
        private EventHandler<ItemEditConfirmEventArgs> itemEditConfirmHandler;
        private EventHandler<ItemEventArgs> itemHandlerTwo;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerThree;
        private EventHandler<ItemEventArgs> itemCreatedHandler;
        private EventHandler<ItemPresenterEventArgs> itemPresenterCreatedHandler;
        private EventHandler plainHandlerTwo;
        private EventHandler plainHandlerThree;
        private EventHandler<CellPresenterEventArgs> cellPresenterCreatedHandler;
        private EventHandler<CellPresenterCreatingEventArgs> cellPresenterCreatingHandler;
        private EventHandler<ItemConfirmEventArgs> itemCloningHandler;
        private EventHandler<ItemEventArgs> itemClonedHandler;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerFive;
        private EventHandler<ItemModifyConfirmEventArgs> itemModifyConfirmHandler;
        private EventHandler<ItemModifiedEventArgs> itemModifiedHandler;
        private EventHandler<ItemEventArgs> itemHandlerFive;
        private EventHandler<ItemEventArgs> itemCreationCanceledHandler;
        private EventHandler<DateEventArgs> dateHandlerThree;
        private EventHandler<DateEventArgs> dateHandlerFour;
        private EventHandler<DateEventArgs> dateHandlerFive;
        private EventHandler<DateEventArgs> dateHandlerSix;
        private EventHandler<DateEventArgs> dateHandlerSeven;
        private EventHandler<DateEventArgs> dateHandlerEight;
        private EventHandler<DateEventArgs> dateHandlerNine;
        private EventHandler<DateEventArgs> dateHandlerTen;
        private EventHandler<DateEventArgs> dateHandlerEleven;
        private EventHandler<ResourceDateEventArgs> resourceDateHandlerTwo;
        private EventHandler<ItemSelectionEventArgs> itemSelectionHandler;
        private EventHandler plainHandlerFour;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerSix;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerSeven;
        private ScrollEventHandler verticalScrollHandler;
        private ScrollEventHandler horizontalScrollHandler;
        private EventHandler plainHandlerFive;
        private EventHandler<ItemEventArgs> itemHandlerSeven;
        private EventHandler<QueryHeaderTextEventArgs> queryHeaderTextHandler;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandlerEight;
        private EventHandler<RefreshEventArgs> styleEventHandler;
        private string headerText;
        private SchedulerThemeBase headerPresenter;
        private IViewElement cell;
        private FrameworkElement rootElement;
        private DateTimeFormatInfo dateTimeFormat;
        private CultureInfo cultureInfo;
        /// <summary>
        /// Counter rather than flag, so nested begin/end pairs balance; the constructor raises it
        /// by one for the whole setup and lowers it again before isConstructed becomes true.
        /// </summary>
        internal int initializationDepth;
        private bool isConstructed;
        private bool isLoadedOnce;
        private ItemSelection itemSelectionState;
        /// <summary>
        /// Keyed with RecurrenceItemComparer(false), so two Item keys count as the same entry
        /// whenever that comparer says they are equal, not by the default equality of Item.
        /// </summary>
        private Dictionary<Item, ListLayoutState> itemStates;
        private DispatcherTimer refreshTimer;
        private DispatcherTimer hoverTimer;
        private DispatcherTimer layoutTimer;
        private bool isDragging;
        private ItemPresenter activePresenter;
        private Type appointmentType;
        private ModifierKeys modifierKeys;
        internal ScrollBar verticalScrollBar;
        internal ScrollBar horizontalScrollBar;
        private double? firstOffset;
        private double? pendingVerticalOffset;
        private Grid layoutGrid;
        private DateTime rangeStart;
        private DateTime rangeEnd;
        private DateTime anchorDate;
        private FrameworkElement dragSourceElement;
        private Point pressPoint;
        private Point lastPoint;
        private TextBox editBox;
        private ItemEditState editorState;
        private bool isEditing;
        private bool isResizing;
        private bool isMoving;
        private bool isSelecting;
        private bool isScrolling;
        private bool isTabStopEnabled;
        internal bool isVisibleRoot;
        private bool isLayoutPending;
        private bool isFocusPending;
        internal bool isInternalUpdate;
        private bool isKeyHeld;
        private bool isCellSelection;
        private Item anchorItem;
        private ResizeEdge viewLayout;
        private bool isRebuilding;
        private Pair<object, Resource> resourceMap;
        private bool isPaintPending;
        private Border selectionBorder;
        /// <summary>
        /// These four tables and styleTexts all use CellItemComparer, so a CalendarItem key found
        /// in one table matches the same keys in the others under one equality rule.
        /// </summary>
        private Dictionary<CalendarItem, CalendarStyle> normalStyles;
        private Dictionary<CalendarItem, CalendarStyle> selectedStyles;
        private Dictionary<CalendarItem, CalendarStyle> hoverStyles;
        private Dictionary<CalendarItem, CalendarStyle> disabledStyles;
        private Dictionary<CalendarItem, string> styleTexts;
        private bool isStyleDirty;
        private Border focusBorder;
        private bool isFocusVisible;

        /// <summary>
        /// Chains to the culture constructor with CultureInfo.CurrentCulture, so the culture in
        /// effect on the creating thread at construction time is the one captured.
        /// </summary>
        public Calendar()
            : this(CultureInfo.CurrentCulture)
        {
        }

        public Calendar(CultureInfo culture)
        {
            isTabStopEnabled = true;
            isVisibleRoot = true;
            normalStyles = new Dictionary<CalendarItem, CalendarStyle>(new CellItemComparer());
            selectedStyles = new Dictionary<CalendarItem, CalendarStyle>(new CellItemComparer());
            hoverStyles = new Dictionary<CalendarItem, CalendarStyle>(new CellItemComparer());
            disabledStyles = new Dictionary<CalendarItem, CalendarStyle>(new CellItemComparer());
            styleTexts = new Dictionary<CalendarItem, string>(new CellItemComparer());

            IsTabStop = true;
            // Held above its previous value until the decrement near the end, covering every
            // settings, collection and Schedule assignment below.
            initializationDepth++;
            // Runs before Selection, the timers, the settings objects and the grid exist; only the
            // flags and style tables set above are in place at this point.
            ResetState(false);

            Selection = new Selection();
            itemSelectionState = new ItemSelection();
            // Subscribed once here; itemSelectionState is never replaced in this constructor, so
            // this is its only handler from the control.
            itemSelectionState.Changed += OnItemSelectionChanged;
            // The false argument is passed straight to the comparer and fixes how item keys are
            // compared for the life of the table.
            itemStates = new Dictionary<Item, ListLayoutState>(new RecurrenceItemComparer(false));

            // A new DispatcherTimer does not tick until Start is called, so both timers exist here
            // with only their intervals fixed: 500 ms for refresh and 100 ms for hover.
            refreshTimer = new DispatcherTimer();
            refreshTimer.Interval = TimeSpan.FromMilliseconds(500);
            refreshTimer.Stop();
            hoverTimer = new DispatcherTimer();
            hoverTimer.Interval = TimeSpan.FromMilliseconds(100);
            hoverTimer.Stop();

            appointmentType = typeof(Appointment);
            // Shift is the starting modifier; any other value must be assigned after construction.
            modifierKeys = ModifierKeys.Shift;

            MonthRangeSettings = new MonthRangeSettings();
            MonthRangeSettings.Changed += MonthRangeSettings_Changed;
            MonthSettings = new MonthSettings();
            MonthSettings.Changed += MonthSettings_Changed;
            ListViewSettings = new ListViewSettings();
            ListViewSettings.Changed += ListViewSettings_Changed;
            WeekRangeSettings = new WeekRangeSettings();
            WeekRangeSettings.Changed += WeekRangeSettings_Changed;
            TimetableSettings = new TimetableSettings();
            TimetableSettings.Changed += TimetableSettings_Changed;
            // Notify is switched off for exactly one Add and back on, so TimetableSettings.Dates
            // starts with the single entry Date while the Changed handler attached above is
            // already in place.
            TimetableSettings.Dates.Notify = false;
            TimetableSettings.Dates.Add(Date);
            TimetableSettings.Dates.Notify = true;
            ResourceViewSettings = new ResourceViewSettings();
            ResourceViewSettings.Changed += ResourceViewSettings_Changed;
            ItemSettings = new ItemSettings();

            ItemContacts = new ResourceCollection<Contact>();
            ItemResources = new ResourceCollection<Resource>();
            ItemLocations = new ResourceCollection<Location>();
            ItemTasks = new ResourceCollection<Task>();

            cultureInfo = culture;
            // Cloned so that later edits to dateTimeFormat touch a private, writable copy; the
            // culture's own DateTimeFormatInfo, which may be read-only for CurrentCulture, stays
            // unchanged.
            dateTimeFormat = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;

            // Two rows and two columns of default star size; the scroll bars take cell (0,1) and
            // cell (1,0), and cells (0,0) and (1,1) get no child here.
            layoutGrid = new Grid();
            layoutGrid.RowDefinitions.Add(new RowDefinition());
            layoutGrid.RowDefinitions.Add(new RowDefinition());
            layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
            layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());

            verticalScrollBar = new ScrollBar();
            // Maximum at int.MaxValue lets Value take any non-negative int offset without clamping
            // at a smaller bound.
            verticalScrollBar.Maximum = int.MaxValue;
            verticalScrollBar.Scroll += VScrollBar_Scroll;
            verticalScrollBar.ValueChanged += VScrollBar_ValueChanged;
            ElementExtensions.SetGridColumn(verticalScrollBar, 1);
            ElementExtensions.SetGridRow(verticalScrollBar, 0);

            // Built like the vertical bar, with its Orientation set to Horizontal and placed in
            // the bottom row under the first column.
            horizontalScrollBar = new ScrollBar();
            horizontalScrollBar.Maximum = int.MaxValue;
            horizontalScrollBar.Scroll += HScrollBar_Scroll;
            horizontalScrollBar.ValueChanged += HScrollBar_ValueChanged;
            horizontalScrollBar.Orientation = Orientation.Horizontal;
            ElementExtensions.SetGridColumn(horizontalScrollBar, 0);
            ElementExtensions.SetGridRow(horizontalScrollBar, 1);

            layoutGrid.Children.Add(horizontalScrollBar);
            layoutGrid.Children.Add(verticalScrollBar);
            // The grid with its two scroll bars replaces any earlier Content and becomes the
            // control's whole visual root.
            Content = layoutGrid;

            // Assigned while initializationDepth is still raised, after the settings, collections
            // and grid are already in place.
            Schedule = new Schedule();

            // Created stopped like the other two timers, with a one-second interval.
            layoutTimer = new DispatcherTimer();
            layoutTimer.Interval = TimeSpan.FromSeconds(1);
            layoutTimer.Stop();

            // Must match the increment above; isConstructed is set only after the depth has
            // returned to its previous value.
            initializationDepth--;
            isConstructed = true;

            // Loaded can fire again whenever the control re-enters the visual tree, so each firing
            // sets isLoadedOnce, requests a full RebuildTree update and turns cell selection on.
            Loaded += (s, e) =>
            {
                isLoadedOnce = true;
                UpdateView(UpdateType.RebuildTree, null);
                EnableCellSelection = true;
            };
        }
    }
}
