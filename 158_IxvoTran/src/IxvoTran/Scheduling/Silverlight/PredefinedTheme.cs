/*
 * Holds six predefined themes as static instances of a sealed Theme subclass, and its private
 * constructor keeps code outside the class from creating others. Each instance carries its own
 * Style fields, grouped by scheduling view: month, month range, week range, list view, timetable,
 * item and resource view. The static constructor runs the six theme initializers once, in a fixed
 * order, before the type is first used.
 */
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
	internal sealed partial class PredefinedTheme : Theme
	{
		#region Singleton

		/// <summary>
		/// One static field per predefined theme, so every user of the type sees the same theme
		/// objects.
		/// </summary>
		private static PredefinedTheme _standard;
		private static PredefinedTheme _windows2003;
		private static PredefinedTheme _lila;
		private static PredefinedTheme _silver;
		private static PredefinedTheme _vista;
		private static PredefinedTheme _light;

		#endregion
	
		/// <summary>
		/// These are instance fields, so each theme object keeps its own full set of styles; a
		/// theme differs from another only by the values these fields hold.
		/// </summary>
		private Style month;
		private Style monthDaySettings;
		private Style monthDaySettingsStyle;
		private Style monthDaySettingsHeaderStyle;
		private Style monthStyle;
		private Style monthHeaderStyle;
		private Style monthSubHeaderStyle;
		private Style monthPaddingDaysStyle;
		private Style monthPaddingDaysHeaderStyle;
		private Style monthSelectedElementsStyle;
		private Style monthSelectedElementsHeaderStyle;

		private Style monthRange;
		private Style monthRangeStyle;
		private Style monthRangeHeaderStyle;

		private Style weekRange;
		private Style weekRangeCellSettings;
		private Style weekRangeCellSettingsStyle;
		private Style weekRangeCellSettingsHeaderStyle;
		private Style weekRangeStyle;
		private Style weekRangeHeaderStyle;
		private Style weekRangeSubHeaderStyle;
		private Style weekRangeWeekHeaderStyle;
		private Style weekRangeSelectedElementsStyle;
		private Style weekRangeSelectedElementsHeaderStyle;

		private Style listView;
		private Style listViewCellSettings;
		private Style listViewCellSettingsStyle;
		private Style listViewCellSettingsHeaderStyle;
		private Style listViewStyle;
		private Style listViewHeaderStyle;
		private Style listViewSubHeaderStyle;
		private Style listViewGroupHeaderStyle;
		private Style listViewSelectedElementsStyle;
		private Style listViewSelectedElementsHeaderStyle;

		private Style timetable;
		private Style timetableCellStyle;
		private Style timetableStyle;
		private Style timetableHeaderStyle;
		private Style timetableSubHeaderStyle;
		private Style timetableWorkTimeCellStyle;
		private Style timetableTimelineStyle;
		private Style timetableSelectedElementsStyle;

		private Style item;
		private Style itemStyle;
		private Style itemSelectedItemStyle;
		private Style itemPointedItemStyle;
		private Style itemPointedSelectedItemStyle;

		private Style resourceView;
		private Style resourceViewCalendarStyle;
		private Style resourceViewHeaderStyle;
		private Style resourceViewCellStyle;
		private Style resourceViewWeekendStyle;
		private Style resourceViewSelectedElementsStyle;
		private Style resourceViewTopTimelineSettings;
		private Style resourceViewTopTimelineSettingsStyle;
		private Style resourceViewMiddleTimelineSettings;
		private Style resourceViewMiddleTimelineSettingsStyle;
		private Style resourceViewBottomTimelineSettings;
		private Style resourceViewBottomTimelineSettingsStyle;

        /// <summary>
        /// The runtime runs this once, before the first static access or instance creation. If any
        /// initializer throws, the type fails to initialize and every later use of it throws
        /// TypeInitializationException.
        /// </summary>
        static PredefinedTheme()
        {
            InitializeTheme_Standard();
			InitializeTheme_Windows2003();
			InitializeTheme_Lila();
			InitializeTheme_Silver();
			InitializeTheme_Vista();
			InitializeTheme_Light();
        }

		/// <summary>
		/// Being private, only code inside this class, including its other partial parts, can
		/// create a PredefinedTheme.
		/// </summary>
		private PredefinedTheme()
		{
		}
	}
}
