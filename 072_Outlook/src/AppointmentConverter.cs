/*
 * Converts calendar entries both ways between Outlook AppointmentItem objects and the scheduling
 * library's Item type. ToAppointment builds an Item, which is an Appointment unless ItemType names
 * another type, and copies into it the subject, times, body, location, reminder and attendee
 * names; for recurring items it also builds a Recurrence from the Outlook RecurrencePattern.
 * ConvertBack creates a new Outlook appointment and copies the same data the other way. The
 * private helpers translate day masks and nth-occurrence numbers between the two models.
 * ConvertToDayOfWeekType and CvtToOlDaysOfWeek(DayOfWeekType) reduce a mask to one named day or
 * day group, while the DaysOfWeek overloads copy the mask bit by bit.
 */
using System;
using System.Reflection;
using IxvoTran.Scheduling;
using Outlook = Microsoft.Office.Interop.Outlook;

internal class AppointmentConverter : MapperBase
{
  /// <summary>
  /// Outlook day masks built from OlDaysOfWeek bits (Sunday 1, Monday 2, up to Saturday 64): 62 is
  /// Monday to Friday (2+4+8+16+32), 65 is Saturday plus Sunday (64+1), and 127 is all seven days.
  /// </summary>
  private const int cWeekdays = 62;
  private const int cWeekends = 65;
  private const int cEveryDay = 127;
  
  private Outlook.Application olApp;
  /// <summary>
  /// When this is null, ConvertBack creates items through the application instead of adding them to
  /// a folder.
  /// </summary>
  private Outlook.MAPIFolder folder;
  /// <summary>
  /// When this is null, ToAppointment builds an Appointment; it is set only through ItemType.
  /// </summary>
  private Type itemType;

  /// <summary>
  /// Chains with a null folder, so ConvertBack uses olApp.CreateItem.
  /// </summary>
  public AppointmentConverter(Outlook.Application application)
    : this(application, null)
  {    
  }

  public AppointmentConverter(Outlook.Application application, Outlook.MAPIFolder folder)
  {
    // A null application is refused here, so olApp is never null after construction.
    if (application == null)
      throw new System.NullReferenceException("Outlook Application reference cannot be null.");

    olApp = application;
    this.folder = folder;

    itemType = null;
  }

  public object ToAppointment(object o)
  {
    Outlook.AppointmentItem olItem = o as Outlook.AppointmentItem;

    Type type = itemType;
    if (type == null)
      type = typeof(IxvoTran.Scheduling.Appointment);

    // An empty type array asks for the public parameterless constructor, so ItemType must name a
    // type that has one and derives from Item.
    ConstructorInfo cInfo = type.GetConstructor(new Type[] { });

    if (cInfo == null)
      throw new Exception("Constructor not found; exception Scheduling.Outlook.InvalidItemTypeExceptio not being used.");
    
    IxvoTran.Scheduling.Item item = cInfo.Invoke(null) as IxvoTran.Scheduling.Item;
    
    item.AllDayEvent = olItem.AllDayEvent;
    item.StartTime = olItem.Start;
    item.HeaderText = olItem.Subject;

    string requiredAttendees = olItem.RequiredAttendees;
    if (requiredAttendees != null && requiredAttendees != string.Empty)
    {
      // Attendees are split on ';' and each piece is trimmed of spaces and single quotes. For
      // example, "Ann; 'Bob'; " gives "Ann", "Bob" and an empty piece, which is skipped. Only
      // FirstName is filled, so a full name stays whole in FirstName.
      string[] _contacts = requiredAttendees.Split(Convert.ToChar(";"));

      foreach (string _contact in _contacts)
      {
        string name = _contact.Trim(new char[] { ' ', '\'' });

        if (name != string.Empty)
        {
          Contact contact = new Contact();
          contact.FirstName = name;
          item.Contacts.Add(contact);
        }
      }
    }

    item.DescriptionText = olItem.Body;
    item.DescriptionText = olItem.Body;
    item.EndTime = olItem.End;
    item.HeaderText = olItem.Subject;
    item.Id = olItem.EntryID;

    Location loc = new Location();
    loc.Name = olItem.Location;
    item.Location = loc;

