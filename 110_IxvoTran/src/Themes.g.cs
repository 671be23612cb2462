using System;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Style = IxvoTran.Scheduling.Style;
using Brush = IxvoTran.Drawing.Brush;
using State = IxvoTran.Scheduling.WinForms.State;
using Orientation = IxvoTran.Scheduling.WinForms.Orientation;
using ShadowStyle = IxvoTran.Scheduling.ShadowStyle;
using TimeUnit = IxvoTran.Scheduling.WinForms.TimeUnit;
using Position = IxvoTran.Scheduling.WinForms.Position;
using LineStyle = IxvoTran.Scheduling.WinForms.LineStyle;
using Alignment = IxvoTran.Alignment;
using TextAlignment = IxvoTran.Drawing.TextAlignment;
using ImageAlignment = IxvoTran.Drawing.ImageAlignment;

[System.ComponentModel.ToolboxItem(false)]
internal sealed class ConfigurableTheme : Theme
{
	private MonthSettings monthSettings;
	private MonthRangeSettings monthRangeSettings;
	private ListViewSettings listViewSettings;
	private WeekRangeSettings weekRangeSettings;
	private TimetableSettings timetableSettings;
	private ResourceViewSettings resourceViewSettings;
	private ItemSettings itemSettings;
	private SelectionStyle theSelectionStyle;
	private State selectionEnabled;
	private Style selectionSelectedElementsStyle;
	private State selectionAllowMultiple;
	private State selectionContinuous;
	private ControlAppearance controlAppearance;
	private ControlStyle controlStyle;

	internal ConfigurableTheme()
	{
		controlAppearance = ControlAppearance.System;
		controlStyle = new ControlStyle(null);
		itemSettings = new ItemSettings(null);
		listViewSettings = new ListViewSettings(null);
		monthRangeSettings = new MonthRangeSettings(null);
		monthSettings = new MonthSettings(null);
		resourceViewSettings = new ResourceViewSettings(null);
		theSelectionStyle = SelectionStyle.None;
		timetableSettings = new TimetableSettings(null);
		weekRangeSettings = new WeekRangeSettings(null);
	}

