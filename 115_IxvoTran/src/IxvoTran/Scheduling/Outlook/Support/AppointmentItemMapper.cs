/*
 * Translates calendar entries in both directions between Outlook interop AppointmentItem objects
 * and the scheduling library's Item objects. FromOutlook builds a new item of ItemType, or
 * Appointment when that is null, and copies times, text, attendees, location, reminder and, for
 * recurring appointments, the recurrence pattern. ToOutlook asks the stored Application for a
 * fresh appointment and copies the same data back. Both directions share the private converters
 * between day masks, day types and nth-occurrence numbers, so a change to one mapping should be
 * matched in its reverse.
 */
using System;
using IxvoTran.Scheduling;
using System.Reflection;
namespace IxvoTran.Scheduling.Outlook.Support {
	/// <summary>
	/// Converts between the client's appointment items and scheduling items, including attendees,
	/// reminders and recurrence. Some fields are lossy: for example, a reminder always comes back
	/// with type Leading.
	/// </summary>
	internal class AppointmentItemMapper : ItemMapper {
		private const Microsoft.Office.Interop.Outlook.OlDaysOfWeek WeekdaysMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
		private const Microsoft.Office.Interop.Outlook.OlDaysOfWeek WeekendMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
		/// <summary>
		/// Union of all seven day flags; ToDayOfWeekType maps exactly this mask to AnyDay, and
		/// ToOlDayOfWeek returns it for AnyDay and for unknown values.
		/// </summary>
		private const Microsoft.Office.Interop.Outlook.OlDaysOfWeek AllDaysMask = WeekdaysMask | WeekendMask;
		/// <summary>
		/// Used only by ToOutlook to create new appointments; the constructor rejects null, so it
		/// is never null after construction.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application application;
		/// <summary>
		/// Null means FromOutlook builds an Appointment; any other type must derive from Item and
		/// have a public parameterless constructor.
		/// </summary>
		private System.Type itemType;
		public AppointmentItemMapper(Microsoft.Office.Interop.Outlook.Application application) {
			if (application == null) {
				throw new System.NullReferenceException(StringResources.Get(1));
			}
			this.application = application;
			itemType = null;
		}
		/// <summary>
		/// The input must be an AppointmentItem: otherwise the cast yields null and the first
		/// member read throws NullReferenceException.
		/// </summary>
		public object FromOutlook(object outlookItem) {
			Microsoft.Office.Interop.Outlook.AppointmentItem appointment = outlookItem as Microsoft.Office.Interop.Outlook.AppointmentItem;
			System.Type itemClass = itemType;
			if (itemClass == null) {
				itemClass = typeof(IxvoTran.Scheduling.Appointment);
			}
			// Type.EmptyTypes makes GetConstructor find only a public parameterless instance
			// constructor; a type without one throws the exception below.
			System.Reflection.ConstructorInfo constructor = itemClass.GetConstructor(System.Type.EmptyTypes);
			if (constructor == null) {
				throw new System.Exception(StringResources.Get(126));
			}
			// If ItemType names a class that is not an Item, the cast gives null and the next line
			// throws.
			IxvoTran.Scheduling.Item item = constructor.Invoke(null) as IxvoTran.Scheduling.Item;
			item.AllDayEvent = appointment.AllDayEvent;
			item.StartTime = appointment.Start;
			item.HeaderText = appointment.Subject;
			string attendees = appointment.RequiredAttendees;
			IxvoTran.Scheduling.Location location;
			IxvoTran.Scheduling.Reminder reminder;
			// Null and empty attendee strings both leave Contacts unchanged.
			if (attendees != null) {
				if (attendees != string.Empty) {
					// The separator is the single character of a resource string;
					// Convert.ToChar(string) throws unless the string has exactly one character.
					foreach (string attendee in attendees.Split(new char[]{System.Convert.ToChar(StringResources.Get(262))})) {
						// Each piece loses surrounding spaces and single quotes, and the whole
						// remaining name goes into FirstName; for example " 'Ann Lee'" becomes the
						// contact "Ann Lee", and pieces that trim to nothing are skipped.
						string name = attendee.Trim(new char[]{' ', '\''});
						if (name != string.Empty) {
							IxvoTran.Scheduling.Contact contact = new IxvoTran.Scheduling.Contact();
							contact.FirstName = name;
							item.Contacts.Add(contact);
						}
					}
				}
			}
			item.DescriptionText = appointment.Body;
			item.DescriptionText = appointment.Body;
			item.EndTime = appointment.End;
			item.HeaderText = appointment.Subject;
			item.Id = appointment.EntryID;
			// A Location and a Reminder are always created, even when the appointment has no
			// location text or no active reminder, because ReminderSet is not read.
			location = new IxvoTran.Scheduling.Location();
			location.Name = appointment.Location;
			item.Location = location;
			reminder = new IxvoTran.Scheduling.Reminder();
			reminder.PlaySound = appointment.ReminderPlaySound;
			reminder.SoundFileName = appointment.ReminderSoundFile;
			reminder.Type = IxvoTran.Scheduling.ReminderType.Leading;
			// A value of 15 gives a 15-minute interval before the start.
			reminder.TimeInterval = System.TimeSpan.FromMinutes(appointment.ReminderMinutesBeforeStart);
			item.Reminder = reminder;
			if (appointment.IsRecurring) {
				IxvoTran.Scheduling.Recurrence recurrence = new IxvoTran.Scheduling.Recurrence();
				Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = appointment.GetRecurrencePattern();
				recurrence.StartDate = pattern.PatternStartDate;
				// The checks run in order: NoEndDate wins, then a non-zero occurrence count, and
				// only otherwise is the pattern's end date copied.
				if (pattern.NoEndDate) {
					recurrence.RecurrenceEnd = IxvoTran.Scheduling.RecurrenceEnd.Never;
				} else if (pattern.Occurrences != 0) {
					recurrence.RecurrenceEnd = IxvoTran.Scheduling.RecurrenceEnd.NumOccurrences;
					recurrence.NumOccurrences = pattern.Occurrences;
				} else {
					recurrence.EndDate = pattern.PatternEndDate;
				}
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Daily;
					// An interval of 0 is read as every workday; an interval of 3 means every
					// third day.
					if (pattern.Interval != 0) {
						recurrence.DailyRecurrence = IxvoTran.Scheduling.DailyRecurrence.ByDayInterval;
						recurrence.Days = pattern.Interval;
					} else {
						recurrence.DailyRecurrence = IxvoTran.Scheduling.DailyRecurrence.EveryWorkday;
					}
				}
				// Each recurrence type has its own independent check; a type matched by none of
				// them leaves Pattern and its fields at the Recurrence defaults.
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Monthly;
					recurrence.MonthlyRecurrence = IxvoTran.Scheduling.MonthlyRecurrence.ByDayNumber;
					recurrence.DayOfMonth = pattern.DayOfMonth;
					recurrence.Months = pattern.Interval;
				}
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Monthly;
					recurrence.MonthlyRecurrence = IxvoTran.Scheduling.MonthlyRecurrence.ByDayType;
					recurrence.Months = pattern.Interval;
					// The whole mask must match one of the known sets; Monday plus Wednesday, for
					// example, becomes AnyDay.
					recurrence.Day = ToDayOfWeekType(pattern.DayOfWeekMask);
					recurrence.Occurrence = ToOccurrence(pattern.Instance);
				}
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Weekly;
					// An interval of 0 is treated as every week.
					if (pattern.Interval == 0) {
						recurrence.Weeks = 1;
					} else {
						recurrence.Weeks = pattern.Interval;
					}
					recurrence.DaysOfWeek = ToDaysOfWeek(pattern.DayOfWeekMask);
				}
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Yearly;
					recurrence.YearlyRecurrence = IxvoTran.Scheduling.YearlyRecurrence.SpecificDate;
					recurrence.DayOfMonth = pattern.DayOfMonth;
					recurrence.MonthOfYear = pattern.MonthOfYear;
				}
				if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth) {
					recurrence.Pattern = IxvoTran.Scheduling.RecurrencePattern.Yearly;
					recurrence.YearlyRecurrence = IxvoTran.Scheduling.YearlyRecurrence.ByDayType;
					recurrence.MonthOfYear = pattern.MonthOfYear;
					recurrence.Day = ToDayOfWeekType(pattern.DayOfWeekMask);
					recurrence.Occurrence = ToOccurrence(pattern.Instance);
				}
				item.Recurrence = recurrence;
			}
			return item;
		}
		/// <summary>
		/// Creates a new appointment on every call; the input must be an Item, or the cast yields
		/// null and the first read throws.
		/// </summary>
		public object ToOutlook(object schedulingItem) {
			IxvoTran.Scheduling.Item item = schedulingItem as IxvoTran.Scheduling.Item;
			Microsoft.Office.Interop.Outlook.AppointmentItem appointment = application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem) as Microsoft.Office.Interop.Outlook.AppointmentItem;
			appointment.AllDayEvent = item.AllDayEvent;
			foreach (IxvoTran.Scheduling.Contact contact in item.Contacts) {
				// Each contact appends its first name, a separator, its last name and a terminator
				// to whatever RequiredAttendees already holds; a null name part adds nothing,
				// because string concatenation treats null as empty.
				appointment.RequiredAttendees = appointment.RequiredAttendees + contact.FirstName + StringResources.Get(265) + contact.LastName + StringResources.Get(268);
			}
			appointment.Body = item.DescriptionText;
			appointment.Start = item.StartTime;
			appointment.Subject = item.HeaderText;
			appointment.End = item.EndTime;
			appointment.Subject = item.HeaderText;
			// A null location or reminder leaves the new appointment's own values in place.
			if (item.Location != null) {
				appointment.Location = item.Location.Name;
			}
			if (item.Reminder != null) {
				appointment.ReminderPlaySound = item.Reminder.PlaySound;
				appointment.ReminderSoundFile = item.Reminder.SoundFileName;
				// The cast truncates toward zero, so an interval of 90.9 minutes becomes 90.
				appointment.ReminderMinutesBeforeStart = (int)item.Reminder.TimeInterval.TotalMinutes;
			}
			if (item.Recurrence != null) {
				Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = appointment.GetRecurrencePattern();
				pattern.PatternStartDate = item.Recurrence.StartDate;
				// Pattern start and end times come from the item. Only the time parts are
				// meaningful here.
				pattern.StartTime = item.StartTime;
				pattern.EndTime = item.EndTime;
				if (item.Recurrence.Pattern == IxvoTran.Scheduling.RecurrencePattern.Daily) {
					pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily;
					if (item.Recurrence.DailyRecurrence == IxvoTran.Scheduling.DailyRecurrence.ByDayInterval) {
						pattern.Interval = item.Recurrence.Days;
					} else if (item.Recurrence.DailyRecurrence == IxvoTran.Scheduling.DailyRecurrence.EveryWorkday) {
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
						pattern.DayOfWeekMask = WeekdaysMask;
					} else {
						// Any other daily mode becomes a weekly pattern on Saturday and Sunday.
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
						pattern.DayOfWeekMask = WeekendMask;
					}
				}
				if (item.Recurrence.Pattern == IxvoTran.Scheduling.RecurrencePattern.Monthly) {
					// The interval is set after RecurrenceType, and it applies to both monthly
					// forms.
					if (item.Recurrence.MonthlyRecurrence == IxvoTran.Scheduling.MonthlyRecurrence.ByDayNumber) {
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly;
						pattern.DayOfMonth = item.Recurrence.DayOfMonth;
					} else {
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth;
						// ToInstance turns Last into 5 and First into 1.
						pattern.Instance = ToInstance(item.Recurrence.Occurrence);
						pattern.DayOfWeekMask = ToOlDayOfWeek(item.Recurrence.Day);
					}
					pattern.Interval = item.Recurrence.Months;
				}
				if (item.Recurrence.Pattern == IxvoTran.Scheduling.RecurrencePattern.Weekly) {
					pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
					pattern.Interval = item.Recurrence.Weeks;
					pattern.DayOfWeekMask = ToOlDaysOfWeek(item.Recurrence.DaysOfWeek);
				}
				if (item.Recurrence.Pattern == IxvoTran.Scheduling.RecurrencePattern.Yearly) {
					if (item.Recurrence.YearlyRecurrence == IxvoTran.Scheduling.YearlyRecurrence.SpecificDate) {
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly;
						pattern.DayOfMonth = item.Recurrence.DayOfMonth;
						pattern.MonthOfYear = item.Recurrence.MonthOfYear;
					} else {
						pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth;
						pattern.MonthOfYear = item.Recurrence.MonthOfYear;
						pattern.Instance = ToInstance(item.Recurrence.Occurrence);
						pattern.DayOfWeekMask = ToOlDayOfWeek(item.Recurrence.Day);
					}
				}
				// Never sets NoEndDate, a count sets Occurrences, and any other end mode copies
				// the end date.
				if (item.Recurrence.RecurrenceEnd == IxvoTran.Scheduling.RecurrenceEnd.Never) {
					pattern.NoEndDate = true;
				} else if (item.Recurrence.RecurrenceEnd == IxvoTran.Scheduling.RecurrenceEnd.NumOccurrences) {
					pattern.NoEndDate = true;
					pattern.Occurrences = item.Recurrence.NumOccurrences;
				} else {
					pattern.PatternEndDate = item.Recurrence.EndDate;
				}
			}
			return appointment;
		}
		/// <summary>
		/// Maps a whole mask to one day type. A single day and the three combined masks map
		/// exactly. Any other combination falls back to AnyDay.
		/// </summary>
		private IxvoTran.Scheduling.DayOfWeekType ToDayOfWeekType(Microsoft.Office.Interop.Outlook.OlDaysOfWeek days) {
			switch (days) {
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday:
				return IxvoTran.Scheduling.DayOfWeekType.Sunday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday:
				return IxvoTran.Scheduling.DayOfWeekType.Monday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday:
				return IxvoTran.Scheduling.DayOfWeekType.Tuesday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday:
				return IxvoTran.Scheduling.DayOfWeekType.Wednesday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday:
				return IxvoTran.Scheduling.DayOfWeekType.Thursday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday:
				return IxvoTran.Scheduling.DayOfWeekType.Friday;
			case Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday:
				return IxvoTran.Scheduling.DayOfWeekType.Saturday;
			case AllDaysMask:
				return IxvoTran.Scheduling.DayOfWeekType.AnyDay;
			case WeekdaysMask:
				return IxvoTran.Scheduling.DayOfWeekType.Workday;
			case WeekendMask:
				return IxvoTran.Scheduling.DayOfWeekType.Weekend;
			// Reached for masks that are neither one day nor one of the three named sets, such as
			// Tuesday plus Thursday.
			default:
				return IxvoTran.Scheduling.DayOfWeekType.AnyDay;
			}
		}
		/// <summary>
		/// This is the reverse of ToDayOfWeekType. AnyDay and unknown values map to all seven days.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.OlDaysOfWeek ToOlDayOfWeek(IxvoTran.Scheduling.DayOfWeekType day) {
			switch (day) {
			case IxvoTran.Scheduling.DayOfWeekType.Monday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
			case IxvoTran.Scheduling.DayOfWeekType.Tuesday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
			case IxvoTran.Scheduling.DayOfWeekType.Wednesday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
			case IxvoTran.Scheduling.DayOfWeekType.Thursday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
			case IxvoTran.Scheduling.DayOfWeekType.Friday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
			case IxvoTran.Scheduling.DayOfWeekType.Saturday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
			case IxvoTran.Scheduling.DayOfWeekType.Sunday:
				return Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday;
			case IxvoTran.Scheduling.DayOfWeekType.AnyDay:
				return AllDaysMask;
			case IxvoTran.Scheduling.DayOfWeekType.Workday:
				return WeekdaysMask;
			case IxvoTran.Scheduling.DayOfWeekType.Weekend:
				return WeekendMask;
			default:
				return AllDaysMask;
			}
		}
		/// <summary>
		/// Copies each day flag separately instead of casting, so the result does not rely on the
		/// two enums sharing bit values; a mask of 0 gives no days, and Monday plus Friday in gives
		/// Monday plus Friday out.
		/// </summary>
		private IxvoTran.Scheduling.DaysOfWeek ToDaysOfWeek(Microsoft.Office.Interop.Outlook.OlDaysOfWeek olDays) {
			IxvoTran.Scheduling.DaysOfWeek days = 0;
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Monday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Tuesday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Wednesday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Thursday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Friday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Saturday;
			}
			if ((olDays & Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday) == Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday) {
				days |= IxvoTran.Scheduling.DaysOfWeek.Sunday;
			}
			return days;
		}
		/// <summary>
		/// Reverse of ToDaysOfWeek, also flag by flag; an empty set gives a mask of 0.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.OlDaysOfWeek ToOlDaysOfWeek(IxvoTran.Scheduling.DaysOfWeek days) {
			Microsoft.Office.Interop.Outlook.OlDaysOfWeek olDays = 0;
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Monday) == IxvoTran.Scheduling.DaysOfWeek.Monday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Tuesday) == IxvoTran.Scheduling.DaysOfWeek.Tuesday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Wednesday) == IxvoTran.Scheduling.DaysOfWeek.Wednesday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Thursday) == IxvoTran.Scheduling.DaysOfWeek.Thursday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Friday) == IxvoTran.Scheduling.DaysOfWeek.Friday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Saturday) == IxvoTran.Scheduling.DaysOfWeek.Saturday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
			}
			if ((days & IxvoTran.Scheduling.DaysOfWeek.Sunday) == IxvoTran.Scheduling.DaysOfWeek.Sunday) {
				olDays |= Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday;
			}
			return olDays;
		}
		/// <summary>
		/// Instances 1 to 4 map directly and 5 means Last; any other number, 0 included, falls back
		/// to First.
		/// </summary>
		private IxvoTran.Scheduling.Occurrence ToOccurrence(int instance) {
			switch (instance) {
			case 1:
				return IxvoTran.Scheduling.Occurrence.First;
			case 2:
				return IxvoTran.Scheduling.Occurrence.Second;
			case 3:
				return IxvoTran.Scheduling.Occurrence.Third;
			case 4:
				return IxvoTran.Scheduling.Occurrence.Fourth;
			case 5:
				return IxvoTran.Scheduling.Occurrence.Last;
			default:
				return IxvoTran.Scheduling.Occurrence.First;
			}
		}
		/// <summary>
		/// Reverse of ToOccurrence, so Last round-trips through 5; unknown values give 1.
		/// </summary>
		private int ToInstance(IxvoTran.Scheduling.Occurrence occurrence) {
			switch (occurrence) {
			case IxvoTran.Scheduling.Occurrence.First:
				return 1;
			case IxvoTran.Scheduling.Occurrence.Second:
				return 2;
			case IxvoTran.Scheduling.Occurrence.Third:
				return 3;
			case IxvoTran.Scheduling.Occurrence.Fourth:
				return 4;
			case IxvoTran.Scheduling.Occurrence.Last:
				return 5;
			default:
				return 1;
			}
		}
		/// <summary>
		/// Read by FromOutlook on every call, so a change affects only items mapped afterwards.
		/// </summary>
		public System.Type ItemType {
			get {
				return itemType;
			}
			set {
				itemType = value;
			}
		}
	}
}
