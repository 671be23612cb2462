using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Defines the settings of the timetable view: the dates shown, the time range and cell time,
	/// the sizes of headers, timelines and cells, and the styles of its parts.
	/// </summary>
	public class TimetableSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the TimetableSettings class. The styles are coerced here so that
		/// each instance has style objects of its own from the start.
		/// </summary>
		public TimetableSettings()
		{
			CoerceValue(CalendarStyleProperty);
			CoerceValue(HeaderStyleProperty);
			CoerceValue(SubHeaderStyleProperty);
			CoerceValue(CellStyleProperty);
			CoerceValue(WorkTimeCellStyleProperty);
			CoerceValue(TimelineStyleProperty);
			CoerceValue(SelectedElementsStyleProperty);
			dates = new DateCollection();
			dates.CollectionChanged += (s, e) => RaiseChanged(MetadataFlags.AffectsLayout);
		}

		/// <summary>
		/// Identifies the CalendarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the HeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyProperty.Register("HeaderStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the SubHeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SubHeaderStyleProperty =
			DependencyProperty.Register("SubHeaderStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the CellStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CellStyleProperty =
			DependencyProperty.Register("CellStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the WorkTimeCellStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty WorkTimeCellStyleProperty =
			DependencyProperty.Register("WorkTimeCellStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the TimelineStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty TimelineStyleProperty =
			DependencyProperty.Register("TimelineStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the SelectedElementsStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsStyleProperty =
			DependencyProperty.Register("SelectedElementsStyle", typeof(CalendarStyle), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the CellTime dependency property.
		/// </summary>
		public static readonly DependencyProperty CellTimeProperty =
			DependencyProperty.Register("CellTime", typeof(TimeSpan), typeof(TimetableSettings),
				new CalendarPropertyMetadata(TimeSpan.FromMinutes(30), OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the CellSize dependency property.
		/// </summary>
		public static readonly DependencyProperty CellSizeProperty =
			DependencyProperty.Register("CellSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(20, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ColumnBandSize dependency property.
		/// </summary>
		public static readonly DependencyProperty ColumnBandSizeProperty =
			DependencyProperty.Register("ColumnBandSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(0, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the DayHeaderMinSize dependency property.
		/// </summary>
		public static readonly DependencyProperty DayHeaderMinSizeProperty =
			DependencyProperty.Register("DayHeaderMinSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(20, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the InfoHeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty InfoHeaderSizeProperty =
			DependencyProperty.Register("InfoHeaderSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(20, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the EnableCollisions dependency property.
		/// </summary>
		public static readonly DependencyProperty EnableCollisionsProperty =
			DependencyProperty.Register("EnableCollisions", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the EnableDayItems dependency property.
		/// </summary>
		public static readonly DependencyProperty EnableDayItemsProperty =
			DependencyProperty.Register("EnableDayItems", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the EnableSnapping dependency property.
		/// </summary>
		public static readonly DependencyProperty EnableSnappingProperty =
			DependencyProperty.Register("EnableSnapping", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the EndTime dependency property.
		/// </summary>
		public static readonly DependencyProperty EndTimeProperty =
			DependencyProperty.Register("EndTime", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(1440, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ExpandActiveItemOn dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandActiveItemOnProperty =
			DependencyProperty.Register("ExpandActiveItemOn", typeof(ItemAction), typeof(TimetableSettings),
				new CalendarPropertyMetadata(ItemAction.None, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the GeneralFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty GeneralFormatProperty =
			DependencyProperty.Register("GeneralFormat", typeof(string), typeof(TimetableSettings),
				new CalendarPropertyMetadata("h:mm", OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the GroupHours dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupHoursProperty =
			DependencyProperty.Register("GroupHours", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the HeaderDateFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderDateFormatProperty =
			DependencyProperty.Register("HeaderDateFormat", typeof(string), typeof(TimetableSettings),
				new CalendarPropertyMetadata("dddd dd MMM", OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the InfoHeaderBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty InfoHeaderBrushProperty =
			DependencyProperty.Register("InfoHeaderBrush", typeof(Brush), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ItemOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemOffsetProperty =
			DependencyProperty.Register("ItemOffset", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(0, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the MainHeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty MainHeaderSizeProperty =
			DependencyProperty.Register("MainHeaderSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(28, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the MaxAllDayItems dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxAllDayItemsProperty =
			DependencyProperty.Register("MaxAllDayItems", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(4, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the MinColumnSize dependency property.
		/// </summary>
		public static readonly DependencyProperty MinColumnSizeProperty =
			DependencyProperty.Register("MinColumnSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(20, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the MinItemSize dependency property.
		/// </summary>
		public static readonly DependencyProperty MinItemSizeProperty =
			DependencyProperty.Register("MinItemSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(15, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the MinuteFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty MinuteFormatProperty =
			DependencyProperty.Register("MinuteFormat", typeof(MinuteFormat), typeof(TimetableSettings),
				new CalendarPropertyMetadata(MinuteFormat.LeadingZero, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the NowBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty NowBrushProperty =
			DependencyProperty.Register("NowBrush", typeof(Brush), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the NowFillBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty NowFillBrushProperty =
			DependencyProperty.Register("NowFillBrush", typeof(Brush), typeof(TimetableSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TimetableSettings),
				new CalendarPropertyMetadata(Orientation.Vertical, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ReverseGrouping dependency property.
		/// </summary>
		public static readonly DependencyProperty ReverseGroupingProperty =
			DependencyProperty.Register("ReverseGrouping", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the RotateHeaderTexts dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateHeaderTextsProperty =
			DependencyProperty.Register("RotateHeaderTexts", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the RotateTimelineTexts dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateTimelineTextsProperty =
			DependencyProperty.Register("RotateTimelineTexts", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ScrollStep dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollStepProperty =
			DependencyProperty.Register("ScrollStep", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(1, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the SecondTimelineOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty SecondTimelineOffsetProperty =
			DependencyProperty.Register("SecondTimelineOffset", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(1, OnPropertyChanged, MetadataFlags.Timelines));

		/// <summary>
		/// Identifies the SecondTimelinePosition dependency property.
		/// </summary>
		public static readonly DependencyProperty SecondTimelinePositionProperty =
			DependencyProperty.Register("SecondTimelinePosition", typeof(Alignment), typeof(TimetableSettings),
				new CalendarPropertyMetadata(Alignment.None, OnPropertyChanged, MetadataFlags.Timelines));

		/// <summary>
		/// Identifies the SelectWholeDayOnHeaderClick dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectWholeDayOnHeaderClickProperty =
			DependencyProperty.Register("SelectWholeDayOnHeaderClick", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the ShowAM dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowAMProperty =
			DependencyProperty.Register("ShowAM", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowCurrentTime dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowCurrentTimeProperty =
			DependencyProperty.Register("ShowCurrentTime", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowDayHeader dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowDayHeaderProperty =
			DependencyProperty.Register("ShowDayHeader", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ShowInfoHeader dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowInfoHeaderProperty =
			DependencyProperty.Register("ShowInfoHeader", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ShowItemSpans dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowItemSpansProperty =
			DependencyProperty.Register("ShowItemSpans", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the ShowMinutesInHourHeaders dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMinutesInHourHeadersProperty =
			DependencyProperty.Register("ShowMinutesInHourHeaders", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowMoreItemsCue dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMoreItemsCueProperty =
			DependencyProperty.Register("ShowMoreItemsCue", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowNavigationButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty =
			DependencyProperty.Register("ShowNavigationButtons", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ShowPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowPaddingProperty =
			DependencyProperty.Register("ShowPadding", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the ShowWorkTime dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowWorkTimeProperty =
			DependencyProperty.Register("ShowWorkTime", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the SnapUnit dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitProperty =
			DependencyProperty.Register("SnapUnit", typeof(TimeUnit), typeof(TimetableSettings),
				new CalendarPropertyMetadata(TimeUnit.Second, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the SnapUnitCount dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitCountProperty =
			DependencyProperty.Register("SnapUnitCount", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(1, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the StartTime dependency property.
		/// </summary>
		public static readonly DependencyProperty StartTimeProperty =
			DependencyProperty.Register("StartTime", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(0, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the SubHeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty SubHeaderSizeProperty =
			DependencyProperty.Register("SubHeaderSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(24, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the TimelineSize dependency property.
		/// </summary>
		public static readonly DependencyProperty TimelineSizeProperty =
			DependencyProperty.Register("TimelineSize", typeof(int), typeof(TimetableSettings),
				new CalendarPropertyMetadata(75, OnPropertyChanged, MetadataFlags.AffectsLayout));

		/// <summary>
		/// Identifies the TwelveHourFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty TwelveHourFormatProperty =
			DependencyProperty.Register("TwelveHourFormat", typeof(bool), typeof(TimetableSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the WorkTimeEnd dependency property.
		/// </summary>
		public static readonly DependencyProperty WorkTimeEndProperty =
			DependencyProperty.Register("WorkTimeEnd", typeof(TimeSpan), typeof(TimetableSettings),
				new CalendarPropertyMetadata(TimeSpan.FromHours(17), OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the WorkTimeStart dependency property.
		/// </summary>
		public static readonly DependencyProperty WorkTimeStartProperty =
			DependencyProperty.Register("WorkTimeStart", typeof(TimeSpan), typeof(TimetableSettings),
				new CalendarPropertyMetadata(TimeSpan.FromHours(8), OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Gets or sets the style of the timetable area.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the main (date) headers.
		/// </summary>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the sub-headers (resources).
		/// </summary>
		public CalendarStyle SubHeaderStyle
		{
			get { return (CalendarStyle)GetValue(SubHeaderStyleProperty); }
			set { SetValue(SubHeaderStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the time cells.
		/// </summary>
		public CalendarStyle CellStyle
		{
			get { return (CalendarStyle)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the cells within the working time.
		/// </summary>
		public CalendarStyle WorkTimeCellStyle
		{
			get { return (CalendarStyle)GetValue(WorkTimeCellStyleProperty); }
			set { SetValue(WorkTimeCellStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the timeline (hour headers).
		/// </summary>
		public CalendarStyle TimelineStyle
		{
			get { return (CalendarStyle)GetValue(TimelineStyleProperty); }
			set { SetValue(TimelineStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the selected cells.
		/// </summary>
		public CalendarStyle SelectedElementsStyle
		{
			get { return (CalendarStyle)GetValue(SelectedElementsStyleProperty); }
			set { SetValue(SelectedElementsStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the time span of one timetable cell.
		/// </summary>
		public TimeSpan CellTime
		{
			get { return (TimeSpan)GetValue(CellTimeProperty); }
			set { SetValue(CellTimeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of a cell along the time axis.
		/// </summary>
		public int CellSize
		{
			get { return (int)GetValue(CellSizeProperty); }
			set { SetValue(CellSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the band at the side of each column where items cannot be placed.
		/// </summary>
		public int ColumnBandSize
		{
			get { return (int)GetValue(ColumnBandSizeProperty); }
			set { SetValue(ColumnBandSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimal size of the day header.
		/// </summary>
		public int DayHeaderMinSize
		{
			get { return (int)GetValue(DayHeaderMinSizeProperty); }
			set { SetValue(DayHeaderMinSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the info header.
		/// </summary>
		public int InfoHeaderSize
		{
			get { return (int)GetValue(InfoHeaderSizeProperty); }
			set { SetValue(InfoHeaderSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether overlapping items are placed side by side.
		/// </summary>
		public bool EnableCollisions
		{
			get { return (bool)GetValue(EnableCollisionsProperty); }
			set { SetValue(EnableCollisionsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether items that last a day or more are shown in the day header.
		/// </summary>
		public bool EnableDayItems
		{
			get { return (bool)GetValue(EnableDayItemsProperty); }
			set { SetValue(EnableDayItemsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether dragged items snap to SnapUnit.
		/// </summary>
		public bool EnableSnapping
		{
			get { return (bool)GetValue(EnableSnappingProperty); }
			set { SetValue(EnableSnappingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the end of the displayed time range, in minutes from midnight.
		/// </summary>
		public int EndTime
		{
			get { return (int)GetValue(EndTimeProperty); }
			set { SetValue(EndTimeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the actions during which the active item is expanded.
		/// </summary>
		public ItemAction ExpandActiveItemOn
		{
			get { return (ItemAction)GetValue(ExpandActiveItemOnProperty); }
			set { SetValue(ExpandActiveItemOnProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the timeline texts.
		/// </summary>
		public string GeneralFormat
		{
			get { return (string)GetValue(GeneralFormatProperty); }
			set { SetValue(GeneralFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the cells of an hour are grouped in the timeline.
		/// </summary>
		public bool GroupHours
		{
			get { return (bool)GetValue(GroupHoursProperty); }
			set { SetValue(GroupHoursProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the date headers.
		/// </summary>
		public string HeaderDateFormat
		{
			get { return (string)GetValue(HeaderDateFormatProperty); }
			set { SetValue(HeaderDateFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the info header.
		/// </summary>
		public Brush InfoHeaderBrush
		{
			get { return (Brush)GetValue(InfoHeaderBrushProperty); }
			set { SetValue(InfoHeaderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset of the items from the start of their cells.
		/// </summary>
		public int ItemOffset
		{
			get { return (int)GetValue(ItemOffsetProperty); }
			set { SetValue(ItemOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the main header.
		/// </summary>
		public int MainHeaderSize
		{
			get { return (int)GetValue(MainHeaderSizeProperty); }
			set { SetValue(MainHeaderSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of all-day items shown in the day header.
		/// </summary>
		public int MaxAllDayItems
		{
			get { return (int)GetValue(MaxAllDayItemsProperty); }
			set { SetValue(MaxAllDayItemsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimal size of a date column.
		/// </summary>
		public int MinColumnSize
		{
			get { return (int)GetValue(MinColumnSizeProperty); }
			set { SetValue(MinColumnSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimal size of an item along the time axis.
		/// </summary>
		public int MinItemSize
		{
			get { return (int)GetValue(MinItemSizeProperty); }
			set { SetValue(MinItemSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets how minutes are shown in the timeline.
		/// </summary>
		public MinuteFormat MinuteFormat
		{
			get { return (MinuteFormat)GetValue(MinuteFormatProperty); }
			set { SetValue(MinuteFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the current-time marker.
		/// </summary>
		public Brush NowBrush
		{
			get { return (Brush)GetValue(NowBrushProperty); }
			set { SetValue(NowBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush that fills the time before the current-time marker.
		/// </summary>
		public Brush NowFillBrush
		{
			get { return (Brush)GetValue(NowFillBrushProperty); }
			set { SetValue(NowFillBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether time runs down (vertical) or across (horizontal).
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether resources are grouped above dates instead of below them.
		/// </summary>
		public bool ReverseGrouping
		{
			get { return (bool)GetValue(ReverseGroupingProperty); }
			set { SetValue(ReverseGroupingProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the header texts are rotated in the horizontal timetable.
		/// </summary>
		public bool RotateHeaderTexts
		{
			get { return (bool)GetValue(RotateHeaderTextsProperty); }
			set { SetValue(RotateHeaderTextsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the timeline texts are rotated in the horizontal timetable.
		/// </summary>
		public bool RotateTimelineTexts
		{
			get { return (bool)GetValue(RotateTimelineTextsProperty); }
			set { SetValue(RotateTimelineTextsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of cells scrolled at once.
		/// </summary>
		public int ScrollStep
		{
			get { return (int)GetValue(ScrollStepProperty); }
			set { SetValue(ScrollStepProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset, in hours, of the second timeline.
		/// </summary>
		public int SecondTimelineOffset
		{
			get { return (int)GetValue(SecondTimelineOffsetProperty); }
			set { SetValue(SecondTimelineOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets where the second timeline is shown.
		/// </summary>
		public Alignment SecondTimelinePosition
		{
			get { return (Alignment)GetValue(SecondTimelinePositionProperty); }
			set { SetValue(SecondTimelinePositionProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether a click on a day header selects the whole day.
		/// </summary>
		public bool SelectWholeDayOnHeaderClick
		{
			get { return (bool)GetValue(SelectWholeDayOnHeaderClickProperty); }
			set { SetValue(SelectWholeDayOnHeaderClickProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether AM and PM are shown in the timeline.
		/// </summary>
		public bool ShowAM
		{
			get { return (bool)GetValue(ShowAMProperty); }
			set { SetValue(ShowAMProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the current time is marked.
		/// </summary>
		public bool ShowCurrentTime
		{
			get { return (bool)GetValue(ShowCurrentTimeProperty); }
			set { SetValue(ShowCurrentTimeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the day (all-day items) header is shown.
		/// </summary>
		public bool ShowDayHeader
		{
			get { return (bool)GetValue(ShowDayHeaderProperty); }
			set { SetValue(ShowDayHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the info header is shown above the dates.
		/// </summary>
		public bool ShowInfoHeader
		{
			get { return (bool)GetValue(ShowInfoHeaderProperty); }
			set { SetValue(ShowInfoHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the time span of items is marked next to them.
		/// </summary>
		public bool ShowItemSpans
		{
			get { return (bool)GetValue(ShowItemSpansProperty); }
			set { SetValue(ShowItemSpansProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether minutes are shown in the hour headers.
		/// </summary>
		public bool ShowMinutesInHourHeaders
		{
			get { return (bool)GetValue(ShowMinutesInHourHeadersProperty); }
			set { SetValue(ShowMinutesInHourHeadersProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether a cue marks cells that have more items than are shown.
		/// </summary>
		public bool ShowMoreItemsCue
		{
			get { return (bool)GetValue(ShowMoreItemsCueProperty); }
			set { SetValue(ShowMoreItemsCueProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether navigation buttons are shown in the header.
		/// </summary>
		public bool ShowNavigationButtons
		{
			get { return (bool)GetValue(ShowNavigationButtonsProperty); }
			set { SetValue(ShowNavigationButtonsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the padding before the first and after the last cell is shown.
		/// </summary>
		public bool ShowPadding
		{
			get { return (bool)GetValue(ShowPaddingProperty); }
			set { SetValue(ShowPaddingProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the working time is shown with its own cell style.
		/// </summary>
		public bool ShowWorkTime
		{
			get { return (bool)GetValue(ShowWorkTimeProperty); }
			set { SetValue(ShowWorkTimeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the unit dragged items snap to.
		/// </summary>
		public TimeUnit SnapUnit
		{
			get { return (TimeUnit)GetValue(SnapUnitProperty); }
			set { SetValue(SnapUnitProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of snap units dragged items snap to.
		/// </summary>
		public int SnapUnitCount
		{
			get { return (int)GetValue(SnapUnitCountProperty); }
			set { SetValue(SnapUnitCountProperty, value); }
		}

		/// <summary>
		/// Gets or sets the start of the displayed time range, in minutes from midnight.
		/// </summary>
		public int StartTime
		{
			get { return (int)GetValue(StartTimeProperty); }
			set { SetValue(StartTimeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the sub-header.
		/// </summary>
		public int SubHeaderSize
		{
			get { return (int)GetValue(SubHeaderSizeProperty); }
			set { SetValue(SubHeaderSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the timeline.
		/// </summary>
		public int TimelineSize
		{
			get { return (int)GetValue(TimelineSizeProperty); }
			set { SetValue(TimelineSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the timeline uses the twelve-hour format.
		/// </summary>
		public bool TwelveHourFormat
		{
			get { return (bool)GetValue(TwelveHourFormatProperty); }
			set { SetValue(TwelveHourFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the end of the working time.
		/// </summary>
		public TimeSpan WorkTimeEnd
		{
			get { return (TimeSpan)GetValue(WorkTimeEndProperty); }
			set { SetValue(WorkTimeEndProperty, value); }
		}

		/// <summary>
		/// Gets or sets the start of the working time.
		/// </summary>
		public TimeSpan WorkTimeStart
		{
			get { return (TimeSpan)GetValue(WorkTimeStartProperty); }
			set { SetValue(WorkTimeStartProperty, value); }
		}

		private readonly DateCollection dates;
		
		/// <summary>
		/// Gets the dates whose columns the timetable shows.
		/// </summary>
		public DateCollection Dates
		{
			get { return dates; }
		}
		
		/// <summary>
		/// Gets whether time runs down the view.
		/// </summary>
		internal bool IsVertical
		{
			get { return Orientation == Orientation.Vertical; }
		}
		
		/// <summary>
		/// Gets the end of the displayed time range in minutes; an end before the start reads as the
		/// start, so the range is never negative.
		/// </summary>
		internal int RealEndTime
		{
			get { return Math.Max(EndTime, StartTime); }
		}
	}
}
