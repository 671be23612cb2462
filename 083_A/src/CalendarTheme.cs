/*
 * Defines the contract for a calendar theme: abstract WPF Style getters grouped by calendar area,
 * a few numeric size constants, and static accessors for the built-in themes. The groups cover
 * month, month range, week range, list view, timetable, item and resource view. A concrete theme
 * subclasses this type and overrides every style getter, since the base holds no state of its own.
 * Callers get a ready theme from one of the static properties, each of which forwards to the
 * member of the same name on PredefinedTheme, and then read the styles they need from it.
 */
using System.Windows;
using IxvoTran.Scheduling.Wpf;

internal abstract class CalendarTheme
{
	#region Constants
	/// <summary>
	/// The sizes rise one step at a time from SizeSmall (8) to SizeXXLarge (12), with SizeMinimal
	/// (1) well below them. Because they are const, their values are copied into each use at
	/// compile time, so a change reaches only code compiled against it.
	/// </summary>
	internal const double SizeSmall = 8;

	internal const double SizeMedium = 9;

	internal const double SizeLarge = 10;

	internal const double SizeXLarge = 11;

	internal const double SizeXXLarge = 12;

	internal const double SizeMinimal = 1;
	#endregion

	#region Styles
	/// <summary>
	/// Every style getter in this region is abstract with no default body, so any non-abstract
	/// theme must override each one. Adding a getter here forces every existing concrete theme to
	/// implement it before it compiles.
	/// </summary>
	public abstract Style Month { get; }

	public abstract Style MonthDaySettings { get; }

	public abstract Style MonthDaySettingsStyle { get; }

	public abstract Style MonthDaySettingsHeaderStyle { get; }

	public abstract Style MonthStyle { get; }

	public abstract Style MonthHeaderStyle { get; }

	public abstract Style MonthSubHeaderStyle { get; }

	public abstract Style MonthPaddingDaysStyle { get; }

	public abstract Style MonthPaddingDaysHeaderStyle { get; }

	public abstract Style MonthSelectedElementsStyle { get; }

	public abstract Style MonthSelectedElementsHeaderStyle { get; }

	public abstract Style MonthRange { get; }

	public abstract Style MonthRangeStyle { get; }

	public abstract Style MonthRangeHeaderStyle { get; }

	public abstract Style WeekRange { get; }

	public abstract Style WeekRangeCellSettings { get; }

	public abstract Style WeekRangeCellSettingsStyle { get; }

	public abstract Style WeekRangeCellSettingsHeaderStyle { get; }

	public abstract Style WeekRangeStyle { get; }

	public abstract Style WeekRangeHeaderStyle { get; }

	public abstract Style WeekRangeSubHeaderStyle { get; }

	public abstract Style WeekRangeWeekHeaderStyle { get; }

	public abstract Style WeekRangeSelectedElementsStyle { get; }

	public abstract Style WeekRangeSelectedElementsHeaderStyle { get; }

	public abstract Style ListView { get; }

	public abstract Style ListViewCellSettings { get; }

	public abstract Style ListViewCellSettingsStyle { get; }

	public abstract Style ListViewCellSettingsHeaderStyle { get; }

	public abstract Style ListViewStyle { get; }

	public abstract Style ListViewHeaderStyle { get; }

	public abstract Style ListViewSubHeaderStyle { get; }

	public abstract Style ListViewGroupHeaderStyle { get; }

	public abstract Style ListViewSelectedElementsStyle { get; }

	public abstract Style ListViewSelectedElementsHeaderStyle { get; }

	public abstract Style Timetable { get; }

	public abstract Style TimetableCellStyle { get; }

	public abstract Style TimetableStyle { get; }

	public abstract Style TimetableHeaderStyle { get; }

	public abstract Style TimetableSubHeaderStyle { get; }

	public abstract Style TimetableWorkTimeCellStyle { get; }

	public abstract Style TimetableTimelineStyle { get; }

	public abstract Style TimetableSelectedElementsStyle { get; }

	public abstract Style Item { get; }

	public abstract Style ItemStyle { get; }

	public abstract Style ItemSelectedItemStyle { get; }

	public abstract Style ItemPointedItemStyle { get; }

	public abstract Style ItemPointedSelectedItemStyle { get; }

	public abstract Style ResourceView { get; }

	public abstract Style ResourceViewCalendarStyle { get; }

	public abstract Style ResourceViewHeaderStyle { get; }

	public abstract Style ResourceViewCellStyle { get; }

	public abstract Style ResourceViewWeekendStyle { get; }

	public abstract Style ResourceViewSelectedElementsStyle { get; }

	public abstract Style ResourceViewTopTimelineSettings { get; }

	public abstract Style ResourceViewTopTimelineSettingsStyle { get; }

	public abstract Style ResourceViewMiddleTimelineSettings { get; }

	public abstract Style ResourceViewMiddleTimelineSettingsStyle { get; }

	public abstract Style ResourceViewBottomTimelineSettings { get; }

	public abstract Style ResourceViewBottomTimelineSettingsStyle { get; }
	#endregion

	/// <summary>
	/// The constructor is protected and empty, so only subclasses can create a theme, and they
	/// carry all state themselves.
	/// </summary>
	protected CalendarTheme()
	{
	}

	/// <summary>
	/// All static theme accessors follow one pattern: each read calls straight into
	/// PredefinedTheme. Whether repeated reads return the same instance is therefore decided there,
	/// not here.
	/// </summary>
	public static CalendarTheme Standard
	{
		get
		{
			return PredefinedTheme.Standard;
		}
	}

	public static CalendarTheme Dark
	{
		get
		{
			return PredefinedTheme.Dark;
		}
	}

	public static CalendarTheme Black
	{
		get
		{
			return PredefinedTheme.Black;
		}
	}

	public static CalendarTheme Windows2003
	{
		get
		{
			return PredefinedTheme.Windows2003;
		}
	}

	public static CalendarTheme Lila
	{
		get
		{
			return PredefinedTheme.Lila;
		}
	}

	public static CalendarTheme Silver
	{
		get
		{
			return PredefinedTheme.Silver;
		}
	}

	public static CalendarTheme Vista
	{
		get
		{
			return PredefinedTheme.Vista;
		}
	}

	public static CalendarTheme Light
	{
		get
		{
			return PredefinedTheme.Light;
		}
	}

	public static CalendarTheme ModernDark
	{
		get
		{
			return PredefinedTheme.ModernDark;
		}
	}

	public static CalendarTheme ModernLight
	{
		get
		{
			return PredefinedTheme.ModernLight;
		}
	}

	public static CalendarTheme Nord
	{
		get
		{
			return PredefinedTheme.Nord;
		}
	}

	public static CalendarTheme Vibrant
	{
		get
		{
			return PredefinedTheme.Vibrant;
		}
	}
}
