using System;
using System.Linq;
using Xunit;

namespace IxvoTran.Scheduling.WebForms.Tests
{
	public class RecurrenceTests
	{
		static TestItem StandUp(out Schedule schedule)
		{
			schedule = new Schedule();
			DateTime monday = new DateTime(2026, 3, 2);
			TestItem standUp = new TestItem { HeaderText = "Stand-up", StartTime = monday.AddHours(8.5), EndTime = monday.AddHours(8.75) };
			Recurrence weekdays = new Recurrence();
			weekdays.Pattern = RecurrencePattern.Daily;
			weekdays.DailyRecurrence = DailyRecurrence.EveryWorkday;
			weekdays.StartDate = monday;
			weekdays.RecurrenceEnd = RecurrenceEnd.NumOccurrences;
			weekdays.NumOccurrences = 7;
			standUp.Recurrence = weekdays;
			schedule.Items.Add(standUp);
			return standUp;
		}

		[Fact]
		public void RecurringItemShowsItsOccurrencesInTheRange()
		{
			Schedule schedule;
			TestItem standUp = StandUp(out schedule);
			DateTime monday = standUp.StartTime.Date;

			// Seven weekdays from Monday 2 March: the second week keeps Monday and Tuesday.
			Item[] items = schedule.GetAllItems(monday, monday.AddDays(14)).ToArray();
			Assert.Equal(new[] { 2, 3, 4, 5, 6, 9, 10 }, items.Select(i => i.StartTime.Day));
			Assert.All(items, i => Assert.Equal(new TimeSpan(8, 30, 0), i.StartTime.TimeOfDay));
			Assert.All(items, i => Assert.Equal(TimeSpan.FromMinutes(15), i.EndTime - i.StartTime));
			Assert.Equal(Enumerable.Range(0, 7), items.Select(i => i.OccurrenceIndex));
			Assert.All(items, i => Assert.Equal(RecurrenceState.Occurrence, i.RecurrenceState));
			Assert.All(items, i => Assert.Equal("Stand-up", i.HeaderText));

			// One day's range holds that day's occurrence only.
			Item wednesday = Assert.Single(schedule.GetAllItems(monday.AddDays(2), monday.AddDays(3)));
			Assert.Equal(2, wednesday.OccurrenceIndex);
		}

		[Fact]
		public void ExceptionsReplaceOrRemoveTheirOccurrences()
		{
			Schedule schedule;
			TestItem standUp = StandUp(out schedule);
			DateTime monday = standUp.StartTime.Date;

			// Tuesday's stand-up moves to the afternoon; Thursday's is deleted.
			Item tuesday = standUp.Recurrence.GetOccurrence(1);
			tuesday.StartTime = tuesday.StartTime.AddHours(6);
			tuesday.EndTime = tuesday.EndTime.AddHours(6);
			standUp.Recurrence.MarkException(tuesday, false);
			standUp.Recurrence.MarkException(standUp.Recurrence.GetOccurrence(3), true);

			Item[] week = schedule.GetAllItems(monday, monday.AddDays(7)).OrderBy(i => i.StartTime).ToArray();
			Assert.Equal(new[] { 2, 3, 4, 6 }, week.Select(i => i.StartTime.Day));
			Assert.Same(tuesday, week[1]);
			Assert.Equal(RecurrenceState.Exception, tuesday.RecurrenceState);
			Assert.Equal(14.5, tuesday.StartTime.TimeOfDay.TotalHours);

			bool deleted = false;
			Assert.NotNull(standUp.Recurrence.GetOccurrence(3, ref deleted));
			Assert.True(deleted);
			// The master itself is no occurrence: marking it changes nothing.
			standUp.Recurrence.MarkException(standUp, true);
			Assert.Equal(RecurrenceState.Master, standUp.RecurrenceState);
		}
	}
}
