/*
 * Declares the fields of an internal sealed calendar theme. It has twelve static slots typed as
 * the theme itself, one for each named built-in look. Each instance holds WPF Style fields grouped
 * by calendar area: month, month range, week range, list view, timetable, items and resource view.
 * No field has an initializer, so each holds null until assigned.
 */
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	internal sealed partial class PredefinedTheme : CalendarTheme
	{
		/// <summary>
		/// These slots are static, so one instance per theme name is shared across the application
		/// domain rather than kept per calendar.
		/// </summary>
		static PredefinedTheme standardTheme;
		static PredefinedTheme windows2003Theme;
		static PredefinedTheme lilaTheme;
		static PredefinedTheme silverTheme;
		static PredefinedTheme vistaTheme;
		static PredefinedTheme lightTheme;
		static PredefinedTheme blackTheme;
		static PredefinedTheme darkTheme;
		static PredefinedTheme vibrantTheme;
		static PredefinedTheme nordTheme;
		static PredefinedTheme modernDarkTheme;
		static PredefinedTheme modernLightTheme;

		/// <summary>
		/// Style for the month view; the styles below cover the other parts.
		/// </summary>
		Style month;
		/// <summary>
		/// Fields for a view area come in sets: a base entry such as monthDaySettings, then
		/// matching Style and HeaderStyle entries.
		/// </summary>
		Style monthDaySettings;
		Style monthDaySettingsStyle;
		Style monthDaySettingsHeaderStyle;
		Style monthStyle;
		Style monthHeaderStyle;
		Style monthSubHeaderStyle;
		Style monthPaddingDaysStyle;
		Style monthPaddingDaysHeaderStyle;
		Style monthSelectedElementsStyle;
		Style monthSelectedElementsHeaderStyle;
		Style monthRange;
		Style monthRangeStyle;
		Style monthRangeHeaderStyle;
		Style weekRange;
		Style weekRangeCellSettings;
		Style weekRangeCellSettingsStyle;
		Style weekRangeCellSettingsHeaderStyle;
		Style weekRangeStyle;
		Style weekRangeHeaderStyle;
		Style weekRangeSubHeaderStyle;
		/// <summary>
		/// Only the week range has a week header style beside the usual header and sub-header.
		/// </summary>
		Style weekRangeWeekHeaderStyle;
		Style weekRangeSelectedElementsStyle;
		Style weekRangeSelectedElementsHeaderStyle;
		Style listView;
		Style listViewCellSettings;
		Style listViewCellSettingsStyle;
		Style listViewCellSettingsHeaderStyle;
		Style listViewStyle;
		Style listViewHeaderStyle;
		Style listViewSubHeaderStyle;
		/// <summary>
		/// Only the list view has a group header style.
		/// </summary>
		Style listViewGroupHeaderStyle;
		Style listViewSelectedElementsStyle;
		Style listViewSelectedElementsHeaderStyle;
		Style timetable;
		Style timetableCellStyle;
		Style timetableStyle;
		Style timetableHeaderStyle;
		Style timetableSubHeaderStyle;
		Style timetableWorkTimeCellStyle;
		Style timetableTimelineStyle;
		Style timetableSelectedElementsStyle;
		/// <summary>
		/// Item styles cover four state combinations: plain, selected, pointed, and pointed while
		/// selected.
		/// </summary>
		Style item;
		Style itemStyle;
		Style itemSelectedItemStyle;
		Style itemPointedItemStyle;
		Style itemPointedSelectedItemStyle;
		Style resourceView;
		Style resourceViewCalendarStyle;
		Style resourceViewHeaderStyle;
		Style resourceViewCellStyle;
		Style resourceViewWeekendStyle;
		Style resourceViewSelectedElementsStyle;
		/// <summary>
		/// The resource view timeline has three tiers (top, middle and bottom), each with a
		/// settings entry and a style.
		/// </summary>
		Style resourceViewTopTimelineSettings;
		Style resourceViewTopTimelineSettingsStyle;
		Style resourceViewMiddleTimelineSettings;
		Style resourceViewMiddleTimelineSettingsStyle;
		Style resourceViewBottomTimelineSettings;
		Style resourceViewBottomTimelineSettingsStyle;
	}
}
