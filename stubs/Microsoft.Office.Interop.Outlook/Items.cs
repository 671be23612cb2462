// Stand-in for the Outlook host program (not served here): the appointment, contact and task items
// with the properties that 072 and 115 read and write, and the recurrence pattern. Unset text
// properties are empty strings, as Outlook gives them.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// The stand-in's own base of the items: the folder an item is saved into, its entry id (given
	/// at the first Save) and its message class.
	/// </summary>
	public abstract class OutlookItem
	{
		readonly MAPIFolder folder;

		internal OutlookItem(MAPIFolder folder, string messageClass)
		{
			this.folder = folder;
			MessageClass = messageClass;
			EntryID = "";
		}

		public string MessageClass { get; private set; }

		public string EntryID { get; private set; }

		public string Subject { get; set; } = "";

		public string Body { get; set; } = "";

		public void Save()
		{
			if (EntryID == "")
				EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
			folder.Items.Store(this);
		}
	}

	public class AppointmentItem : OutlookItem
	{
		RecurrencePattern recurrencePattern;

		internal AppointmentItem(MAPIFolder folder) : base(folder, "IPM.Appointment")
		{
		}

		public bool AllDayEvent { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Location { get; set; } = "";
		public string RequiredAttendees { get; set; } = "";
		public bool ReminderPlaySound { get; set; }
		public string ReminderSoundFile { get; set; } = "";
		public int ReminderMinutesBeforeStart { get; set; }

		public bool IsRecurring
		{
			get { return recurrencePattern != null; }
		}

		/// <summary>
		/// The item's pattern; asking for it makes the item recurring.
		/// </summary>
		public RecurrencePattern GetRecurrencePattern()
		{
			if (recurrencePattern == null)
				recurrencePattern = new RecurrencePattern();
			return recurrencePattern;
		}
	}

	/// <summary>
	/// A new pattern recurs every week with no end. Setting an occurrence count or an end date
	/// ends it; setting NoEndDate drops the count.
	/// </summary>
	public class RecurrencePattern
	{
		bool noEndDate = true;
		int occurrences;
		DateTime patternEndDate;

		public OlRecurrenceType RecurrenceType { get; set; } = OlRecurrenceType.olRecursWeekly;
		public int Interval { get; set; } = 1;
		public OlDaysOfWeek DayOfWeekMask { get; set; }
		public int DayOfMonth { get; set; }
		public int MonthOfYear { get; set; }
		public int Instance { get; set; }
		public DateTime PatternStartDate { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }

		public bool NoEndDate
		{
			get { return noEndDate; }
			set
			{
				noEndDate = value;
				if (value)
					occurrences = 0;
			}
		}

		public int Occurrences
		{
			get { return occurrences; }
			set
			{
				occurrences = value;
				noEndDate = false;
			}
		}

		public DateTime PatternEndDate
		{
			get { return patternEndDate; }
			set
			{
				patternEndDate = value;
				noEndDate = false;
			}
		}
	}

	public class ContactItem : OutlookItem
	{
		internal ContactItem(MAPIFolder folder) : base(folder, "IPM.Contact")
		{
		}

		public string FirstName { get; set; } = "";
		public string MiddleName { get; set; } = "";
		public string LastName { get; set; } = "";
		public string HomeAddress { get; set; } = "";
		public string HomeTelephoneNumber { get; set; } = "";
		public string Email1Address { get; set; } = "";
	}

	public class TaskItem : OutlookItem
	{
		internal TaskItem(MAPIFolder folder) : base(folder, "IPM.Task")
		{
		}

		public string SchedulePlusPriority { get; set; } = "";
		public DateTime StartDate { get; set; }
		public DateTime DueDate { get; set; }
		public int PercentComplete { get; set; }
		public OlTaskStatus Status { get; set; }
		public bool ReminderPlaySound { get; set; }
		public string ReminderSoundFile { get; set; } = "";
		public DateTime ReminderTime { get; set; }
	}
}