    Reminder rem = new Reminder();
    rem.PlaySound = olItem.ReminderPlaySound;
    rem.SoundFileName = olItem.ReminderSoundFile;
    rem.Type = ReminderType.Leading;
    // Outlook keeps the reminder lead time as whole minutes, so a value of 15 becomes a 15-minute
    // leading TimeSpan.
    rem.TimeInterval = TimeSpan.FromMinutes((double)olItem.ReminderMinutesBeforeStart);
    item.Reminder = rem;

    if (olItem.IsRecurring)
    {
      Recurrence recurrence = new Recurrence();

      // The pattern is read only when IsRecurring is true; otherwise item.Recurrence is left
      // unset.
      Outlook.RecurrencePattern pattern = olItem.GetRecurrencePattern();      
      
      recurrence.StartDate = pattern.PatternStartDate;

      // The end is chosen in order: no end date first, then a non-zero occurrence count, and
      // otherwise only PatternEndDate is copied into EndDate.
      if (pattern.NoEndDate)
      {
        recurrence.RecurrenceEnd = RecurrenceEnd.Never;
      }
      else if (pattern.Occurrences != 0)
      {
        recurrence.RecurrenceEnd = RecurrenceEnd.NumOccurrences;
        recurrence.NumOccurrences = pattern.Occurrences;
      }
      else
      {
        recurrence.EndDate = pattern.PatternEndDate;
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursDaily)
      {
        recurrence.Pattern = RecurrencePattern.Daily;

        // A non-zero Interval means every N days, for example Interval 3 gives Days 3; an Interval
        // of 0 is read as every workday.
        if (pattern.Interval != 0)
        {
          recurrence.DailyRecurrence = DailyRecurrence.ByDayInterval;
          recurrence.Days = pattern.Interval;
        }
        else
        {
          recurrence.DailyRecurrence = DailyRecurrence.EveryWorkday;
        }
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursMonthly)
      {
        recurrence.Pattern = RecurrencePattern.Monthly;
        recurrence.MonthlyRecurrence = MonthlyRecurrence.ByDayNumber;
        // Day-number monthly patterns keep the calendar day, so the 15th every 2 months gives
        // DayOfMonth 15 and Months 2.
        recurrence.DayOfMonth = pattern.DayOfMonth;
        recurrence.Months = pattern.Interval;
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursMonthNth)
      {
        recurrence.Pattern = RecurrencePattern.Monthly;
        recurrence.MonthlyRecurrence = MonthlyRecurrence.ByDayType;
        recurrence.Months = pattern.Interval;
        // The mask becomes a single DayOfWeekType, and Instance 1 to 5 becomes First to Last, for
        // example "second Tuesday".
        recurrence.Day = this.ConvertToDayOfWeekType(pattern.DayOfWeekMask);
        recurrence.Occurrence = this.ConvertToOccurrence(pattern.Instance);
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursWeekly)
      {
        recurrence.Pattern = RecurrencePattern.Weekly;
        
        // An Interval of 0 is treated as every week, so Weeks is never 0 after this branch.
        if (pattern.Interval == 0)
          recurrence.Weeks = 1;
        else
          recurrence.Weeks = pattern.Interval;

        // Unlike the nth-day cases, the weekly mask keeps every selected day as a DaysOfWeek flag
        // set.
        recurrence.DaysOfWeek = this.ConvertToDaysOfWeek(pattern.DayOfWeekMask);
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursYearly)
      {
        recurrence.Pattern = RecurrencePattern.Yearly;
        recurrence.YearlyRecurrence = YearlyRecurrence.SpecificDate;
        recurrence.DayOfMonth = pattern.DayOfMonth;
        recurrence.MonthOfYear = pattern.MonthOfYear;
      }

      if (pattern.RecurrenceType == Outlook.OlRecurrenceType.olRecursYearNth)
      {
        recurrence.Pattern = RecurrencePattern.Yearly;
        recurrence.YearlyRecurrence = YearlyRecurrence.ByDayType;
        recurrence.MonthOfYear = pattern.MonthOfYear;
        recurrence.Day = this.ConvertToDayOfWeekType(pattern.DayOfWeekMask);
        recurrence.Occurrence = this.ConvertToOccurrence(pattern.Instance);
      }        
      
      item.Recurrence = recurrence;
    }

