using System;
using System.Collections.Generic;

namespace IxvoTran.HolidayProviders
{
	/// <summary>
	/// Provides the holidays of Germany: the nationwide public holidays, the public holidays of
	/// some states and the customary days (marked <see cref="Holiday.Custom"/>).
	/// </summary>
	public class GermanyHolidayProvider : HolidayProvider
	{
		#region Public API

		public override Holiday[] GetHolidays(DateTime from, DateTime to)
		{
			var holidays = new List<Holiday>();

			AddYearlyDay(holidays, from, to, 1, 1, "Neujahr", 1, false);
			AddYearlyDay(holidays, from, to, 1, 6, GermanyHolidays.Epiphany, 1, true);
			AddYearlyDay(holidays, from, to, 5, 1, "Tag der Arbeit", 1, false);
			AddYearlyDay(holidays, from, to, 8, 15, GermanyHolidays.AssumptionOfMary, 1, true);
			AddYearlyDay(holidays, from, to, 10, 3, "Tag der Deutschen Einheit", 1, false);
			AddYearlyDay(holidays, from, to, 10, 31, "Reformationstag", 1, true);
			AddYearlyDay(holidays, from, to, 11, 1, "Allerheiligen", 1, true);
			AddYearlyDay(holidays, from, to, 12, 25, "1. Weihnachtsfeiertag", 1, false);
			AddYearlyDay(holidays, from, to, 12, 26, GermanyHolidays.SecondChristmasDay, 1, false);

			for (int year = from.Year; year <= to.Year; year++)
			{
				DateTime easter = Utilities.EasterSundayOf(year);

				AddDay(holidays, from, to, easter.AddDays(-48), GermanyHolidays.RoseMonday, true);
				AddDay(holidays, from, to, easter.AddDays(-3), GermanyHolidays.MaundyThursday, true);
				AddDay(holidays, from, to, easter.AddDays(-2), GermanyHolidays.GoodFriday, false);
				AddDay(holidays, from, to, easter.AddDays(-1), GermanyHolidays.HolySaturday, true);
				AddDay(holidays, from, to, easter, "Ostersonntag", true);
				AddDay(holidays, from, to, easter.AddDays(1), "Ostermontag", false);
				AddDay(holidays, from, to, easter.AddDays(39), "Christi Himmelfahrt", false);
				AddDay(holidays, from, to, easter.AddDays(49), "Pfingstsonntag", true);
				AddDay(holidays, from, to, easter.AddDays(50), "Pfingstmontag", false);
				AddDay(holidays, from, to, easter.AddDays(60), "Fronleichnam", true);

				// The Wednesday before 23 November
				DateTime repentance = new DateTime(year, 11, 22);
				repentance = repentance.AddDays(-(((int)repentance.DayOfWeek - (int)DayOfWeek.Wednesday + 7) % 7));
				AddDay(holidays, from, to, repentance, "Buß- und Bettag", true);
			}

			holidays.Sort((a, b) => a.Start.CompareTo(b.Start));
			return holidays.ToArray();
		}

		public override Holiday[] GetHolidays(int year)
		{
			return GetHolidays(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
		}

		#endregion

		#region Implementation

		private static void AddDay(List<Holiday> holidays, DateTime from, DateTime to, DateTime date, string name, bool custom)
		{
			if (date < from || date > to)
				return;

			holidays.Add(new Holiday(date, date + TimeSpan.FromDays(1), name, custom));
		}

		#endregion
	}
}