	public void CopyFrom(Theme source)
	{
		controlAppearance = source.ControlAppearance;
		this.controlStyle.ButtonBorderColor = source.ControlStyle.ButtonBorderColor;
		if (source.ControlStyle.ButtonFillBrush != null)
			this.controlStyle.ButtonFillBrush = source.ControlStyle.ButtonFillBrush.Clone() as Brush;
		else
			this.controlStyle.ButtonFillBrush = null;
		if (source.ControlStyle.ButtonFillBrushDown != null)
			this.controlStyle.ButtonFillBrushDown = source.ControlStyle.ButtonFillBrushDown.Clone() as Brush;
		else
			this.controlStyle.ButtonFillBrushDown = null;
		if (source.ControlStyle.ButtonFillBrushOver != null)
			this.controlStyle.ButtonFillBrushOver = source.ControlStyle.ButtonFillBrushOver.Clone() as Brush;
		else
			this.controlStyle.ButtonFillBrushOver = null;
		if (source.ControlStyle.HScrollBarBackBrush != null)
			this.controlStyle.HScrollBarBackBrush = source.ControlStyle.HScrollBarBackBrush.Clone() as Brush;
		else
			this.controlStyle.HScrollBarBackBrush = null;
		if (source.ControlStyle.HScrollBarBackBrushDark != null)
			this.controlStyle.HScrollBarBackBrushDark = source.ControlStyle.HScrollBarBackBrushDark.Clone() as Brush;
		else
			this.controlStyle.HScrollBarBackBrushDark = null;
		this.controlStyle.HScrollBarBorderColor = source.ControlStyle.HScrollBarBorderColor;
		if (source.ControlStyle.HScrollBarFillBrush != null)
			this.controlStyle.HScrollBarFillBrush = source.ControlStyle.HScrollBarFillBrush.Clone() as Brush;
		else
			this.controlStyle.HScrollBarFillBrush = null;
		if (source.ControlStyle.HScrollBarFillBrushDown != null)
			this.controlStyle.HScrollBarFillBrushDown = source.ControlStyle.HScrollBarFillBrushDown.Clone() as Brush;
		else
			this.controlStyle.HScrollBarFillBrushDown = null;
		if (source.ControlStyle.HScrollBarFillBrushOver != null)
			this.controlStyle.HScrollBarFillBrushOver = source.ControlStyle.HScrollBarFillBrushOver.Clone() as Brush;
		else
			this.controlStyle.HScrollBarFillBrushOver = null;
		if (source.ControlStyle.VScrollBarBackBrush != null)
			this.controlStyle.VScrollBarBackBrush = source.ControlStyle.VScrollBarBackBrush.Clone() as Brush;
		else
			this.controlStyle.VScrollBarBackBrush = null;
		if (source.ControlStyle.VScrollBarBackBrushDark != null)
			this.controlStyle.VScrollBarBackBrushDark = source.ControlStyle.VScrollBarBackBrushDark.Clone() as Brush;
		else
			this.controlStyle.VScrollBarBackBrushDark = null;
		this.controlStyle.VScrollBarBorderColor = source.ControlStyle.VScrollBarBorderColor;
		if (source.ControlStyle.VScrollBarFillBrush != null)
			this.controlStyle.VScrollBarFillBrush = source.ControlStyle.VScrollBarFillBrush.Clone() as Brush;
		else
			this.controlStyle.VScrollBarFillBrush = null;
		if (source.ControlStyle.VScrollBarFillBrushDown != null)
			this.controlStyle.VScrollBarFillBrushDown = source.ControlStyle.VScrollBarFillBrushDown.Clone() as Brush;
		else
			this.controlStyle.VScrollBarFillBrushDown = null;
		if (source.ControlStyle.VScrollBarFillBrushOver != null)
			this.controlStyle.VScrollBarFillBrushOver = source.ControlStyle.VScrollBarFillBrushOver.Clone() as Brush;
		else
			this.controlStyle.VScrollBarFillBrushOver = null;
		this.controlStyle.VScrollBarWidth = source.ControlStyle.VScrollBarWidth;
		this.controlStyle.HScrollBarHeight = source.ControlStyle.HScrollBarHeight;


		// ListViewSettings
		this.listViewSettings.ContentsMargin = source.ListViewSettings.ContentsMargin;
		this.listViewSettings.CellSettings.FirstDayOfMonthFormat = source.ListViewSettings.CellSettings.FirstDayOfMonthFormat;
		this.listViewSettings.CellSettings.FirstDayOfYearFormat = source.ListViewSettings.CellSettings.FirstDayOfYearFormat;
		this.listViewSettings.CellSettings.GeneralFormat = source.ListViewSettings.CellSettings.GeneralFormat;
		this.listViewSettings.CellSettings.HeaderPosition = source.ListViewSettings.CellSettings.HeaderPosition;
		this.listViewSettings.CellSettings.HeaderSize = source.ListViewSettings.CellSettings.HeaderSize;
		this.listViewSettings.CellSettings.Margin = source.ListViewSettings.CellSettings.Margin;
		this.listViewSettings.CellSettings.RotateHeader = source.ListViewSettings.CellSettings.RotateHeader;
		this.listViewSettings.CellSettings.ShowToday = source.ListViewSettings.CellSettings.ShowToday;
		this.listViewSettings.CellSettings.Style = source.ListViewSettings.CellSettings.Style.Clone() as Style;
		this.listViewSettings.CellSettings.TodayColor = source.ListViewSettings.CellSettings.TodayColor;
		this.listViewSettings.CellSettings.TodayFillColor = source.ListViewSettings.CellSettings.TodayFillColor;
		this.listViewSettings.CellSpacing = source.ListViewSettings.CellSpacing;
		if (source.ListViewSettings.EvenWeeksBrush != null)
			this.listViewSettings.EvenWeeksBrush = source.ListViewSettings.EvenWeeksBrush.Clone() as Brush;
		else
			this.listViewSettings.EvenWeeksBrush = null;
		this.listViewSettings.GroupHeaderSize = source.ListViewSettings.GroupHeaderSize;
		this.listViewSettings.GroupHeaderStyle = source.ListViewSettings.GroupHeaderStyle.Clone() as Style;
		this.listViewSettings.HeaderShadowColor = source.ListViewSettings.HeaderShadowColor;
		this.listViewSettings.HeaderShadowOffset = source.ListViewSettings.HeaderShadowOffset;
		this.listViewSettings.HeaderShadowStyle = source.ListViewSettings.HeaderShadowStyle;
		this.listViewSettings.HeaderSize = source.ListViewSettings.HeaderSize;
		this.listViewSettings.HeaderStyle = source.ListViewSettings.HeaderStyle;
		if (source.ListViewSettings.OddWeeksBrush != null)
			this.listViewSettings.OddWeeksBrush = source.ListViewSettings.OddWeeksBrush.Clone() as Brush;
		else
			this.listViewSettings.OddWeeksBrush = null;
		this.listViewSettings.Orientation = source.ListViewSettings.Orientation;
		this.listViewSettings.RotateHeaderTexts = source.ListViewSettings.RotateHeaderTexts;
		this.listViewSettings.RotateGroupHeaderTexts = source.ListViewSettings.RotateGroupHeaderTexts;
		this.listViewSettings.ShowGroupHeader = source.ListViewSettings.ShowGroupHeader;
		this.listViewSettings.Style = source.ListViewSettings.Style.Clone() as Style;
		this.listViewSettings.TitleFormat = source.ListViewSettings.TitleFormat;
		this.listViewSettings.VisibleColumns = source.ListViewSettings.VisibleColumns;
		this.listViewSettings.VisibleCells = source.ListViewSettings.VisibleCells;
		this.listViewSettings.CellUnits = source.ListViewSettings.CellUnits;
		this.listViewSettings.SubHeaderSize = source.ListViewSettings.SubHeaderSize;
		this.listViewSettings.ItemOrientation = source.ListViewSettings.ItemOrientation;
		this.listViewSettings.SubTitleFormat = source.ListViewSettings.SubTitleFormat;
		this.listViewSettings.SnapUnit = source.ListViewSettings.SnapUnit;
		this.listViewSettings.EnableSnapping = source.ListViewSettings.EnableSnapping;
		this.listViewSettings.FreeDrag = source.ListViewSettings.FreeDrag;
		this.listViewSettings.EnableVirtualItemSpace = source.ListViewSettings.EnableVirtualItemSpace;
		this.listViewSettings.ShowNavigationButtons = source.ListViewSettings.ShowNavigationButtons;
		this.listViewSettings.EnableMilestoneMode = source.ListViewSettings.EnableMilestoneMode;

		this.listViewSettings.TotalLaneCount = source.ListViewSettings.TotalLaneCount;
		this.listViewSettings.ScrollStep = source.ListViewSettings.ScrollStep;
		this.listViewSettings.SubHeaderDivisions = source.ListViewSettings.SubHeaderDivisions;
		this.listViewSettings.NumberOfCells = source.ListViewSettings.NumberOfCells;

		// ItemSettings
		this.itemSettings.CapIncompleteSegments = source.ItemSettings.CapIncompleteSegments;
		this.itemSettings.EnableDefaultRendering = source.ItemSettings.EnableDefaultRendering;
		this.itemSettings.HeaderSize = source.ItemSettings.HeaderSize;
		this.itemSettings.ItemsVisible = source.ItemSettings.ItemsVisible;
		this.itemSettings.MoveBandSize = source.ItemSettings.MoveBandSize;
		this.itemSettings.Padding = source.ItemSettings.Padding;
		this.itemSettings.PointedItemStyle = source.ItemSettings.PointedItemStyle.Clone() as Style;
		this.itemSettings.PointedSelectedItemStyle = source.ItemSettings.PointedSelectedItemStyle.Clone() as Style;
		this.itemSettings.ResizeBandSize = source.ItemSettings.ResizeBandSize;
		this.itemSettings.ScaleClocks = source.ItemSettings.ScaleClocks;
		this.itemSettings.SelectedItemStyle = source.ItemSettings.SelectedItemStyle.Clone() as Style;
		this.itemSettings.ShadowColor = source.ItemSettings.ShadowColor;
		this.itemSettings.ShadowOffset = source.ItemSettings.ShadowOffset;
		this.itemSettings.ShadowStyle = source.ItemSettings.ShadowStyle;
		this.itemSettings.ShowClocks = source.ItemSettings.ShowClocks;
		this.itemSettings.ShowContinuationArrows = source.ItemSettings.ShowContinuationArrows;
		this.itemSettings.ShowMoreItemsCue = source.ItemSettings.ShowMoreItemsCue;
		this.itemSettings.ShowRecurrenceExceptionIcons = source.ItemSettings.ShowRecurrenceExceptionIcons;
		this.itemSettings.ShowRecurrenceIcons = source.ItemSettings.ShowRecurrenceIcons;
		this.itemSettings.ShowReminderIcons = source.ItemSettings.ShowReminderIcons;
		this.itemSettings.Size = source.ItemSettings.Size;
		this.itemSettings.Spacing = source.ItemSettings.Spacing;
		this.itemSettings.Style = source.ItemSettings.Style.Clone() as Style;
		this.itemSettings.UseExtendedStyles = source.ItemSettings.UseExtendedStyles;
		this.itemSettings.UseStyledText = source.ItemSettings.UseStyledText;
		this.itemSettings.PaddingLeft = source.ItemSettings.PaddingLeft;
		this.itemSettings.PaddingTop = source.ItemSettings.PaddingTop;
		this.itemSettings.PaddingRight = source.ItemSettings.PaddingRight;
		this.itemSettings.PaddingBottom = source.ItemSettings.PaddingBottom;

		// MonthRangeSettings
		this.monthRangeSettings.ContentsMargin = source.MonthRangeSettings.ContentsMargin;
		this.monthRangeSettings.HeaderHeight = source.MonthRangeSettings.HeaderHeight;
		this.monthRangeSettings.HeaderShadowColor = source.MonthRangeSettings.HeaderShadowColor;
		this.monthRangeSettings.HeaderShadowOffset = source.MonthRangeSettings.HeaderShadowOffset;
		this.monthRangeSettings.HeaderShadowStyle = source.MonthRangeSettings.HeaderShadowStyle;
		this.monthRangeSettings.HeaderSpacing = source.MonthRangeSettings.HeaderSpacing;
		this.monthRangeSettings.HeaderStyle = source.MonthRangeSettings.HeaderStyle;
		this.monthRangeSettings.Margin = source.MonthRangeSettings.Margin;
		this.monthRangeSettings.MonthSpacing = source.MonthRangeSettings.MonthSpacing;
		this.monthRangeSettings.MonthsPerRow = source.MonthRangeSettings.MonthsPerRow;
		this.monthRangeSettings.NumberOfMonths = source.MonthRangeSettings.NumberOfMonths;
		this.monthRangeSettings.ScrollInterval = source.MonthRangeSettings.ScrollInterval;
		this.monthRangeSettings.Style = source.MonthRangeSettings.Style.Clone() as Style;
		this.monthRangeSettings.TitleFormat = source.MonthRangeSettings.TitleFormat;
		this.monthRangeSettings.TitleSeparator = source.MonthRangeSettings.TitleSeparator;
		this.monthRangeSettings.VisibleRows = source.MonthRangeSettings.VisibleRows;

		// MonthSettings
		this.monthSettings.ContentsMargin = source.MonthSettings.ContentsMargin;
		this.monthSettings.DayOfWeekFormat = source.MonthSettings.DayOfWeekFormat;
		this.monthSettings.DaySettings.FirstDayOfMonthFormat = source.MonthSettings.DaySettings.FirstDayOfMonthFormat;
		this.monthSettings.DaySettings.FirstDayOfYearFormat = source.MonthSettings.DaySettings.FirstDayOfYearFormat;
		this.monthSettings.DaySettings.GeneralFormat = source.MonthSettings.DaySettings.GeneralFormat;
		this.monthSettings.DaySettings.HeaderPosition = source.MonthSettings.DaySettings.HeaderPosition;
		this.monthSettings.DaySettings.HeaderSize = source.MonthSettings.DaySettings.HeaderSize;
		this.monthSettings.DaySettings.Margin = source.MonthSettings.DaySettings.Margin;
		this.monthSettings.DaySettings.RotateHeader = source.MonthSettings.DaySettings.RotateHeader;
		this.monthSettings.DaySettings.ShowToday = source.MonthSettings.DaySettings.ShowToday;
		this.monthSettings.DaySettings.Style = source.MonthSettings.DaySettings.Style.Clone() as Style;
		this.monthSettings.DaySettings.TodayColor = source.MonthSettings.DaySettings.TodayColor;
		this.monthSettings.DaySettings.TodayFillColor = source.MonthSettings.DaySettings.TodayFillColor;
		this.monthSettings.DaySpacing = source.MonthSettings.DaySpacing;
		this.monthSettings.HeaderShadowColor = source.MonthSettings.HeaderShadowColor;
		this.monthSettings.HeaderShadowOffset = source.MonthSettings.HeaderShadowOffset;
		this.monthSettings.HeaderShadowStyle = source.MonthSettings.HeaderShadowStyle;
		this.monthSettings.HeaderSpacing = source.MonthSettings.HeaderSpacing;
		this.monthSettings.HeaderStyle = source.MonthSettings.HeaderStyle;
		this.monthSettings.LeadingWeekCount = source.MonthSettings.LeadingWeekCount;
		this.monthSettings.MainHeaderHeight = source.MonthSettings.MainHeaderHeight;
		this.monthSettings.Margin = source.MonthSettings.Margin;
		this.monthSettings.PaddingDaysStyle = source.MonthSettings.PaddingDaysStyle.Clone() as Style;
		this.monthSettings.RotateWeekHeaderTexts = source.MonthSettings.RotateWeekHeaderTexts;
		this.monthSettings.ShowDayOfWeek = source.MonthSettings.ShowDayOfWeek;
		this.monthSettings.ShowPaddingDays = source.MonthSettings.ShowPaddingDays;
		this.monthSettings.Style = source.MonthSettings.Style.Clone() as Style;
		this.monthSettings.SubHeaderHeight = source.MonthSettings.SubHeaderHeight;
		this.monthSettings.TitleFormat = source.MonthSettings.TitleFormat;
		this.monthSettings.TrailingWeekCount = source.MonthSettings.TrailingWeekCount;
		this.monthSettings.WeekHeaderFormat = source.MonthSettings.WeekHeaderFormat;
		this.monthSettings.WeekHeaderStyle = source.MonthSettings.WeekHeaderStyle;
		this.monthSettings.WeekNumbersHeaderWidth = source.MonthSettings.WeekNumbersHeaderWidth;
		this.monthSettings.CellLayout = source.MonthSettings.CellLayout;
		this.monthSettings.HideTrailingWeeks = source.MonthSettings.HideTrailingWeeks;
		this.monthSettings.ShowPaddingItems = source.MonthSettings.ShowPaddingItems;
		this.monthSettings.FilterWeekends = source.MonthSettings.FilterWeekends;

		// ResourceViewSettings
		this.resourceViewSettings.BottomTimelineSettings.Format = source.ResourceViewSettings.BottomTimelineSettings.Format;
		this.resourceViewSettings.BottomTimelineSettings.ShowTicks = source.ResourceViewSettings.BottomTimelineSettings.ShowTicks;
		this.resourceViewSettings.BottomTimelineSettings.Size = source.ResourceViewSettings.BottomTimelineSettings.Size;
		this.resourceViewSettings.BottomTimelineSettings.SpanCellCount = source.ResourceViewSettings.BottomTimelineSettings.SpanCellCount;
		this.resourceViewSettings.BottomTimelineSettings.SpanTexts = source.ResourceViewSettings.BottomTimelineSettings.SpanTexts;
		this.resourceViewSettings.BottomTimelineSettings.Style = source.ResourceViewSettings.BottomTimelineSettings.Style.Clone() as Style;
		this.resourceViewSettings.BottomTimelineSettings.TickSize = source.ResourceViewSettings.BottomTimelineSettings.TickSize;
		this.resourceViewSettings.BottomTimelineSettings.Unit = source.ResourceViewSettings.BottomTimelineSettings.Unit;
		this.resourceViewSettings.BottomTimelineSettings.UnitCount = source.ResourceViewSettings.BottomTimelineSettings.UnitCount;
		this.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = source.ResourceViewSettings.BottomTimelineSettings.ShowCurrentTime;
		this.resourceViewSettings.BottomTimelineSettings.NowColor = source.ResourceViewSettings.BottomTimelineSettings.NowColor;
		this.resourceViewSettings.BottomTimelineSettings.NowFillColor = source.ResourceViewSettings.BottomTimelineSettings.NowFillColor;
		this.resourceViewSettings.ExpandableRows = source.ResourceViewSettings.ExpandableRows;
		this.resourceViewSettings.ExpandActiveItemOn = source.ResourceViewSettings.ExpandActiveItemOn;
		this.resourceViewSettings.GridStyle = source.ResourceViewSettings.GridStyle;
		this.resourceViewSettings.GroupRowHeader = source.ResourceViewSettings.GroupRowHeader;
		this.resourceViewSettings.HeaderShadowColor = source.ResourceViewSettings.HeaderShadowColor;
		this.resourceViewSettings.HeaderShadowOffset = source.ResourceViewSettings.HeaderShadowOffset;
		this.resourceViewSettings.HeaderShadowStyle = source.ResourceViewSettings.HeaderShadowStyle;
		this.resourceViewSettings.HeaderSpacing = source.ResourceViewSettings.HeaderSpacing;
		this.resourceViewSettings.HiddenDays = source.ResourceViewSettings.HiddenDays;
		this.resourceViewSettings.InnerGridStyle = source.ResourceViewSettings.InnerGridStyle;
		this.resourceViewSettings.LaneSize = source.ResourceViewSettings.LaneSize;
		this.resourceViewSettings.MiddleTimelineSettings.Format = source.ResourceViewSettings.MiddleTimelineSettings.Format;
		this.resourceViewSettings.MiddleTimelineSettings.ShowTicks = source.ResourceViewSettings.MiddleTimelineSettings.ShowTicks;
		this.resourceViewSettings.MiddleTimelineSettings.Size = source.ResourceViewSettings.MiddleTimelineSettings.Size;
		this.resourceViewSettings.MiddleTimelineSettings.SpanCellCount = source.ResourceViewSettings.MiddleTimelineSettings.SpanCellCount;
		this.resourceViewSettings.MiddleTimelineSettings.SpanTexts = source.ResourceViewSettings.MiddleTimelineSettings.SpanTexts;
		this.resourceViewSettings.MiddleTimelineSettings.Style = source.ResourceViewSettings.MiddleTimelineSettings.Style.Clone() as Style;
		this.resourceViewSettings.MiddleTimelineSettings.TickSize = source.ResourceViewSettings.MiddleTimelineSettings.TickSize;
		this.resourceViewSettings.MiddleTimelineSettings.Unit = source.ResourceViewSettings.MiddleTimelineSettings.Unit;
		this.resourceViewSettings.MiddleTimelineSettings.UnitCount = source.ResourceViewSettings.MiddleTimelineSettings.UnitCount;
		this.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = source.ResourceViewSettings.MiddleTimelineSettings.ShowCurrentTime;
		this.resourceViewSettings.MiddleTimelineSettings.NowColor = source.ResourceViewSettings.MiddleTimelineSettings.NowColor;
		this.resourceViewSettings.MiddleTimelineSettings.NowFillColor = source.ResourceViewSettings.MiddleTimelineSettings.NowFillColor;
		this.resourceViewSettings.MinItemSize = source.ResourceViewSettings.MinItemSize;
		this.resourceViewSettings.MinResourceLength = source.ResourceViewSettings.MinResourceLength;
		this.resourceViewSettings.MinRowSize = source.ResourceViewSettings.MinRowSize;
		this.resourceViewSettings.ResourceLengthMethod = source.ResourceViewSettings.ResourceLengthMethod;
		this.resourceViewSettings.ResourceResizeMethod = source.ResourceViewSettings.ResourceResizeMethod;
		this.resourceViewSettings.RowHeaderSize = source.ResourceViewSettings.RowHeaderSize;
		this.resourceViewSettings.ScrollStep = source.ResourceViewSettings.ScrollStep;
		this.resourceViewSettings.ShowPaddingDates = source.ResourceViewSettings.ShowPaddingDates;
		this.resourceViewSettings.ShowResourceDuration = source.ResourceViewSettings.ShowResourceDuration;
		this.resourceViewSettings.ShowSubTicks = source.ResourceViewSettings.ShowSubTicks;
		this.resourceViewSettings.SnapUnit = source.ResourceViewSettings.SnapUnit;
		this.resourceViewSettings.SnapUnitCount = source.ResourceViewSettings.SnapUnitCount;
		this.resourceViewSettings.Style = source.ResourceViewSettings.Style.Clone() as Style;
		this.resourceViewSettings.SubTickSize = source.ResourceViewSettings.SubTickSize;
		this.resourceViewSettings.Timelines = source.ResourceViewSettings.Timelines;
		this.resourceViewSettings.TimelineScale = source.ResourceViewSettings.TimelineScale;
		this.resourceViewSettings.TopTimelineSettings.Format = source.ResourceViewSettings.TopTimelineSettings.Format;
		this.resourceViewSettings.TopTimelineSettings.ShowTicks = source.ResourceViewSettings.TopTimelineSettings.ShowTicks;
		this.resourceViewSettings.TopTimelineSettings.Size = source.ResourceViewSettings.TopTimelineSettings.Size;
		this.resourceViewSettings.TopTimelineSettings.SpanCellCount = source.ResourceViewSettings.TopTimelineSettings.SpanCellCount;
		this.resourceViewSettings.TopTimelineSettings.SpanTexts = source.ResourceViewSettings.TopTimelineSettings.SpanTexts;
		this.resourceViewSettings.TopTimelineSettings.Style = source.ResourceViewSettings.TopTimelineSettings.Style.Clone() as Style;
		this.resourceViewSettings.TopTimelineSettings.TickSize = source.ResourceViewSettings.TopTimelineSettings.TickSize;
		this.resourceViewSettings.TopTimelineSettings.Unit = source.ResourceViewSettings.TopTimelineSettings.Unit;
		this.resourceViewSettings.TopTimelineSettings.UnitCount = source.ResourceViewSettings.TopTimelineSettings.UnitCount;
		this.resourceViewSettings.TopTimelineSettings.ShowCurrentTime = source.ResourceViewSettings.TopTimelineSettings.ShowCurrentTime;
		this.resourceViewSettings.TopTimelineSettings.NowColor = source.ResourceViewSettings.TopTimelineSettings.NowColor;
		this.resourceViewSettings.TopTimelineSettings.NowFillColor = source.ResourceViewSettings.TopTimelineSettings.NowFillColor;
		this.resourceViewSettings.ViewStyle = source.ResourceViewSettings.ViewStyle;
		this.resourceViewSettings.VisibleEndTime = source.ResourceViewSettings.VisibleEndTime;
		this.resourceViewSettings.VisibleRows = source.ResourceViewSettings.VisibleRows;
		this.resourceViewSettings.VisibleStartTime = source.ResourceViewSettings.VisibleStartTime;
		this.resourceViewSettings.WeekendStyle = source.ResourceViewSettings.WeekendStyle.Clone() as Style;
		this.resourceViewSettings.CellOffset = source.ResourceViewSettings.CellOffset;
		this.resourceViewSettings.MaxItemSize = source.ResourceViewSettings.MaxItemSize;
		this.resourceViewSettings.EnableRowTitleFormat = source.ResourceViewSettings.EnableRowTitleFormat;
		this.resourceViewSettings.AllowResizeRowHeaders = source.ResourceViewSettings.AllowResizeRowHeaders;
		this.resourceViewSettings.AllowMoveRowHeaders = source.ResourceViewSettings.AllowMoveRowHeaders;
		this.resourceViewSettings.EnableCollisions = source.ResourceViewSettings.EnableCollisions;
		this.resourceViewSettings.RowTitleFormat = source.ResourceViewSettings.RowTitleFormat;

		// --  Misc  --

		selectionAllowMultiple = source.SelectionAllowMultiple;
		selectionEnabled = source.SelectionEnabled;
		selectionContinuous = source.SelectionContinuous;
		theSelectionStyle = source.SelectionStyle;
		selectionSelectedElementsStyle = source.SelectionSelectedElementsStyle.Clone() as Style;

		// TimetableSettings
		this.timetableSettings.AllowResizeColumns = source.TimetableSettings.AllowResizeColumns;
		this.timetableSettings.CellSize = source.TimetableSettings.CellSize;
		this.timetableSettings.CellStyle = source.TimetableSettings.CellStyle.Clone() as Style;
		this.timetableSettings.CellTime = source.TimetableSettings.CellTime;
		this.timetableSettings.ColumnBandSize = source.TimetableSettings.ColumnBandSize;
		if (source.TimetableSettings.DayHeaderBrush != null)
			this.timetableSettings.DayHeaderBrush = source.TimetableSettings.DayHeaderBrush.Clone() as Brush;
		else
			this.timetableSettings.DayHeaderBrush = null;
		this.timetableSettings.DayHeaderMinSize = source.TimetableSettings.DayHeaderMinSize;
		this.timetableSettings.EnableAutoDayChange = source.TimetableSettings.EnableAutoDayChange;
		this.timetableSettings.EnableCollisions = source.TimetableSettings.EnableCollisions;
		this.timetableSettings.EnableDayItems = source.TimetableSettings.EnableDayItems;
		this.timetableSettings.EnableSnapping = source.TimetableSettings.EnableSnapping;
		this.timetableSettings.EndTime = source.TimetableSettings.EndTime;
		this.timetableSettings.ExpandActiveItemOn = source.TimetableSettings.ExpandActiveItemOn;
		this.timetableSettings.GeneralFormat = source.TimetableSettings.GeneralFormat;
		this.timetableSettings.GroupHours = source.TimetableSettings.GroupHours;
		this.timetableSettings.GroupHourCount = source.TimetableSettings.GroupHourCount;
		this.timetableSettings.HeaderDateFormat = source.TimetableSettings.HeaderDateFormat;
		this.timetableSettings.HeaderShadowColor = source.TimetableSettings.HeaderShadowColor;
		this.timetableSettings.HeaderShadowOffset = source.TimetableSettings.HeaderShadowOffset;
		this.timetableSettings.HeaderShadowStyle = source.TimetableSettings.HeaderShadowStyle;
		this.timetableSettings.ItemOffset = source.TimetableSettings.ItemOffset;
		this.timetableSettings.MainHeaderSize = source.TimetableSettings.MainHeaderSize;
		this.timetableSettings.MaxAllDayItems = source.TimetableSettings.MaxAllDayItems;
		this.timetableSettings.MinColumnSize = source.TimetableSettings.MinColumnSize;
		this.timetableSettings.MinItemSize = source.TimetableSettings.MinItemSize;
		this.timetableSettings.MinuteFormat = source.TimetableSettings.MinuteFormat;
		this.timetableSettings.NowColor = source.TimetableSettings.NowColor;
		this.timetableSettings.NowFillColor = source.TimetableSettings.NowFillColor;
		this.timetableSettings.Orientation = source.TimetableSettings.Orientation;
		this.timetableSettings.ReverseGrouping = source.TimetableSettings.ReverseGrouping;
		this.timetableSettings.RotateHeaderTexts = source.TimetableSettings.RotateHeaderTexts;
		this.timetableSettings.RotateTimelineTexts = source.TimetableSettings.RotateTimelineTexts;
		this.timetableSettings.ScrollStep = source.TimetableSettings.ScrollStep;
		this.timetableSettings.SecondTimelineOffset = source.TimetableSettings.SecondTimelineOffset;
		this.timetableSettings.SecondTimelineStyle = source.TimetableSettings.SecondTimelineStyle;
		this.timetableSettings.SelectWholeDayOnHeaderClick = source.TimetableSettings.SelectWholeDayOnHeaderClick;
		this.timetableSettings.ShowAM = source.TimetableSettings.ShowAM;
		this.timetableSettings.ShowCurrentTime = source.TimetableSettings.ShowCurrentTime;
		this.timetableSettings.ShowDayHeader = source.TimetableSettings.ShowDayHeader;
		this.timetableSettings.ShowItemSpans = source.TimetableSettings.ShowItemSpans;
		this.timetableSettings.ShowMinutesInHourHeaders = source.TimetableSettings.ShowMinutesInHourHeaders;
		this.timetableSettings.ShowMoreItemsCue = source.TimetableSettings.ShowMoreItemsCue;
		this.timetableSettings.ShowNavigationButtons = source.TimetableSettings.ShowNavigationButtons;
		this.timetableSettings.ShowPadding = source.TimetableSettings.ShowPadding;
		this.timetableSettings.ShowWorkTime = source.TimetableSettings.ShowWorkTime;
		this.timetableSettings.SnapInterval = source.TimetableSettings.SnapInterval;
		this.timetableSettings.StartTime = source.TimetableSettings.StartTime;
		this.timetableSettings.Style = source.TimetableSettings.Style.Clone() as Style;
		this.timetableSettings.SubHeaderSize = source.TimetableSettings.SubHeaderSize;
		this.timetableSettings.TimelineSize = source.TimetableSettings.TimelineSize;
		this.timetableSettings.TimelinePadding = source.TimetableSettings.TimelinePadding;
		this.timetableSettings.TimelineStyle = source.TimetableSettings.TimelineStyle.Clone() as Style;
		this.timetableSettings.TwelveHourFormat = source.TimetableSettings.TwelveHourFormat;
		this.timetableSettings.UseZoom = source.TimetableSettings.UseZoom;
		this.timetableSettings.VisibleColumns = source.TimetableSettings.VisibleColumns;
		this.timetableSettings.WorkTimeCellStyle = source.TimetableSettings.WorkTimeCellStyle.Clone() as Style;
		this.timetableSettings.WorkTimeEndHour = source.TimetableSettings.WorkTimeEndHour;
		this.timetableSettings.WorkTimeStartHour = source.TimetableSettings.WorkTimeStartHour;
		this.timetableSettings.ZoomFactor = source.TimetableSettings.ZoomFactor;
		this.timetableSettings.InfoHeaderBrush = source.TimetableSettings.InfoHeaderBrush;
		this.timetableSettings.ShowInfoHeader = source.TimetableSettings.ShowInfoHeader;
		this.timetableSettings.InfoHeaderSize = source.TimetableSettings.InfoHeaderSize;
		this.timetableSettings.MaxItemSize = source.TimetableSettings.MaxItemSize;
		this.timetableSettings.EnableWorkOnWeekends = source.TimetableSettings.EnableWorkOnWeekends;

		// WeekRangeSettings
		this.weekRangeSettings.DayDistance = source.WeekRangeSettings.DayDistance;
		this.weekRangeSettings.DayNamesHeaderHeight = source.WeekRangeSettings.DayNamesHeaderHeight;
		this.weekRangeSettings.DayOfWeekFormat = source.WeekRangeSettings.DayOfWeekFormat;
		this.weekRangeSettings.DaySettings.FirstDayOfMonthFormat = source.WeekRangeSettings.DaySettings.FirstDayOfMonthFormat;
		this.weekRangeSettings.DaySettings.FirstDayOfYearFormat = source.WeekRangeSettings.DaySettings.FirstDayOfYearFormat;
		this.weekRangeSettings.DaySettings.GeneralFormat = source.WeekRangeSettings.DaySettings.GeneralFormat;
		this.weekRangeSettings.DaySettings.HeaderPosition = source.WeekRangeSettings.DaySettings.HeaderPosition;
		this.weekRangeSettings.DaySettings.HeaderSize = source.WeekRangeSettings.DaySettings.HeaderSize;
		this.weekRangeSettings.DaySettings.Margin = source.WeekRangeSettings.DaySettings.Margin;
		this.weekRangeSettings.DaySettings.RotateHeader = source.WeekRangeSettings.DaySettings.RotateHeader;
		this.weekRangeSettings.DaySettings.ShowToday = source.WeekRangeSettings.DaySettings.ShowToday;
		this.weekRangeSettings.DaySettings.Style = source.WeekRangeSettings.DaySettings.Style.Clone() as Style;
		this.weekRangeSettings.DaySettings.TodayColor = source.WeekRangeSettings.DaySettings.TodayColor;
		this.weekRangeSettings.DaySettings.TodayFillColor = source.WeekRangeSettings.DaySettings.TodayFillColor;
		if (source.WeekRangeSettings.EvenMonthsBrush != null)
			this.weekRangeSettings.EvenMonthsBrush = source.WeekRangeSettings.EvenMonthsBrush.Clone() as Brush;
		else
			this.weekRangeSettings.EvenMonthsBrush = null;
		this.weekRangeSettings.GroupWeekends = source.WeekRangeSettings.GroupWeekends;
		this.weekRangeSettings.GroupWeekendsTitleSeparator = source.WeekRangeSettings.GroupWeekendsTitleSeparator;
		this.weekRangeSettings.HeaderShadowColor = source.WeekRangeSettings.HeaderShadowColor;
		this.weekRangeSettings.HeaderShadowOffset = source.WeekRangeSettings.HeaderShadowOffset;
		this.weekRangeSettings.HeaderShadowStyle = source.WeekRangeSettings.HeaderShadowStyle;
		this.weekRangeSettings.HeaderStyle = source.WeekRangeSettings.HeaderStyle;
		this.weekRangeSettings.Margin = source.WeekRangeSettings.Margin;
		if (source.WeekRangeSettings.OddMonthsBrush != null)
			this.weekRangeSettings.OddMonthsBrush = source.WeekRangeSettings.OddMonthsBrush.Clone() as Brush;
		else
			this.weekRangeSettings.OddMonthsBrush = null;
		this.weekRangeSettings.ReferenceHeaderHeight = source.WeekRangeSettings.ReferenceHeaderHeight;
		this.weekRangeSettings.ShowDayOfWeek = source.WeekRangeSettings.ShowDayOfWeek;
		this.weekRangeSettings.Style = source.WeekRangeSettings.Style.Clone() as Style;
		this.weekRangeSettings.TimePeriodHeaderHeight = source.WeekRangeSettings.TimePeriodHeaderHeight;
		this.weekRangeSettings.TitleFormat = source.WeekRangeSettings.TitleFormat;
		this.weekRangeSettings.TitleSeparator = source.WeekRangeSettings.TitleSeparator;
		this.weekRangeSettings.ViewStyle = source.WeekRangeSettings.ViewStyle;
		this.weekRangeSettings.VisibleColumns = source.WeekRangeSettings.VisibleColumns;
		this.weekRangeSettings.VisibleRows = source.WeekRangeSettings.VisibleRows;
	}

