// Stand-in for the Outlook host program (not served here): the enumerations that 072 and 115 use,
// with Outlook's values.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olMailItem = 0,
		olAppointmentItem = 1,
		olContactItem = 2,
		olTaskItem = 3
	}

	public enum OlDefaultFolders
	{
		olFolderCalendar = 9,
		olFolderContacts = 10,
		olFolderTasks = 13
	}

	[Flags]
	public enum OlDaysOfWeek
	{
		olSunday = 1,
		olMonday = 2,
		olTuesday = 4,
		olWednesday = 8,
		olThursday = 16,
		olFriday = 32,
		olSaturday = 64
	}

	public enum OlRecurrenceType
	{
		olRecursDaily = 0,
		olRecursWeekly = 1,
		olRecursMonthly = 2,
		olRecursMonthNth = 3,
		olRecursYearly = 5,
		olRecursYearNth = 6
	}

	public enum OlTaskStatus
	{
		olTaskNotStarted = 0,
		olTaskInProgress = 1,
		olTaskComplete = 2,
		olTaskWaiting = 3,
		olTaskDeferred = 4
	}
}
