using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Constants;
using Drarotro.Look.Data.Primitives;
using Drarotro.Look.ViewModels;
using Xunit;

namespace Drarotro.Look.Tests
{
	/// <summary>
	/// What the Gantt view model shows of the schedule: the project's date range through the
	/// project rules, and the time scale units a date axis lays over it.
	/// </summary>
	public class GanttDatesTests
	{
		[Fact]
		public void TheGanttViewModelShowsTheProjectDatesAndTheirTimeScale()
		{
			ApplicationModel model = DataAccessTests.Load(P6File.Xml);
			var gantt = new GanttViewModel { Container = model.Container, AppModel = model };

			Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), gantt.ProjectStart);
			Assert.Equal(new DateTime(2024, 5, 17, 17, 0, 0), gantt.ProjectFinish);
			Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), gantt.DataDate);
			IProjectRules rules = model.Container.Resolve<IProjectRules>();
			Assert.Equal(gantt.ProjectFinish, rules.GetTimeScaleDate(TimescaleBoundary.ProjectFinish, false));

			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				var months = new DateRangeCollection { UnitType = DateUnitType.Month, DateFormat = TimescaleDateFormatType.DateShortText, TimeScaleOrigin = gantt.ProjectStart, TimeScaleEnd = gantt.ProjectFinish };
				Assert.Equal(new[] { "March", "April", "May" }, months.Select(x => x.ToString()));
				// The first period starts at the origin, the others at the unit's boundary; the last
				// ends at the time scale's end.
				Assert.Equal(new[] { gantt.ProjectStart, new DateTime(2024, 4, 1), new DateTime(2024, 5, 1) }, months.Select(x => x.StartDate));
				Assert.Equal(gantt.ProjectFinish, months.Last().FinishDate);

				var weeks = new DateRangeCollection { UnitType = DateUnitType.Week, DateFormat = TimescaleDateFormatType.DateNumeric, TimeScaleOrigin = gantt.ProjectStart, TimeScaleEnd = gantt.ProjectFinish };
				Assert.Equal(Enumerable.Range(0, 11).Select(x => x.ToString()), weeks.Select(x => x.ToString()));
				Assert.Equal(new[] { "Q1", "Q2" }, new DateRangeCollection { UnitType = DateUnitType.Quarter, TimeScaleOrigin = gantt.ProjectStart, TimeScaleEnd = gantt.ProjectFinish }.Select(x => x.ToString()));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ADataDateBoundaryWithoutAProjectDataDateGivesNoDate()
		{
			ApplicationModel model = DataAccessTests.Load(P6File.Xml.Replace("<DataDate>2024-03-04T08:00:00</DataDate>", ""));
			IProjectRules rules = model.Container.Resolve<IProjectRules>();

			// MinValue is the "no data" date the time scale options replace by today.
			Assert.Equal(DateTime.MinValue, rules.GetTimeScaleDate(TimescaleBoundary.DataDate, true));
		}

		[Fact]
		public void DayUnitsAreNamedOrCountedFromTheOrigin()
		{
			DateTime origin = new DateTime(2024, 3, 4, 8, 0, 0), end = new DateTime(2024, 3, 7);

			var named = new DateRangeCollection { UnitType = DateUnitType.Day, DateFormat = TimescaleDateFormatType.DateShortText, TimeScaleOrigin = origin, TimeScaleEnd = end };
			Assert.Equal(new[] { "Monday", "Tuesday", "Wednesday" }, named.Select(x => x.ToString()));
			var counted = new DateRangeCollection { UnitType = DateUnitType.Workday, DateFormat = TimescaleDateFormatType.DateNumeric, TimeScaleOrigin = origin, TimeScaleEnd = end };
			Assert.Equal(new[] { "0", "1", "2" }, counted.Select(x => x.ToString()));
		}
	}
}
