/*
 * Holds a resource view's layout, style and timeline settings as WPF dependency properties on a
 * CalendarSettings subclass. Each property is registered with CalendarPropertyMetadata, which
 * pairs a default with one of two change callbacks, OnPropertyChanged or OnViewPropertyChanged;
 * most properties also add MetadataFlags or a coercion callback. The constructor forces coercion
 * of the null-defaulted style and timeline-settings properties. Two internal read-only properties
 * derive the effective row-header and row-expansion behaviour from ViewStyle. ResourceViewTimeline
 * reads the timeline settings, CellSize, TickSize, GroupRowHeader and RowHeaderSize when it builds
 * its header rows.
 */
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	public sealed class ResourceViewSettings : CalendarSettings
	{
        #region Dependency Properties

        /// <summary>
        /// Defaults to 1, the only int property here with a non-zero default. Unlike most layout
        /// properties, its changes go through OnPropertyChanged with the Grid flag rather than
        /// through OnViewPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty VisibleRowsProperty =
            DependencyProperty.Register(
            "VisibleRows",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                1,
                OnPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// This and the next four CalendarStyle properties default to null and share
        /// CoerceStyleProperty. Their effective values therefore come from that callback once the
        /// constructor has coerced them.
        /// </summary>
        public static readonly DependencyProperty CalendarStyleProperty =
            DependencyProperty.Register(
            "CalendarStyle",
            typeof(CalendarStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceStyleProperty));

        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyProperty.Register(
            "HeaderStyle",
            typeof(CalendarStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceStyleProperty));

        public static readonly DependencyProperty CellStyleProperty =
            DependencyProperty.Register(
            "CellStyle",
            typeof(CalendarStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceStyleProperty));

        /// <summary>
        /// Same null default and coercion as the other style properties; whatever the coercion
        /// returns is what readers of WeekendStyle get.
        /// </summary>
        public static readonly DependencyProperty WeekendStyleProperty =
            DependencyProperty.Register(
            "WeekendStyle",
            typeof(CalendarStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceStyleProperty));

        public static readonly DependencyProperty SelectedElementsStyleProperty =
            DependencyProperty.Register(
            "SelectedElementsStyle",
            typeof(CalendarStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceStyleProperty));

        /// <summary>
        /// Defaults to General. Setting it to Timeline changes what RealGroupRowHeader and
        /// RealExpandableRows return without altering the stored GroupRowHeader or ExpandableRows
        /// values.
        /// </summary>
        public static readonly DependencyProperty ViewStyleProperty =
            DependencyProperty.Register(
            "ViewStyle",
            typeof(ResourceViewStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                ResourceViewStyle.General,
                OnViewPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// ResourceViewTimeline uses CellSize as the pixel width of every header column. It also
        /// divides one bottom-timeline step's tick span by CellSize, so this value sets how many
        /// ticks one pixel stands for.
        /// </summary>
        public static readonly DependencyProperty CellSizeProperty =
            DependencyProperty.Register(
            "CellSize",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// Becomes the Height of each bottom-aligned tick line that ResourceViewTimeline creates.
        /// It is read only when a line is first created, so lines reused by later refreshes keep
        /// the height they were created with.
        /// </summary>
        public static readonly DependencyProperty TickSizeProperty =
            DependencyProperty.Register(
            "TickSize",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// The only property here registered with the Timelines flag; it uses the same
        /// OnViewPropertyChanged callback as the other layout values.
        /// </summary>
        public static readonly DependencyProperty TimelinesProperty =
            DependencyProperty.Register(
            "Timelines",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Timelines));

        /// <summary>
        /// The three TimelineSettings properties default to null and share
        /// CoerceTimelineSettingsProperty. A ResourceViewTimeline picks one of them according to
        /// its Type. The bottom settings' Unit and UnitCount also set the column step for the top
        /// and middle rows.
        /// </summary>
        public static readonly DependencyProperty BottomTimelineSettingsProperty =
            DependencyProperty.Register(
            "BottomTimelineSettings",
            typeof(TimelineSettings),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceTimelineSettingsProperty));

        public static readonly DependencyProperty MiddleTimelineSettingsProperty =
            DependencyProperty.Register(
            "MiddleTimelineSettings",
            typeof(TimelineSettings),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceTimelineSettingsProperty));

        public static readonly DependencyProperty TopTimelineSettingsProperty =
            DependencyProperty.Register(
            "TopTimelineSettings",
            typeof(TimelineSettings),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnPropertyChanged,
                CoerceTimelineSettingsProperty));

        /// <summary>
        /// LaneSize, EnableSnapping, MinItemSize, SnapUnit and SnapUnitCount carry ItemPositions in
        /// addition to Grid, unlike the properties flagged with Grid alone.
        /// </summary>
        public static readonly DependencyProperty LaneSizeProperty =
            DependencyProperty.Register(
            "LaneSize",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid | MetadataFlags.ItemPositions));

        /// <summary>
        /// Stored value only: RealGroupRowHeader overrides it to true in Timeline view.
        /// ResourceViewTimeline reads this stored value, not RealGroupRowHeader, when it decides
        /// whether to subtract RowHeaderSize from the available header width.
        /// </summary>
        public static readonly DependencyProperty GroupRowHeaderProperty =
            DependencyProperty.Register(
            "GroupRowHeader",
            typeof(bool),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                false,
                OnViewPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// RowHeaderSize, ExpandableRows, GridStyle and ExpandActiveItemOn are registered without
        /// flags, so their metadata carries only the OnViewPropertyChanged callback.
        /// </summary>
        public static readonly DependencyProperty RowHeaderSizeProperty =
            DependencyProperty.Register(
            "RowHeaderSize",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged));

        /// <summary>
        /// Stored value only: RealExpandableRows reports false in Timeline view whatever is stored
        /// here.
        /// </summary>
        public static readonly DependencyProperty ExpandableRowsProperty =
            DependencyProperty.Register(
            "ExpandableRows",
            typeof(bool),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                false,
                OnViewPropertyChanged));

        /// <summary>
        /// Snapping is off by default, although SnapUnit and SnapUnitCount still hold their own
        /// defaults.
        /// </summary>
        public static readonly DependencyProperty EnableSnappingProperty =
            DependencyProperty.Register(
            "EnableSnapping",
            typeof(bool),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                false,
                OnViewPropertyChanged,
                MetadataFlags.Grid | MetadataFlags.ItemPositions));

        /// <summary>
        /// Internal; default(LineStyle) is the first value of that enum.
        /// </summary>
        internal static readonly DependencyProperty GridStyleProperty =
            DependencyProperty.Register(
            "GridStyle",
            typeof(LineStyle),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                default(LineStyle),
                OnViewPropertyChanged));

        /// <summary>
        /// Defaults to 0 and carries both the Grid and ItemPositions flags.
        /// </summary>
        public static readonly DependencyProperty MinItemSizeProperty =
            DependencyProperty.Register(
            "MinItemSize",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid | MetadataFlags.ItemPositions));

        /// <summary>
        /// Together with SnapUnitCount this defaults to TimeUnit.Second with a count of 0.
        /// </summary>
        public static readonly DependencyProperty SnapUnitProperty =
            DependencyProperty.Register(
            "SnapUnit",
            typeof(TimeUnit),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                TimeUnit.Second,
                OnViewPropertyChanged,
                MetadataFlags.Grid | MetadataFlags.ItemPositions));

        public static readonly DependencyProperty SnapUnitCountProperty =
            DependencyProperty.Register(
            "SnapUnitCount",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid | MetadataFlags.ItemPositions));

        /// <summary>
        /// Defaults to ItemAction.None.
        /// </summary>
        public static readonly DependencyProperty ExpandActiveItemOnProperty =
            DependencyProperty.Register(
            "ExpandActiveItemOn",
            typeof(ItemAction),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                ItemAction.None,
                OnViewPropertyChanged));

        /// <summary>
        /// Null by default; a new template is flagged Grid like the other row-header layout values.
        /// </summary>
        public static readonly DependencyProperty RowHeaderTemplateProperty =
            DependencyProperty.Register(
            "RowHeaderTemplate",
            typeof(DataTemplate),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                null,
                OnViewPropertyChanged,
                MetadataFlags.Grid));

        /// <summary>
        /// Carries only the Grid flag, whereas LaneSize also carries ItemPositions.
        /// </summary>
        public static readonly DependencyProperty LaneCountProperty =
            DependencyProperty.Register(
            "LaneCount",
            typeof(int),
            typeof(ResourceViewSettings),
            new CalendarPropertyMetadata(
                0,
                OnViewPropertyChanged,
                MetadataFlags.Grid));
        #endregion

        #region Methods

        /// <summary>
        /// WPF does not run a coerce callback against a property's default value until the value is
        /// set or CoerceValue is called. These eight calls make CoerceStyleProperty and
        /// CoerceTimelineSettingsProperty produce the effective styles and timeline settings from
        /// construction on, rather than leaving the raw null defaults in place.
        /// </summary>
        public ResourceViewSettings()
        {
            CoerceValue(CalendarStyleProperty);
            CoerceValue(HeaderStyleProperty);
            CoerceValue(CellStyleProperty);
            CoerceValue(WeekendStyleProperty);
            CoerceValue(SelectedElementsStyleProperty);
            CoerceValue(TopTimelineSettingsProperty);
            CoerceValue(MiddleTimelineSettingsProperty);
            CoerceValue(BottomTimelineSettingsProperty);
        }

        #endregion

        #region Properties

        public CalendarStyle CalendarStyle
        {
            get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
            set { SetValue(CalendarStyleProperty, value); }
        }

        public CalendarStyle HeaderStyle
        {
            get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        public CalendarStyle CellStyle
        {
            get { return (CalendarStyle)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }

        public CalendarStyle WeekendStyle
        {
            get { return (CalendarStyle)GetValue(WeekendStyleProperty); }
            set { SetValue(WeekendStyleProperty, value); }
        }

        public CalendarStyle SelectedElementsStyle
        {
            get { return (CalendarStyle)GetValue(SelectedElementsStyleProperty); }
            set { SetValue(SelectedElementsStyleProperty, value); }
        }

        public ResourceViewStyle ViewStyle
        {
            get { return (ResourceViewStyle)GetValue(ViewStyleProperty); }
            set { SetValue(ViewStyleProperty, value); }
        }

        public int CellSize
        {
            get { return (int)GetValue(CellSizeProperty); }
            set { SetValue(CellSizeProperty, value); }
        }

        public int TickSize
        {
            get { return (int)GetValue(TickSizeProperty); }
            set { SetValue(TickSizeProperty, value); }
        }

        public int Timelines
        {
            get { return (int)GetValue(TimelinesProperty); }
            set { SetValue(TimelinesProperty, value); }
        }

        public TimelineSettings BottomTimelineSettings
        {
            get { return (TimelineSettings)GetValue(BottomTimelineSettingsProperty); }
            set { SetValue(BottomTimelineSettingsProperty, value); }
        }

        public TimelineSettings MiddleTimelineSettings
        {
            get { return (TimelineSettings)GetValue(MiddleTimelineSettingsProperty); }
            set { SetValue(MiddleTimelineSettingsProperty, value); }
        }

        public TimelineSettings TopTimelineSettings
        {
            get { return (TimelineSettings)GetValue(TopTimelineSettingsProperty); }
            set { SetValue(TopTimelineSettingsProperty, value); }
        }

        public int LaneSize
        {
            get { return (int)GetValue(LaneSizeProperty); }
            set { SetValue(LaneSizeProperty, value); }
        }

        public bool GroupRowHeader
        {
            get { return (bool)GetValue(GroupRowHeaderProperty); }
            set { SetValue(GroupRowHeaderProperty, value); }
        }

        /// <summary>
        /// Effective row-header grouping: Timeline view always groups, and every other view returns
        /// GroupRowHeader. For example, ViewStyle Timeline with GroupRowHeader false yields true.
        /// </summary>
        internal bool RealGroupRowHeader
        {
            get
            {
                // Only Timeline is tested, so General and any other style fall through to the
                // stored flag.
                if (ViewStyle == ResourceViewStyle.Timeline)
                    return true;

                return GroupRowHeader;
            }
        }

        public int RowHeaderSize
        {
            get { return (int)GetValue(RowHeaderSizeProperty); }
            set { SetValue(RowHeaderSizeProperty, value); }
        }

        public bool ExpandableRows
        {
            get { return (bool)GetValue(ExpandableRowsProperty); }
            set { SetValue(ExpandableRowsProperty, value); }
        }

        /// <summary>
        /// Effective row expansion: Timeline view never allows it, so ExpandableRows true with
        /// ViewStyle Timeline yields false. Other views pass the stored value through unchanged.
        /// </summary>
        internal bool RealExpandableRows
        {
            get
            {
                // Mirrors RealGroupRowHeader's test, but forces the opposite boolean.
                if (ViewStyle == ResourceViewStyle.Timeline)
                    return false;

                return ExpandableRows;
            }
        }

        public ItemAction ExpandActiveItemOn
        {
            get { return (ItemAction)GetValue(ExpandActiveItemOnProperty); }
            set { SetValue(ExpandActiveItemOnProperty, value); }
        }

        internal LineStyle GridStyle
        {
            get { return (LineStyle)GetValue(GridStyleProperty); }
            set { SetValue(GridStyleProperty, value); }
        }

        public int MinItemSize
        {
            get { return (int)GetValue(MinItemSizeProperty); }
            set { SetValue(MinItemSizeProperty, value); }
        }

        public bool EnableSnapping
        {
            get { return (bool)GetValue(EnableSnappingProperty); }
            set { SetValue(EnableSnappingProperty, value); }
        }

        public TimeUnit SnapUnit
        {
            get { return (TimeUnit)GetValue(SnapUnitProperty); }
            set { SetValue(SnapUnitProperty, value); }
        }

        public int SnapUnitCount
        {
            get { return (int)GetValue(SnapUnitCountProperty); }
            set { SetValue(SnapUnitCountProperty, value); }
        }

        public int VisibleRows
        {
            get { return (int)GetValue(VisibleRowsProperty); }
            set { SetValue(VisibleRowsProperty, value); }
        }

        public DataTemplate RowHeaderTemplate
        {
            get { return (DataTemplate)GetValue(RowHeaderTemplateProperty); }
            set { SetValue(RowHeaderTemplateProperty, value); }
        }

        public int LaneCount
        {
            get { return (int)GetValue(LaneCountProperty); }
            set { SetValue(LaneCountProperty, value); }
        }

		#endregion
	}
}
