/*
 * Builds the brushes used by the predefined scheduling themes and exposes each theme's styles
 * through getters. The two gradient helpers turn a params list into a GradientStopCollection. One
 * spaces the colors evenly and the other reads explicit color and offset pairs. Both hand the
 * stops, with the start and end points, to Interop.CreateLinearGradientBrush. Static properties
 * return the shared theme instances. The Style overrides return fields of the current instance, so
 * callers read a theme's look only through these getters.
 */
using System.Windows; 
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Silverlight
{
	internal sealed partial class PredefinedTheme : Theme
	{ 
		/// <summary>
		/// Returned as Brush, the same type the gradient helpers return, so solid and gradient
		/// brushes can be stored and handed out alike.
		/// </summary>
		private static Brush CreateSolidBrush(Color color)
		{
			SolidColorBrush brush = new SolidColorBrush(color);
			return brush;
		}

		/// <summary>
		/// Spaces the colors evenly from 0 to 1: the stop at index i gets offset i/(n-1), so three
		/// colors land at 0.0, 0.5 and 1.0. Every argument must be a boxed Color, because the
		/// foreach casts each element to Color.
		/// </summary>
		private static Brush CreateLinearGradientBrush(Point start, Point end, params object[] colors)
		{
			GradientStopCollection stops = new GradientStopCollection();

			// With a single color the formula i/(n-1) would divide by zero. That case goes to the
			// else branch instead, which makes one stop at offset 0 and so a flat fill.
			if (colors.Length > 1)
			{
				int i = 0;
				foreach (Color color in colors)
				{
					stops.Add(new GradientStop()
					{
						Color = color,
						Offset = i * (1.0 / ((double)colors.Length - 1))
					});
					++i;
				}
			}
			else
			{
				stops.Add(new GradientStop()
				{
					Color = (Color)colors[0],
					Offset = 0.0
				});
			}

			LinearGradientBrush brush = Interop.CreateLinearGradientBrush(stops, start, end);
			return brush;
		}

		/// <summary>
		/// Takes colors and offsets in alternating order, so (c1, 0.0, c2, 0.25, c3, 1.0) gives
		/// three stops at 0, 0.25 and 1. Each offset must be a boxed double: unboxing an int such
		/// as 1 with (double) throws InvalidCastException, so write 1.0.
		/// </summary>
		private static Brush CreateUnevenGradient(Point start, Point end, params object[] colors)
		{
			GradientStopCollection stops = new GradientStopCollection();
			if (colors.Length > 1)
			{
				int i = 0;
				// Steps by two so that i always points at a color and i + 1 at that color's
				// offset.
				for (; i < colors.Length; i += 2)
					stops.Add(new GradientStop()
					{
						Color = (Color)colors[i],
						Offset = (double)colors[i + 1]
					});
			}
			else
			{
				// A lone argument is a color with no offset and is drawn as one stop at 0.
				stops.Add(new GradientStop()
				{
					Color = (Color)colors[0],
					Offset = 0.0
				});
			}

			LinearGradientBrush brush = Interop.CreateLinearGradientBrush(stops, start, end);
			return brush;
		}

		/// <summary>
		/// Each theme getter returns a static field, so every caller shares the same theme object
		/// rather than getting a new one.
		/// </summary>
		public static Theme Standard
		{
			get { return _standard; }
		}

		public static Theme Windows2003
		{
			get { return _windows2003; }
		}

		public static Theme Lila
		{
			get { return _lila; }
		}

		public static Theme Silver
		{
			get { return _silver; }
		}

		public static Theme Vista
		{
			get { return _vista; }
		}

		public static Theme Light
		{
			get { return _light; }
		}

		/// <summary>
		/// Each Style override returns a field of this instance without building anything, so a
		/// field that was never assigned reaches callers as null.
		/// </summary>
		public override System.Windows.Style Month
		{
			get { return month; }
		}

		public override System.Windows.Style MonthDaySettings
		{
			get { return monthDaySettings; }
		}

		public override Style MonthDaySettingsStyle
		{
			get { return monthDaySettingsStyle; }
		}

		public override Style MonthDaySettingsHeaderStyle
		{
			get { return monthDaySettingsHeaderStyle; }
		}

		public override Style MonthStyle
		{
			get { return monthStyle;}
		}

		public override Style MonthHeaderStyle
		{
			get { return monthHeaderStyle; }
		}

		public override Style MonthSubHeaderStyle
		{
			get { return monthSubHeaderStyle; }
		}

		public override Style MonthPaddingDaysStyle
		{
			get { return monthPaddingDaysStyle; }
		}

		public override Style MonthPaddingDaysHeaderStyle
		{
			get { return monthPaddingDaysHeaderStyle; }
		}

		public override Style MonthSelectedElementsStyle
		{
			get { return monthSelectedElementsStyle; }
		}

		public override Style MonthSelectedElementsHeaderStyle
		{
			get { return monthSelectedElementsHeaderStyle; }
		}


		public override Style MonthRange
		{
			get { return monthRange;}
		}

		public override Style MonthRangeStyle
		{
			get { return monthRangeStyle; }
		}

		public override Style MonthRangeHeaderStyle
		{
			get { return monthRangeHeaderStyle;}
		}

		public override Style WeekRange
		{
			get { return weekRange;}
		}

		public override Style WeekRangeCellSettings
		{
			get { return weekRangeCellSettings;}
		}

		public override Style WeekRangeCellSettingsStyle
		{
			get { return weekRangeCellSettingsStyle;}
		}

		public override Style WeekRangeCellSettingsHeaderStyle
		{
			get { return weekRangeCellSettingsHeaderStyle; }
		}

		public override Style WeekRangeStyle
		{
			get { return weekRangeStyle;}
		}

		public override Style WeekRangeHeaderStyle
		{
			get { return weekRangeHeaderStyle;}
		}

		public override Style WeekRangeSubHeaderStyle
		{
			get { return weekRangeSubHeaderStyle;}
		}

		public override Style WeekRangeWeekHeaderStyle
		{
			get { return weekRangeWeekHeaderStyle;}
		}

		public override Style WeekRangeSelectedElementsStyle
		{
			get { return weekRangeSelectedElementsStyle;}
		}

		public override Style WeekRangeSelectedElementsHeaderStyle
		{
			get { return weekRangeSelectedElementsHeaderStyle; }
		}

		public override Style ListView
		{
			get { return listView;}
		}

		public override Style ListViewCellSettings
		{
			get { return listViewCellSettings;}
		}

		public override Style ListViewCellSettingsStyle
		{
			get { return listViewCellSettingsStyle;}
		}

		public override Style ListViewCellSettingsHeaderStyle
		{
			get { return listViewCellSettingsHeaderStyle; }
		}

		public override Style ListViewStyle
		{
			get { return listViewStyle; }
		}

		public override Style ListViewHeaderStyle
		{
			get { return listViewHeaderStyle;}
		}

		public override Style ListViewSubHeaderStyle
		{
			get { return listViewSubHeaderStyle;}
		}

		public override Style ListViewGroupHeaderStyle
		{
			get { return listViewGroupHeaderStyle;}
		}

		public override Style ListViewSelectedElementsStyle
		{
			get { return listViewSelectedElementsStyle; }
		}

		public override Style ListViewSelectedElementsHeaderStyle
		{
			get { return listViewSelectedElementsHeaderStyle;}
		}

		public override Style Timetable
		{
			get { return timetable;}
		}

		public override Style TimetableCellStyle
		{
			get { return timetableCellStyle; }
		}

		public override Style TimetableStyle
		{
			get { return timetableStyle; }
		}

		public override Style TimetableHeaderStyle
		{
			get { return timetableHeaderStyle;}
		}

		public override Style TimetableSubHeaderStyle
		{
			get { return timetableSubHeaderStyle;}
		}

		public override Style TimetableWorkTimeCellStyle
		{
			get { return timetableWorkTimeCellStyle;}
		}

		public override Style TimetableTimelineStyle
		{
			get { return timetableTimelineStyle; }
		}

		public override Style TimetableSelectedElementsStyle
		{
			get { return timetableSelectedElementsStyle; }
		}

		public override Style Item
		{
			get { return item;}
		}

		public override Style ItemStyle
		{
			get { return itemStyle;}
		}

		public override Style ItemSelectedItemStyle
		{
			get { return itemSelectedItemStyle;}
		}

		public override Style ItemPointedItemStyle
		{
			get { return itemPointedItemStyle;}
		}

		public override Style ItemPointedSelectedItemStyle
		{
			get { return itemPointedSelectedItemStyle; }
		}


		public override Style ResourceView
		{
			get { return resourceView;}
		}

		public override Style ResourceViewCalendarStyle
		{
			get { return resourceViewCalendarStyle; }
		}

		public override Style ResourceViewHeaderStyle
		{
			get { return resourceViewHeaderStyle; }
		}

		public override Style ResourceViewCellStyle
		{
			get { return resourceViewCellStyle; }
		}

		public override Style ResourceViewWeekendStyle
		{
			get { return resourceViewWeekendStyle; }
		}

		public override Style ResourceViewSelectedElementsStyle
		{
			get { return resourceViewSelectedElementsStyle; }
		}

		/// <summary>
		/// The top, middle and bottom timelines each come as a pair: a settings Style and a
		/// matching ...Style property.
		/// </summary>
		public override Style ResourceViewTopTimelineSettings
		{
			get { return resourceViewTopTimelineSettings; }
		}

		public override Style ResourceViewTopTimelineSettingsStyle
		{
			get { return resourceViewTopTimelineSettingsStyle; }
		}

		public override Style ResourceViewMiddleTimelineSettings
		{
			get { return resourceViewMiddleTimelineSettings; }
		}

		public override Style ResourceViewMiddleTimelineSettingsStyle
		{
			get { return resourceViewMiddleTimelineSettingsStyle; }
		}

		public override Style ResourceViewBottomTimelineSettings
		{
			get { return resourceViewBottomTimelineSettings; }
		}

		public override Style ResourceViewBottomTimelineSettingsStyle 
		{
			get { return resourceViewBottomTimelineSettingsStyle; }
		}
	}
}
