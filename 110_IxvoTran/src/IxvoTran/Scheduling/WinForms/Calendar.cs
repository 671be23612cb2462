/*
 * A Windows Forms control that shows scheduled items in several calendar views and paints them
 * through a tree of view elements rooted at gridHost. The constructor sets default state, creates
 * the per-view settings objects, collections, scroll bars, timers and tooltip, and hooks their
 * change events to handlers; it then assigns a new Schedule and calls RebuildView. Between
 * BeginInit and EndInit the deferLaneUpdates flag is set, and while it is set OnResize skips
 * re-laying out gridHost. EndInit clears the flag, forwards a stored start/end pair only when both
 * are present, and rebuilds the view. OnPaint fills the client area with BackColor, shifts the
 * origin to the view bounds, and lets gridHost and any active drag tool draw in that shifted
 * space.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using IxvoTran.Scheduling;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.DataBinding;
using IxvoTran.Licensing;
using System.Windows.Forms.Design;
using SolidBrush = System.Drawing.SolidBrush;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a scheduling control that can display Items in a variety of views.
	/// </summary>
	[Description("Calendar and Scheduling component for the .NET Framework.")]
    [DefaultProperty("CurrentView"),
    DefaultEvent("DateClick"),
    ToolboxBitmap(typeof(Calendar), "Calendar")]
    public partial class Calendar : Control, ISupportInitialize
    {
        /// <summary>
        /// Start and end held for EndInit, which passes them to NotifyDateRangeChanged only when
        /// both have values.
        /// </summary>
        private DateTime? _pendingStart;
        private DateTime? _pendingEnd;
        private HashSet<Item> dirtyItems;
        /// <summary>
        /// RaiseLayoutChanged invokes these stored delegates in a fixed order, and the
        /// null-conditional calls skip any that are null.
        /// </summary>
        private EventHandler layoutChangedHandler;
        private EventHandler fontChangedHandler;
        private EventHandler dateRangeChangedHandler;
        private EventHandler backColorChangedHandler;
        private EventHandler backgroundImageChangedHandler;
        /// <summary>
        /// Set once in the constructor from LicenseManager.UsageMode and never changed afterwards.
        /// </summary>
        private bool designMode;
        private string lastText;
        private EventHandler backgroundImageLayoutChangedHandler;
        private EventHandler<DateChangedEventArgs> dateChangedHandler;
        private EventHandler itemAddedHandler;
        private EventHandler<ResourceDateEventArgs> dateClickHandler;
        private EventHandler<DateEventArgs> dateClickHandler2;
        private EventHandler<DateEventArgs> dateDoubleClickHandler;
        private EventHandler<ItemMouseEventArgs> itemClickHandler;
        private EventHandler<ItemConfirmEventArgs> itemConfirmHandler;
        private EventHandler<RecurringItemConfirmEventArgs> recurringItemConfirmHandler;
        private EventHandler<DrawEventArgs> drawHandler;
        private EventHandler<CalendarTextEventArgs> customTextHandler;
        private EventHandler<ItemTooltipEventArgs> itemTooltipHandler;
        private EventHandler<TooltipEventArgs> tooltipHandler;
        private EventHandler<DateEventArgs> dateRangeSelectedHandler;
        private EventHandler<DateEventArgs> dateSelectedHandler;
        private EventHandler<DateEventArgs> bottomTimelineClickHandler;
        private EventHandler<ResourceDateEventArgs> resourceDateClickHandler;
        private EventHandler<ItemSelectionEventArgs> itemSelectionChangedHandler;
        private EventHandler itemSelectionCompleteHandler;
        private EventHandler<ItemConfirmEventArgs> itemCopyConfirmHandler;
        private EventHandler<ItemConfirmEventArgs> itemDeselectingHandler;
        private ScrollEventHandler hScrollHandler;
        private ScrollEventHandler horizontalScrollHandler;
        private EventHandler<ContinuePrintingEventArgs> continuePrintingHandler;
        private EventHandler printedHandler;
        private EventHandler<ItemListLaneChangedEventArgs> itemListLaneChangedHandler;
        private EventHandler<ItemsEventArgs> itemsHandler;
        private EventHandler<CustomizeGroupingEventArgs> customizeGroupingHandler;
        private EventHandler<ItemConfirmEventArgs> filterItemHandler;
        private const int defaultPadding = 10;
        /// <summary>
        /// True between BeginInit and EndInit; while it is set, OnResize neither resets gridHost
        /// bounds nor ends an in-place edit.
        /// </summary>
        private bool deferLaneUpdates;
        private CultureInfo culture;
        private PrintOptions printOptions;
        private float printScale;
        private int pageIndex;
        private RectangleF printArea;
        private float printOffsetX;
        private float printHeight;
        private ControlAppearance appearance;
        private ControlStyle controlStyle;
        private IItemEditor itemEditor;
        private ItemEditContext editContext;
        private bool editing;
        private ChangeItemCommand changeItemCommand;
        private bool drawGrid;
        private bool autoScroll;
        private bool allowInplaceEdit;
        private bool allowDrag;
        private bool allowAutoScroll;
        /// <summary>
        /// Created disabled with a 100 ms interval, and its Tick is wired to OnMouseHoverTick.
        /// </summary>
        private System.Windows.Forms.Timer scrollTimer;
        private Point lastMousePoint;
        /// <summary>
        /// Created disabled with a 500 ms interval, and its Tick is wired to OnScrollTimerTick.
        /// </summary>
        private System.Windows.Forms.Timer tooltipTimer;
        /// <summary>
        /// Starts at DateTime.Today; DrawDirect also passes it to ElementFactory.Create when it
        /// builds a full-size grid.
        /// </summary>
        private DateTime currentDate;
        /// <summary>
        /// Set to 30 days after currentDate; for example, if currentDate is day 1 of a 31-day
        /// month, endDate is day 31 of that month.
        /// </summary>
        private DateTime endDate;
        private MonthRangeSettings monthRangeSettings;
        private MonthSettings monthSettings;
        private ListViewSettings listViewSettings;
        private WeekRangeSettings weekRangeSettings;
        private TimetableSettings timetableSettings;
        private ResourceViewSettings resourceViewSettings;
        private ItemSettings itemSettings;
        private CalendarView calendarView;
        private ViewSettings viewSettings;
        /// <summary>
        /// Root view element: OnPaint and DrawDirect(true) paint its children, and OnResize assigns
        /// it GetViewBounds().
        /// </summary>
        private global::ViewElement gridHost;
        private global::ViewElement previewLayout;
        private Selection selection;
        private ItemSelection itemSelection;
        /// <summary>
        /// The constructor sets this and the other drag, resize and click dates below to
        /// DateTime.MinValue rather than leaving them nullable.
        /// </summary>
        private DateTime anchorDate;
        private DateTime dragStartDate;
        private DateTime lastDragDate;
        private DateTime resizeStartDate;
        private DateTime resizeEndDate;
        /// <summary>
        /// Starts at -1, which lies outside any zero-based index.
        /// </summary>
        private int focusedIndex;
        private DateTime lastClickDate;
        private Resource activeResource;
        private global::ResourceCollection2 dragState;
        private bool dragging;
        /// <summary>
        /// When this is non-null, OnPaint draws it after the grid and before the origin is shifted
        /// back, so it appears on top in grid coordinates.
        /// </summary>
        private global::CalendarTool activeDrag;
        private bool dragMoved;
        private Item hoveredItem;
        private bool showTooltip;
        private DateStyleCollection dateStyles;
        private DateStyleCollection headerDateStyles;
        private DayOfWeekStyleCollection dayOfWeekStyles;
        /// <summary>
        /// Dispose(true) disposes this schedule along with the control.
        /// </summary>
        private Schedule activeSchedule;
        private LocalizationInfo localization;
        private global::RenderState renderState;
        private ImageList imageList;
        private bool showToolTips;
        private ToolTip toolTip;
        private Cursor cursor;
        private Cursor handCursor;
        private Cursor itemMoveCursor;
        private Cursor horizontalResizeCursor;
        private Cursor itemVResizeCursor;
        private Cursor arrowCursor;
        private Cursor itemNoDragCursor;
        private Cursor columnResizeCursorV;
        private Cursor columnResizeCursorH;
        private Cursor columnResizeCursor;
        private DateTimeFormatInfo dateTimeFormatInfo;
        private System.Globalization.Calendar calendarOverride;
        private Type interactiveItemType;
        private CustomDrawElements customDraw;
        private int buttonOffset;
        private int buttonSize;
        private Theme theme;
        private DayOfWeek firstWeekendDay;
        private global::CalendarScrollBars scrollBars;
        private bool delayInplaceEdit;
        private ContactCollection contacts;
        private ResourceCollection resources;
        private LocationCollection locations;
        private TaskCollection tasks;
        private GroupType groupType;
        private GroupType secondaryGroupType;
        private GroupType tertiaryGroupType;
        private Type contactType;
        private Type customSecondaryGroupType;
        private Type customTertiaryGroupType;
        private string contactNameFormat;
        private bool allowDrag2;
        private Keys copyShortcut;
        private Keys deleteShortcut;
        private Keys itemCloneKey;
        private Keys redoShortcut;
        private string captionFormat;
        private int minItemLength;
        private TextRenderingHint textRendering;
        private bool enableKeyboard;
        private bool enableMouse;
        private bool enableDragDrop;
        private bool allowRangeSelect;
        private bool layoutPending;
        private bool showWeekNumbers;
        private bool dragSuspendedFlag;
        private bool dragResumeFlag;
        private DateTime lastLayoutDate;
        private global::RecurrenceKey hoverRenderer;
        /// <summary>
        /// Per-item visual caches; when optimizationEnabled is set, ApplyTheme clears the visuals
        /// of each schedule item's cache.
        /// </summary>
        private Dictionary<Item, global::ItemVisualCache> itemRenderers;
        /// <summary>
        /// False by default, and it controls whether ApplyTheme clears the item caches.
        /// </summary>
        private bool optimizationEnabled;
        private int itemLayoutVersion;
        private DateTime currentTimeValue;
        private bool dragOnDisabledAreas;
        private ItemModificationStyle modificationStyle;
        private Dictionary<Item, ModifiedItemInfo> modifiedItems;
        private int modificationCount;
        /// <summary>
        /// Static, so one value is shared by every Calendar; once it is true, OnPaint stops calling
        /// CheckEvaluation but still draws the notice.
        /// </summary>
        internal static bool EvaluationExpired;
        private ObservableCollection<ItemEffect> itemEffects;
        public ProcessDataAdapter AttachRowUpdated;
        private object dataSourceValue;
        private global::PropertyTracker cachedViewState1;
        private global::PropertyTracker cachedViewState2;
        private global::PropertyTracker cachedViewState3;
        private global::PropertyTracker cachedViewState4;
        private global::PropertyTracker cachedViewState5;
        private global::PropertyTracker cachedViewState6;
        private global::PropertyTracker cachedViewState7;
        private global::PropertyTracker cachedViewState8;
        private global::PropertyTracker cachedViewState9;
        private global::PropertyTracker cachedViewState10;
        private Dictionary<System.Data.Common.DataAdapter, global::PropertyTracker> adapterBindings;

        /// <summary>
        /// Each member name starts as an empty string next to a BoundPropertyList created at field
        /// initialization, so none of these is null before the constructor body runs.
        /// </summary>
        private string itemsDataMember = "";
        private BoundPropertyList itemsPropertyMap = new BoundPropertyList();
        private string endDateMember = "";
        private BoundPropertyList endDateProperties = new BoundPropertyList();
        private string contactsDataMember = "";
        private BoundPropertyList contactsPropertyMap = new BoundPropertyList();
        private string descriptionMember = "";
        private BoundPropertyList descriptionProperties = new BoundPropertyList();
        private string resourceMember = "";
        private BoundPropertyList resourceProperties = new BoundPropertyList();
        private string contactMember = "";
        private BoundPropertyList contactProperties = new BoundPropertyList();
        private string locationMember = "";
        private BoundPropertyList locationProperties = new BoundPropertyList();
        private string categoryMember = "";
        private BoundPropertyList categoryProperties = new BoundPropertyList();
        private string recurrencesDataMember = "";
        private BoundPropertyList recurrencesPropertyMap = new BoundPropertyList();
        private string recurrenceExceptionsDataMember = "";
        private BoundPropertyList recurrenceExceptionsPropertyMap = new BoundPropertyList();

        /// <summary>
        /// Create an instance of the Calendar class.
        /// </summary>
        public Calendar() : this(CultureInfo.CurrentCulture) { }

		/// <summary>
		/// Create an instance of the Calendar class.
		/// </summary>
        public Calendar(CultureInfo culture)
		{
			// LicenseManager.UsageMode reports Designtime when a designer host creates the
			// control.
			designMode = System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime;

            // UserPaint together with AllPaintingInWmPaint and Opaque makes OnPaint responsible
            // for every pixel, background included; that is why OnPaintBackground is empty and
            // OnPaint fills the client rectangle itself.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            // ResizeRedraw repaints the control on every size change, and DoubleBuffer draws
            // off-screen first to avoid flicker.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);	// to capture keys

            deferLaneUpdates = false;
            
			// Instatiate some elements early on
            theme = IxvoTran.Scheduling.WinForms.Theme.Standard;
			renderState = new global::RenderState();

            dateStyles = new DateStyleCollection();
            headerDateStyles = new DateStyleCollection();
            dayOfWeekStyles = new DayOfWeekStyleCollection();

            // The selection gets a reference to this control, and its three events are hooked
            // before any later setter in this constructor can change it.
            selection = new Selection(this);
            selection.Changed += new EventHandler(OnRedrawTimer);
            selection.ChangedFromClient += new EventHandler<global::DateRangeEventArgs>(OnSelectionChanged);
            selection.SelectedElementsStyleChanged += new EventHandler(OnScrollFinished);

            itemSelection = new ItemSelection();
            // Changes to the selected items are routed to OnItemsChanged.
            itemSelection.Changed += new EventHandler<NotifyCollectionChangedEventArgs<Item>>(OnItemsChanged);

            // Set default settings for this Calendar
            calendarView = CalendarView.SingleMonth;
            // endDate is derived from this value on the next line, so the two statements must stay
            // in this order.
            currentDate = DateTime.Today;
            endDate = currentDate + TimeSpan.FromDays(30);
            drawGrid = true;
            autoScroll = true;
            itemEditor = null;
            editContext = null;
            editing = false;
            allowInplaceEdit = true;
            allowDrag = true;
            allowAutoScroll = true;
            anchorDate = DateTime.MinValue;
            dragStartDate = DateTime.MinValue;
            allowRangeSelect = true;

            lastDragDate = DateTime.MinValue;
            resizeStartDate = DateTime.MinValue;
            resizeEndDate = DateTime.MinValue;
            lastClickDate = DateTime.MinValue;

            activeResource = null;
            dragState = null;

            dragging = false;
            // -1 means no index has focus at startup.
            focusedIndex = -1;
            
			handCursor = Cursors.Hand;
            itemMoveCursor = Cursors.SizeAll;
            horizontalResizeCursor = Cursors.SizeWE;
            itemVResizeCursor = Cursors.SizeNS;
            arrowCursor = Cursors.Arrow;
            itemNoDragCursor = Cursors.No;
            columnResizeCursorV = Cursors.VSplit;
            columnResizeCursorH = Cursors.HSplit;
            columnResizeCursor = Cursors.VSplit;

            customDraw = CustomDrawElements.None;
            buttonOffset = 4;
            buttonSize = 0;

            firstWeekendDay = System.DayOfWeek.Saturday;
            delayInplaceEdit = true;

            groupType = GroupType.None;
            secondaryGroupType = GroupType.None;
            tertiaryGroupType = GroupType.None;
            // The contact name format and the caption format are both read by numeric id from the
            // string resource table.
            contactNameFormat = global::StringResources.GetString(10249);
            allowDrag2 = true;
            copyShortcut = Keys.Control;
            deleteShortcut = Keys.None;
            itemCloneKey = Keys.Shift;
            redoShortcut = Keys.None;
            captionFormat = global::StringResources.GetString(10277);
            minItemLength = 0;
            textRendering = TextRenderingHint.SystemDefault;
            enableKeyboard = true;
            enableMouse = true;
            enableDragDrop = true;
            dragMoved = false;
            layoutPending = false;
            showWeekNumbers = false;
            dragSuspendedFlag = false;
            dragResumeFlag = false;
            lastLayoutDate = DateTime.MinValue;
            currentTimeValue = DateTime.MinValue;
            dragOnDisabledAreas = true;
            modificationStyle = ItemModificationStyle.InPlace;
            hoverRenderer = null;
            itemRenderers = new Dictionary<Item, global::ItemVisualCache>();
            optimizationEnabled = false;
            itemLayoutVersion = 0;
            // Appointment is the default item type for user interaction.
            interactiveItemType = typeof(Appointment);

            // Each view settings object receives this control and reports internal changes to
            // OnInvalidateRequested; only itemSettings uses SettingsChanged, which goes to
            // OnRefreshRequested instead.
            monthRangeSettings = new MonthRangeSettings(this);
            monthRangeSettings.InternalSettingsChanged += OnInvalidateRequested;
            monthSettings = new MonthSettings(this);
            monthSettings.InternalSettingsChanged += OnInvalidateRequested;
            listViewSettings = new ListViewSettings(this);
            listViewSettings.InternalSettingsChanged += OnInvalidateRequested;
            weekRangeSettings = new WeekRangeSettings(this);
            weekRangeSettings.InternalSettingsChanged += OnInvalidateRequested;
            timetableSettings = new TimetableSettings(this);
            timetableSettings.InternalSettingsChanged += OnInvalidateRequested;
            // AutoSort is off while the initial currentDate is added and then switched back on, so
            // Dates starts with that single date.
            timetableSettings.Dates.AutoSort = false;
            timetableSettings.Dates.Add(currentDate);
            timetableSettings.Dates.AutoSort = true;
            resourceViewSettings = new ResourceViewSettings(this);
            resourceViewSettings.InternalSettingsChanged += OnInvalidateRequested;
            itemSettings = new ItemSettings(this);
            itemSettings.SettingsChanged += OnRefreshRequested;

            contacts = new ContactCollection();
            contacts.CollectionChanged += OnContactsChanged;

            resources = new ResourceCollection();
            resources.CollectionChanged += OnResourcesChanged;

            locations = new LocationCollection();
            locations.CollectionChanged += OnLocationsChanged;

            tasks = new TaskCollection();
            tasks.CollectionChanged += OnTasksChanged;

            // The scroll bars get this control and three scroll handlers; their style sizes are
            // applied only after controlStyle exists, and ApplyTheme applies them again later.
            scrollBars = new global::CalendarScrollBars(this);
            scrollBars.Scroll += HandleScrollChanged;
            scrollBars.HScroll += HandleHorizontalScroll;
            scrollBars.VScroll += HandleVerticalScroll;

            appearance = ControlAppearance.Unspecified;
            controlStyle = new ControlStyle(this);
            controlStyle.Changed += OnLayoutChanged;

            // This runs after controlStyle has been created, and ApplyTheme repeats the call when
            // the theme changes.
            scrollBars.ApplyStyleSizes();

            scrollTimer = new System.Windows.Forms.Timer();
            // The two timers are created disabled, so neither one fires until something enables
            // it.
            scrollTimer.Interval = 100;
            scrollTimer.Enabled = false;
            scrollTimer.Tick += OnMouseHoverTick;

            // Create the tooltip timer
            tooltipTimer = new System.Windows.Forms.Timer();
            tooltipTimer.Interval = 500;
            tooltipTimer.Enabled = false;
            tooltipTimer.Tick += OnScrollTimerTick;

            // Create the printing settings
            printOptions = new PrintOptions();
            showToolTips = false;

            // Initialize the tooltip
            toolTip = new ToolTip();
            // The tooltip starts inactive because showToolTips was set to false just before.
            toolTip.Active = showToolTips;

            // The Culture setter runs before the format info is cloned; the clone comes from the
            // culture parameter and gives the control its own copy, so changes to it leave the
            // culture's DateTimeFormat untouched.
            Culture = culture;

            dateTimeFormatInfo = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;

            // instantiate the schedule - it becomes owned by the calendar
            Schedule = new Schedule();
            // RebuildView runs only after the Schedule property has been assigned, so the first
            // view is built against that schedule.
            RebuildView();

            // hook item effect collection changed event
            itemEffects = new ObservableCollection<ItemEffect>();
            itemEffects.CollectionChanged += OnItemEffectsChanged;
		}

        /// <summary>
        /// Raises six stored notifications in sequence with EventArgs.Empty, one after another in
        /// the order listed.
        /// </summary>
        private void RaiseLayoutChanged()
        {
            layoutChangedHandler?.Invoke(this, EventArgs.Empty);
            fontChangedHandler?.Invoke(this, EventArgs.Empty);
            dateRangeChangedHandler?.Invoke(this, EventArgs.Empty);
            backColorChangedHandler?.Invoke(this, EventArgs.Empty);
            backgroundImageChangedHandler?.Invoke(this, EventArgs.Empty);
            backgroundImageLayoutChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases all resources used by this Control.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param> 
        protected override void Dispose(bool disposing)
        {
			// Owned objects are released only on an explicit dispose; a finalizer call goes
			// straight to base.Dispose.
			if (disposing)
			{
				if (activeSchedule != null)
					activeSchedule.Dispose();
				
				if (selection != null)
					selection.Dispose();

			    // Each timer is disabled before it is disposed, and the field is then set to null
			    // so a repeated Dispose skips it; the tooltip is handled the same way.
			    if (scrollTimer != null)
			    {
			        scrollTimer.Enabled = false;
			        scrollTimer.Dispose();
			        scrollTimer = null;
			    }

			    if (tooltipTimer != null)
			    {
			        tooltipTimer.Enabled = false;
			        tooltipTimer.Dispose();
                    tooltipTimer = null;
				}

			    if (toolTip != null)
			    {
			        toolTip.Dispose();
			        toolTip = null;
			    }
			}

            // The base class is always called, whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Setup

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit()
        {
            // Only sets the flag; layout work is deferred until EndInit.
            deferLaneUpdates = true;
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
        {
            deferLaneUpdates = false;

            // If only a start is set, nothing is forwarded, and neither pending field is cleared
            // here.
            if (_pendingStart.HasValue)
            {
                if (_pendingEnd.HasValue)
                {
                    NotifyDateRangeChanged(_pendingStart, _pendingEnd);
                }
            }

            // The view is rebuilt whether or not a pending range was forwarded.
            RebuildView();
        }

        /// <summary>
        /// Applies a Theme on this Calendar's controls.
        /// </summary>
        public void ApplyTheme(Theme theme)
        {
            ApplyTheme(theme, false);
        }

        /// <summary>
        /// Applies a Theme on this Calendar's controls.
        /// </summary>
        public void ApplyTheme(Theme theme, bool reset)
        {
            // A null theme throws before any settings are reset.
            if (theme == null)
                throw new ArgumentNullException(
                    "theme", string.Format(ExceptionStrings.NullArgument, "theme"));
            
            // The reset runs before the equality check, so ApplyTheme(currentTheme, true) still
            // resets every settings object but then returns without raising layout changes or
            // repainting.
            if (reset)
                ResetSettings();

            if (this.theme == theme)
                return;

            this.theme = theme;

            // Only a theme change reaches this point; layout listeners are notified, and the
            // scroll bars then pick up the new sizes and appearance.
            RaiseLayoutChanged(EventArgs.Empty);

            scrollBars.ApplyStyleSizes();
            scrollBars.ApplyAppearance();

            // Invalidates every cell type in the current view.
            RefreshView(global::UpdateType.Invalidate, global::CellTypeFlags.All);

            // With optimization on, each item in the active schedule gets its cache fetched or
            // created, and the visuals are cleared when the result is non-null, so they are
            // rebuilt under the new theme.
            if (optimizationEnabled)
            {
                foreach (Item item in activeSchedule.Items)
                {
                    global::ItemVisualCache itemCache = GetOrCreateItemCache(item);
                    if (itemCache != null)
                        itemCache.ClearVisuals();
                }
            }

            // Forces an immediate repaint once the theme, layout and caches have been updated.
            Refresh();
        }

        internal Theme GetTheme()
        {
            return theme;
        }

        /// <summary>
        /// Resets each view settings object, the item settings, the selection properties and the
        /// control style, then sets the appearance back to Unspecified, its constructor default.
        /// </summary>
        private void ResetSettings()
        {
            monthSettings.Reset();
            monthRangeSettings.Reset();
            listViewSettings.Reset();
            weekRangeSettings.Reset();
            timetableSettings.Reset();
            resourceViewSettings.Reset();
            itemSettings.Reset();
            selection.ResetProperties();

            controlStyle.Reset();
            ControlAppearance = ControlAppearance.Unspecified;
        }
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Handles the OnPaint event and paints the control.
		/// </summary>
		/// <param name="e">Paint event data.</param>
		override protected void OnPaint(PaintEventArgs e)
		{
			// Paint order: background fill, grid children, drag tool, then the notice text; the
			// text rendering hint and origin are restored between these steps.
			Graphics wg = e.Graphics;
			// The caller's rendering hint is saved so it can be restored after the grid is drawn;
			// the notice text and base.OnPaint then use the original hint.
			TextRenderingHint original = wg.TextRenderingHint;
			wg.TextRenderingHint = textRendering;
            GdiGraphics graphics = new GdiGraphics(wg);

            // Because the control is Opaque and OnPaintBackground does nothing, this fill is the
            // only thing that clears the previous contents.
            System.Drawing.Brush backgroundBrush = new SolidBrush(this.BackColor);
            graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
            backgroundBrush.Dispose();

			// Paint the calendar grid

            Rectangle gridRect = GetViewBounds();
            // Shifting the origin to the view's top-left corner lets gridHost and activeDrag paint
            // in their own coordinates.
            graphics.TranslateTransform(gridRect.X, gridRect.Y);
            gridHost.PaintChildren(new global::RenderContext(graphics));

            if (activeDrag != null)
                activeDrag.Draw(graphics);

            // Undoes the shift so the later drawing uses client coordinates.
            graphics.TranslateTransform(-gridRect.X, -gridRect.Y);
			
			wg.TextRenderingHint = original;

            // Runs only at run time without a license; CheckEvaluation is skipped once the static
            // EvaluationExpired flag is set.
            if (!this.IsLicensed && !this.IsDesignMode)
            {
                if (!EvaluationExpired)
                    CheckEvaluation();

                // The notice text comes from the string resource table and is drawn in 10pt bold
                // Arial, in black at alpha 105 of 255 (about 41% opacity).
                string s = global::StringResources.GetString(11128);
                System.Drawing.Font font =
                    new Font("Arial", 10, FontStyle.Bold);
                System.Drawing.Brush brush =
                    new SolidBrush(Color.FromArgb(105, Color.Black));
                // th is the font's line height; drawing at y = Bottom - th puts the text's line
                // just above the bottom edge of the view bounds, at client x 0. For example, with
                // Bottom 400 and th 16 the text starts at y 384.
                int th = (int)font.GetHeight(wg);
                wg.DrawString(s, font, brush, 0, gridRect.Bottom - th);
                brush.Dispose();
                font.Dispose();
            }

			base.OnPaint(e);
		}
		
		#endregion
		
		#region Public methods

        /// <summary>
        /// This method is not relevant for this control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawDirect(IGraphics graphics, bool visibleOnly)
        {
            // Empty content returns before the transform is changed, so the graphics object is
            // left untouched.
            Rectangle contentBounds = GetContentBounds(visibleOnly);
            if (contentBounds.Width == 0 || contentBounds.Height == 0)
                return;

            // Offset drawing by the calendar position
            Rectangle gridRect = GetViewBounds();
            // Drawing is offset by the view position, the same way OnPaint does it, and is shifted
            // back at the end.
            graphics.TranslateTransform(gridRect.X, gridRect.Y);

            global::ViewElement grid = null;
            // With visibleOnly, the live gridHost is painted; otherwise a new element is built for
            // the current view and date, given gridHost's row and column counts through OnScroll,
            // and sized to the full content bounds, so gridHost itself is not changed.
            if (visibleOnly)
            {
                grid = gridHost;
            }
            else
            {
                grid = global::ElementFactory.Create(calendarView, this, Rectangle.Empty, currentDate);
                grid.OnScroll(gridHost.RowCount, gridHost.ColumnCount);
                grid.Bounds = contentBounds;
            }

            grid.PaintChildren(new global::RenderContext(graphics));

			// Restores the origin so the caller's graphics state is as it was before the call.
			graphics.TranslateTransform(-gridRect.X, -gridRect.Y);
        }

        /// <summary>
        /// This method gets the bounds of the Calendar's content.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetContentBounds(bool visibleOnly)
        {
            // visibleOnly selects the on-screen view bounds; otherwise the full content bounds are
            // returned.
            if (visibleOnly)
                return GetViewBounds();

            return GetFullContentBounds();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Left empty on purpose: OnPaint fills the background itself, which avoids a second fill
        /// and the flicker it would cause.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) { }

        protected override void OnLostFocus(EventArgs e)
        {
			// Any pending edit is cancelled before the base class raises LostFocus.
			CancelPendingEdit();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Handles the OnResize message and repaints the whole control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // This first layout pass runs even during BeginInit/EndInit, before the
            // deferLaneUpdates check.
            UpdateLayout();
            
            if (!deferLaneUpdates)
            {
                // gridHost is resized to the new view bounds first, and the following layout pass
                // reports whether the scroll bars need rebuilding.
                gridHost.Bounds = GetViewBounds();
                bool rebuildScrollBars = UpdateLayout();

                // In Timetable, ResourceView or a virtual list view, layout runs again; the
                // non-short-circuit | makes sure UpdateLayout executes even when rebuildScrollBars
                // is already true.
                if (calendarView == CalendarView.Timetable || calendarView == CalendarView.ResourceView ||
                    IsVirtualListView)
                {
                    // If either pass reported a change, the view bounds are read again and
                    // applied, followed by one more layout pass.
                    if (UpdateLayout() | rebuildScrollBars)
                    {
                        gridHost.Bounds = GetViewBounds();
                        UpdateLayout();
                    }
                }

                // Any in-place edit is ended after the resize, but only outside initialization.
                EndInplaceEdit(true);
            }

			// Item caches are updated on every resize, including during initialization, and only
			// then does the base class raise Resize.
			UpdateAllItemCaches();
            base.OnResize(e);
        }
        #endregion
	}
}
