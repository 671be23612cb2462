using System;
using System.Linq;

namespace IxvoTran.HolidayProviders
{
	static class Utilities
	{
		public static DateTime EasterSundayOf(int year)
		{
			// The Date of Easter Sunday in the Gregorian calendar
			// Uses the anonymous Gregorian algorithm
			// http://en.wikipedia.org/wiki/Computus#Anonymous_Gregorian_algorithm

			int goldenNumber = year % 19;     // Position of the year in the 19 year lunar cycle
			int century = year / 100;         // Century
			int yearOfCentury = year % 100;
			int centuryQuarter = century / 4;
			int centuryRemainder = century % 4;
			int centuryCorrection = (century + 8) / 25;
			int lunarCorrection = (century - centuryCorrection + 1) / 3;
			int epact = (19 * goldenNumber + century - centuryQuarter - lunarCorrection + 15) % 30;
			int yearQuarter = yearOfCentury / 4;
			int yearRemainder = yearOfCentury % 4;
			// The terms before 32 add at most 29 + 3, so this sum is never negative and C#'s %
			// stays in 0..6.
			int weekday = (32 + 2 * centuryRemainder + 2 * yearQuarter - epact - yearRemainder) % 7;
			int adjustment = (goldenNumber + 11 * epact + 22 * weekday) / 451;
			// For 2024 the sum is 4 + 5 - 0 + 114 = 123, which gives month 3 and day 123 % 31 + 1
			// = 31, so Easter is 31 March.
			int month = (epact + weekday - 7 * adjustment + 114) / 31;    // Month 3=March, 4=April
			int day = (epact + weekday - 7 * adjustment + 114) % 31 + 1;  // Day in Month

			// Result 
			return new DateTime(year, month, day);
		}

		// Mathematical calculation of Orthodox Easter Sunday (e.g. Greek/Russian Easter)
		// http://en.wikipedia.org/wiki/Computus
		// http://en.wikipedia.org/wiki/Computus#Meeus.27_Julian_algorithm
		// http://en.wikipedia.org/wiki/Computus#Date_of_Easter
		public static DateTime OrtodoxEasterSundayOf(int year)
		{
			int a = (19 * (year % 19) + 15) % 30;
			int b = (2 * (year % 4) + 4 * (year % 7) + 6 * a + 6) % 7;

			// New calendar Date, must be corrected by 13 days, 
			// See: http://en.wikipedia.org/wiki/Old_Calendar_Stylist_Orthodox_Churches#Description:_old_calendar_Easter
			DateTime easterSunday;
			// a + b ranges from 0 to 35. Values up to 9 land on 22 to 31 March, and the rest land
			// on 1 to 26 April, all on the Julian calendar.
			if (a + b > 9)
				easterSunday = new DateTime(year, 4, a + b - 9);
			else
			{
				// Falls in the previous month
				easterSunday = new DateTime(year, 3, a + b + 22);
			}

			// Converting from Julian to Gregorian calendar
			// Source: http://en.wikipedia.org/wiki/Old_Calendar_Stylist_Orthodox_Churches#Description:_old_calendar_Easter
			easterSunday += new TimeSpan(13, 0, 0, 0);

			// The fixed 13-day gap holds only for 1900 to 2099. Adding a TimeSpan lets late April
			// dates roll into May.
			return easterSunday;
		}
	}
}
