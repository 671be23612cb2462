/*
 * Base for holiday providers: subclasses answer queries by date range or year, and can build
 * results by adding fixed-date or nth-weekday holidays to a shared list for each year the range
 * spans.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.HolidayProviders
{
	public abstract class HolidayProvider : IHolidayProvider
	{
		#region Public API

		public abstract Holiday[] GetHolidays(DateTime from, DateTime to);

		public abstract Holiday[] GetHolidays(int year);

		#endregion

		#region Internal API

		internal void AddYearlyDay(List<Holiday> holidays, DateTime from, DateTime to, int month, int day, string name, int duration, bool custom)
		{
			// Any day other than -1 takes the fixed-date path, so the weekday, week and reverse
			// arguments are ignored.
			AddWeeklyDay(holidays, from, to, month, day, name, duration, custom, DayOfWeek.Monday, 0, false);
		}

		internal void AddWeeklyDay(List<Holiday> holidays, DateTime from, DateTime to, int month, int day, string name, int duration, bool custom, DayOfWeek weekday, int week, bool reverse)
		{
			for (int year = from.Year; year <= to.Year; year++)
			{
				if (day != -1)
				{
					var date = new DateTime(year, month, day);
					if (date < from)
						continue;

					if (date > to)
						continue;

					holidays.Add(new Holiday(date, date + TimeSpan.FromDays(duration), name, custom));
				}
				else
				{
					// wd counts matching weekdays seen so far, and the date is taken once wd
					// equals week: week 2 with Mondays on the 3rd and 10th picks the 10th, while
					// reverse counts from month end.
					int wd = 1;
					int days = DateTime.DaysInMonth(year, month);
					for (int d = 1; d <= days; d++)
					{
						var cur = new DateTime(year, month, d);
						if (reverse)
							cur = new DateTime(year, month, days + 1 - d);

						if (wd < week)
						{
							if (cur.DayOfWeek == weekday)
								wd++;
						}
						else if (wd == week)
						{
							if (cur.DayOfWeek == weekday)
							{
								if ((cur < from) || (cur > to))
									break;
								holidays.Add(new Holiday(cur, cur + TimeSpan.FromDays(duration), name, custom));
								break;
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
