/*
 * Holds the list view's configuration as a set of optional local overrides. Each property keeps a
 * "not set" sentinel: −1, an Unspecified enum value, null or Color.Empty. When a property is not
 * set, its getter falls back to the matching value in the owning calendar's appearance
 * ListViewSettings, or to a built-in default when there is no calendar. Setters validate the
 * value, store it and report the change through OnInternalSettingsChanged with an update kind and
 * the affected cell types; the two styles and the nested CellSettings forward their own change
 * events the same way. The private ShouldSerializeX and ResetX pairs follow the WinForms designer
 * naming pattern, and the internal ShouldSerialize and Reset aggregate them. GetSnapOffset turns
 * navigation keys into time offsets using the resolved values.
 */
using System.ComponentModel;
using IxvoTran.Drawing;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a collection that holds all configuration options related to the list view.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class ListViewSettings : ViewSettings
	{
		/// <summary>
		/// Owned per-view cell settings; its InternalSettingsChanged event is passed through
		/// unchanged by OnInternalCellSettingsChanged, so cell edits reach the same notification
		/// path as the properties here.
		/// </summary>
		private CellSettings cellSettings;
		/// <summary>
		/// Backing style for Style; it is subscribed to OnStyleChanged and, when a calendar exists,
		/// cascaded to the appearance's list view style.
		/// </summary>
		private Style inStyle;
		/// <summary>
		/// Same arrangement as inStyle, for GroupHeaderStyle, cascading to the appearance's group
		/// header style instead.
		/// </summary>
		private Style inGroupHeaderStyle;
		/// <summary>
		/// TimeUnit.Unspecified means CellUnits is not set locally, so its getter falls back.
		/// </summary>
		private TimeUnit inCellUnits;
		/// <summary>
		/// For this and the other int fields below, −1 is the "not set" sentinel; setters let −1
		/// past their range checks so the ResetX methods can return to it.
		/// </summary>
		private int inNumberOfCells;
		/// <summary>
		/// Backs VisibleCells.
		/// </summary>
		private int visCells;
		private ListViewHeaderStyles headerStyle;
		private int headerSize;
		private int mainHeaderSize;
		private int footerSize;
		private int subHeaderSize;
		private int contentsMargin;
		private Orientation orient;
		private Orientation itemOrient;
		/// <summary>
		/// Null means not set; the brush getters then fall back to the appearance brushes, and
		/// without a calendar they return null.
		/// </summary>
		private IxvoTran.Drawing.Brush brOddWeeks;
		private IxvoTran.Drawing.Brush brEvenWeeks;
		private int cellSpacing;
		private string titleFormat;
		private string subTitleFormat;
		private string mainHeaderFormat;
		private string footerFormat;
		private ShadowStyle headerShadow;
		/// <summary>
		/// Color.Empty is the "not set" sentinel for HeaderShadowColor.
		/// </summary>
		private Color headerShadowColor;
		/// <summary>
		/// −1 here is both the sentinel and the built-in default the getter returns when there is
		/// no calendar.
		/// </summary>
		private int headerShadowOffset;
		private State rotateHeaderTexts;
		private State rotateGroupHeaderTexts;
		private int visibleColumns;
		private State showGroupHeader;
		private int groupHeaderSize;
		/// <summary>
		/// Backs EnableSnapping; the next two fields back FreeDrag and EnableVirtualItemSpace.
		/// </summary>
		private State mouseAutoSnap;
		private State mouseFreeDrag;
		private State virtualScroll;
		private int totalLaneCount;
		private State showNavigationButtons;
		/// <summary>
		/// Backs ScrollStep.
		/// </summary>
		private int navigationButtonStep;
		private int subHeaderDivisions;
		private TimeUnit inSnapUnit;
		/// <summary>
		/// Backs EnableMilestoneMode; RealEnableSnapping also reads this field directly.
		/// </summary>
		private State milestoneAsTask;
		/// <summary>
		/// Backs FilterWeekends.
		/// </summary>
		private State fWeekends;

		/// <summary>
		/// A null calendar is accepted: the styles are then standalone and every getter ends at its
		/// built-in default.
		/// </summary>
		internal ListViewSettings(WinForms.Calendar calendar)
			: base(calendar)
		{
			// Cell settings are created with CellKind.ListView and subscribed before the calendar
			// check, so they report changes in both branches.
			cellSettings = new CellSettings(calendar, CellKind.ListView);
			cellSettings.InternalSettingsChanged += OnInternalCellSettingsChanged;

			// Every override field below starts at its sentinel, so a new instance has nothing to
			// serialize and every getter falls back.
			inCellUnits = TimeUnit.Unspecified;
			inNumberOfCells = -1;
			visCells = -1;
			headerStyle = ListViewHeaderStyles.Unspecified;
			headerSize = -1;
			mainHeaderSize = -1;
			footerSize = -1;
			subHeaderSize = -1;
			contentsMargin = -1;
			orient = IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
			itemOrient = IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
			brOddWeeks = null;
			brEvenWeeks = null;
			cellSpacing = -1;
			titleFormat = null;
			subTitleFormat = null;
			mainHeaderFormat = null;
			footerFormat = null;
			headerShadow = ShadowStyle.Unspecified;
			headerShadowColor = Color.Empty;
			headerShadowOffset = -1;
			rotateHeaderTexts = State.Unspecified;
			rotateGroupHeaderTexts = State.Unspecified;
			visibleColumns = -1;
			showGroupHeader = State.Unspecified;
			groupHeaderSize = -1;
			mouseAutoSnap = State.Unspecified;
			mouseFreeDrag = State.Unspecified;
			virtualScroll = State.Unspecified;
			totalLaneCount = -1;
			showNavigationButtons = State.Unspecified;
			navigationButtonStep = -1;
			subHeaderDivisions = -1;
			inSnapUnit = TimeUnit.Unspecified;
			milestoneAsTask = State.Unspecified;
			fWeekends = State.Unspecified;

			// The styles are tied to the appearance and the theme event is subscribed only when
			// there is a calendar.
			if (calendar != null)
			{
				// The appearance's list view style is passed to the Style constructor.
				// OnStyleChanged then turns any later edit to this style into a layout update for
				// all cell types.
				inStyle = new Style(calendar.GetAppearance().ListViewSettings.Style);
				inStyle.Changed += OnStyleChanged;

				inGroupHeaderStyle = new Style(calendar.GetAppearance().ListViewSettings.GroupHeaderStyle);
				inGroupHeaderStyle.Changed += OnStyleChanged;
			
				// OnThemeChanged rebinds both style cascades whenever the calendar's theme
				// changes.
				calendar.ThemeChanged += OnThemeChanged;
			}
			else
			{
				// Without a calendar the styles get no cascade source and no Changed handler, so
				// edits made to these instances raise no notification unless a style is later
				// assigned through the setter. They are still non-null, which the style getters
				// and ShouldSerializeStyle rely on.
				inStyle = new Style();
				inGroupHeaderStyle = new Style();
			}
		}

		/// <summary>
		/// The || chain stops at the first true. Nested objects (cell settings, style and group
		/// header style) are asked to decide for themselves.
		/// </summary>
		internal bool ShouldSerialize()
		{
			// MainHeaderSize, FooterSize, MainHeaderFormat, FooterFormat and FilterWeekends are
			// checked here as well, so any of them alone makes this return true.
			return ShouldSerializeContentsMargin() ||
				ShouldSerializeMainHeaderSize() ||
				ShouldSerializeFooterSize() ||
				ShouldSerializeMainHeaderFormat() ||
				ShouldSerializeFooterFormat() ||
				ShouldSerializeFilterWeekends() ||
				ShouldSerializeCellSettings() ||
				ShouldSerializeCellSpacing() ||
				ShouldSerializeCellUnits() ||
				ShouldSerializeEnableMilestoneMode() ||
				ShouldSerializeEnableSnapping() ||
				ShouldSerializeEnableVirtualItemSpace() ||
				ShouldSerializeEvenWeeksBrush() ||
				ShouldSerializeFreeDrag() ||
				ShouldSerializeGroupHeaderSize() ||
				ShouldSerializeGroupHeaderStyle() ||
				ShouldSerializeHeaderShadowColor() ||
				ShouldSerializeHeaderShadowOffset() ||
				ShouldSerializeHeaderShadowStyle() ||
				ShouldSerializeHeaderSize() ||
				ShouldSerializeHeaderStyle() ||
				ShouldSerializeNumberOfCells() ||
				ShouldSerializeOddWeeksBrush() ||
				ShouldSerializeOrientation() ||
				ShouldSerializeItemOrientation() ||
				ShouldSerializeRotateHeaderTexts() ||
				ShouldSerializeRotateGroupHeaderTexts() ||
				ShouldSerializeScrollStep() ||
				ShouldSerializeShowGroupHeader() ||
				ShouldSerializeShowNavigationButtons() ||
				ShouldSerializeSnapUnit() ||
				ShouldSerializeStyle() ||
				ShouldSerializeSubHeaderDivisions() ||
				ShouldSerializeSubHeaderSize() ||
				ShouldSerializeSubTitleFormat() ||
				ShouldSerializeTitleFormat() ||
				ShouldSerializeTotalLaneCount() ||
				ShouldSerializeVisibleColumns() ||
				ShouldSerializeVisibleCells();
		}

		/// <summary>
		/// Clears every local override by calling each ResetX. Most of these go through the
		/// property setters, so each property that was set raises its own change notification and a
		/// full reset can produce many updates. The nested cell settings and both styles are reset
		/// in place rather than replaced.
		/// </summary>
		internal void Reset()
		{
			ResetContentsMargin();
			ResetMainHeaderSize();
			ResetFooterSize();
			ResetMainHeaderFormat();
			ResetFooterFormat();
			ResetFilterWeekends();
			ResetCellSettings();
			ResetCellSpacing();
			ResetCellUnits();
			ResetEnableMilestoneMode();
			ResetEnableSnapping();
			ResetEnableVirtualItemSpace();
			ResetEvenWeeksBrush();
			ResetFreeDrag();
			ResetGroupHeaderSize();
			ResetGroupHeaderStyle();
			ResetHeaderShadowColor();
			ResetHeaderShadowOffset();
			ResetHeaderShadowStyle();
			ResetHeaderSize();
			ResetHeaderStyle();
			ResetNumberOfCells();
			ResetOddWeeksBrush();
			ResetOrientation();
			ResetItemOrientation();
			ResetRotateHeaderTexts();
			ResetRotateGroupHeaderTexts();
			ResetScrollStep();
			ResetShowGroupHeader();
			ResetShowNavigationButtons();
			ResetSnapUnit();
			ResetStyle();
			ResetSubHeaderSize();
			ResetSubHeaderDivisions();
			ResetSubTitleFormat();
			ResetTitleFormat();
			ResetTotalLaneCount();
			ResetVisibleColumns();
			ResetVisibleCells();
		}

		/// <summary>
		/// A change inside Style or GroupHeaderStyle may alter sizes, so it is reported as a layout
		/// update for every cell type.
		/// </summary>
		void OnStyleChanged(object sender, EventArgs e)
		{
			OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
		}

		/// <summary>
		/// The same Style instances, and whatever they hold, are kept on a theme change; only their
		/// cascade source is pointed at the new appearance's styles.
		/// </summary>
		void OnThemeChanged(object sender, EventArgs e)
		{
			if (Calendar != null)
			{
				inStyle.SetCascadeStyle(Calendar.GetAppearance().ListViewSettings.Style);
				inGroupHeaderStyle.SetCascadeStyle(
					Calendar.GetAppearance().ListViewSettings.GroupHeaderStyle);
			}
		}

		/// <summary>
		/// Passes the cell settings' own update kind and cell types through, so the cell settings
		/// decide how much gets refreshed.
		/// </summary>
		void OnInternalCellSettingsChanged(object sender, CellUpdateEventArgs e)
		{
			OnInternalSettingsChanged(e.UpdateType, e.CellTypes);
		}

		#region Public properties

		/// <summary>
		/// Gets the settings for the cells in the list view.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Settings used to visualize cells in the List view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CellSettings CellSettings
		{
			// Read-only. The instance lives as long as this object, and
			// DesignerSerializationVisibility.Content makes the designer serialize its contents
			// rather than assign a new one.
			get { return cellSettings; }
		}

		private bool ShouldSerializeCellSettings()
		{
			return cellSettings.ShouldSerialize();
		}

		private void ResetCellSettings()
		{
			cellSettings.Reset();
		}

		/// <summary>
		/// Gets or sets the visual style of the calendar.
		/// </summary>
		[Description("The default visual appearance of calendar elements.")]
		public override Style Style
		{
			// Never null: the constructor creates a style in both branches and the setter throws
			// on null.
			get { return inStyle; }
			set
			{
				// Null is rejected before anything is detached, so a failed assignment leaves the
				// current style fully wired up.
				if (value == null)
					throw new ArgumentNullException(
						"Style",
						string.Format("{0} can not be null.", StringResources.GetString(21361)));
				// The outgoing style is unsubscribed and its cascade cleared first, so later edits
				// to it no longer trigger layouts here and it stops inheriting from the
				// appearance.
				inStyle.Changed -= OnStyleChanged;
				inStyle.SetCascadeStyle(null);

				// The new style is cascaded only when a calendar exists, then subscribed. A layout
				// update for all cell types follows even when the same instance is assigned again.
				inStyle = value;
				if (Calendar != null)
					inStyle.SetCascadeStyle(Calendar.GetAppearance().ListViewSettings.Style);
				inStyle.Changed += OnStyleChanged;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeStyle()
		{
			// The style itself decides whether it holds anything worth saving.
			return inStyle.ShouldSerialize();
		}

		private void ResetStyle()
		{
			// Resets the style contents in place; the instance and its Changed subscription stay.
			inStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the visual style of the group header.
		/// </summary>
		[Description("The group header style.")]
		public Style GroupHeaderStyle
		{
			get { return inGroupHeaderStyle; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(
						"GroupHeaderStyle",
						string.Format("{0} can not be null.", StringResources.GetString(23578)));
				// Same order as the Style setter: detach the old style, then replace, cascade,
				// attach and raise a layout update.
				inGroupHeaderStyle.Changed -= OnStyleChanged;
				inGroupHeaderStyle.SetCascadeStyle(null);

				inGroupHeaderStyle = value;
				if (Calendar != null)
					inGroupHeaderStyle.SetCascadeStyle(Calendar.GetAppearance().ListViewSettings.GroupHeaderStyle);
				inGroupHeaderStyle.Changed += OnStyleChanged;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

		private bool ShouldSerializeGroupHeaderStyle()
		{
			return inGroupHeaderStyle.ShouldSerialize();
		}

		private void ResetGroupHeaderStyle()
		{
			inGroupHeaderStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the resolution of the list view. 
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The resolution of the list view.")]
		public TimeUnit CellUnits
		{
			get
			{
				// Resolution order: local value, then the appearance, then Day.
				if (inCellUnits != TimeUnit.Unspecified)
					return inCellUnits;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.CellUnits;

				return TimeUnit.Day;
			}
			set
			{
				// Equal values are ignored. A real change is a Full update, since the cell
				// resolution affects every list view cell.
				if (inCellUnits == value)
					return;

				inCellUnits = value;
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeCellUnits()
		{
			return inCellUnits != TimeUnit.Unspecified;
		}

		private void ResetCellUnits()
		{
			// Resetting goes through the setter, so clearing a set value also raises a Full
			// update.
			CellUnits = TimeUnit.Unspecified;
		}

		/// <summary>
		/// Gets or sets the total number of cells to be displayed in the list view. 
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The total number of cells to be displayed in the list view.")]
		public int NumberOfCells
		{
			get
			{
				// Falls back to the appearance, then to 14 cells.
				if (inNumberOfCells != -1)
					return inNumberOfCells;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.NumberOfCells;

				return 14;
			}
			set
			{
				// −1 passes as the reset sentinel; any other value below 1 throws. Example: 0 and
				// −5 throw, while 1 and 30 are stored.
				if (value != -1 && value < 1)
					ScheduleHelpers.ThrowArgumentOutOfRange("NumberOfCells",
						string.Format(StringResources.GetString(24528), value, StringResources.GetString(23588), 1));

				// There is no equality check here, so assigning the current value still raises a
				// Full update.
				inNumberOfCells = value;
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeNumberOfCells()
		{
			return inNumberOfCells != -1;
		}

		private void ResetNumberOfCells()
		{
			NumberOfCells = -1;
		}

		/// <summary>
		/// Gets or sets the number of cells to be visible at once. 
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The number of cells to be visible at once.")]
		public int VisibleCells
		{
			get
			{
				// Falls back to the appearance, then to 7 cells.
				if (visCells != -1)
					return visCells;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.VisibleCells;

				return 7;
			}
			set
			{
				// Same rule as NumberOfCells: −1 resets, and any other value must be at least 1.
				if (value != -1 && value < 1)
					ScheduleHelpers.ThrowArgumentOutOfRange("VisibleCells",
						string.Format(StringResources.GetString(24544), value, StringResources.GetString(24512), 1));

				if (visCells == value)
					return;

				visCells = value;
				// Only the layout is refreshed here, whereas NumberOfCells requests a Full update.
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeVisibleCells()
		{
			return visCells != -1;
		}

		private void ResetVisibleCells()
		{
			VisibleCells = -1;
		}

		/// <summary>
		/// Caps the visible count at the total count. Example: VisibleCells 7 with NumberOfCells 5
		/// gives 5; with NumberOfCells 14 it gives 7.
		/// </summary>
		internal int RealVisibleCells
		{
			get { return Math.Min(VisibleCells, NumberOfCells); }
		}

		/// <summary>
		/// Gets or sets the list view header style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The style of the list view header.")]
		public ListViewHeaderStyles HeaderStyle
		{
			get
			{
				if (headerStyle != ListViewHeaderStyles.Unspecified)
					return headerStyle;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.HeaderStyle;

				// The built-in default combines the Title and SubheaderPerCell flags.
				return
					ListViewHeaderStyles.Title |
					ListViewHeaderStyles.SubheaderPerCell;
			}
			set
			{
				if (headerStyle == value)
					return;

				headerStyle = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeHeaderStyle()
		{
			return headerStyle != ListViewHeaderStyles.Unspecified;
		}

		private void ResetHeaderStyle()
		{
			HeaderStyle = ListViewHeaderStyles.Unspecified;
		}

		/// <summary>
		/// Gets or sets the size of the header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The size of the header (in pixels).")]
		public int HeaderSize
		{
			get
			{
				// Falls back to the appearance, then to 80 pixels.
				if (headerSize != -1)
					return headerSize;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.HeaderSize;

				return 80;
			}
			set
			{
				// A size of 0 is valid. Because −1 is the sentinel, every value below 0 except −1
				// throws.
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("HeaderSize",
						string.Format(StringResources.GetString(24249), value, StringResources.GetString(24355), 0));

				if (headerSize == value)
					return;

				headerSize = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeHeaderSize()
		{
			return headerSize != -1;
		}

		private void ResetHeaderSize()
		{
			HeaderSize = -1;
		}

		/// <summary>
		/// Gets or sets the Main header size.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The size of the main header (in pixels).")]
		public int MainHeaderSize
		{
			get
			{
				// Same pattern as HeaderSize: local value, then appearance, then 80 pixels; 0 is
				// allowed.
				if (mainHeaderSize != -1)
					return mainHeaderSize;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.MainHeaderSize;

				return 80;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("MainHeaderSize",
						string.Format(StringResources.GetString(22981), value, StringResources.GetString(24164), 0));

				if (mainHeaderSize == value)
					return;

				mainHeaderSize = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeMainHeaderSize()
		{
			return mainHeaderSize != -1;
		}

		private void ResetMainHeaderSize()
		{
			MainHeaderSize = -1;
		}

		/// <summary>
		/// Gets or sets the footer size.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The size of the footer (in pixels).")]
		public int FooterSize
		{
			get
			{
				// Same pattern as HeaderSize for the footer, also defaulting to 80 pixels.
				if (footerSize != -1)
					return footerSize;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.FooterSize;

				return 80;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("FooterSize",
						string.Format(StringResources.GetString(22975), value, StringResources.GetString(22930), 0));

				if (footerSize == value)
					return;

				footerSize = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeFooterSize()
		{
			return footerSize != -1;
		}

		private void ResetFooterSize()
		{
			FooterSize = -1;
		}

		/// <summary>
		/// Gets or sets the size of the sub header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The size of the subheader (in pixels).")]
		public int SubHeaderSize
		{
			get
			{
				if (subHeaderSize != -1)
					return subHeaderSize;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.SubHeaderSize;

				// The sub header defaults to 32 pixels without a calendar.
				return 32;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("SubHeaderSize",
						string.Format(StringResources.GetString(22875), value, StringResources.GetString(22959), 0));

				if (subHeaderSize == value)
					return;

				subHeaderSize = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeSubHeaderSize()
		{
			return subHeaderSize != -1;
		}

		private void ResetSubHeaderSize()
		{
			SubHeaderSize = -1;
		}


		/// <summary>
		/// Gets or sets the margin between the contents border and the actual contents.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The spacing between the contents border and the actual contents of the view.")]
		public int ContentsMargin
		{
			get
			{
				if (contentsMargin != -1)
					return contentsMargin;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.ContentsMargin;

				return 1;
			}
			set
			{
				// A margin of 0 is allowed; only negatives other than −1 throw.
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("ContentsMargin",
						string.Format(StringResources.GetString(22884), value, StringResources.GetString(22859), 0));

				if (contentsMargin == value)
					return;

				contentsMargin = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeContentsMargin()
		{
			return contentsMargin != -1;
		}

		private void ResetContentsMargin()
		{
			ContentsMargin = -1;
		}

		/// <summary>
		/// Gets or sets the orientation of the list view.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The orientation of the view.")]
		public Orientation Orientation
		{
			get
			{
				if (orient != IxvoTran.Scheduling.WinForms.Orientation.Unspecified)
					return orient;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.Orientation;

				// Defaults to Vertical. IsHorizontal, IsVertical, Layout and GetSnapOffset all
				// read this resolved value.
				return IxvoTran.Scheduling.WinForms.Orientation.Vertical;
			}
			set
			{
				if (orient == value)
					return;

				orient = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeOrientation()
		{
			return orient != IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
		}

		private void ResetOrientation()
		{
			Orientation = IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
		}

		/// <summary>
		/// Gets or sets the orientation of the items in the list view.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The orientation of the items in the view.")]
		public Orientation ItemOrientation
		{
			get
			{
				// Falls back to the resolved Orientation, not directly to the appearance, so an
				// unset item orientation follows the view's orientation wherever that comes from.
				if (itemOrient != IxvoTran.Scheduling.WinForms.Orientation.Unspecified)
					return itemOrient;

				return Orientation;
			}
			set
			{
				if (itemOrient == value)
					return;

				itemOrient = value;
				// Changing item orientation requests a Full update, unlike Orientation, which
				// requests only a layout update.
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeItemOrientation()
		{
			return itemOrient != IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
		}

		private void ResetItemOrientation()
		{
			ItemOrientation = IxvoTran.Scheduling.WinForms.Orientation.Unspecified;
		}

		/// <summary>
		/// Gets or sets the brush to paint the background of
		/// the cells that represent odd weeks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The brush to paint the background of the contents of all odd weeks.")]
		public IxvoTran.Drawing.Brush OddWeeksBrush
		{
			get
			{
				if (brOddWeeks != null)
					return brOddWeeks;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.OddWeeksBrush;

				// With no local brush and no calendar there is no background brush.
				return null;
			}
			set
			{
				// Casting to object forces a reference comparison, so a different brush instance
				// with identical settings still counts as a change; only a repaint is requested.
				if ((object)brOddWeeks == (object)value)
					return;

				brOddWeeks = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeOddWeeksBrush()
		{
			return brOddWeeks != null;
		}

		private void ResetOddWeeksBrush()
		{
			OddWeeksBrush = null;
		}

		/// <summary>
		/// Gets or sets the brush to paint the background of
		/// the cells that represent even weeks.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The brush to paint the background of the contents of all even weeks.")]
		public IxvoTran.Drawing.Brush EvenWeeksBrush
		{
			get
			{
				if (brEvenWeeks != null)
					return brEvenWeeks;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.EvenWeeksBrush;

				return null;
			}
			set
			{
				// Reference comparison as for OddWeeksBrush, followed by a repaint.
				if ((object)brEvenWeeks == (object)value)
					return;

				brEvenWeeks = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeEvenWeeksBrush()
		{
			return brEvenWeeks != null;
		}

		private void ResetEvenWeeksBrush()
		{
			EvenWeeksBrush = null;
		}

		/// <summary>
		/// Gets or sets the number of pixels between adjacent cells.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The spacing between adjacent cells.")]
		public int CellSpacing
		{
			get
			{
				// Falls back to the appearance, then to 1 pixel; 0 is an allowed spacing.
				if (cellSpacing != -1)
					return cellSpacing;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.CellSpacing;

				return 1;
			}
			set
			{
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("CellSpacing",
						string.Format(StringResources.GetString(22738), value, StringResources.GetString(22833), 0));

				if (cellSpacing == value)
					return;

				cellSpacing = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeCellSpacing()
		{
			return cellSpacing != -1;
		}

		private void ResetCellSpacing()
		{
			CellSpacing = -1;
		}

		/// <summary>
		/// Gets or sets the string used to format the titles in the cells.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The string used to format the cell titles.")]
		public string TitleFormat
		{
			get
			{
				if (titleFormat != null)
					return titleFormat;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.TitleFormat;

				return StringResources.GetString(22760);
			}
			set
			{
				// A non-null value is tried once as a DateTime format on the current time. An
				// invalid format makes ToString throw FormatException, which the catch rethrows,
				// so the setter fails before anything is stored. Null skips the check and is the
				// reset value.
				if (value != null)
					try
					{
						DateTime.Now.ToString(value);
					}
					catch (Exception) { throw; }

				// String equality compares by value, so re-assigning identical text causes no
				// repaint.
				if (titleFormat == value)
					return;

				titleFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeTitleFormat()
		{
			return titleFormat != null;
		}

		private void ResetTitleFormat()
		{
			TitleFormat = null;
		}

		/// <summary>
		/// Gets or sets the string used to format the subtitles in the cell.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The string used to format the cell subtitles.")]
		public string SubTitleFormat
		{
			get
			{
				if (subTitleFormat != null)
					return subTitleFormat;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.SubTitleFormat;

				return StringResources.GetString(22668);
			}
			set
			{
				// Same format probe as TitleFormat before storing.
				if (value != null)
					try
					{
						DateTime.Now.ToString(value);
					}
					catch (Exception) { throw; }

				if (subTitleFormat == value)
					return;

				subTitleFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeSubTitleFormat()
		{
			return subTitleFormat != null;
		}

		private void ResetSubTitleFormat()
		{
			SubTitleFormat = null;
		}


		/// <summary>
		/// Gets or sets the string used to format the main header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The string used to format the main header.")]
		public string MainHeaderFormat
		{
			get
			{
				if (mainHeaderFormat != null)
					return mainHeaderFormat;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.MainHeaderFormat;

				return StringResources.GetString(22717);
			}
			set
			{
				// Same format probe as TitleFormat; a valid change triggers only a repaint.
				if (value != null)
					try
					{
						DateTime.Now.ToString(value);
					}
					catch (Exception) { throw; }

				if (mainHeaderFormat == value)
					return;

				mainHeaderFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeMainHeaderFormat()
		{
			return mainHeaderFormat != null;
		}

		private void ResetMainHeaderFormat()
		{
			MainHeaderFormat = null;
		}


		/// <summary>
		/// Gets or sets the string used to format the footer.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The string used to format the footer.")]
		public string FooterFormat
		{
			get
			{
				if (footerFormat != null)
					return footerFormat;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.FooterFormat;

				return "";
			}
			set
			{
				// Same format probe as TitleFormat for the footer text.
				if (value != null)
					try
					{
						DateTime.Now.ToString(value);
					}
					catch (Exception) { throw; }

				if (footerFormat == value)
					return;

				footerFormat = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeFooterFormat()
		{
			return footerFormat != null;
		}

		private void ResetFooterFormat()
		{
			FooterFormat = null;
		}


		/// <summary>
		/// Gets or sets the style of the header shadow.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The style of the header shadow.")]
		public ShadowStyle HeaderShadowStyle
		{
			get
			{
				if (headerShadow != ShadowStyle.Unspecified)
					return headerShadow;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.HeaderShadowStyle;

				// Without a calendar, no header shadow is drawn by default.
				return ShadowStyle.None;
			}
			set
			{
				if (headerShadow == value)
					return;

				headerShadow = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeHeaderShadowStyle()
		{
			return headerShadow != ShadowStyle.Unspecified;
		}

		private void ResetHeaderShadowStyle()
		{
			HeaderShadowStyle = ShadowStyle.Unspecified;
		}


		/// <summary>
		/// Gets or sets the color of the headers shadows.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The color of the header shadow.")]
		public Color HeaderShadowColor
		{
			get
			{
				if (!headerShadowColor.Equals(Color.Empty))
					return headerShadowColor;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.HeaderShadowColor;

				// The built-in default is black with alpha 100 out of 255, a translucent shadow.
				return Color.FromArgb(100, 0, 0, 0);
			}
			set
			{
				// Equal colors are ignored; a change requests a repaint only.
				if (headerShadowColor.Equals(value))
					return;

				headerShadowColor = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeHeaderShadowColor()
		{
			return !headerShadowColor.Equals(Color.Empty);
		}

		private void ResetHeaderShadowColor()
		{
			HeaderShadowColor = Color.Empty;
		}


		/// <summary>
		/// Gets or sets the offset of the header shadow.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The offset of the shadows from the headers that cast them.")]
		public int HeaderShadowOffset
		{
			get
			{
				if (headerShadowOffset != -1)
					return headerShadowOffset;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.HeaderShadowOffset;

				// Without a calendar the getter returns the sentinel −1 itself, so callers can
				// receive −1 as a resolved offset.
				return -1;
			}
			set
			{
				// Accepts −1 or a value from 1 through 5. Example: 3 is stored, while 0 and 6
				// throw.
				if (value != -1 && (value < 1 || value > 5))
					ScheduleHelpers.ThrowArgumentOutOfRange("HeaderShadowOffset",
						string.Format(StringResources.GetString(22650), value, StringResources.GetString(22689), 1, 5));

				if (headerShadowOffset == value)
					return;

				headerShadowOffset = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeHeaderShadowOffset()
		{
			return headerShadowOffset != -1;
		}

		private void ResetHeaderShadowOffset()
		{
			HeaderShadowOffset = -1;
		}


		/// <summary>
		/// Gets or sets a value indicating whether to rotate the header texts.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether to rotate the header texts in a horizontal list view.")]
		public State RotateHeaderTexts
		{
			get
			{
				if (rotateHeaderTexts != State.Unspecified)
					return rotateHeaderTexts;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.RotateHeaderTexts;

				// Rotation defaults to Enabled; changes trigger only a repaint.
				return State.Enabled;
			}
			set
			{
				if (rotateHeaderTexts == value)
					return;

				rotateHeaderTexts = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeRotateHeaderTexts()
		{
			return rotateHeaderTexts != State.Unspecified;
		}

		private void ResetRotateHeaderTexts()
		{
			RotateHeaderTexts = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to rotate the group header texts.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether to rotate the group header texts in a horizontal list view.")]
		public State RotateGroupHeaderTexts
		{
			get
			{
				if (rotateGroupHeaderTexts != State.Unspecified)
					return rotateGroupHeaderTexts;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.RotateGroupHeaderTexts;

				// Same default and repaint-only update as RotateHeaderTexts.
				return State.Enabled;
			}
			set
			{
				if (rotateGroupHeaderTexts == value)
					return;

				rotateGroupHeaderTexts = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeRotateGroupHeaderTexts()
		{
			return rotateGroupHeaderTexts != State.Unspecified;
		}

		private void ResetRotateGroupHeaderTexts()
		{
			RotateGroupHeaderTexts = State.Unspecified;
		}

		/// <summary>
		/// Gets or sets the number of visible group columns.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The number of visible group columns in a list view.")]
		public int VisibleColumns
		{
			get
			{
				if (visibleColumns != -1)
					return visibleColumns;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.VisibleColumns;

				// Falls back to the appearance, then to one column.
				return 1;
			}
			set
			{
				// There is no range check: any int is stored, and only −1 reads as unset.
				if (visibleColumns == value)
					return;

				visibleColumns = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeVisibleColumns()
		{
			return visibleColumns != -1;
		}

		private void ResetVisibleColumns()
		{
			VisibleColumns = -1;
		}


		/// <summary>
		/// Gets or sets a value indicating whether to display the resource grouping header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether to display the resource grouping header.")]
		public State ShowGroupHeader
		{
			get
			{
				if (showGroupHeader != State.Unspecified)
					return showGroupHeader;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.ShowGroupHeader;

				// The group header is hidden by default; toggling it requests a layout update
				// because it changes the available space.
				return State.Disabled;
			}
			set
			{
				if (showGroupHeader == value)
					return;

				showGroupHeader = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeShowGroupHeader()
		{
			return showGroupHeader != State.Unspecified;
		}

		private void ResetShowGroupHeader()
		{
			ShowGroupHeader = State.Unspecified;
		}


		/// <summary>
		/// Gets or sets the size of the group header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The size of the group header.")]
		public int GroupHeaderSize
		{
			get
			{
				if (groupHeaderSize != -1)
					return groupHeaderSize;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.GroupHeaderSize;

				return 0;
			}
			// No range check; any value other than −1 counts as a local size, and the built-in
			// default is 0.
			set
			{
				if (groupHeaderSize == value)
					return;

				groupHeaderSize = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeGroupHeaderSize()
		{
			return groupHeaderSize != -1;
		}

		private void ResetGroupHeaderSize()
		{
			GroupHeaderSize = -1;
		}


		/// <summary>
		/// Gets or sets a value indicating whether to enable snapping.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether whether custom snapping is enabled.")]
		public State EnableSnapping
		{
			get
			{
				if (mouseAutoSnap != State.Unspecified)
					return mouseAutoSnap;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.EnableSnapping;

				// Snapping is enabled by default.
				return State.Enabled;
			}
			set
			{
				if (mouseAutoSnap == value)
					return;

				mouseAutoSnap = value;
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeEnableSnapping()
		{
			return mouseAutoSnap != State.Unspecified;
		}

		private void ResetEnableSnapping()
		{
			EnableSnapping = State.Unspecified;
		}

		/// <summary>
		/// Milestone mode overrides snapping. The check reads the local milestoneAsTask field only,
		/// so a milestone mode inherited from the appearance does not turn snapping off here.
		/// Example: a local EnableMilestoneMode of Enabled gives false whatever EnableSnapping is;
		/// otherwise the result is true only when the resolved EnableSnapping is Enabled.
		/// </summary>
		internal bool RealEnableSnapping
		{
			get
			{
				if (milestoneAsTask == State.Enabled)
					return false;

				return EnableSnapping == State.Enabled;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether users can move items anywhere in the control,
		/// not only in the first unoccupied row.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether users can drag items anywhere in the view, not only in the first unoccupied row.")]
		public State FreeDrag
		{
			get
			{
				if (mouseFreeDrag != State.Unspecified)
					return mouseFreeDrag;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.FreeDrag;

				// Free dragging is off by default; toggling it requests only a repaint.
				return State.Disabled;
			}
			set
			{
				if (mouseFreeDrag == value)
					return;

				mouseFreeDrag = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeFreeDrag()
		{
			return mouseFreeDrag != State.Unspecified;
		}

		private void ResetFreeDrag()
		{
			FreeDrag = State.Unspecified;
		}


		/// <summary>
		/// Gets or sets a value indicating whether items in the list view can be scrolled endlessly.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether items in the list view can be scrolled through.")]
		public State EnableVirtualItemSpace
		{
			get
			{
				if (virtualScroll != State.Unspecified)
					return virtualScroll;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.EnableVirtualItemSpace;

				return State.Disabled;
			}
			set
			{
				if (virtualScroll == value)
					return;

				virtualScroll = value;
				// Switching virtual item space requests a Full update.
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeEnableVirtualItemSpace()
		{
			return virtualScroll != State.Unspecified;
		}

		private void ResetEnableVirtualItemSpace()
		{
			EnableVirtualItemSpace = State.Unspecified;
		}


		/// <summary>
		/// Gets or sets the total number of lanes in a virtual List view.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The number of lanes in a List view whose EnableVirtualItemSpace is set to Enabled.")]
		public int TotalLaneCount
		{
			get
			{
				if (totalLaneCount != -1)
					return totalLaneCount;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.TotalLaneCount;

				return 0;
			}
			set
			{
				// No range check; any value other than −1 is stored, and each change requests a
				// Full update.
				if (totalLaneCount == value)
					return;

				totalLaneCount = value;
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeTotalLaneCount()
		{
			return totalLaneCount != -1;
		}

		private void ResetTotalLaneCount()
		{
			TotalLaneCount = -1;
		}


		/// <summary>
		/// Gets or sets a value indicating whether the List view displays navigation buttons.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether the List view displays navigation buttons.")]
		public State ShowNavigationButtons
		{
			get
			{
				if (showNavigationButtons != State.Unspecified)
					return showNavigationButtons;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.ShowNavigationButtons;

				return State.Disabled;
			}
			set
			{
				if (showNavigationButtons == value)
					return;

				showNavigationButtons = value;
				// Only ListViewHeader cell types are affected, with a layout update so the header
				// can make room for the buttons.
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListViewHeader);
			}
		}

		private bool ShouldSerializeShowNavigationButtons()
		{
			return showNavigationButtons != State.Unspecified;
		}

		private void ResetShowNavigationButtons()
		{
			ShowNavigationButtons = State.Unspecified;
		}


		/// <summary>
		/// Gets or sets the number of units to scroll when the user clicks the navigation buttons.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The number of units to scroll when the user clicks the navigation buttons.")]
		public int ScrollStep
		{
			get
			{
				if (navigationButtonStep != -1)
					return navigationButtonStep;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.ScrollStep;

				return 1;
			}
			set
			{
				// −1 resets; any other value must be 0 or more.
				if (value != -1 && value < 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("ScrollStep",
						string.Format(StringResources.GetString(22577), value, StringResources.GetString(22535), 0));

				if (navigationButtonStep == value)
					return;

				navigationButtonStep = value;
				// Reported as NoRedraw for the header cells, so the change is announced without
				// requesting a redraw.
				OnInternalSettingsChanged(UpdateType.NoRedraw, CellTypeFlags.ListViewHeader);
			}
		}

		private bool ShouldSerializeScrollStep()
		{
			return navigationButtonStep != -1;
		}

		private void ResetScrollStep()
		{
			ScrollStep = -1;
		}


		/// <summary>
		/// Gets or sets the number of subdivisions in the sub header.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The number of divisions in the sub-header.")]
		public int SubHeaderDivisions
		{
			get
			{
				if (subHeaderDivisions != -1)
					return subHeaderDivisions;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.SubHeaderDivisions;

				return 1;
			}
			set
			{
				// −1 resets; any other value must be at least 1. Example: 4 is stored and 0
				// throws; a change repaints the header cells.
				if (value != -1 && value < 1)
					ScheduleHelpers.ThrowArgumentOutOfRange("SubHeaderDivisions",
						string.Format(StringResources.GetString(23491), value, StringResources.GetString(22561), 1));

				if (subHeaderDivisions == value)
					return;

				subHeaderDivisions = value;
				OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.ListViewHeader);
			}
		}

		private bool ShouldSerializeSubHeaderDivisions()
		{
			return subHeaderDivisions != -1;
		}

		private void ResetSubHeaderDivisions()
		{
			SubHeaderDivisions = -1;
		}


		/// <summary>
		/// Gets or sets the snap amount unit type.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The time unit of the snap value.")]
		public TimeUnit SnapUnit
		{
			get
			{
				if (inSnapUnit != TimeUnit.Unspecified)
					return inSnapUnit;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.SnapUnit;

				// Falls back to the appearance, then to Second.
				return TimeUnit.Second;
			}
			set
			{
				if (inSnapUnit == value)
					return;

				inSnapUnit = value;
				// A snap unit change is reported as NoRedraw.
				OnInternalSettingsChanged(UpdateType.NoRedraw, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeSnapUnit()
		{
			return inSnapUnit != TimeUnit.Unspecified;
		}

		private void ResetSnapUnit()
		{
			SnapUnit = TimeUnit.Unspecified;
		}


		/// <summary>
		/// Gets or sets a value indicating whether milestone item rendering mode is turned on.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether milestone item rendering mode is turned on.")]
		public State EnableMilestoneMode
		{
			get
			{
				if (milestoneAsTask != State.Unspecified)
					return milestoneAsTask;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.EnableMilestoneMode;

				return State.Disabled;
			}
			set
			{
				if (milestoneAsTask == value)
					return;

				milestoneAsTask = value;
				// Toggling milestone mode requests a layout update; RealEnableSnapping also
				// depends on it.
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.ListView);
			}
		}

		private bool ShouldSerializeEnableMilestoneMode()
		{
			return milestoneAsTask != State.Unspecified;
		}

		private void ResetEnableMilestoneMode()
		{
			EnableMilestoneMode = State.Unspecified;
		}


		/// <summary>
		/// Gets or sets a value indicating whether weekends should be filtered.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies whether to hide weekend cells.")]
		public State FilterWeekends
		{
			get
			{
				if (fWeekends != State.Unspecified)
					return fWeekends;

				if (Calendar != null)
					return Calendar.GetAppearance().ListViewSettings.FilterWeekends;

				return State.Disabled;
			}
			set
			{
				if (fWeekends == value)
					return;

				fWeekends = value;
				// Requests a Full update with the NumElements cell types, unlike the ListView
				// flags the other properties use.
				OnInternalSettingsChanged(UpdateType.Full, CellTypeFlags.NumElements);
			}
		}

		internal State RealFilterWeekends
		{
			get
			{
				// Weekend filtering applies only when the resolved cell unit is Day. Example: with
				// CellUnits Hour this returns Disabled whatever FilterWeekends says.
				if (CellUnits != TimeUnit.Day)
					return State.Disabled;
				return FilterWeekends;
			}
		}

		private bool ShouldSerializeFilterWeekends()
		{
			return fWeekends != State.Unspecified;
		}

		private void ResetFilterWeekends()
		{
			FilterWeekends = State.Unspecified;
		}

		#endregion

		#region Internal helpers

		internal bool IsHorizontal
		{
			get { return Orientation == IxvoTran.Scheduling.WinForms.Orientation.Horizontal; }
		}

		internal bool IsVertical
		{
			get { return Orientation == IxvoTran.Scheduling.WinForms.Orientation.Vertical; }
		}

		/// <summary>
		/// Exposes the resolved Orientation as the base class's layout direction.
		/// </summary>
		internal override Orientation Layout
		{
			get { return Orientation; }
		}

		/// <summary>
		/// Turns a navigation key into the TimeSpan to add to keyDate. Each offset is the date
		/// AddTimeUnits returns minus keyDate, so the span follows the calendar's unit lengths
		/// rather than a fixed duration.
		/// </summary>
		internal override TimeSpan GetSnapOffset(
			DateTime keyDate, Keys keyCode, bool ctrlKey, Rectangle workingArea, RightToLeft rightToLeft)
		{
			// The owning calendar's system calendar is passed to every AddTimeUnits call, so unit
			// arithmetic follows that calendar.
			System.Globalization.Calendar c = Calendar.GetSystemCalendar();

			// Arrow keys move one CellUnits step only along the view's orientation. Page keys move
			// by VisibleCells units in either orientation.
			switch (keyCode)
			{
				// In a horizontal view, Left moves back one unit when left-to-right and forward
				// one unit when right-to-left. Example: CellUnits Day, left-to-right:
				// AddTimeUnits(keyDate, −1, Day) − keyDate is a negative one-day span.
				case Keys.Left:
					if (IsHorizontal)
						if (rightToLeft == RightToLeft.Yes)
							return ScheduleHelpers.AddTimeUnits(keyDate, 1, CellUnits, c) - keyDate;
						else
							return ScheduleHelpers.AddTimeUnits(keyDate, -1, CellUnits, c) - keyDate;
					// Left in a vertical view breaks out and ends with a zero offset.
					break;

				// Up moves back one unit, but only in a vertical view.
				case Keys.Up:
					if (IsVertical)
						return ScheduleHelpers.AddTimeUnits(keyDate, -1, CellUnits, c) - keyDate;
					break;

				// Mirror of Left: forward when left-to-right, back when right-to-left.
				case Keys.Right:
					if (IsHorizontal)
						if (rightToLeft == RightToLeft.Yes)
							return ScheduleHelpers.AddTimeUnits(keyDate, -1, CellUnits, c) - keyDate;
						else
							return ScheduleHelpers.AddTimeUnits(keyDate, 1, CellUnits, c) - keyDate;
					break;

				// Down moves forward one unit, but only in a vertical view.
				case Keys.Down:
					if (IsVertical)
						return ScheduleHelpers.AddTimeUnits(keyDate, 1, CellUnits, c) - keyDate;
					break;

				// Uses VisibleCells, not RealVisibleCells. Example: VisibleCells 7 and CellUnits
				// Day give the span from keyDate back seven days.
				case Keys.PageUp:
					return ScheduleHelpers.AddTimeUnits(keyDate, -VisibleCells, CellUnits, c) - keyDate;

				case Keys.PageDown:
					// Forward by VisibleCells units, the same size as the PageUp step.
					return ScheduleHelpers.AddTimeUnits(keyDate, VisibleCells, CellUnits, c) - keyDate;
			}

			// Any other key, or an arrow across the orientation, yields no offset.
			return TimeSpan.Zero;
		}

		#endregion
	}
}
