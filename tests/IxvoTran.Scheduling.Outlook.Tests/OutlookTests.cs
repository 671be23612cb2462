using System;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Outlook;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Exception = System.Exception;
using RecurrencePattern = IxvoTran.Scheduling.RecurrencePattern;

/// <summary>
/// Import and export against the Outlook stand-in (one in-memory mailbox that every Application
/// shares, as the running Outlook is). The model's Appointment, Contact, Task and Location take
/// their ids from the hidden StringResources table, whose resource is absent: each import stops
/// there when it converts its first Outlook item.
/// </summary>
public class OutlookTests
{
	static readonly NameSpace session = new Application().GetNamespace("MAPI");

	static void AssertStopsAtTableIn(string import, Action job)
	{
		Exception e = Record.Exception(job);
		Assert.NotNull(e);
		Assert.Contains("OutlookImporter." + import, e.StackTrace);
		while (e.InnerException != null)
			e = e.InnerException;
		Assert.Contains("StringResources", e.StackTrace);
	}

	static void SaveNew(OlItemType type, Action<object> fill)
	{
		object item = new Application().CreateItem(type);
		fill(item);
		((OutlookItem)item).Save();
	}

	[Fact]
	public void ImportReadsTheOutlookFoldersAndStopsAtTheHiddenTable()
	{
		SaveNew(OlItemType.olAppointmentItem, o => ((AppointmentItem)o).Subject = "Review");
		// An entry of the contacts folder that isn't a contact is skipped (a cast would fail on it).
		((OutlookItem)session.GetDefaultFolder(OlDefaultFolders.olFolderContacts).Items.Add(OlItemType.olAppointmentItem)).Save();
		SaveNew(OlItemType.olContactItem, o => ((ContactItem)o).FirstName = "Ann");
		SaveNew(OlItemType.olTaskItem, o => ((TaskItem)o).SchedulePlusPriority = "5");

		Schedule schedule = new Schedule();
		OutlookImporter importer = new OutlookImporter(schedule);
		AssertStopsAtTableIn("ImportItems", importer.ImportItems);
		// A custom item type gets further, to the Location the converter makes.
		importer.ItemType = typeof(TestItem);
		AssertStopsAtTableIn("ImportItems", () => importer.ImportItems("Calendar"));
		AssertStopsAtTableIn("ImportContacts", importer.ImportContacts);
		AssertStopsAtTableIn("ImportTasks", importer.ImportTasks);
		Assert.Empty(schedule.Items);
		Assert.Empty(schedule.Contacts);
		Assert.Empty(schedule.Tasks);
	}

	[Fact]
	public void FoldersAndRecipientsAreLookedUpByName()
	{
		Schedule schedule = new Schedule();
		new OutlookImporter(schedule).ImportItems("No such folder");
		Assert.Empty(schedule.Items);

		// A recipient that resolves (here the store's own name) imports from its shared folders.
		SaveNew(OlItemType.olTaskItem, o => ((TaskItem)o).Subject = "Plan");
		AssertStopsAtTableIn("ImportTasks", new OutlookImporter(schedule, "", "", "Personal Folders").ImportTasks);

		ApplicationException e = Assert.Throws<ApplicationException>(() => new OutlookImporter(schedule, null, null, "Nobody"));
		Assert.IsType<ArgumentException>(e.InnerException);
	}

	[Fact]
	public void ExportWritesTheScheduleItemsWithTheirRecurrenceToOutlook()
	{
		Schedule schedule = new Schedule();
		TestItem review = new TestItem
		{
			HeaderText = "Review", DescriptionText = "Sprint review",
			StartTime = new DateTime(2026, 3, 3, 9, 0, 0), EndTime = new DateTime(2026, 3, 3, 10, 0, 0),
			Reminder = new Reminder { TimeInterval = TimeSpan.FromSeconds(90 * 60 + 30) }
		};
		// No location, reminder or attendees: the Outlook item keeps its own values for them.
		TestItem standUp = new TestItem
		{
			HeaderText = "Stand-up",
			StartTime = new DateTime(2026, 3, 2, 8, 45, 0), EndTime = new DateTime(2026, 3, 2, 9, 0, 0)
		};
		schedule.Items.Add(review);
		schedule.Items.Add(standUp);
		review.Recurrence = new Recurrence
		{
			Pattern = RecurrencePattern.Weekly, Weeks = 2, DaysOfWeek = DaysOfWeek.Tuesday | DaysOfWeek.Friday,
			StartDate = new DateTime(2026, 3, 3), RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 7
		};
		standUp.Recurrence = new Recurrence
		{
			Pattern = RecurrencePattern.Daily, DailyRecurrence = DailyRecurrence.EveryWorkday,
			StartDate = new DateTime(2026, 3, 2), RecurrenceEnd = RecurrenceEnd.Never
		};

		Items calendar = session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
		int before = calendar.Count;
		AppointmentConverter converter = new AppointmentConverter(new Application());
		foreach (Item item in schedule.Items)
			((AppointmentItem)converter.ConvertBack(item)).Save();

		Assert.Equal(before + 2, calendar.Count);
		AppointmentItem first = (AppointmentItem)calendar[before + 1];
		Assert.Equal("Review", first.Subject);
		Assert.Equal("Sprint review", first.Body);
		Assert.Equal(new DateTime(2026, 3, 3, 10, 0, 0), first.End);
		Assert.Equal(90, first.ReminderMinutesBeforeStart);
		Microsoft.Office.Interop.Outlook.RecurrencePattern weekly = first.GetRecurrencePattern();
		Assert.Equal(OlRecurrenceType.olRecursWeekly, weekly.RecurrenceType);
		Assert.Equal(2, weekly.Interval);
		Assert.Equal(OlDaysOfWeek.olTuesday | OlDaysOfWeek.olFriday, weekly.DayOfWeekMask);
		Assert.Equal(7, weekly.Occurrences);
		Assert.False(weekly.NoEndDate);
		// The occurrences keep the item's time of day, 9:00 to 10:00.
		Assert.Equal(new TimeSpan(9, 0, 0), weekly.StartTime.TimeOfDay);
		Assert.Equal(new TimeSpan(10, 0, 0), weekly.EndTime.TimeOfDay);

		AppointmentItem second = (AppointmentItem)calendar[before + 2];
		Assert.Equal("", second.Location);
		Assert.Equal("", second.RequiredAttendees);
		// Every workday has no daily form in Outlook: it becomes weekly on Monday to Friday.
		Microsoft.Office.Interop.Outlook.RecurrencePattern workdays = second.GetRecurrencePattern();
		Assert.Equal(OlRecurrenceType.olRecursWeekly, workdays.RecurrenceType);
		Assert.Equal((OlDaysOfWeek)62, workdays.DayOfWeekMask);
		Assert.True(workdays.NoEndDate);
		Assert.NotEqual("", second.EntryID);
	}
}