	private void ReadStyle(string name, XmlElement xml, XmlSerializationContext context, Style style)
	{
		XmlElement child = ScheduleHelpers.SelectSingleElement(xml, name);
		if (child == null || child.IsEmpty)
			return;

		if (child.SelectSingleNode(StringResources.GetString(19569)) != null)
			style.BorderBottomColor = context.ReadColor(StringResources.GetString(19569), child);
		if (child.SelectSingleNode(StringResources.GetString(19486)) != null)
			style.BorderBottomWidth = context.ReadInt(StringResources.GetString(19486), child);
		if (child.SelectSingleNode(StringResources.GetString(18872)) != null)
			style.BorderLeftColor = context.ReadColor(StringResources.GetString(18872), child);
		if (child.SelectSingleNode(StringResources.GetString(18856)) != null)
			style.BorderLeftWidth = context.ReadInt(StringResources.GetString(18856), child);
		if (child.SelectSingleNode(StringResources.GetString(19083)) != null)
			style.BorderRightColor = context.ReadColor(StringResources.GetString(19083), child);
		if (child.SelectSingleNode(StringResources.GetString(19117)) != null)
			style.BorderRightWidth = context.ReadInt(StringResources.GetString(19117), child);
		if (child.SelectSingleNode(StringResources.GetString(19036)) != null)
			style.BorderTopColor = context.ReadColor(StringResources.GetString(19036), child);
		if (child.SelectSingleNode(StringResources.GetString(19021)) != null)
			style.BorderTopWidth = context.ReadInt(StringResources.GetString(19021), child);
		if (child.SelectSingleNode(StringResources.GetString(19070)) != null)
			style.Brush = context.ReadBrush(StringResources.GetString(19070), child);
		if (child.SelectSingleNode(StringResources.GetString(19064)) != null)
			style.FillColor = context.ReadColor(StringResources.GetString(19064), child);
		if (child.SelectSingleNode(StringResources.GetString(19054)) != null)
			style.Font = context.ReadFont(StringResources.GetString(19054), child);
		if (child.SelectSingleNode(StringResources.GetString(19049)) != null)
			style.HeaderBorderBottomColor = context.ReadColor(StringResources.GetString(19049), child);
		if (child.SelectSingleNode(StringResources.GetString(18945)) != null)
			style.HeaderBorderBottomWidth = context.ReadInt(StringResources.GetString(18945), child);
		if (child.SelectSingleNode(StringResources.GetString(19001)) != null)
			style.HeaderBorderLeftColor = context.ReadColor(StringResources.GetString(19001), child);
		if (child.SelectSingleNode(StringResources.GetString(30173)) != null)
			style.HeaderBorderLeftWidth = context.ReadInt(StringResources.GetString(30173), child);
		if (child.SelectSingleNode(StringResources.GetString(30190)) != null)
			style.HeaderBorderRightColor = context.ReadColor(StringResources.GetString(30190), child);
		if (child.SelectSingleNode(StringResources.GetString(29087)) != null)
			style.HeaderBorderRightWidth = context.ReadInt(StringResources.GetString(29087), child);
		if (child.SelectSingleNode(StringResources.GetString(32686)) != null)
			style.HeaderBorderTopColor = context.ReadColor(StringResources.GetString(32686), child);
		if (child.SelectSingleNode(StringResources.GetString(32628)) != null)
			style.HeaderBorderTopWidth = context.ReadInt(StringResources.GetString(32628), child);
		if (child.SelectSingleNode(StringResources.GetString(32532)) != null)
			style.HeaderBrush = context.ReadBrush(StringResources.GetString(32532), child);
		if (child.SelectSingleNode(StringResources.GetString(32468)) != null)
			style.HeaderFont = context.ReadFont(StringResources.GetString(32468), child);
		if (child.SelectSingleNode(StringResources.GetString(31669)) != null)
			style.HeaderTextAlignment = (TextAlignment) StringValueConverter.ParseEnum(typeof(TextAlignment), context.ReadString(StringResources.GetString(31669), child));
		if (child.SelectSingleNode(StringResources.GetString(31657)) != null)
			style.HeaderTextBottomMargin = context.ReadInt(StringResources.GetString(31657), child);
		if (child.SelectSingleNode(StringResources.GetString(26416)) != null)
			style.HeaderTextColor = context.ReadColor(StringResources.GetString(26416), child);
		if (child.SelectSingleNode(StringResources.GetString(26157)) != null)
			style.HeaderTextLeftMargin = context.ReadInt(StringResources.GetString(26157), child);
		if (child.SelectSingleNode(StringResources.GetString(25026)) != null)
			style.HeaderTextRightMargin = context.ReadInt(StringResources.GetString(25026), child);
		if (child.SelectSingleNode(StringResources.GetString(25068)) != null)
			style.HeaderTextTopMargin = context.ReadInt(StringResources.GetString(25068), child);
		if (child.SelectSingleNode(StringResources.GetString(24838)) != null)
			style.HeaderTextShadowColor = context.ReadColor(StringResources.GetString(24838), child);
		if (child.SelectSingleNode(StringResources.GetString(24890)) != null)
			style.HeaderTextShadowOffset = context.ReadInt(StringResources.GetString(24890), child);
		if (child.SelectSingleNode(StringResources.GetString(24823)) != null)
			style.HeaderTextShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(24823), child);
		if (child.SelectSingleNode(StringResources.GetString(24638)) != null)
			style.Image = context.ReadImage(StringResources.GetString(24638), child);
		if (child.SelectSingleNode(StringResources.GetString(24619)) != null)
			style.ImageAlignment = (ImageAlignment) StringValueConverter.ParseEnum(typeof(ImageAlignment), context.ReadString(StringResources.GetString(24619), child));
		if (child.SelectSingleNode(StringResources.GetString(27132)) != null)
			style.ImageIndex = context.ReadInt(StringResources.GetString(27132), child);
		if (child.SelectSingleNode(StringResources.GetString(27034)) != null)
			style.ImageTransparency = context.ReadInt(StringResources.GetString(27034), child);
		if (child.SelectSingleNode(StringResources.GetString(27047)) != null)
			style.LineColor = context.ReadColor(StringResources.GetString(27047), child);
		if (child.SelectSingleNode(StringResources.GetString(27000)) != null)
			style.TextAlignment = (TextAlignment) StringValueConverter.ParseEnum(typeof(TextAlignment), context.ReadString(StringResources.GetString(27000), child));
		if (child.SelectSingleNode(StringResources.GetString(26900)) != null)
			style.TextBottomMargin = context.ReadInt(StringResources.GetString(26900), child);
		if (child.SelectSingleNode(StringResources.GetString(26883)) != null)
			style.TextColor = context.ReadColor(StringResources.GetString(26883), child);
		if (child.SelectSingleNode(StringResources.GetString(26922)) != null)
			style.TextLeftMargin = context.ReadInt(StringResources.GetString(26922), child);
		if (child.SelectSingleNode(StringResources.GetString(26827)) != null)
			style.TextRightMargin = context.ReadInt(StringResources.GetString(26827), child);
		if (child.SelectSingleNode(StringResources.GetString(26859)) != null)
			style.TextTopMargin = context.ReadInt(StringResources.GetString(26859), child);
		if (child.SelectSingleNode(StringResources.GetString(26781)) != null)
			style.TextShadowColor = context.ReadColor(StringResources.GetString(26781), child);
		if (child.SelectSingleNode(StringResources.GetString(27608)) != null)
			style.TextShadowOffset = context.ReadInt(StringResources.GetString(27608), child);
		if (child.SelectSingleNode(StringResources.GetString(27639)) != null)
			style.TextShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(27639), child);
	}

	public void LoadFromXml2(XmlDocument doc)
	{
		XmlElement root = ScheduleHelpers.SelectSingleElement(doc, StringResources.GetString(38355));
		XmlSerializationContext context = new XmlSerializationContext(
			new Schedule(), doc as XmlDocument);

		ThemeType type = (ThemeType) context.ReadEnum(StringResources.GetString(38360), root);

		Theme theme = null;
		switch (type)
		{
			case ThemeType.Standard:
				theme = BlackTheme.Standard;
				break;
			case ThemeType.Windows2003:
				theme = BlackTheme.Windows2003;
				break;
			case ThemeType.Lila:
				theme = BlackTheme.Lila;
				break;
			case ThemeType.Silver:
				theme = BlackTheme.Silver;
				break;
			case ThemeType.Vista:
				theme = BlackTheme.Vista;
				break;
			case ThemeType.Light:
				theme = BlackTheme.Light;
				break;
			case ThemeType.Dark:
				theme = BlackTheme.Dark;
				break;
			case ThemeType.Black:
				theme = BlackTheme.Black;
				break;
		}
		if (theme == null)
			return;

		CopyFrom(theme);

		XmlElement node = null;
		XmlElement childNode = null;

		// Shared
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(38390));
		if (node != null && !node.IsEmpty)
		{
			context.ReadBrushes(node);
			context.ReadImages(node);
		}

		// ControlAppearance
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(38395));
		if (node != null && !node.IsEmpty)
			controlAppearance = (ControlAppearance) context.ReadEnum(StringResources.GetString(38395), root);

		// ControlStyle
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(38301));
		if (node != null && !node.IsEmpty)
		{
			if (node.SelectSingleNode(StringResources.GetString(38272)) != null)
				controlStyle.ButtonBorderColor = context.ReadColor(StringResources.GetString(38272), node);
			if (node.SelectSingleNode(StringResources.GetString(38328)) != null)
				controlStyle.ButtonFillBrush = context.ReadBrush(StringResources.GetString(38328), node);
			if (node.SelectSingleNode(StringResources.GetString(38494)) != null)
				controlStyle.ButtonFillBrushDown = context.ReadBrush(StringResources.GetString(38494), node);
			if (node.SelectSingleNode(StringResources.GetString(38474)) != null)
				controlStyle.ButtonFillBrushOver = context.ReadBrush(StringResources.GetString(38474), node);
			if (node.SelectSingleNode(StringResources.GetString(38502)) != null)
				controlStyle.HScrollBarBackBrush = context.ReadBrush(StringResources.GetString(38502), node);
			if (node.SelectSingleNode(StringResources.GetString(38406)) != null)
				controlStyle.HScrollBarBackBrushDark = context.ReadBrush(StringResources.GetString(38406), node);
			if (node.SelectSingleNode(StringResources.GetString(38432)) != null)
				controlStyle.HScrollBarBorderColor = context.ReadColor(StringResources.GetString(38432), node);
			if (node.SelectSingleNode(StringResources.GetString(37365)) != null)
				controlStyle.HScrollBarFillBrush = context.ReadBrush(StringResources.GetString(37365), node);
			if (node.SelectSingleNode(StringResources.GetString(37265)) != null)
				controlStyle.HScrollBarFillBrushDown = context.ReadBrush(StringResources.GetString(37265), node);
			if (node.SelectSingleNode(StringResources.GetString(37257)) != null)
				controlStyle.HScrollBarFillBrushOver = context.ReadBrush(StringResources.GetString(37257), node);
			if (node.SelectSingleNode(StringResources.GetString(37205)) != null)
				controlStyle.VScrollBarBackBrush = context.ReadBrush(StringResources.GetString(37205), node);
			if (node.SelectSingleNode(StringResources.GetString(37195)) != null)
				controlStyle.VScrollBarBackBrushDark = context.ReadBrush(StringResources.GetString(37195), node);
			if (node.SelectSingleNode(StringResources.GetString(37139)) != null)
				controlStyle.VScrollBarBorderColor = context.ReadColor(StringResources.GetString(37139), node);
			if (node.SelectSingleNode(StringResources.GetString(37133)) != null)
				controlStyle.VScrollBarFillBrush = context.ReadBrush(StringResources.GetString(37133), node);
			if (node.SelectSingleNode(StringResources.GetString(37162)) != null)
				controlStyle.VScrollBarFillBrushDown = context.ReadBrush(StringResources.GetString(37162), node);
			if (node.SelectSingleNode(StringResources.GetString(37116)) != null)
				controlStyle.VScrollBarFillBrushOver = context.ReadBrush(StringResources.GetString(37116), node);
			if (node.SelectSingleNode(StringResources.GetString(37055)) != null)
				controlStyle.VScrollBarWidth = context.ReadInt(StringResources.GetString(37055), node);
			if (node.SelectSingleNode(StringResources.GetString(37039)) != null)
				controlStyle.HScrollBarHeight = context.ReadInt(StringResources.GetString(37039), node);
		}


		// ListViewSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(36988));
		if (node != null && !node.IsEmpty)
		{
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(37843));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(37837)) != null)
					listViewSettings.CellSettings.FirstDayOfMonthFormat = context.ReadString(StringResources.GetString(37837), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37816)) != null)
					listViewSettings.CellSettings.FirstDayOfYearFormat = context.ReadString(StringResources.GetString(37816), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37721)) != null)
					listViewSettings.CellSettings.GeneralFormat = context.ReadString(StringResources.GetString(37721), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37704)) != null)
					listViewSettings.CellSettings.HeaderPosition = (Position) context.ReadEnum(StringResources.GetString(37704), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37753)) != null)
					listViewSettings.CellSettings.HeaderSize = context.ReadInt(StringResources.GetString(37753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37742)) != null)
					listViewSettings.CellSettings.Margin = context.ReadInt(StringResources.GetString(37742), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37655)) != null)
					listViewSettings.CellSettings.RotateHeader = (State) context.ReadEnum(StringResources.GetString(37655), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37658)) != null)
					listViewSettings.CellSettings.ShowToday = (State) context.ReadEnum(StringResources.GetString(37658), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, listViewSettings.CellSettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(37642)) != null)
					listViewSettings.CellSettings.TodayColor = context.ReadColor(StringResources.GetString(37642), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37695)) != null)
					listViewSettings.CellSettings.TodayFillColor = context.ReadColor(StringResources.GetString(37695), childNode);
			}
			if (node.SelectSingleNode(StringResources.GetString(37664)) != null)
				listViewSettings.ContentsMargin = context.ReadInt(StringResources.GetString(37664), node);
			if (node.SelectSingleNode(StringResources.GetString(37585)) != null)
				listViewSettings.CellUnits = (TimeUnit) context.ReadEnum(StringResources.GetString(37585), node);
			if (node.SelectSingleNode(StringResources.GetString(37582)) != null)
				listViewSettings.CellSpacing = context.ReadInt(StringResources.GetString(37582), node);
			if (node.SelectSingleNode(StringResources.GetString(37606)) != null)
				listViewSettings.EvenWeeksBrush = context.ReadBrush(StringResources.GetString(37606), node);
			if (node.SelectSingleNode(StringResources.GetString(37531)) != null)
				listViewSettings.GroupHeaderSize = context.ReadInt(StringResources.GetString(37531), node);
			if (node.SelectSingleNode(StringResources.GetString(37553)) != null)
				ReadStyle(StringResources.GetString(37553), node, context, listViewSettings.GroupHeaderStyle);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				listViewSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				listViewSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				listViewSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(37753)) != null)
				listViewSettings.HeaderSize = context.ReadInt(StringResources.GetString(37753), node);
			if (node.SelectSingleNode(StringResources.GetString(37409)) != null)
				listViewSettings.HeaderStyle = (ListViewHeaderStyles) context.ReadEnum(StringResources.GetString(37409), node);
			if (node.SelectSingleNode(StringResources.GetString(40401)) != null)
				listViewSettings.NumberOfCells = context.ReadInt(StringResources.GetString(40401), node);
			if (node.SelectSingleNode(StringResources.GetString(40387)) != null)
				listViewSettings.OddWeeksBrush = context.ReadBrush(StringResources.GetString(40387), node);
			if (node.SelectSingleNode(StringResources.GetString(40443)) != null)
				listViewSettings.Orientation = (Orientation) context.ReadEnum(StringResources.GetString(40443), node);
			if (node.SelectSingleNode(StringResources.GetString(40431)) != null)
				listViewSettings.RotateHeaderTexts = (State) context.ReadEnum(StringResources.GetString(40431), node);
			if (node.SelectSingleNode(StringResources.GetString(40375)) != null)
				listViewSettings.RotateGroupHeaderTexts = (State) context.ReadEnum(StringResources.GetString(40375), node);
			if (node.SelectSingleNode(StringResources.GetString(40284)) != null)
				listViewSettings.ShowGroupHeader = (State) context.ReadEnum(StringResources.GetString(40284), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, listViewSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(40301)) != null)
				listViewSettings.TitleFormat = context.ReadString(StringResources.GetString(40301), node);
			if (node.SelectSingleNode(StringResources.GetString(40200)) != null)
				listViewSettings.VisibleColumns = context.ReadInt(StringResources.GetString(40200), node);
			if (node.SelectSingleNode(StringResources.GetString(40954)) != null)
				listViewSettings.VisibleCells = context.ReadInt(StringResources.GetString(40954), node);
			if (node.SelectSingleNode(StringResources.GetString(40941)) != null)
				listViewSettings.SubHeaderSize = context.ReadInt(StringResources.GetString(40941), node);
			if (node.SelectSingleNode(StringResources.GetString(40863)) != null)
				listViewSettings.ItemOrientation = (Orientation) context.ReadEnum(StringResources.GetString(40863), node);
			if (node.SelectSingleNode(StringResources.GetString(40893)) != null)
				listViewSettings.SubTitleFormat = context.ReadString(StringResources.GetString(40893), node);
			if (node.SelectSingleNode(StringResources.GetString(40785)) != null)
				listViewSettings.SnapUnit = (TimeUnit) context.ReadEnum(StringResources.GetString(40785), node);
			if (node.SelectSingleNode(StringResources.GetString(40768)) != null)
				listViewSettings.EnableSnapping = (State) context.ReadEnum(StringResources.GetString(40768), node);
			if (node.SelectSingleNode(StringResources.GetString(40817)) != null)
				listViewSettings.FreeDrag = (State) context.ReadEnum(StringResources.GetString(40817), node);
			if (node.SelectSingleNode(StringResources.GetString(40720)) != null)
				listViewSettings.EnableVirtualItemSpace = (State) context.ReadEnum(StringResources.GetString(40720), node);
			if (node.SelectSingleNode(StringResources.GetString(40761)) != null)
				listViewSettings.ShowNavigationButtons = (State) context.ReadEnum(StringResources.GetString(40761), node);
			if (node.SelectSingleNode(StringResources.GetString(40643)) != null)
				listViewSettings.EnableMilestoneMode = (State) context.ReadEnum(StringResources.GetString(40643), node);
			if (node.SelectSingleNode(StringResources.GetString(40703)) != null)
				listViewSettings.TotalLaneCount = context.ReadInt(StringResources.GetString(40703), node);
			if (node.SelectSingleNode(StringResources.GetString(40595)) != null)
				listViewSettings.ScrollStep = context.ReadInt(StringResources.GetString(40595), node);
			if (node.SelectSingleNode(StringResources.GetString(40584)) != null)
				listViewSettings.SubHeaderDivisions = context.ReadInt(StringResources.GetString(40584), node);
		}

		// ItemSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(40530));
		if (node != null && !node.IsEmpty)
		{
			if (node.SelectSingleNode(StringResources.GetString(40522)) != null)
				itemSettings.CapIncompleteSegments = (State) context.ReadEnum(StringResources.GetString(40522), node);
			if (node.SelectSingleNode(StringResources.GetString(40478)) != null)
				itemSettings.EnableDefaultRendering = (State) context.ReadEnum(StringResources.GetString(40478), node);
			if (node.SelectSingleNode(StringResources.GetString(37753)) != null)
				itemSettings.HeaderSize = context.ReadInt(StringResources.GetString(37753), node);
			if (node.SelectSingleNode(StringResources.GetString(39384)) != null)
				itemSettings.ItemsVisible = (State) context.ReadEnum(StringResources.GetString(39384), node);
			if (node.SelectSingleNode(StringResources.GetString(39371)) != null)
				itemSettings.MoveBandSize = context.ReadInt(StringResources.GetString(39371), node);
			if (node.SelectSingleNode(StringResources.GetString(39422)) != null)
				itemSettings.Padding = context.ReadInt(StringResources.GetString(39422), node);
			if (node.SelectSingleNode(StringResources.GetString(39398)) != null)
				ReadStyle(StringResources.GetString(39398), node, context, itemSettings.PointedItemStyle);
			if (node.SelectSingleNode(StringResources.GetString(39317)) != null)
				ReadStyle(StringResources.GetString(39317), node, context, itemSettings.PointedSelectedItemStyle);
			if (node.SelectSingleNode(StringResources.GetString(39308)) != null)
				itemSettings.ResizeBandSize = context.ReadInt(StringResources.GetString(39308), node);
			if (node.SelectSingleNode(StringResources.GetString(39335)) != null)
				itemSettings.ScaleClocks = (State) context.ReadEnum(StringResources.GetString(39335), node);
			if (node.SelectSingleNode(StringResources.GetString(39235)) != null)
				ReadStyle(StringResources.GetString(39235), node, context, itemSettings.SelectedItemStyle);
			if (node.SelectSingleNode(StringResources.GetString(39269)) != null)
				itemSettings.ShadowColor = context.ReadColor(StringResources.GetString(39269), node);
			if (node.SelectSingleNode(StringResources.GetString(39192)) != null)
				itemSettings.ShadowOffset = context.ReadInt(StringResources.GetString(39192), node);
			if (node.SelectSingleNode(StringResources.GetString(39230)) != null)
				itemSettings.ShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(39230), node);
			if (node.SelectSingleNode(StringResources.GetString(39122)) != null)
				itemSettings.ShowClocks = (ShowClocks) context.ReadEnum(StringResources.GetString(39122), node);
			if (node.SelectSingleNode(StringResources.GetString(39119)) != null)
				itemSettings.ShowContinuationArrows = (State) context.ReadEnum(StringResources.GetString(39119), node);
			if (node.SelectSingleNode(StringResources.GetString(39149)) != null)
				itemSettings.ShowMoreItemsCue = (State) context.ReadEnum(StringResources.GetString(39149), node);
			if (node.SelectSingleNode(StringResources.GetString(39015)) != null)
				itemSettings.ShowRecurrenceExceptionIcons = (State) context.ReadEnum(StringResources.GetString(39015), node);
			if (node.SelectSingleNode(StringResources.GetString(38925)) != null)
				itemSettings.ShowRecurrenceIcons = (State) context.ReadEnum(StringResources.GetString(38925), node);
			if (node.SelectSingleNode(StringResources.GetString(38957)) != null)
				itemSettings.ShowReminderIcons = (State) context.ReadEnum(StringResources.GetString(38957), node);
			if (node.SelectSingleNode(StringResources.GetString(39933)) != null)
				itemSettings.Size = context.ReadInt(StringResources.GetString(39933), node);
			if (node.SelectSingleNode(StringResources.GetString(39913)) != null)
				itemSettings.Spacing = context.ReadInt(StringResources.GetString(39913), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, itemSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(39833)) != null)
				itemSettings.UseExtendedStyles = (State) context.ReadEnum(StringResources.GetString(39833), node);
			if (node.SelectSingleNode(StringResources.GetString(39863)) != null)
				itemSettings.UseStyledText = (State) context.ReadEnum(StringResources.GetString(39863), node);
			if (node.SelectSingleNode(StringResources.GetString(39865)) != null)
				itemSettings.PaddingLeft = context.ReadInt(StringResources.GetString(39865), node);
			if (node.SelectSingleNode(StringResources.GetString(39853)) != null)
				itemSettings.PaddingTop = context.ReadInt(StringResources.GetString(39853), node);
			if (node.SelectSingleNode(StringResources.GetString(39762)) != null)
				itemSettings.PaddingRight = context.ReadInt(StringResources.GetString(39762), node);
			if (node.SelectSingleNode(StringResources.GetString(39801)) != null)
				itemSettings.PaddingBottom = context.ReadInt(StringResources.GetString(39801), node);
		}

		// MonthRangeSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(39684));
		if (node != null && !node.IsEmpty)
		{
			if (node.SelectSingleNode(StringResources.GetString(37664)) != null)
				monthRangeSettings.ContentsMargin = context.ReadInt(StringResources.GetString(37664), node);
			if (node.SelectSingleNode(StringResources.GetString(39633)) != null)
				monthRangeSettings.HeaderHeight = context.ReadInt(StringResources.GetString(39633), node);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				monthRangeSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				monthRangeSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				monthRangeSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(39567)) != null)
				monthRangeSettings.HeaderSpacing = context.ReadInt(StringResources.GetString(39567), node);
			if (node.SelectSingleNode(StringResources.GetString(37409)) != null)
				monthRangeSettings.HeaderStyle = (MonthRangeHeaderStyles) context.ReadEnum(StringResources.GetString(37409), node);
			if (node.SelectSingleNode(StringResources.GetString(37742)) != null)
				monthRangeSettings.Margin = context.ReadInt(StringResources.GetString(37742), node);
			if (node.SelectSingleNode(StringResources.GetString(39509)) != null)
				monthRangeSettings.MonthSpacing = context.ReadInt(StringResources.GetString(39509), node);
			if (node.SelectSingleNode(StringResources.GetString(39502)) != null)
				monthRangeSettings.MonthsPerRow = context.ReadInt(StringResources.GetString(39502), node);
			if (node.SelectSingleNode(StringResources.GetString(39547)) != null)
				monthRangeSettings.NumberOfMonths = context.ReadInt(StringResources.GetString(39547), node);
			if (node.SelectSingleNode(StringResources.GetString(39532)) != null)
				monthRangeSettings.ScrollInterval = context.ReadInt(StringResources.GetString(39532), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, monthRangeSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(40301)) != null)
				monthRangeSettings.TitleFormat = context.ReadString(StringResources.GetString(40301), node);
			if (node.SelectSingleNode(StringResources.GetString(39461)) != null)
				monthRangeSettings.TitleSeparator = context.ReadString(StringResources.GetString(39461), node);
			if (node.SelectSingleNode(StringResources.GetString(34280)) != null)
				monthRangeSettings.VisibleRows = context.ReadInt(StringResources.GetString(34280), node);
		}

		// MonthSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(34225));
		if (node != null && !node.IsEmpty)
		{
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(34136));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(37837)) != null)
					monthSettings.DaySettings.FirstDayOfMonthFormat = context.ReadString(StringResources.GetString(37837), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37816)) != null)
					monthSettings.DaySettings.FirstDayOfYearFormat = context.ReadString(StringResources.GetString(37816), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37721)) != null)
					monthSettings.DaySettings.GeneralFormat = context.ReadString(StringResources.GetString(37721), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37704)) != null)
					monthSettings.DaySettings.HeaderPosition = (Position) context.ReadEnum(StringResources.GetString(37704), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37753)) != null)
					monthSettings.DaySettings.HeaderSize = context.ReadInt(StringResources.GetString(37753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37742)) != null)
					monthSettings.DaySettings.Margin = context.ReadInt(StringResources.GetString(37742), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37655)) != null)
					monthSettings.DaySettings.RotateHeader = (State) context.ReadEnum(StringResources.GetString(37655), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37658)) != null)
					monthSettings.DaySettings.ShowToday = (State) context.ReadEnum(StringResources.GetString(37658), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, monthSettings.DaySettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(37642)) != null)
					monthSettings.DaySettings.TodayColor = context.ReadColor(StringResources.GetString(37642), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37695)) != null)
					monthSettings.DaySettings.TodayFillColor = context.ReadColor(StringResources.GetString(37695), childNode);
			}
			if (node.SelectSingleNode(StringResources.GetString(37664)) != null)
				monthSettings.ContentsMargin = context.ReadInt(StringResources.GetString(37664), node);
			if (node.SelectSingleNode(StringResources.GetString(33835)) != null)
				monthSettings.DayOfWeekFormat = (DayOfWeekFormat) context.ReadEnum(StringResources.GetString(33835), node);
			if (node.SelectSingleNode(StringResources.GetString(34662)) != null)
				monthSettings.DaySpacing = context.ReadInt(StringResources.GetString(34662), node);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				monthSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				monthSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				monthSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(39567)) != null)
				monthSettings.HeaderSpacing = context.ReadInt(StringResources.GetString(39567), node);
			if (node.SelectSingleNode(StringResources.GetString(37409)) != null)
				monthSettings.HeaderStyle = (MonthHeaderStyles) context.ReadEnum(StringResources.GetString(37409), node);
			if (node.SelectSingleNode(StringResources.GetString(34466)) != null)
				monthSettings.LeadingWeekCount = context.ReadInt(StringResources.GetString(34466), node);
			if (node.SelectSingleNode(StringResources.GetString(34370)) != null)
				monthSettings.MainHeaderHeight = context.ReadInt(StringResources.GetString(34370), node);
			if (node.SelectSingleNode(StringResources.GetString(37742)) != null)
				monthSettings.Margin = context.ReadInt(StringResources.GetString(37742), node);
			if (node.SelectSingleNode(StringResources.GetString(34417)) != null)
				ReadStyle(StringResources.GetString(34417), node, context, monthSettings.PaddingDaysStyle);
			if (node.SelectSingleNode(StringResources.GetString(34400)) != null)
				monthSettings.RotateWeekHeaderTexts = (State) context.ReadEnum(StringResources.GetString(34400), node);
			if (node.SelectSingleNode(StringResources.GetString(34330)) != null)
				monthSettings.ShowDayOfWeek = (State) context.ReadEnum(StringResources.GetString(34330), node);
			if (node.SelectSingleNode(StringResources.GetString(34316)) != null)
				monthSettings.ShowPaddingDays = (State) context.ReadEnum(StringResources.GetString(34316), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, monthSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(34364)) != null)
				monthSettings.SubHeaderHeight = context.ReadInt(StringResources.GetString(34364), node);
			if (node.SelectSingleNode(StringResources.GetString(40301)) != null)
				monthSettings.TitleFormat = context.ReadString(StringResources.GetString(40301), node);
			if (node.SelectSingleNode(StringResources.GetString(33247)) != null)
				monthSettings.TrailingWeekCount = context.ReadInt(StringResources.GetString(33247), node);
			if (node.SelectSingleNode(StringResources.GetString(33272)) != null)
				monthSettings.WeekHeaderFormat = context.ReadString(StringResources.GetString(33272), node);
			if (node.SelectSingleNode(StringResources.GetString(33158)) != null)
				monthSettings.WeekHeaderStyle = (MonthWeekHeaderStyle) context.ReadEnum(StringResources.GetString(33158), node);
			if (node.SelectSingleNode(StringResources.GetString(33111)) != null)
				monthSettings.WeekNumbersHeaderWidth = context.ReadInt(StringResources.GetString(33111), node);
			if (node.SelectSingleNode(StringResources.GetString(33132)) != null)
				monthSettings.CellLayout = (MonthCellLayout) context.ReadEnum(StringResources.GetString(33132), node);
			if (node.SelectSingleNode(StringResources.GetString(32863)) != null)
				monthSettings.HideTrailingWeeks = (State) context.ReadEnum(StringResources.GetString(32863), node);
			if (node.SelectSingleNode(StringResources.GetString(33756)) != null)
				monthSettings.ShowPaddingItems = (State) context.ReadEnum(StringResources.GetString(33756), node);
			if (node.SelectSingleNode(StringResources.GetString(33779)) != null)
				monthSettings.FilterWeekends = (State) context.ReadEnum(StringResources.GetString(33779), node);
		}

		// ResourceViewSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(33684));
		if (node != null && !node.IsEmpty)
		{
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(33725));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(33605)) != null)
					resourceViewSettings.BottomTimelineSettings.Format = context.ReadString(StringResources.GetString(33605), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33609)) != null)
					resourceViewSettings.BottomTimelineSettings.ShowTicks = (State) context.ReadEnum(StringResources.GetString(33609), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(39933)) != null)
					resourceViewSettings.BottomTimelineSettings.Size = context.ReadInt(StringResources.GetString(39933), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33646)) != null)
					resourceViewSettings.BottomTimelineSettings.SpanCellCount = context.ReadInt(StringResources.GetString(33646), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33541)) != null)
					resourceViewSettings.BottomTimelineSettings.SpanTexts = (State) context.ReadEnum(StringResources.GetString(33541), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, resourceViewSettings.BottomTimelineSettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(35741)) != null)
					resourceViewSettings.BottomTimelineSettings.TickSize = context.ReadInt(StringResources.GetString(35741), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35775)) != null)
					resourceViewSettings.BottomTimelineSettings.Unit = (TimeUnit) context.ReadEnum(StringResources.GetString(35775), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35747)) != null)
					resourceViewSettings.BottomTimelineSettings.UnitCount = context.ReadInt(StringResources.GetString(35747), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35753)) != null)
					resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = (State) context.ReadEnum(StringResources.GetString(35753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35673)) != null)
					resourceViewSettings.BottomTimelineSettings.NowColor = context.ReadColor(StringResources.GetString(35673), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35648)) != null)
					resourceViewSettings.BottomTimelineSettings.NowFillColor = context.ReadColor(StringResources.GetString(35648), childNode);
			}
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(35699));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(33605)) != null)
					resourceViewSettings.MiddleTimelineSettings.Format = context.ReadString(StringResources.GetString(33605), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33609)) != null)
					resourceViewSettings.MiddleTimelineSettings.ShowTicks = (State) context.ReadEnum(StringResources.GetString(33609), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(39933)) != null)
					resourceViewSettings.MiddleTimelineSettings.Size = context.ReadInt(StringResources.GetString(39933), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33646)) != null)
					resourceViewSettings.MiddleTimelineSettings.SpanCellCount = context.ReadInt(StringResources.GetString(33646), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33541)) != null)
					resourceViewSettings.MiddleTimelineSettings.SpanTexts = (State) context.ReadEnum(StringResources.GetString(33541), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, resourceViewSettings.MiddleTimelineSettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(35741)) != null)
					resourceViewSettings.MiddleTimelineSettings.TickSize = context.ReadInt(StringResources.GetString(35741), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35775)) != null)
					resourceViewSettings.MiddleTimelineSettings.Unit = (TimeUnit) context.ReadEnum(StringResources.GetString(35775), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35747)) != null)
					resourceViewSettings.MiddleTimelineSettings.UnitCount = context.ReadInt(StringResources.GetString(35747), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35753)) != null)
					resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = (State) context.ReadEnum(StringResources.GetString(35753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35673)) != null)
					resourceViewSettings.MiddleTimelineSettings.NowColor = context.ReadColor(StringResources.GetString(35673), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35648)) != null)
					resourceViewSettings.MiddleTimelineSettings.NowFillColor = context.ReadColor(StringResources.GetString(35648), childNode);
			}
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(35598));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(33605)) != null)
					resourceViewSettings.TopTimelineSettings.Format = context.ReadString(StringResources.GetString(33605), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33609)) != null)
					resourceViewSettings.TopTimelineSettings.ShowTicks = (State) context.ReadEnum(StringResources.GetString(33609), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(39933)) != null)
					resourceViewSettings.TopTimelineSettings.Size = context.ReadInt(StringResources.GetString(39933), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33646)) != null)
					resourceViewSettings.TopTimelineSettings.SpanCellCount = context.ReadInt(StringResources.GetString(33646), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(33541)) != null)
					resourceViewSettings.TopTimelineSettings.SpanTexts = (State) context.ReadEnum(StringResources.GetString(33541), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, resourceViewSettings.TopTimelineSettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(35741)) != null)
					resourceViewSettings.TopTimelineSettings.TickSize = context.ReadInt(StringResources.GetString(35741), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35775)) != null)
					resourceViewSettings.TopTimelineSettings.Unit = (TimeUnit) context.ReadEnum(StringResources.GetString(35775), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35747)) != null)
					resourceViewSettings.TopTimelineSettings.UnitCount = context.ReadInt(StringResources.GetString(35747), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35753)) != null)
					resourceViewSettings.TopTimelineSettings.ShowCurrentTime = (State) context.ReadEnum(StringResources.GetString(35753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35673)) != null)
					resourceViewSettings.TopTimelineSettings.NowColor = context.ReadColor(StringResources.GetString(35673), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(35648)) != null)
					resourceViewSettings.TopTimelineSettings.NowFillColor = context.ReadColor(StringResources.GetString(35648), childNode);
			}
			if (node.SelectSingleNode(StringResources.GetString(35619)) != null)
				resourceViewSettings.ExpandableRows = (State) context.ReadEnum(StringResources.GetString(35619), node);
			if (node.SelectSingleNode(StringResources.GetString(35540)) != null)
				resourceViewSettings.ExpandActiveItemOn = (ItemAction) context.ReadEnum(StringResources.GetString(35540), node);
			if (node.SelectSingleNode(StringResources.GetString(35521)) != null)
				resourceViewSettings.GridStyle = (LineStyle) context.ReadEnum(StringResources.GetString(35521), node);
			if (node.SelectSingleNode(StringResources.GetString(35572)) != null)
				resourceViewSettings.GroupRowHeader = (State) context.ReadEnum(StringResources.GetString(35572), node);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				resourceViewSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				resourceViewSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				resourceViewSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(39567)) != null)
				resourceViewSettings.HeaderSpacing = context.ReadInt(StringResources.GetString(39567), node);
			if (node.SelectSingleNode(StringResources.GetString(35473)) != null)
				resourceViewSettings.HiddenDays = (DaysOfWeek) context.ReadEnum(StringResources.GetString(35473), node);
			if (node.SelectSingleNode(StringResources.GetString(35462)) != null)
				resourceViewSettings.InnerGridStyle = (LineStyle) context.ReadEnum(StringResources.GetString(35462), node);
			if (node.SelectSingleNode(StringResources.GetString(35494)) != null)
				resourceViewSettings.LaneSize = context.ReadInt(StringResources.GetString(35494), node);
			if (node.SelectSingleNode(StringResources.GetString(35497)) != null)
				resourceViewSettings.MinItemSize = context.ReadInt(StringResources.GetString(35497), node);
			if (node.SelectSingleNode(StringResources.GetString(35421)) != null)
				resourceViewSettings.MinResourceLength = context.ReadInt(StringResources.GetString(35421), node);
			if (node.SelectSingleNode(StringResources.GetString(35443)) != null)
				resourceViewSettings.MinRowSize = context.ReadInt(StringResources.GetString(35443), node);
			if (node.SelectSingleNode(StringResources.GetString(35439)) != null)
				resourceViewSettings.ResourceLengthMethod = (ResourceLengthMethod) context.ReadEnum(StringResources.GetString(35439), node);
			if (node.SelectSingleNode(StringResources.GetString(35338)) != null)
				resourceViewSettings.ResourceResizeMethod = (ResourceResizeMethod) context.ReadEnum(StringResources.GetString(35338), node);
			if (node.SelectSingleNode(StringResources.GetString(35373)) != null)
				resourceViewSettings.RowHeaderSize = context.ReadInt(StringResources.GetString(35373), node);
			if (node.SelectSingleNode(StringResources.GetString(40595)) != null)
				resourceViewSettings.ScrollStep = TimeSpan.FromTicks(context.ReadLong(StringResources.GetString(40595), node));
			if (node.SelectSingleNode(StringResources.GetString(46559)) != null)
				resourceViewSettings.ShowPaddingDates = (State) context.ReadEnum(StringResources.GetString(46559), node);
			if (node.SelectSingleNode(StringResources.GetString(46542)) != null)
				resourceViewSettings.ShowResourceDuration = (State) context.ReadEnum(StringResources.GetString(46542), node);
			if (node.SelectSingleNode(StringResources.GetString(46585)) != null)
				resourceViewSettings.ShowSubTicks = (State) context.ReadEnum(StringResources.GetString(46585), node);
			if (node.SelectSingleNode(StringResources.GetString(40785)) != null)
				resourceViewSettings.SnapUnit = (TimeUnit) context.ReadEnum(StringResources.GetString(40785), node);
			if (node.SelectSingleNode(StringResources.GetString(46490)) != null)
				resourceViewSettings.SnapUnitCount = context.ReadInt(StringResources.GetString(46490), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, resourceViewSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(46513)) != null)
				resourceViewSettings.SubTickSize = context.ReadInt(StringResources.GetString(46513), node);
			if (node.SelectSingleNode(StringResources.GetString(46501)) != null)
				resourceViewSettings.Timelines = context.ReadInt(StringResources.GetString(46501), node);
			if (node.SelectSingleNode(StringResources.GetString(46507)) != null)
				resourceViewSettings.TimelineScale = context.ReadInt(StringResources.GetString(46507), node);
			if (node.SelectSingleNode(StringResources.GetString(46429)) != null)
				resourceViewSettings.ViewStyle = (ResourceViewStyle) context.ReadEnum(StringResources.GetString(46429), node);
			if (node.SelectSingleNode(StringResources.GetString(46456)) != null)
				resourceViewSettings.VisibleEndTime = TimeSpan.FromTicks(context.ReadLong(StringResources.GetString(46456), node));
			if (node.SelectSingleNode(StringResources.GetString(34280)) != null)
				resourceViewSettings.VisibleRows = context.ReadInt(StringResources.GetString(34280), node);
			if (node.SelectSingleNode(StringResources.GetString(46441)) != null)
				resourceViewSettings.VisibleStartTime = TimeSpan.FromTicks(context.ReadLong(StringResources.GetString(46441), node));
			if (node.SelectSingleNode(StringResources.GetString(46360)) != null)
				ReadStyle(StringResources.GetString(46360), node, context, resourceViewSettings.WeekendStyle);
			if (node.SelectSingleNode(StringResources.GetString(46347)) != null)
				resourceViewSettings.CellOffset = context.ReadFloat(StringResources.GetString(46347), node);
			if (node.SelectSingleNode(StringResources.GetString(46384)) != null)
				resourceViewSettings.MaxItemSize = context.ReadInt(StringResources.GetString(46384), node);
			if (node.SelectSingleNode(StringResources.GetString(46372)) != null)
				resourceViewSettings.EnableRowTitleFormat = (State) context.ReadEnum(StringResources.GetString(46372), node);
			if (node.SelectSingleNode(StringResources.GetString(46274)) != null)
				resourceViewSettings.AllowResizeRowHeaders = (State) context.ReadEnum(StringResources.GetString(46274), node);
			if (node.SelectSingleNode(StringResources.GetString(46305)) != null)
				resourceViewSettings.AllowMoveRowHeaders = (State) context.ReadEnum(StringResources.GetString(46305), node);
			if (node.SelectSingleNode(StringResources.GetString(46232)) != null)
				resourceViewSettings.EnableCollisions = (State) context.ReadEnum(StringResources.GetString(46232), node);
			if (node.SelectSingleNode(StringResources.GetString(46263)) != null)
				resourceViewSettings.RowTitleFormat = context.ReadString(StringResources.GetString(46263), node);
		}

		// SelectionAllowMultiple
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46264));
		if (node != null && !node.IsEmpty)
			selectionAllowMultiple = (State) context.ReadEnum(StringResources.GetString(46264), root);

		// SelectionEnabled
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46161));
		if (node != null && !node.IsEmpty)
			selectionEnabled = (State) context.ReadEnum(StringResources.GetString(46161), root);

		// SelectionContinuous
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46144));
		if (node != null && !node.IsEmpty)
			selectionContinuous = (State) context.ReadEnum(StringResources.GetString(46144), root);

		// SelectionSelectedElementsStyle
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46204));
		if (node != null && !node.IsEmpty)
			ReadStyle(StringResources.GetString(46204), root, context, selectionSelectedElementsStyle);

		// SelectionStyle
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46109));
		if (node != null && !node.IsEmpty)
			theSelectionStyle = (SelectionStyle) context.ReadEnum(StringResources.GetString(46109), root);

		// TimetableSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(46088));
		if (node != null && !node.IsEmpty)
		{
			if (node.SelectSingleNode(StringResources.GetString(46118)) != null)
				timetableSettings.AllowResizeColumns = (State) context.ReadEnum(StringResources.GetString(46118), node);
			if (node.SelectSingleNode(StringResources.GetString(47059)) != null)
				timetableSettings.CellSize = context.ReadInt(StringResources.GetString(47059), node);
			if (node.SelectSingleNode(StringResources.GetString(47066)) != null)
				ReadStyle(StringResources.GetString(47066), node, context, timetableSettings.CellStyle);
			if (node.SelectSingleNode(StringResources.GetString(47040)) != null)
				timetableSettings.CellTime = TimeSpan.FromTicks(context.ReadLong(StringResources.GetString(47040), node));
			if (node.SelectSingleNode(StringResources.GetString(47095)) != null)
				timetableSettings.ColumnBandSize = context.ReadInt(StringResources.GetString(47095), node);
			if (node.SelectSingleNode(StringResources.GetString(47096)) != null)
				timetableSettings.DayHeaderBrush = context.ReadBrush(StringResources.GetString(47096), node);
			if (node.SelectSingleNode(StringResources.GetString(47006)) != null)
				timetableSettings.DayHeaderMinSize = context.ReadInt(StringResources.GetString(47006), node);
			if (node.SelectSingleNode(StringResources.GetString(47039)) != null)
				timetableSettings.EnableAutoDayChange = (State) context.ReadEnum(StringResources.GetString(47039), node);
			if (node.SelectSingleNode(StringResources.GetString(46232)) != null)
				timetableSettings.EnableCollisions = (State) context.ReadEnum(StringResources.GetString(46232), node);
			if (node.SelectSingleNode(StringResources.GetString(47019)) != null)
				timetableSettings.EnableDayItems = (State) context.ReadEnum(StringResources.GetString(47019), node);
			if (node.SelectSingleNode(StringResources.GetString(40768)) != null)
				timetableSettings.EnableSnapping = (State) context.ReadEnum(StringResources.GetString(40768), node);
			if (node.SelectSingleNode(StringResources.GetString(46965)) != null)
				timetableSettings.EndTime = context.ReadInt(StringResources.GetString(46965), node);
			if (node.SelectSingleNode(StringResources.GetString(35540)) != null)
				timetableSettings.ExpandActiveItemOn = (ItemAction) context.ReadEnum(StringResources.GetString(35540), node);
			if (node.SelectSingleNode(StringResources.GetString(37721)) != null)
				timetableSettings.GeneralFormat = context.ReadString(StringResources.GetString(37721), node);
			if (node.SelectSingleNode(StringResources.GetString(46954)) != null)
				timetableSettings.GroupHours = (State) context.ReadEnum(StringResources.GetString(46954), node);
			if (node.SelectSingleNode(StringResources.GetString(46863)) != null)
				timetableSettings.GroupHourCount = context.ReadInt(StringResources.GetString(46863), node);
			if (node.SelectSingleNode(StringResources.GetString(46904)) != null)
				timetableSettings.HeaderDateFormat = context.ReadString(StringResources.GetString(46904), node);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				timetableSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				timetableSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				timetableSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(46807)) != null)
				timetableSettings.ItemOffset = context.ReadInt(StringResources.GetString(46807), node);
			if (node.SelectSingleNode(StringResources.GetString(46794)) != null)
				timetableSettings.MainHeaderSize = context.ReadInt(StringResources.GetString(46794), node);
			if (node.SelectSingleNode(StringResources.GetString(46830)) != null)
				timetableSettings.MaxAllDayItems = context.ReadInt(StringResources.GetString(46830), node);
			if (node.SelectSingleNode(StringResources.GetString(46751)) != null)
				timetableSettings.MinColumnSize = context.ReadInt(StringResources.GetString(46751), node);
			if (node.SelectSingleNode(StringResources.GetString(35497)) != null)
				timetableSettings.MinItemSize = context.ReadInt(StringResources.GetString(35497), node);
			if (node.SelectSingleNode(StringResources.GetString(46721)) != null)
				timetableSettings.MinuteFormat = (MinuteFormat) context.ReadEnum(StringResources.GetString(46721), node);
			if (node.SelectSingleNode(StringResources.GetString(35673)) != null)
				timetableSettings.NowColor = context.ReadColor(StringResources.GetString(35673), node);
			if (node.SelectSingleNode(StringResources.GetString(35648)) != null)
				timetableSettings.NowFillColor = context.ReadColor(StringResources.GetString(35648), node);
			if (node.SelectSingleNode(StringResources.GetString(40443)) != null)
				timetableSettings.Orientation = (Orientation) context.ReadEnum(StringResources.GetString(40443), node);
			if (node.SelectSingleNode(StringResources.GetString(46679)) != null)
				timetableSettings.ReverseGrouping = (State) context.ReadEnum(StringResources.GetString(46679), node);
			if (node.SelectSingleNode(StringResources.GetString(40431)) != null)
				timetableSettings.RotateHeaderTexts = (State) context.ReadEnum(StringResources.GetString(40431), node);
			if (node.SelectSingleNode(StringResources.GetString(46663)) != null)
				timetableSettings.RotateTimelineTexts = (State) context.ReadEnum(StringResources.GetString(46663), node);
			if (node.SelectSingleNode(StringResources.GetString(40595)) != null)
				timetableSettings.ScrollStep = context.ReadInt(StringResources.GetString(40595), node);
			if (node.SelectSingleNode(StringResources.GetString(46692)) != null)
				timetableSettings.SecondTimelineOffset = context.ReadInt(StringResources.GetString(46692), node);
			if (node.SelectSingleNode(StringResources.GetString(46596)) != null)
				timetableSettings.SecondTimelineStyle = (IxvoTran.Scheduling.Alignment) context.ReadEnum(StringResources.GetString(46596), node);
			if (node.SelectSingleNode(StringResources.GetString(46651)) != null)
				timetableSettings.SelectWholeDayOnHeaderClick = (State) context.ReadEnum(StringResources.GetString(46651), node);
			if (node.SelectSingleNode(StringResources.GetString(45535)) != null)
				timetableSettings.ShowAM = (State) context.ReadEnum(StringResources.GetString(45535), node);
			if (node.SelectSingleNode(StringResources.GetString(35753)) != null)
				timetableSettings.ShowCurrentTime = (State) context.ReadEnum(StringResources.GetString(35753), node);
			if (node.SelectSingleNode(StringResources.GetString(45528)) != null)
				timetableSettings.ShowDayHeader = (State) context.ReadEnum(StringResources.GetString(45528), node);
			if (node.SelectSingleNode(StringResources.GetString(45514)) != null)
				timetableSettings.ShowItemSpans = (State) context.ReadEnum(StringResources.GetString(45514), node);
			if (node.SelectSingleNode(StringResources.GetString(45564)) != null)
				timetableSettings.ShowMinutesInHourHeaders = (State) context.ReadEnum(StringResources.GetString(45564), node);
			if (node.SelectSingleNode(StringResources.GetString(39149)) != null)
				timetableSettings.ShowMoreItemsCue = (State) context.ReadEnum(StringResources.GetString(39149), node);
			if (node.SelectSingleNode(StringResources.GetString(40761)) != null)
				timetableSettings.ShowNavigationButtons = (State) context.ReadEnum(StringResources.GetString(40761), node);
			if (node.SelectSingleNode(StringResources.GetString(45467)) != null)
				timetableSettings.ShowPadding = (State) context.ReadEnum(StringResources.GetString(45467), node);
			if (node.SelectSingleNode(StringResources.GetString(45455)) != null)
				timetableSettings.ShowWorkTime = (State) context.ReadEnum(StringResources.GetString(45455), node);
			if (node.SelectSingleNode(StringResources.GetString(45490)) != null)
				timetableSettings.SnapInterval = TimeSpan.FromTicks(context.ReadLong(StringResources.GetString(45490), node));
			if (node.SelectSingleNode(StringResources.GetString(45477)) != null)
				timetableSettings.StartTime = context.ReadInt(StringResources.GetString(45477), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, timetableSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(40941)) != null)
				timetableSettings.SubHeaderSize = context.ReadInt(StringResources.GetString(40941), node);
			if (node.SelectSingleNode(StringResources.GetString(45910)) != null)
				timetableSettings.TimelineSize = context.ReadInt(StringResources.GetString(45910), node);
			if (node.SelectSingleNode(StringResources.GetString(45891)) != null)
				timetableSettings.TimelinePadding = context.ReadInt(StringResources.GetString(45891), node);
			if (node.SelectSingleNode(StringResources.GetString(45866)) != null)
				ReadStyle(StringResources.GetString(45866), node, context, timetableSettings.TimelineStyle);
			if (node.SelectSingleNode(StringResources.GetString(45693)) != null)
				timetableSettings.TwelveHourFormat = (State) context.ReadEnum(StringResources.GetString(45693), node);
			if (node.SelectSingleNode(StringResources.GetString(48585)) != null)
				timetableSettings.UseZoom = (State) context.ReadEnum(StringResources.GetString(48585), node);
			if (node.SelectSingleNode(StringResources.GetString(40200)) != null)
				timetableSettings.VisibleColumns = context.ReadInt(StringResources.GetString(40200), node);
			if (node.SelectSingleNode(StringResources.GetString(48613)) != null)
				ReadStyle(StringResources.GetString(48613), node, context, timetableSettings.WorkTimeCellStyle);
			if (node.SelectSingleNode(StringResources.GetString(48531)) != null)
				timetableSettings.WorkTimeEndHour = context.ReadInt(StringResources.GetString(48531), node);
			if (node.SelectSingleNode(StringResources.GetString(48515)) != null)
				timetableSettings.WorkTimeStartHour = context.ReadInt(StringResources.GetString(48515), node);
			if (node.SelectSingleNode(StringResources.GetString(48561)) != null)
				timetableSettings.ZoomFactor = context.ReadInt(StringResources.GetString(48561), node);
			if (node.SelectSingleNode(StringResources.GetString(48372)) != null)
				timetableSettings.InfoHeaderBrush = context.ReadBrush(StringResources.GetString(48372), node);
			if (node.SelectSingleNode(StringResources.GetString(48136)) != null)
				timetableSettings.ShowInfoHeader = (State) context.ReadEnum(StringResources.GetString(48136), node);
			if (node.SelectSingleNode(StringResources.GetString(48185)) != null)
				timetableSettings.InfoHeaderSize = context.ReadInt(StringResources.GetString(48185), node);
			if (node.SelectSingleNode(StringResources.GetString(46384)) != null)
				timetableSettings.MaxItemSize = context.ReadInt(StringResources.GetString(46384), node);
			if (node.SelectSingleNode(StringResources.GetString(48170)) != null)
				timetableSettings.EnableWorkOnWeekends = (State) context.ReadEnum(StringResources.GetString(48170), node);
		}

		// WeekRangeSettings
		node = ScheduleHelpers.SelectSingleElement(root, StringResources.GetString(49093));
		if (node != null && !node.IsEmpty)
		{
			childNode = ScheduleHelpers.SelectSingleElement(node, StringResources.GetString(34136));
			if (childNode != null && !childNode.IsEmpty)
			{
				if (childNode.SelectSingleNode(StringResources.GetString(37837)) != null)
					weekRangeSettings.DaySettings.FirstDayOfMonthFormat = context.ReadString(StringResources.GetString(37837), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37816)) != null)
					weekRangeSettings.DaySettings.FirstDayOfYearFormat = context.ReadString(StringResources.GetString(37816), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37721)) != null)
					weekRangeSettings.DaySettings.GeneralFormat = context.ReadString(StringResources.GetString(37721), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37704)) != null)
					weekRangeSettings.DaySettings.HeaderPosition = (Position) context.ReadEnum(StringResources.GetString(37704), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37753)) != null)
					weekRangeSettings.DaySettings.HeaderSize = context.ReadInt(StringResources.GetString(37753), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37742)) != null)
					weekRangeSettings.DaySettings.Margin = context.ReadInt(StringResources.GetString(37742), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37655)) != null)
					weekRangeSettings.DaySettings.RotateHeader = (State) context.ReadEnum(StringResources.GetString(37655), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37658)) != null)
					weekRangeSettings.DaySettings.ShowToday = (State) context.ReadEnum(StringResources.GetString(37658), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37632)) != null)
					ReadStyle(StringResources.GetString(37632), childNode, context, weekRangeSettings.DaySettings.Style);
				if (childNode.SelectSingleNode(StringResources.GetString(37642)) != null)
					weekRangeSettings.DaySettings.TodayColor = context.ReadColor(StringResources.GetString(37642), childNode);
				if (childNode.SelectSingleNode(StringResources.GetString(37695)) != null)
					weekRangeSettings.DaySettings.TodayFillColor = context.ReadColor(StringResources.GetString(37695), childNode);
			}
			if (node.SelectSingleNode(StringResources.GetString(47597)) != null)
				weekRangeSettings.DayDistance = context.ReadInt(StringResources.GetString(47597), node);
			if (node.SelectSingleNode(StringResources.GetString(47437)) != null)
				weekRangeSettings.DayNamesHeaderHeight = context.ReadInt(StringResources.GetString(47437), node);
			if (node.SelectSingleNode(StringResources.GetString(33835)) != null)
				weekRangeSettings.DayOfWeekFormat = (DayOfWeekFormat) context.ReadEnum(StringResources.GetString(33835), node);
			if (node.SelectSingleNode(StringResources.GetString(47200)) != null)
				weekRangeSettings.EvenMonthsBrush = context.ReadBrush(StringResources.GetString(47200), node);
			if (node.SelectSingleNode(StringResources.GetString(47119)) != null)
				weekRangeSettings.GroupWeekends = (State) context.ReadEnum(StringResources.GetString(47119), node);
			if (node.SelectSingleNode(StringResources.GetString(47164)) != null)
				weekRangeSettings.GroupWeekendsTitleSeparator = context.ReadString(StringResources.GetString(47164), node);
			if (node.SelectSingleNode(StringResources.GetString(37536)) != null)
				weekRangeSettings.HeaderShadowColor = context.ReadColor(StringResources.GetString(37536), node);
			if (node.SelectSingleNode(StringResources.GetString(37493)) != null)
				weekRangeSettings.HeaderShadowOffset = context.ReadInt(StringResources.GetString(37493), node);
			if (node.SelectSingleNode(StringResources.GetString(37394)) != null)
				weekRangeSettings.HeaderShadowStyle = (ShadowStyle) context.ReadEnum(StringResources.GetString(37394), node);
			if (node.SelectSingleNode(StringResources.GetString(37409)) != null)
				weekRangeSettings.HeaderStyle = (WeekRangeHeaderStyle) context.ReadEnum(StringResources.GetString(37409), node);
			if (node.SelectSingleNode(StringResources.GetString(37742)) != null)
				weekRangeSettings.Margin = context.ReadInt(StringResources.GetString(37742), node);
			if (node.SelectSingleNode(StringResources.GetString(48080)) != null)
				weekRangeSettings.OddMonthsBrush = context.ReadBrush(StringResources.GetString(48080), node);
			if (node.SelectSingleNode(StringResources.GetString(47961)) != null)
				weekRangeSettings.ReferenceHeaderHeight = context.ReadInt(StringResources.GetString(47961), node);
			if (node.SelectSingleNode(StringResources.GetString(34330)) != null)
				weekRangeSettings.ShowDayOfWeek = (State) context.ReadEnum(StringResources.GetString(34330), node);
			if (node.SelectSingleNode(StringResources.GetString(37632)) != null)
				ReadStyle(StringResources.GetString(37632), node, context, weekRangeSettings.Style);
			if (node.SelectSingleNode(StringResources.GetString(47652)) != null)
				weekRangeSettings.TimePeriodHeaderHeight = context.ReadInt(StringResources.GetString(47652), node);
			if (node.SelectSingleNode(StringResources.GetString(40301)) != null)
				weekRangeSettings.TitleFormat = context.ReadString(StringResources.GetString(40301), node);
			if (node.SelectSingleNode(StringResources.GetString(39461)) != null)
				weekRangeSettings.TitleSeparator = context.ReadString(StringResources.GetString(39461), node);
			if (node.SelectSingleNode(StringResources.GetString(46429)) != null)
				weekRangeSettings.ViewStyle = (WeekRangeViewStyle) context.ReadEnum(StringResources.GetString(46429), node);
			if (node.SelectSingleNode(StringResources.GetString(40200)) != null)
				weekRangeSettings.VisibleColumns = context.ReadInt(StringResources.GetString(40200), node);
			if (node.SelectSingleNode(StringResources.GetString(34280)) != null)
				weekRangeSettings.VisibleRows = context.ReadInt(StringResources.GetString(34280), node);
		}
	}

	public override MonthSettings MonthSettings
	{
		get { return monthSettings; }
	}

	public override MonthRangeSettings MonthRangeSettings
	{
		get { return monthRangeSettings; }
	}

	public override ListViewSettings ListViewSettings
	{
		get { return listViewSettings; }
	}

	public override WeekRangeSettings WeekRangeSettings
	{
		get { return weekRangeSettings; }
	}

	public override TimetableSettings TimetableSettings
	{
		get { return timetableSettings; }
	}

	public override ResourceViewSettings ResourceViewSettings
	{
		get { return resourceViewSettings; }
	}

	public override ItemSettings ItemSettings
	{
		get { return itemSettings; }
	}

	public override SelectionStyle SelectionStyle
	{
		get { return theSelectionStyle; }
	}

	public override State SelectionEnabled
	{
		get { return selectionEnabled; }
	}

	public override Style SelectionSelectedElementsStyle
	{
		get { return selectionSelectedElementsStyle; }
	}

	public override State SelectionAllowMultiple
	{
		get { return selectionAllowMultiple; }
	}

	public override State SelectionContinuous
	{
		get { return selectionContinuous; }
	}

	public override ControlAppearance ControlAppearance
	{
		get { return controlAppearance; }
	}

	public override ControlStyle ControlStyle
	{
		get { return controlStyle; }
	}
}
