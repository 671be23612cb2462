/*
 * Provides a fixed set of named color themes for the scheduling controls, and each theme is an
 * instance of this ThemeBase subclass. Each static property checks its own cached field, calls the
 * matching Initialize method while that field is null, and then returns the field. Each instance
 * exposes its WPF Styles through read-only ThemeBase overrides backed by private fields. Two
 * helpers build frozen solid and linear gradient brushes from colors, with stops either evenly
 * spaced or placed at explicit offsets.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf.Themes
{
	internal sealed partial class TaskColorScheme : ThemeBase
	{
		/// <summary>
		/// One cached theme per static field. Each stays null until its property getter first runs
		/// the matching Initialize method.
		/// </summary>
		static TaskColorScheme _standard;
		static TaskColorScheme _windows2003;
		static TaskColorScheme _lila;
		static TaskColorScheme _silver;
		static TaskColorScheme _vista;
		static TaskColorScheme _light;
		static TaskColorScheme _dark;
		static TaskColorScheme _black;
		static TaskColorScheme _vibrant;
		static TaskColorScheme _nord;
		static TaskColorScheme _modernDark;
		static TaskColorScheme _modernLight;

		/// <summary>
		/// The private constructor means instances can only be created inside this class, through
		/// the Initialize methods behind the static properties.
		/// </summary>
		TaskColorScheme() { }

		/// <summary>
		/// Wraps a single color in a SolidColorBrush and freezes it. A frozen brush cannot be
		/// modified afterwards and can be shared across elements and threads, which suits values
		/// held by a cached theme.
		/// </summary>
		static Brush Color(System.Windows.Media.Color color)
		{
			SolidColorBrush brush = new SolidColorBrush(color);
			brush.Freeze();
			return brush;
		}

		/// <summary>
		/// Every element of values must be a boxed Color, because the foreach casts each one and
		/// any other type throws InvalidCastException. Stop k gets offset k/(n-1), so three colors
		/// land at 0.0, 0.5 and 1.0. A single color becomes one stop at 0.0. An empty array reaches
		/// values[0] and throws IndexOutOfRangeException.
		/// </summary>
		static Brush CreateEvenlySpacedGradientBrush(Point start, Point end, params object[] values)
		{
			System.Windows.Media.GradientStopCollection collection = new GradientStopCollection();

			// With one value, 1.0/(n-1) would be 1.0/0.0, which is infinity, and 0 times infinity
			// is NaN. This branch keeps that NaN offset from being produced.
			if (values.Length > 1)
			{
				int stepIndex = 0;
				foreach (System.Windows.Media.Color color in values)
				{
					collection.Add(new GradientStop()
					{
						Color = color,
						Offset = ((double)stepIndex * (1.0 / (double)(values.Length - 1)))
					});
					stepIndex++;
				}
			}
			else
				collection.Add(new GradientStop()
				{
					Color = (System.Windows.Media.Color)values[0],
					Offset = 0.0,
				});

			// The finished stops and the start and end points go to
			// BrushFactory.LinearGradientBrushPrototype. The resulting brush is frozen like the
			// solid brushes.
			LinearGradientBrush brush = BrushFactory.LinearGradientBrushPrototype(collection, start, end);
			brush.Freeze();
			return brush;
		}

		/// <summary>
		/// The values alternate between a Color and its offset. For example (Red, 0.0, Blue, 0.3,
		/// Green, 1.0) yields three stops at 0.0, 0.3 and 1.0. Offsets must be boxed doubles: an
		/// int literal such as 1 fails the (double) unbox cast. An odd count above one makes
		/// values[index + 1] run past the end. A single value becomes one stop at 0.0.
		/// </summary>
		static Brush CreateOffsetGradientBrush(Point start, Point end, params object[] values)
		{
			System.Windows.Media.GradientStopCollection collection = new GradientStopCollection();

			if (values.Length > 1)
			{
				// Steps by two so that index always points at a color and index + 1 at that
				// color's offset.
				for (int index = 0; index < values.Length; index += 2)
				{
					collection.Add(new GradientStop()
					{
						Color = (System.Windows.Media.Color)values[index],
						Offset = (double)values[index + 1]
					});
				}
			}
			else
				collection.Add(new GradientStop()
				{
					Color = (System.Windows.Media.Color)values[0],
					Offset = 0.0,
				});

			LinearGradientBrush brush = BrushFactory.LinearGradientBrushPrototype(collection, start, end);
			brush.Freeze();
			return brush;
		}

		/// <summary>
		/// Every theme property below follows this pattern: it checks the cached field, initializes
		/// it on first access, and returns the same instance from then on.
		/// </summary>
		public static ThemeBase Standard
		{
			get
			{
				if (TaskColorScheme._standard == null)
					InitializeStandard();
				return TaskColorScheme._standard;
			}
		}

		public static ThemeBase Windows2003
		{
			get
			{
				if (TaskColorScheme._windows2003 == null)
					InitializeWindows2003();
				return TaskColorScheme._windows2003;
			}
		}

		public static ThemeBase Lila
		{
			get
			{
				if (TaskColorScheme._lila == null)
					InitializeLila();
				return TaskColorScheme._lila;
			}
		}

		public static ThemeBase Silver
		{
			get
			{
				if (TaskColorScheme._silver == null)
					InitializeSilver();
				return TaskColorScheme._silver;
			}
		}

		public static ThemeBase Vista
		{
			get
			{
				if (TaskColorScheme._vista == null)
					InitializeVista();
				return TaskColorScheme._vista;
			}
		}

		public static ThemeBase Light
		{
			get
			{
				if (TaskColorScheme._light == null)
					InitializeLight();
				return TaskColorScheme._light;
			}
		}

		public static ThemeBase Dark
		{
			get
			{
				if (TaskColorScheme._dark == null)
					InitializeDark();
				return TaskColorScheme._dark;
			}
		}

		public static ThemeBase Black
		{
			get
			{
				if (TaskColorScheme._black == null)
					InitializeBlack();
				return TaskColorScheme._black;
			}
		}

		public static ThemeBase Vibrant
		{
			get
			{
				if (TaskColorScheme._vibrant == null)
					InitializeVibrant();
				return TaskColorScheme._vibrant;
			}
		}

		public static ThemeBase Nord
		{
			get
			{
				if (TaskColorScheme._nord == null)
					InitializeNord();
				return TaskColorScheme._nord;
			}
		}

		public static ThemeBase ModernDark
		{
			get
			{
				if (TaskColorScheme._modernDark == null)
					InitializeModernDark();
				return TaskColorScheme._modernDark;
			}
		}

		public static ThemeBase ModernLight
		{
			get
			{
				if (TaskColorScheme._modernLight == null)
					InitializeModernLight();
				return TaskColorScheme._modernLight;
			}
		}


		/// <summary>
		/// Each Style below is a private field paired with an override that only reads it, so the
		/// fields can be assigned only inside this class. Any field left unassigned makes its
		/// property return null. In the month group, some field names differ from their properties:
		/// _monthCalendar feeds Month, _monthCalendarStyle feeds MonthStyle, and
		/// _monthRangeSettings feeds MonthRange.
		/// </summary>
		Style _monthCalendar;
		public override Style Month { get { return _monthCalendar; } }
		Style _monthDaySettings;
		public override Style MonthDaySettings { get { return _monthDaySettings; } }
		Style _monthDaySettingsStyle;
		public override Style MonthDaySettingsStyle { get { return _monthDaySettingsStyle; } }
		Style _monthDaySettingsHeaderStyle;
		public override Style MonthDaySettingsHeaderStyle { get { return _monthDaySettingsHeaderStyle; } }
		Style _monthCalendarStyle;
		public override Style MonthStyle { get { return _monthCalendarStyle; } }
		Style _monthHeaderStyle;
		public override Style MonthHeaderStyle { get { return _monthHeaderStyle; } }
		Style _monthSubHeaderStyle;
		public override Style MonthSubHeaderStyle { get { return _monthSubHeaderStyle; } }
		Style _monthPaddingDaysStyle;
		public override Style MonthPaddingDaysStyle { get { return _monthPaddingDaysStyle; } }
		Style _monthPaddingDaysHeaderStyle;
		public override Style MonthPaddingDaysHeaderStyle { get { return _monthPaddingDaysHeaderStyle; } }
		Style _monthSelectedElementsStyle;
		public override Style MonthSelectedElementsStyle { get { return _monthSelectedElementsStyle; } }
		Style _monthSelectedElementsHeaderStyle;
		public override Style MonthSelectedElementsHeaderStyle { get { return _monthSelectedElementsHeaderStyle; } }
		Style _monthRangeSettings;
		public override Style MonthRange { get { return _monthRangeSettings; } }
		Style _monthRangeStyle;
		public override Style MonthRangeStyle { get { return _monthRangeStyle; } }
		Style _monthRangeHeaderStyle;
		public override Style MonthRangeHeaderStyle { get { return _monthRangeHeaderStyle; } }
		
		/// <summary>
		/// The week-range styles use _weekCalendar field names behind WeekRange properties, and the
		/// DaySettings fields feed the CellSettings properties.
		/// </summary>
		Style _weekCalendar;
		public override Style WeekRange { get { return _weekCalendar; } }
		Style _weekCalendarDaySettings;
		public override Style WeekRangeCellSettings { get { return _weekCalendarDaySettings; } }
		Style _weekCalendarDaySettingsStyle;
		public override Style WeekRangeCellSettingsStyle { get { return _weekCalendarDaySettingsStyle; } }
		Style _weekCalendarDaySettingsHeaderStyle;
		public override Style WeekRangeCellSettingsHeaderStyle { get { return _weekCalendarDaySettingsHeaderStyle; } }
		Style _weekCalendarStyle;
		public override Style WeekRangeStyle { get { return _weekCalendarStyle; } }
		Style _weekCalendarHeaderStyle;
		public override Style WeekRangeHeaderStyle { get { return _weekCalendarHeaderStyle; } }
		/// <summary>
		/// WeekRangeSubHeaderStyle returns _weekCalendarWeekHeaderStyle, while
		/// WeekRangeWeekHeaderStyle returns _weekCalendarSubHeaderStyle. When setting either one,
		/// assign the field by the property it feeds, not by its name.
		/// </summary>
		Style _weekCalendarWeekHeaderStyle;
		public override Style WeekRangeSubHeaderStyle { get { return _weekCalendarWeekHeaderStyle; } }
		Style _weekCalendarSubHeaderStyle;
		public override Style WeekRangeWeekHeaderStyle { get { return _weekCalendarSubHeaderStyle; } }
		Style _weekCalendarSelectedElementsStyle;
		public override Style WeekRangeSelectedElementsStyle { get { return _weekCalendarSelectedElementsStyle; } }
		Style _weekCalendarSelectedElementsHeaderStyle;
		public override Style WeekRangeSelectedElementsHeaderStyle { get { return _weekCalendarSelectedElementsHeaderStyle; } }

		/// <summary>
		/// In the list view styles, the _listViewDaySettings fields back the ListViewCellSettings
		/// properties. ListViewGroupHeaderStyle is a group-header style that has no counterpart in
		/// the month or week groups.
		/// </summary>
		Style _listView;
		public override Style ListView { get { return _listView; } }
		Style _listViewDaySettings;
		public override Style ListViewCellSettings { get { return _listViewDaySettings; } }
		Style _listViewDaySettingsStyle;
		public override Style ListViewCellSettingsStyle { get { return _listViewDaySettingsStyle; } }
		Style _listViewDaySettingsHeaderStyle;
		public override Style ListViewCellSettingsHeaderStyle { get { return _listViewDaySettingsHeaderStyle; } }
		Style _listViewStyle;
		public override Style ListViewStyle { get { return _listViewStyle; } }
		Style _listViewHeaderStyle;
		public override Style ListViewHeaderStyle { get { return _listViewHeaderStyle; } }
		Style _listViewSubHeaderStyle;
		public override Style ListViewSubHeaderStyle { get { return _listViewSubHeaderStyle; } }
		Style _listViewGroupHeaderStyle;
		public override Style ListViewGroupHeaderStyle { get { return _listViewGroupHeaderStyle; } }
		Style _listViewSelectedElementsStyle;
		public override Style ListViewSelectedElementsStyle { get { return _listViewSelectedElementsStyle; } }
		Style _listViewSelectedElementsHeaderStyle;
		public override Style ListViewSelectedElementsHeaderStyle { get { return _listViewSelectedElementsHeaderStyle; } }

		/// <summary>
		/// The timetable group has a separate style for work-time cells next to the general cell
		/// style. The _timelineStyle field backs TimetableTimelineStyle, and there is no
		/// selected-header style in this group.
		/// </summary>
		Style _timetable;
		public override Style Timetable { get { return _timetable; } }
		Style _timetableCellStyle;
		public override Style TimetableCellStyle { get { return _timetableCellStyle; } }
		Style _timetableStyle;
		public override Style TimetableStyle { get { return _timetableStyle; } }
		Style _timetableHeaderStyle;
		public override Style TimetableHeaderStyle { get { return _timetableHeaderStyle; } }
		Style _timetableSubHeaderStyle;
		public override Style TimetableSubHeaderStyle { get { return _timetableSubHeaderStyle; } }
		Style _timetableWorkTimeCellStyle;
		public override Style TimetableWorkTimeCellStyle { get { return _timetableWorkTimeCellStyle; } }
		Style _timelineStyle;
		public override Style TimetableTimelineStyle { get { return _timelineStyle; } }
		Style _timetableSelectedElementsStyle;
		public override Style TimetableSelectedElementsStyle { get { return _timetableSelectedElementsStyle; } }

		/// <summary>
		/// Item appearance is split into four styles: plain, selected, pointed, and pointed while
		/// selected. The combined state therefore has its own entry and is not built from the
		/// selected and pointed styles.
		/// </summary>
		Style _item;
		public override Style Item { get { return _item; } }
		Style _itemStyle;
		public override Style ItemStyle { get { return _itemStyle; } }
		Style _itemSelectedItemStyle;
		public override Style ItemSelectedItemStyle { get { return _itemSelectedItemStyle; } }
		Style _itemPointedItemStyle;
		public override Style ItemPointedItemStyle { get { return _itemPointedItemStyle; } }
		Style _itemPointedSelectedItemStyle;
		public override Style ItemPointedSelectedItemStyle { get { return _itemPointedSelectedItemStyle; } }

		/// <summary>
		/// The resource view has three timeline bands, top, middle and bottom. Each band has both a
		/// Settings style and a Style, alongside the calendar, header, cell, weekend and selection
		/// styles.
		/// </summary>
		Style _resourceView;
		public override Style ResourceView { get { return _resourceView; } }
		Style _resourceViewCalendarStyle;
		public override Style ResourceViewCalendarStyle { get { return _resourceViewCalendarStyle; } }
		Style _resourceViewHeaderStyle;
		public override Style ResourceViewHeaderStyle { get { return _resourceViewHeaderStyle; } }
		Style _resourceViewCellStyle;
		public override Style ResourceViewCellStyle { get { return _resourceViewCellStyle; } }
		Style _resourceViewWeekendStyle;
		public override Style ResourceViewWeekendStyle { get { return _resourceViewWeekendStyle; } }
		Style _resourceViewSelectedElementsStyle;
		public override Style ResourceViewSelectedElementsStyle { get { return _resourceViewSelectedElementsStyle; } }
		Style _resourceViewTopTimelineSettings;
		public override Style ResourceViewTopTimelineSettings { get { return _resourceViewTopTimelineSettings; } }
		Style _resourceViewTopTimelineSettingsStyle;
		public override Style ResourceViewTopTimelineSettingsStyle { get { return _resourceViewTopTimelineSettingsStyle; } }
		Style _resourceViewMiddleTimelineSettings;
		public override Style ResourceViewMiddleTimelineSettings { get { return _resourceViewMiddleTimelineSettings; } }
		Style _resourceViewMiddleTimelineSettingsStyle;
		public override Style ResourceViewMiddleTimelineSettingsStyle { get { return _resourceViewMiddleTimelineSettingsStyle; } }
		Style _resourceViewBottomTimelineSettings;
		public override Style ResourceViewBottomTimelineSettings { get { return _resourceViewBottomTimelineSettings; } }
		Style _resourceViewBottomTimelineSettingsStyle;
		public override Style ResourceViewBottomTimelineSettingsStyle { get { return _resourceViewBottomTimelineSettingsStyle; } }
	}
}