    return item;
  }

  /// <summary>
  /// Builds a new Outlook appointment from an Item and returns it. The method makes no Save call,
  /// so the caller decides when to store the item.
  /// </summary>
  public object ConvertBack(object o)
  {
    IxvoTran.Scheduling.Item item = o as IxvoTran.Scheduling.Item;

    // With a folder, the item is added through that folder's Items collection; otherwise the
    // application creates it.
    Outlook.AppointmentItem olItem = (this.folder != null)?(this.folder.Items.Add(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem): 
      (olApp.CreateItem(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem);

    olItem.AllDayEvent = item.AllDayEvent;

    foreach (Contact contact in item.Contacts)
    {
      // Each contact adds "First Last; " to the attendee string. For example, Ann with an empty
      // last name adds "Ann ; ", which ToAppointment's split and trim turn back into "Ann ".
      olItem.RequiredAttendees += (contact.FirstName + " " + contact.LastName + "; ");        
    }

    olItem.Body = item.DescriptionText;
    olItem.Start = item.StartTime;
    olItem.Subject = item.HeaderText;
    olItem.End = item.EndTime;
    olItem.Subject = item.HeaderText;
    if (item.Location != null)
      olItem.Location = item.Location.Name;

    if (item.Reminder != null)
    {
      olItem.ReminderPlaySound = item.Reminder.PlaySound;
      olItem.ReminderSoundFile = item.Reminder.SoundFileName;
      // The cast drops any fraction of a minute, so 90.5 minutes becomes 90.
      olItem.ReminderMinutesBeforeStart = (int)item.Reminder.TimeInterval.TotalMinutes;
    }

    if (item.Recurrence != null)
    {
      // Asking for the recurrence pattern is what makes the new item recurring, so this runs only
      // when item.Recurrence is set.
      Outlook.RecurrencePattern pattern = olItem.GetRecurrencePattern();

      pattern.PatternStartDate = item.Recurrence.StartDate;
      // Start and end times of the pattern come from the item; only their time parts count.
      pattern.StartTime = item.StartTime;
      pattern.EndTime = item.EndTime;

      if (item.Recurrence.Pattern == RecurrencePattern.Daily)
      {
        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursDaily;
        
        // Every-workday items become weekly patterns with mask 62. Any other daily kind besides
        // ByDayInterval becomes weekly with mask 65.
        if (item.Recurrence.DailyRecurrence == DailyRecurrence.ByDayInterval)
        {
          pattern.Interval = item.Recurrence.Days;
        }
        else if (item.Recurrence.DailyRecurrence == DailyRecurrence.EveryWorkday)
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
          pattern.DayOfWeekMask = (Outlook.OlDaysOfWeek)cWeekdays;            
        }
        else
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
          pattern.DayOfWeekMask = (Outlook.OlDaysOfWeek)cWeekends;            
        } 
      }

      if (item.Recurrence.Pattern == RecurrencePattern.Monthly)
      {
        // The month interval is set after the recurrence type for both monthly kinds.
        if (item.Recurrence.MonthlyRecurrence == MonthlyRecurrence.ByDayNumber)
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthly;
          pattern.DayOfMonth = item.Recurrence.DayOfMonth;
        }
        else
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthNth;
          pattern.Instance = CvtToOlOccurrence(item.Recurrence.Occurrence);
          // Item.Recurrence.Day is a DayOfWeekType, so overload resolution picks the
          // CvtToOlDaysOfWeek that maps a named day or group to a mask.
          pattern.DayOfWeekMask = CvtToOlDaysOfWeek(item.Recurrence.Day);
        }
        pattern.Interval = item.Recurrence.Months;
      }

  
      if (item.Recurrence.Pattern == RecurrencePattern.Weekly)
      {
        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
        pattern.Interval = item.Recurrence.Weeks;
        // DaysOfWeek is a flag set, so this call picks the bit-by-bit overload; None gives a mask
        // of 0.
        pattern.DayOfWeekMask = CvtToOlDaysOfWeek(item.Recurrence.DaysOfWeek);
      }


