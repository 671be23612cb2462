/*
 * Maps appointments between Outlook and the scheduling model in both directions. FromMapped builds
 * an Item from an Outlook AppointmentItem, copying times, text, attendees, location, reminder and,
 * for recurring appointments, a Recurrence. ToMapped creates a new Outlook appointment through the
 * stored Application and writes the same fields back. The private Get* helpers translate day masks
 * and occurrence numbers between the Outlook enums and the model's enums, one helper per
 * direction. The only state is the Application and the optional item type used by FromMapped.
 */
using System;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Outlook
{
	using Outlook = Microsoft.Office.Interop.Outlook;

	///<summary>
	///Converts Items to Outlook Appointments and vice versa.
	///</summary>
	class AppointmentConverter : ItemConverter
	{
		/// <summary>
		/// These are masks built from Outlook's OlDaysOfWeek flags (Sunday 1, Monday 2 … Saturday
		/// 64): 62 is Monday to Friday (2+4+8+16+32), 65 is Saturday plus Sunday (64+1), and 127 is
		/// all seven days.
		/// </summary>
		private const int WeekDays = 62;
		private const int WeekendDays = 65;
		private const int AllDays = 127;
		private Outlook.Application app;
		private Type itemType;

		public AppointmentConverter(Outlook.Application app)
		{
			// ToMapped creates every new Outlook item through app.CreateItem, so a converter
			// without an Application is refused here.
			if (app == null)
				throw new NullReferenceException("app is null");

			this.app = app;
			itemType = null;
		}
	
		#region ItemConverter Members

		///<summary>
		/// Converts an Outlook appointment to IxvoTran item.
		///</summary>
		public object FromMapped(object a)
		{
			// The argument must be an AppointmentItem; anything else makes oitem null, and the
			// first read of it below throws.
			Outlook.AppointmentItem oitem = a as Outlook.AppointmentItem;
			Type type = itemType;
			if (type == null)
				type = typeof(Appointment);

			// GetConstructor with EmptyTypes finds only a public parameterless instance
			// constructor. The chosen type must also derive from Item, otherwise the as-cast gives
			// null.
			System.Reflection.ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
			if (ctor == null)
				throw new Exception("no appropriate constructor");

			Item item = ctor.Invoke(null) as Item;
			item.AllDayEvent = oitem.AllDayEvent;
			item.StartTime = oitem.Start;
			item.HeaderText = oitem.Subject;
			string requiredAttendees = oitem.RequiredAttendees;
			// Attendees are read as a semicolon-separated list. Each entry, trimmed of spaces and
			// single quotes, becomes a Contact whose FirstName holds the whole entry. For example,
			// "Ann Lee; 'Bob'" gives FirstName "Ann Lee" and "Bob", and an empty piece after a
			// trailing "; " is skipped.
			if (requiredAttendees != null && requiredAttendees != String.Empty)
			{
				string[] resources = requiredAttendees.Split(Convert.ToChar(";"));
				foreach (string resource in resources)
				{
					string name = resource.Trim(new char[] { ' ', '\'' });
					if (name != String.Empty)
					{
						Contact contact = new Contact();
						contact.FirstName = name;
						item.Contacts.Add(contact);
					}
				}
			}
			item.DescriptionText = oitem.Body;
			item.DescriptionText = oitem.Body;
			item.EndTime = oitem.End;
			item.HeaderText = oitem.Subject;
			item.Id = oitem.EntryID;
			Location location = new Location();
			location.Name = oitem.Location;
			item.Location = location;
			Reminder reminder = new Reminder();
			reminder.PlaySound = oitem.ReminderPlaySound;
			reminder.SoundFileName = oitem.ReminderSoundFile;
			reminder.Type = ReminderType.MessageBox;
			// Outlook holds the reminder as a minute count, which becomes the TimeSpan interval
			// here, and the type is always MessageBox.
			reminder.TimeInterval = TimeSpan.FromMinutes(oitem.ReminderMinutesBeforeStart);
			item.Reminder = reminder;

			if (oitem.IsRecurring)
			{
				IxvoTran.Scheduling.Recurrence recurrence = new Recurrence();
				Outlook.RecurrencePattern pattern = oitem.GetRecurrencePattern();

				recurrence.StartDate = pattern.PatternStartDate;
				// The end is chosen in this order: no end date first, then a non-zero occurrence
				// count, otherwise the pattern end date. In that last case only EndDate is set,
				// and RecurrenceEnd keeps whatever the new Recurrence holds.
				if (pattern.NoEndDate)
				{
					recurrence.RecurrenceEnd = RecurrenceEnd.NoEnd;
				}
				else if (pattern.Occurrences != 0)
				{
					recurrence.RecurrenceEnd = RecurrenceEnd.AfterOccurrences;
					recurrence.NumOccurrences = pattern.Occurrences;
				}
				else
				{
					recurrence.EndDate = pattern.PatternEndDate;
				}
				
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursDaily)
				{
					recurrence.Pattern = RecurrencePattern.Daily;
					// An Interval of 0 is read as EveryWeekday, and any other value as every N
					// days. A weekly Outlook pattern on Monday to Friday goes through the weekly
					// branch below, not this one.
					if (pattern.Interval != 0)
					{
						recurrence.DailyRecurrence = DailyRecurrence.EveryDay;
						recurrence.Days = pattern.Interval;
					}
					else
					{
						recurrence.DailyRecurrence = DailyRecurrence.EveryWeekday;
					}
				}
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursMonthly)
				{
					recurrence.Pattern = RecurrencePattern.Monthly;
					recurrence.MonthlyRecurrence = MonthlyRecurrence.DayOfMonth;
					recurrence.DayOfMonth = pattern.DayOfMonth;
					recurrence.Months = pattern.Interval;
				}
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursMonthNth)
				{
					recurrence.Pattern = RecurrencePattern.Monthly;
					recurrence.MonthlyRecurrence = MonthlyRecurrence.DayOccurence;
					recurrence.Months = pattern.Interval;
					// DayOfWeekMask collapses to one day or one group, and Instance becomes the
					// ordinal; Instance 2 with olTuesday gives Second and Tuesday.
					recurrence.Day = GetMDDayOfWeek(pattern.DayOfWeekMask);
					recurrence.Occurrence = GetMDOccurrence(pattern.Instance);
				}
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursWeekly)
				{
					recurrence.Pattern = RecurrencePattern.Weekly;
					if (pattern.Interval == 0)
						// by format definition Weeks must be in the valid range.
						recurrence.Weeks = 1;
					else
						recurrence.Weeks = pattern.Interval;
					// Unlike the nth-day branches, the weekly branch keeps every flag in the mask,
					// so 65 gives Saturday and Sunday.
					recurrence.DaysOfWeek = GetMDDaysOfWeek(pattern.DayOfWeekMask);
				}
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursYearly)
				{
					recurrence.Pattern = RecurrencePattern.Yearly;
					recurrence.YearlyRecurrence = YearlyRecurrence.DayOfMonth;
					recurrence.DayOfMonth = pattern.DayOfMonth;
					recurrence.MonthOfYear = pattern.MonthOfYear;
				}
				if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursYearNth)
				{
					recurrence.Pattern = RecurrencePattern.Yearly;
					recurrence.YearlyRecurrence = YearlyRecurrence.DayOccurence;
					recurrence.MonthOfYear = pattern.MonthOfYear;
					recurrence.Day = GetMDDayOfWeek(pattern.DayOfWeekMask);
					recurrence.Occurrence = GetMDOccurrence(pattern.Instance);
				}

				item.Recurrence = recurrence;
			}
			
			return item;
		}
		/// <summary>
		/// A mask with exactly one day flag maps to that day, and the three group masks map to Day,
		/// Weekday or WeekendDay. Any other combination, such as Monday plus Wednesday (10), falls
		/// to the default Day.
		/// </summary>
		private DayOfWeekType GetMDDayOfWeek(Outlook.OlDaysOfWeek oOlDaysOfWeek)
		{
			switch (oOlDaysOfWeek)
			{
				case Outlook.OlDaysOfWeek.olSunday:
					return DayOfWeekType.Sunday;
				case Outlook.OlDaysOfWeek.olMonday:
					return DayOfWeekType.Monday;
				case Outlook.OlDaysOfWeek.olTuesday:
					return DayOfWeekType.Tuesday;
				case Outlook.OlDaysOfWeek.olWednesday:
					return DayOfWeekType.Wednesday;
				case Outlook.OlDaysOfWeek.olThursday:
					return DayOfWeekType.Thursday;
				case Outlook.OlDaysOfWeek.olFriday:
					return DayOfWeekType.Friday;
				case Outlook.OlDaysOfWeek.olSaturday:
					return DayOfWeekType.Saturday;
				case (Outlook.OlDaysOfWeek)AllDays:
					return DayOfWeekType.Day;
				case (Outlook.OlDaysOfWeek)WeekDays:
					return DayOfWeekType.Weekday;
				case (Outlook.OlDaysOfWeek)WeekendDays:
					return DayOfWeekType.WeekendDay;
				default:
					return DayOfWeekType.Day;
			}
		}
		/// <summary>
		/// This is the reverse of GetMDDayOfWeek, used by ToMapped. The group values become the
		/// 127, 62 and 65 masks, and an unknown value gives all days.
		/// </summary>
		private Outlook.OlDaysOfWeek GetOLDayOfWeek(DayOfWeekType dayOfWeekType)
		{
			switch (dayOfWeekType)
			{
				case DayOfWeekType.Monday:
					return Outlook.OlDaysOfWeek.olMonday;
				case DayOfWeekType.Tuesday:
					return Outlook.OlDaysOfWeek.olTuesday;
				case DayOfWeekType.Wednesday:
					return Outlook.OlDaysOfWeek.olWednesday;
				case DayOfWeekType.Thursday:
					return Outlook.OlDaysOfWeek.olThursday;
				case DayOfWeekType.Friday:
					return Outlook.OlDaysOfWeek.olFriday;
				case DayOfWeekType.Saturday:
					return Outlook.OlDaysOfWeek.olSaturday;
				case DayOfWeekType.Sunday:
					return Outlook.OlDaysOfWeek.olSunday;
				case DayOfWeekType.Day:
					return (Outlook.OlDaysOfWeek)AllDays;
				case DayOfWeekType.Weekday:
					return (Outlook.OlDaysOfWeek)WeekDays;
				case DayOfWeekType.WeekendDay:
					return (Outlook.OlDaysOfWeek)WeekendDays;
				default:
					return (Outlook.OlDaysOfWeek)AllDays;
			}
		}
		/// <summary>
		/// Each of the seven flags is tested on its own, so any combination carries over, and an
		/// empty mask gives 0 (no days). Example: 65 has olSaturday and olSunday set and yields
		/// Saturday | Sunday.
		/// </summary>
		private IxvoTran.Scheduling.DaysOfWeek GetMDDaysOfWeek(Outlook.OlDaysOfWeek oOlDaysOfWeek)
		{
			IxvoTran.Scheduling.DaysOfWeek result = 0;

			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olMonday) == Outlook.OlDaysOfWeek.olMonday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Monday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olTuesday) == Outlook.OlDaysOfWeek.olTuesday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Tuesday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olWednesday) == Outlook.OlDaysOfWeek.olWednesday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Wednesday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olThursday) == Outlook.OlDaysOfWeek.olThursday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Thursday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olSunday) == Outlook.OlDaysOfWeek.olSunday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Sunday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olSaturday) == Outlook.OlDaysOfWeek.olSaturday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Saturday;
			if ((oOlDaysOfWeek & Outlook.OlDaysOfWeek.olFriday) == Outlook.OlDaysOfWeek.olFriday)
				result |= IxvoTran.Scheduling.DaysOfWeek.Friday;

			return result;
		}
		private Outlook.OlDaysOfWeek GetOlDaysOfWeek(IxvoTran.Scheduling.DaysOfWeek daysOfWeek)
		{
			Outlook.OlDaysOfWeek result = 0;

			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Monday) == IxvoTran.Scheduling.DaysOfWeek.Monday)
				result |= Outlook.OlDaysOfWeek.olMonday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Tuesday) == IxvoTran.Scheduling.DaysOfWeek.Tuesday)
				result |= Outlook.OlDaysOfWeek.olTuesday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Wednesday) == IxvoTran.Scheduling.DaysOfWeek.Wednesday)
				result |= Outlook.OlDaysOfWeek.olWednesday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Thursday) == IxvoTran.Scheduling.DaysOfWeek.Thursday)
				result |= Outlook.OlDaysOfWeek.olThursday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Sunday) == IxvoTran.Scheduling.DaysOfWeek.Sunday)
				result |= Outlook.OlDaysOfWeek.olSunday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Saturday) == IxvoTran.Scheduling.DaysOfWeek.Saturday)
				result |= Outlook.OlDaysOfWeek.olSaturday;
			if ((daysOfWeek & IxvoTran.Scheduling.DaysOfWeek.Friday) == IxvoTran.Scheduling.DaysOfWeek.Friday)
				result |= Outlook.OlDaysOfWeek.olFriday;

			return result;
		}
		/// <summary>
		/// Instance values 1 to 5 map to First to Fifth; any other value, including 0, is read as
		/// First, and GetOLOccurrence maps back the same way.
		/// </summary>
		private IxvoTran.Scheduling.Occurrence GetMDOccurrence(int occurrence)
		{
			switch (occurrence)
			{
				case 1:
					return IxvoTran.Scheduling.Occurrence.First;
				case 2:
					return IxvoTran.Scheduling.Occurrence.Second;
				case 3:
					return IxvoTran.Scheduling.Occurrence.Third;
				case 4:
					return IxvoTran.Scheduling.Occurrence.Fourth;
				case 5:
					return IxvoTran.Scheduling.Occurrence.Fifth;
				default:
					return IxvoTran.Scheduling.Occurrence.First;
			}
		}
		private int GetOLOccurrence(IxvoTran.Scheduling.Occurrence occurrence)
		{
			switch (occurrence)
			{
				case IxvoTran.Scheduling.Occurrence.First:
					return 1;
				case IxvoTran.Scheduling.Occurrence.Second:
					return 2;
				case IxvoTran.Scheduling.Occurrence.Third:
					return 3;
				case IxvoTran.Scheduling.Occurrence.Fourth:
					return 4;
				case IxvoTran.Scheduling.Occurrence.Fifth:
					return 5;
				default:
					return 1;
			}
		}

		///<summary>
		/// Converts a IxvoTran item to Outlook appointment.
		///</summary>
		public object ToMapped(object a)
		{
			// The argument must be an Item; any other object makes item null, and the next
			// property read throws. The new appointment is returned without being saved here.
			Item item = a as Item;
			Outlook.AppointmentItem newAppItem = app.CreateItem(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem;
			newAppItem.AllDayEvent = item.AllDayEvent;

			// Each contact is appended as "First Last; ", so two contacts give "Ann Lee; Bob Ray;
			// ". FromMapped splits this on ';' and drops the empty tail, but stores each whole
			// name in FirstName. A null last name only leaves a trailing space, which that trim
			// removes.
			foreach (Contact contact in item.Contacts)
			{
				newAppItem.RequiredAttendees =
					newAppItem.RequiredAttendees + contact.FirstName +
					" " + contact.LastName + "; ";
			}

			newAppItem.Body = item.DescriptionText;
			newAppItem.Start = item.StartTime;
			newAppItem.Subject = item.HeaderText;
			newAppItem.End = item.EndTime;
			newAppItem.Subject = item.HeaderText;
			if (item.Location != null)
				newAppItem.Location = item.Location.Name;
			if (item.Reminder != null)
			{
				newAppItem.ReminderPlaySound = item.Reminder.PlaySound;
				newAppItem.ReminderSoundFile = item.Reminder.SoundFileName;
				// The cast truncates toward zero, so a 90-second interval becomes 1 minute.
				newAppItem.ReminderMinutesBeforeStart = (int)item.Reminder.TimeInterval.TotalMinutes;
			}

			if (item.Recurrence != null)
			{
				// The pattern is filled in order: start date and times first, then the fields of
				// the chosen type, then the end rule.
				Outlook.RecurrencePattern pattern = newAppItem.GetRecurrencePattern();
				pattern.PatternStartDate = item.Recurrence.StartDate;

				// Both times come from the item; only their time-of-day parts count.
				pattern.StartTime = item.StartTime;
				pattern.EndTime = item.EndTime;

				// EveryDay writes a daily interval. EveryWeekday is stored as a weekly pattern on
				// the Monday-to-Friday mask, and any other daily choice as weekly on Saturday and
				// Sunday.
				if (item.Recurrence.Pattern == RecurrencePattern.Daily)
				{
					pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursDaily;
					if (item.Recurrence.DailyRecurrence == DailyRecurrence.EveryDay)
					{
						pattern.Interval = item.Recurrence.Days;
					}
					else if (item.Recurrence.DailyRecurrence == DailyRecurrence.EveryWeekday)
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
						pattern.DayOfWeekMask = (Outlook.OlDaysOfWeek)WeekDays;
					}
					else
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
						pattern.DayOfWeekMask = (Outlook.OlDaysOfWeek)WeekendDays;
					}
				}

				// DayOfMonth uses a monthly pattern. Every other monthly choice is written as
				// nth-day-of-month, with the ordinal from GetOLOccurrence and the day group from
				// GetOLDayOfWeek. Months becomes the interval in both cases.
				if (item.Recurrence.Pattern == RecurrencePattern.Monthly)
				{
					if (item.Recurrence.MonthlyRecurrence == MonthlyRecurrence.DayOfMonth)
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthly;
						pattern.DayOfMonth = item.Recurrence.DayOfMonth;
					}
					else
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthNth;
						pattern.Instance = GetOLOccurrence(item.Recurrence.Occurrence);
						pattern.DayOfWeekMask = GetOLDayOfWeek(item.Recurrence.Day);
					}
					pattern.Interval = item.Recurrence.Months;
				}

				if (item.Recurrence.Pattern == RecurrencePattern.Weekly)
				{
					pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
					pattern.Interval = item.Recurrence.Weeks;
					pattern.DayOfWeekMask = GetOlDaysOfWeek(item.Recurrence.DaysOfWeek);					
				}

				if (item.Recurrence.Pattern == RecurrencePattern.Yearly)
				{
					if (item.Recurrence.YearlyRecurrence == YearlyRecurrence.DayOfMonth)
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearly;
						pattern.DayOfMonth = item.Recurrence.DayOfMonth;
						pattern.MonthOfYear = item.Recurrence.MonthOfYear;
					}
					else
					{
						pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearNth;
						pattern.MonthOfYear = item.Recurrence.MonthOfYear;
						pattern.Instance = GetOLOccurrence(item.Recurrence.Occurrence);
						pattern.DayOfWeekMask = GetOLDayOfWeek(item.Recurrence.Day);
					}
				}

				// NoEnd and AfterOccurrences both set NoEndDate; AfterOccurrences then also
				// assigns the occurrence count. Any other end writes only the pattern end date.
				if (item.Recurrence.RecurrenceEnd == RecurrenceEnd.NoEnd)
				{
					pattern.NoEndDate = true;
				}
				else if (item.Recurrence.RecurrenceEnd == RecurrenceEnd.AfterOccurrences)
				{
					pattern.NoEndDate = true;
					pattern.Occurrences = item.Recurrence.NumOccurrences;
				}
				else
				{
					pattern.PatternEndDate = item.Recurrence.EndDate;
				}
			}
			
			return newAppItem;
		}

		#endregion

		/// <summary>
		/// This picks the class FromMapped instantiates: leave it null for Appointment, or set a
		/// type with a public parameterless constructor that derives from Item.
		/// </summary>
		public Type ItemType
		{
			get { return itemType; }
			set { itemType = value; }
		}
	}
}
