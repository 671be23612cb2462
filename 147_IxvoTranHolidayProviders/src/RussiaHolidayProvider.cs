using System;
using System.Collections.Generic;

namespace IxvoTran.HolidayProviders
{
	/// <summary>
	/// Provides the holidays of Russia: the public holidays and the customary days (marked
	/// <see cref="Holiday.Custom"/>). Easter follows the Orthodox calendar.
	/// </summary>
	public class RussiaHolidayProvider : HolidayProvider
	{
		#region Public API

		public override Holiday[] GetHolidays(DateTime from, DateTime to)
		{
			var holidays = new List<Holiday>();

			// The New Year holidays are 1 to 6 and 8 January, around Christmas on 7 January.
			AddYearlyDay(holidays, from, to, 1, 1, RussiaHolidays.NewYear, 6, false);
			AddYearlyDay(holidays, from, to, 1, 7, RussiaHolidays.Christmas, 1, false);
			AddYearlyDay(holidays, from, to, 1, 8, RussiaHolidays.NewYear, 1, false);
			AddYearlyDay(holidays, from, to, 2, 23, RussiaHolidays.FebruaryTwentyThird, 1, false);
			AddYearlyDay(holidays, from, to, 3, 8, RussiaHolidays.WomensDay, 1, false);
			AddYearlyDay(holidays, from, to, 4, 12, RussiaHolidays.Cosmonautics, 1, true);
			AddYearlyDay(holidays, from, to, 5, 1, RussiaHolidays.FirstOfMay, 1, false);
			AddYearlyDay(holidays, from, to, 5, 9, RussiaHolidays.Victory, 1, false);
			AddYearlyDay(holidays, from, to, 6, 12, "День России", 1, false);
			AddYearlyDay(holidays, from, to, 11, 4, "День народного единства", 1, false);

			for (int year = from.Year; year <= to.Year; year++)
			{
				DateTime easter = Utilities.OrtodoxEasterSundayOf(year);
				if (easter < from || easter > to)
					continue;

				holidays.Add(new Holiday(easter, easter + TimeSpan.FromDays(1), RussiaHolidays.EasterSunday, true));
			}

			holidays.Sort((a, b) => a.Start.CompareTo(b.Start));
			return holidays.ToArray();
		}

		public override Holiday[] GetHolidays(int year)
		{
			return GetHolidays(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
		}

		#endregion
	}
}
