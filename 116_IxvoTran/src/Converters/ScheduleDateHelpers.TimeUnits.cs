/*
 * Date arithmetic for repeating schedule intervals, plus small XML lookups. Dates are floored to a
 * grid of frequency-sized steps counted from DateTime.MinValue, or from the culture's first
 * weekday for weeks. A ceiling adds one step to a floor that lies before the date, and the
 * alignment checks compare a date with its ceiling and the step before it. Stepping goes through
 * AddTimeUnitsSaturated, which turns DateTime overflow into MinValue or MaxValue.
 */
using System;
using System.Collections;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;

namespace Converters
{
	internal static partial class ScheduleDateHelpers
	{
		public static void ThrowArgumentOutOfRange(string paramName, 
			string message)
		{
			throw new ArgumentOutOfRangeException(paramName, message);
		}

		/// <summary>
		/// Returns null when nothing matches or when the first match is not an element.
		/// </summary>
		public static XmlElement SelectSingleElement(XmlNode node,
			string xpath)
		{
			return node.SelectSingleNode(xpath) as XmlElement;
		}

		public static ArrayList SelectNodeList(XmlNode node,
			string xpath)
		{
			XmlNodeList nodes = node.SelectNodes(xpath);
			ArrayList list = new ArrayList();

			foreach (XmlNode child in nodes)
			{
				int index = list.Add(child);
			}

			return list;
		}
		
		/// <summary>
		/// Nothing here catches overflow, and a unit without a case, such as Unspecified, returns
		/// date unchanged.
		/// </summary>
		public static DateTime AddTimeUnits(DateTime date,
			int count, IxvoTran.Scheduling.TimeUnit unit)
		{
			switch (unit)
			{
				case IxvoTran.Scheduling.TimeUnit.Second:
					return date + TimeSpan.FromSeconds(count);

				case IxvoTran.Scheduling.TimeUnit.Minute:
					return date + TimeSpan.FromMinutes(count);

				case IxvoTran.Scheduling.TimeUnit.Hour:
					return date + TimeSpan.FromHours(count);

				case IxvoTran.Scheduling.TimeUnit.Day:
					return date + IxvoTran.Scheduling.TimeSpans.FromDays(count);

				case IxvoTran.Scheduling.TimeUnit.Week:
					return date + IxvoTran.Scheduling.TimeSpans.FromDays(count * 7);

				// Months are added as the day count of each month passed, so the day can drift:
				// Jan 31 of a non-leap year plus one month adds 31 days, giving Mar 3. Going back,
				// the month is stepped first, so Mar 15 minus one month subtracts February's 28
				// days, giving Feb 15.
				case IxvoTran.Scheduling.TimeUnit.Month:
					int year = date.Year;
					int month = date.Month;
					DateTime result = date;

					if (count > 0)
					{
						for (int i = 0; i < count; i++)
						{
							result += IxvoTran.Scheduling.TimeSpans.FromDays(DateTime.DaysInMonth(year, month));
							month++;
							if (month > 12)
							{
								month = 1;
								year++;
							}
						}
					}
					else
					{
						for (int i = count; i < 0; i++)
						{
							month--;
							if (month < 1)
							{
								month = 12;
								year--;
							}
							result -= TimeSpan.FromDays(DateTime.DaysInMonth(year, month));
						}
					}

					return result;

				case IxvoTran.Scheduling.TimeUnit.Year:
					return date.AddYears(count);
			}

			

			return date;
		}

		/// <summary>
		/// False for a date equal to its ceiling (a date on the grid) or one frequency step below
		/// it; true otherwise.
		/// </summary>
		public static bool IsNotAlignedToUnit(DateTime date, 
			IxvoTran.Scheduling.TimeUnit unit, int frequency)
		{
			DateTime ceiling = CeilingToUnit(date, unit,
				frequency);
			DateTime previous = SubtractTimeUnitsClamped(ceiling, unit, frequency);

			return ((date != ceiling) && (date != previous));
		}

		public static bool IsNotAlignedToUnit(DateTime date, 
			IxvoTran.Scheduling.TimeUnit unit, int frequency, 
			CultureInfo culture)
		{
			// Only weeks use the culture; here the previous point is one step before date itself.
			if (unit == IxvoTran.Scheduling.TimeUnit.Week)
			{
				DateTime ceiling = CeilingToUnit(date, unit,
					frequency, culture);
				DateTime previous = SubtractTimeUnitsClamped(date, unit, frequency);

				return ((date != ceiling) && (date != previous));
			}
			else
			{
				return IsNotAlignedToUnit(date, unit,
					frequency);
			}
		}