      if (item.Recurrence.Pattern == RecurrencePattern.Yearly)
      {
        if (item.Recurrence.YearlyRecurrence == YearlyRecurrence.SpecificDate)
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearly;
          pattern.DayOfMonth = item.Recurrence.DayOfMonth;
          pattern.MonthOfYear = item.Recurrence.MonthOfYear;
        }
        else
        {
          pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearNth;
          pattern.MonthOfYear = item.Recurrence.MonthOfYear;
          pattern.Instance = CvtToOlOccurrence(item.Recurrence.Occurrence);
          pattern.DayOfWeekMask = CvtToOlDaysOfWeek(item.Recurrence.Day);           
        }
      }

      // The end kind is applied after the pattern type is set. Never and NumOccurrences both set
      // NoEndDate, and NumOccurrences also writes the count to Occurrences.
      if (item.Recurrence.RecurrenceEnd == RecurrenceEnd.Never)
      {
        pattern.NoEndDate = true;
      }
      else if (item.Recurrence.RecurrenceEnd == RecurrenceEnd.NumOccurrences)
      {
        pattern.NoEndDate = true;
        pattern.Occurrences = item.Recurrence.NumOccurrences;
      }
      else
      {
        // Any other end kind copies EndDate into PatternEndDate.
        pattern.PatternEndDate = item.Recurrence.EndDate;
      }
    } 
    return olItem;
  }

  /// <summary>
  /// Maps a single-day mask or one of the everyday, weekday or weekend masks to a DayOfWeekType;
  /// any other combination falls back to AnyDay.
  /// </summary>
  private DayOfWeekType ConvertToDayOfWeekType(Outlook.OlDaysOfWeek days)
  {
    switch (days)
    {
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
      case Outlook.OlDaysOfWeek.olSunday:
        return DayOfWeekType.Sunday;
      // Only exact masks match the named cases. A mask of 62 gives Workday, while Monday plus
      // Wednesday (2|8 = 10) matches no case and falls to the default.
      case (Outlook.OlDaysOfWeek)cEveryDay:
        return DayOfWeekType.AnyDay;
      case ((Outlook.OlDaysOfWeek.olMonday |
            Outlook.OlDaysOfWeek.olTuesday |
            Outlook.OlDaysOfWeek.olWednesday |
            Outlook.OlDaysOfWeek.olThursday |
            Outlook.OlDaysOfWeek.olFriday)):
        return DayOfWeekType.Workday;
      case ((Outlook.OlDaysOfWeek.olSaturday | 
            Outlook.OlDaysOfWeek.olSunday)):
        return DayOfWeekType.Weekend;
      default:
        return DayOfWeekType.AnyDay;
    }
  }

  /// <summary>
  /// The reverse of ConvertToDayOfWeekType; AnyDay and unknown values give the all-days mask, 127.
  /// </summary>
  private Outlook.OlDaysOfWeek CvtToOlDaysOfWeek(DayOfWeekType type)
  {
    switch (type)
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
        //weekdays
      case DayOfWeekType.Workday:
        return Outlook.OlDaysOfWeek.olMonday     |
               Outlook.OlDaysOfWeek.olTuesday    |
               Outlook.OlDaysOfWeek.olWednesday  | 
               Outlook.OlDaysOfWeek.olThursday   | 
               Outlook.OlDaysOfWeek.olFriday;
      case DayOfWeekType.Weekend:
        return Outlook.OlDaysOfWeek.olSaturday |
               Outlook.OlDaysOfWeek.olSunday;
      case DayOfWeekType.AnyDay:
        return Outlook.OlDaysOfWeek.olSaturday |
               Outlook.OlDaysOfWeek.olSunday   |
               Outlook.OlDaysOfWeek.olMonday   |
               Outlook.OlDaysOfWeek.olTuesday  |
               Outlook.OlDaysOfWeek.olWednesday|
               Outlook.OlDaysOfWeek.olThursday |
               Outlook.OlDaysOfWeek.olFriday;
      default:
        // Unlisted enum values reach this default and get the same all-days mask, 127, as AnyDay.
        return (Outlook.OlDaysOfWeek)cEveryDay;
    }
  }

  /// <summary>
  /// Copies each set Outlook day bit into the matching DaysOfWeek flag; an empty mask gives None.
  /// </summary>
  private DaysOfWeek ConvertToDaysOfWeek(Outlook.OlDaysOfWeek days)
  {
    DaysOfWeek result = DaysOfWeek.None;

    if ((days & Outlook.OlDaysOfWeek.olMonday) == Outlook.OlDaysOfWeek.olMonday)
      result |= DaysOfWeek.Monday;

    if ((days & Outlook.OlDaysOfWeek.olTuesday) == Outlook.OlDaysOfWeek.olTuesday)
      result |= DaysOfWeek.Tuesday;

    if ((days & Outlook.OlDaysOfWeek.olWednesday) == Outlook.OlDaysOfWeek.olWednesday)
      result |= DaysOfWeek.Wednesday;

    if ((days & Outlook.OlDaysOfWeek.olThursday) == Outlook.OlDaysOfWeek.olThursday)
      result |= DaysOfWeek.Thursday;

    if ((days & Outlook.OlDaysOfWeek.olFriday) == Outlook.OlDaysOfWeek.olFriday)
      result |= DaysOfWeek.Friday;

    if ((days & Outlook.OlDaysOfWeek.olSaturday) == Outlook.OlDaysOfWeek.olSaturday)
      result |= DaysOfWeek.Saturday;

    if ((days & Outlook.OlDaysOfWeek.olSunday) == Outlook.OlDaysOfWeek.olSunday)
      result |= DaysOfWeek.Sunday;
            
    return result;
  }

  /// <summary>
  /// Builds the Outlook mask bit by bit, so None gives a mask of zero.
  /// </summary>
  private Outlook.OlDaysOfWeek CvtToOlDaysOfWeek(DaysOfWeek days)
  {
    Outlook.OlDaysOfWeek result = 0;

    if ((days & DaysOfWeek.Monday) == DaysOfWeek.Monday)
      result |= Outlook.OlDaysOfWeek.olMonday;

    if ((days & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
      result |= Outlook.OlDaysOfWeek.olTuesday;

    if ((days & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
      result |= Outlook.OlDaysOfWeek.olWednesday;

    if ((days & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
      result |= Outlook.OlDaysOfWeek.olThursday;

    if ((days & DaysOfWeek.Friday) == DaysOfWeek.Friday)
      result |= Outlook.OlDaysOfWeek.olFriday;

    if ((days & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
      result |= Outlook.OlDaysOfWeek.olSaturday;

    if ((days & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
      result |= Outlook.OlDaysOfWeek.olSunday;

    return result;
  }

  /// <summary>
  /// Outlook's Instance numbers 1 to 4 map to First to Fourth and 5 maps to Last; any other value,
  /// such as 0 or 6, becomes First.
  /// </summary>
  private Occurrence ConvertToOccurrence(int occurrence)
  {
        switch (occurrence)
      {
        case 1:
          return Occurrence.First;
        case 2:
          return Occurrence.Second;
        case 3:
          return Occurrence.Third;
        case 4:
          return Occurrence.Fourth;
        case 5:
          return Occurrence.Last;
        default:
          return Occurrence.First;
      }
  }

  /// <summary>
  /// This is the inverse of ConvertToOccurrence, so Last round-trips as 5, and unknown values give
  /// 1.
  /// </summary>
  private int CvtToOlOccurrence(Occurrence occurrence)
  {
    switch (occurrence)
    {
      case Occurrence.First:
        return 1;
      case Occurrence.Second:
        return 2;
      case Occurrence.Third:
        return 3;
      case Occurrence.Fourth:
        return 4;
      case Occurrence.Last:
        return 5;
      default:
        return 1;
    }
  }
  
  /// <summary>
  /// Setting this to null returns ToAppointment to building Appointment objects.
  /// </summary>
  public Type ItemType
  {
    get { return itemType; }
    set { itemType = value; }
  }
}
