using System;
using System.Linq;
using IxvoTran.HolidayProviders;
using Xunit;

namespace IxvoTran.HolidayProviders.Tests
{
	public class HolidayProviderTests
	{
		static Holiday On(Holiday[] holidays, int month, int day, int year = 2024)
		{
			return Assert.Single(holidays, h => h.Start == new DateTime(year, month, day));
		}

		[Fact]
		public void GermanyGivesFixedAndEasterBasedHolidaysOf2024()
		{
			Holiday[] holidays = new GermanyHolidayProvider().GetHolidays(2024);

			Assert.Equal("Neujahr", On(holidays, 1, 1).Name);
			Assert.Equal("Tag der Deutschen Einheit", On(holidays, 10, 3).Name);
			// Names read from the resx through GermanyHolidays.
			Assert.Equal("2. Weihnachtsfeiertag", On(holidays, 12, 26).Name);
			Assert.Equal("Karfreitag", On(holidays, 3, 29).Name);
			Assert.Equal("Rosenmontag", On(holidays, 2, 12).Name);
			Assert.True(On(holidays, 2, 12).Custom);
			// Easter Sunday is 31 March 2024.
			Assert.Equal("Ostermontag", On(holidays, 4, 1).Name);
			Assert.Equal("Christi Himmelfahrt", On(holidays, 5, 9).Name);
			Assert.Equal("Pfingstmontag", On(holidays, 5, 20).Name);
			Assert.Equal("Buß- und Bettag", On(holidays, 11, 20).Name);
			Assert.All(holidays, h => Assert.Equal(2024, h.Start.Year));
		}

		[Theory]
		[InlineData(2019, 4, 21)]
		[InlineData(2008, 3, 23)]
		[InlineData(2038, 4, 25)]
		public void GermanyFindsEasterSunday(int year, int month, int day)
		{
			Assert.Equal("Ostersonntag", On(new GermanyHolidayProvider().GetHolidays(year), month, day, year).Name);
		}

		[Fact]
		public void RussiaGivesHolidaysOf2024WithOrthodoxEaster()
		{
			Holiday[] holidays = new RussiaHolidayProvider().GetHolidays(2024);

			Holiday newYear = On(holidays, 1, 1);
			Assert.Equal("Новый год", newYear.Name);
			Assert.Equal(new DateTime(2024, 1, 7), newYear.End);
			Assert.Equal("Рождество Христово", On(holidays, 1, 7).Name);
			Assert.Equal("8 марта", On(holidays, 3, 8).Name);
			Assert.Equal("Пасхальное воскресенье", On(holidays, 5, 5).Name);
			On(holidays, 5, 9);
			On(holidays, 11, 4);
		}

		[Fact]
		public void RussiaOrthodoxEasterFromJulianMarch()
		{
			// Julian 22 March 2010 is Gregorian 4 April.
			Assert.True(On(new RussiaHolidayProvider().GetHolidays(2010), 4, 4, 2010).Custom);
		}

		[Fact]
		public void RangeAcrossNewYearKeepsOnlyDaysInside()
		{
			Holiday[] holidays = new GermanyHolidayProvider().GetHolidays(new DateTime(2024, 12, 25), new DateTime(2025, 1, 1));

			Assert.Equal(new[] { new DateTime(2024, 12, 25), new DateTime(2024, 12, 26), new DateTime(2025, 1, 1) },
				holidays.Select(h => h.Start).ToArray());
		}
	}
}
