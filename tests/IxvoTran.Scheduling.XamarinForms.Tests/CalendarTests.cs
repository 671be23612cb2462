using System;
using IxvoTran.Scheduling;
using Xamarin.Forms.StandIn;
using Xunit;

namespace IxvoTran.Scheduling.XamarinForms.Tests
{
	public class CalendarTests
	{
		[Fact]
		public void MakingACalendarStopsAtTheHiddenTable()
		{
			StandInPlatformProvider.Install();

			// The constructor applies the standard theme, makes the date and item selections and
			// then reads its help keyword from the hidden string table, whose resource is absent.
			// The table's failed initializer is thrown again, with its first stack, to whichever
			// test reaches it later (StyleTests runs beside this class), so the stack is not
			// checked for the constructor.
			TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => new Calendar());
			Assert.Contains("'StringTable'", e.Message);
			Assert.Contains("StringResources.GetString", e.StackTrace);
		}
	}
}