		/// <summary>
		/// Steps from start by frequency units while still at or before end, counting every step
		/// except one that lands exactly on end when skipExactEnd is set. From 00:00 to 03:00 by
		/// single hours the steps land at 1, 2, 3 and 4, giving 4, or 3 with skipExactEnd; a start
		/// after end gives 0. Frequency must be positive.
		/// </summary>
		public static int CountUnitsBetween(DateTime start, 
			DateTime end, IxvoTran.Scheduling.TimeUnit unit,  
			int frequency, bool skipExactEnd)
		{
			DateTime current = new DateTime(start.Ticks);
			int count = 0;

			while (current <= end)
			{
				switch (unit)
				{
					case IxvoTran.Scheduling.TimeUnit.Second:
						current = current.AddSeconds(frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Minute:
						current = current.AddMinutes(frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Hour:
						current = current.AddHours(frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Unspecified:
					case IxvoTran.Scheduling.TimeUnit.Day:
						current = current.AddDays(frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Week:
						current = current.AddDays(7 * frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Month:
						current = current.AddMonths(frequency);
						break;

					case IxvoTran.Scheduling.TimeUnit.Year:
						current = current.AddYears(frequency);
						break;
				}

				if (!((current == end) & skipExactEnd))
					count++;
			}

			return Math.Abs(count);
		}

		/// <summary>
		/// In the 00:00 to 03:00 example this gives 4 - 1 = 3 without skipExactEnd and 3 with it;
		/// results below zero become 0.
		/// </summary>
		public static int CountCompleteUnits(DateTime start,
			DateTime end, IxvoTran.Scheduling.TimeUnit unit,
			int frequency, bool skipExactEnd)
		{
			int count = 0;

			count = CountUnitsBetween(start, end,
				unit, frequency, skipExactEnd);
			if (!skipExactEnd)
				count--;

			if (count < 0)
				count = 0;

			return count;
		}

		public static DateTime CeilingToUnit(DateTime date,
			IxvoTran.Scheduling.TimeUnit unit, int frequency)
		{
			DateTime result = FloorToUnit(date, unit, frequency);

			if (result < date)
				result = AddTimeUnitsSaturated(result, unit, frequency);

			return result;
		}

		public static DateTime CeilingToUnit(DateTime date, 
			IxvoTran.Scheduling.TimeUnit unit, int frequency, 
			CultureInfo culture)
		{
			// DateTime.MinValue, 0001-01-01, is a Monday, so the plain week grid already starts on
			// Monday and only other first weekdays need the culture path.
			DayOfWeek firstDay = culture.DateTimeFormat.FirstDayOfWeek;

			if ((unit != IxvoTran.Scheduling.TimeUnit.Week) || 
				(firstDay == DayOfWeek.Monday))
			{
				return CeilingToUnit(date, unit, 
					frequency);
			}
			else
			{
				DateTime result = FloorToUnitWithCulture(date, unit,
					frequency, culture);

				if (result < date)
					result = AddTimeUnitsSaturated(result, unit, frequency);

				return result;
			}
		}

		public static DateTime AddTimeUnitsClamped(DateTime date,
			IxvoTran.Scheduling.TimeUnit unit, int frequency)
		{
			return AddTimeUnitsSaturated(date, unit,
				frequency);
		}

		public static DateTime SubtractTimeUnitsClamped(DateTime date,
			IxvoTran.Scheduling.TimeUnit unit, int frequency)
		{
			return AddTimeUnitsSaturated(date, unit,
				-frequency);
		}
	
#region calendar like

		internal static DateTime EarlierOf(DateTime first, DateTime second)
		{
			return (first < second) ? first : second;
		}
	
		internal static DateTime LaterOf(DateTime first, DateTime second)
		{
			return (first >= second) ? first : second;
		}

		/// <summary>
		/// Counts whole units since MinValue (months and years from the calendar fields), rounds
		/// down to a multiple of frequency and adds that back to MinValue. For 2024-03-15 by months
		/// with frequency 3: 12*2023+2 = 24278, floored to 24276, giving 2024-01-01. Day and Week
		/// counts drop the time of day.
		/// </summary>
		internal static DateTime FloorToUnit(DateTime date, IxvoTran.Scheduling.TimeUnit unit, int frequency)
		{
			double units;
			TimeSpan span = date - DateTime.MinValue;

			switch (unit)
			{
				case IxvoTran.Scheduling.TimeUnit.Second:
					units = span.TotalSeconds;
					break;

				case IxvoTran.Scheduling.TimeUnit.Minute:
					units = span.TotalMinutes;
					break;

				case IxvoTran.Scheduling.TimeUnit.Hour:
					units = span.TotalHours;
					break;

				case IxvoTran.Scheduling.TimeUnit.Unspecified:
				case IxvoTran.Scheduling.TimeUnit.Day:
					units = span.Days;
					break;

				case IxvoTran.Scheduling.TimeUnit.Week:
					units = span.Days / 7;
					break;

				case IxvoTran.Scheduling.TimeUnit.Month:
					units = ((12 * (date.Year - 1)) + (date.Month - 1));
					break;

				case IxvoTran.Scheduling.TimeUnit.Year:
					units = date.Year - 1;
					break;

				default:
					throw new ArgumentOutOfRangeException("intervalType");
			}

			units = Math.Floor(units / frequency) * frequency;

			return AddTimeUnitsSaturated(DateTime.MinValue, unit, units);
		}

		/// <summary>
		/// Weeks count from the first date whose weekday is the culture's first day: Sunday gives
		/// offset -1 and so MinValue plus 6 days, Tuesday gives MinValue plus 1.
		/// </summary>
		internal static DateTime FloorToUnitWithCulture(DateTime date, 
			IxvoTran.Scheduling.TimeUnit unit, int frequency, 
			CultureInfo culture)
		{
			if (unit != IxvoTran.Scheduling.TimeUnit.Week)
				return FloorToUnit(date, unit, frequency);

			DateTime start;
			int weekStartOffset = (int)culture.DateTimeFormat.FirstDayOfWeek - 1;

			if (weekStartOffset >= 0)
				start = DateTime.MinValue.AddDays(weekStartOffset);
			else
				start = DateTime.MinValue.AddDays(6d);

			double weeks = (date - start).Days / 7;
			weeks = Math.Floor(weeks / frequency) * frequency;

			return AddTimeUnitsSaturated(start, unit, weeks);
		}

		/// <summary>
		/// Compares the room on each side of date with span first, so the addition itself cannot
		/// overflow.
		/// </summary>
		internal static DateTime AddTimeSpanClamped(DateTime date, TimeSpan span)
		{
			DateTime result;

			if ((date - DateTime.MinValue) < -span)
			{
				result = DateTime.MinValue;
			}
			else if ((DateTime.MaxValue - date) < span)
			{
				result = DateTime.MaxValue;
			}
			else
			{
				result = date + span;
			}
			
			return result;
		}

		/// <summary>
		/// DateTime's Add methods throw ArgumentOutOfRangeException when the result leaves the
		/// range; that is caught and mapped by the sign of amount. Month and Year truncate amount
		/// to int. The default case throws the same type, so an unknown unit also returns MaxValue
		/// for a positive amount, else MinValue.
		/// </summary>
		internal static DateTime AddTimeUnitsSaturated(DateTime date, 
			IxvoTran.Scheduling.TimeUnit unit, double amount)
		{
			try
			{
				switch (unit)
				{	
					case IxvoTran.Scheduling.TimeUnit.Second:
						return date.AddSeconds(amount);

					case IxvoTran.Scheduling.TimeUnit.Minute:
						return date.AddMinutes(amount);

					case IxvoTran.Scheduling.TimeUnit.Hour:
						return date.AddHours(amount);

					case IxvoTran.Scheduling.TimeUnit.Unspecified:
					case IxvoTran.Scheduling.TimeUnit.Day:
						return date.AddDays(amount);

					case IxvoTran.Scheduling.TimeUnit.Week:
						return date.AddDays(7 * amount);

					case IxvoTran.Scheduling.TimeUnit.Month:
						return date.AddMonths((int)amount);

					case IxvoTran.Scheduling.TimeUnit.Year:
						return date.AddYears((int)amount);

					default:
						throw new ArgumentOutOfRangeException("intervalType");
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				return (amount > 0) ? DateTime.MaxValue : DateTime.MinValue;
			}
		}
#endregion
	}
}
