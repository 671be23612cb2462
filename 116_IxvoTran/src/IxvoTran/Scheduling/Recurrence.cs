using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Xml;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The recurrence pattern of a master item: which days (or, by time interval, which instants)
	/// its occurrences fall on, when the series ends, and the occurrences changed or deleted as
	/// exceptions. Written from its callers in this assembly (Item, Appointment, the serialization
	/// contexts, the Calendar's postbacks and the view state); the occurrences keep the master's
	/// time of day and duration and are numbered from 0 in the order of their dates.
	/// </summary>
	public class Recurrence : IStateManager, ICloneable
	{
		// The defaults are the values that RecurrenceConverter leaves out of what it sends to the client.
		private RecurrencePattern pattern = RecurrencePattern.Weekly;
		private DailyRecurrence dailyRecurrence = DailyRecurrence.EveryWorkday;
		private MonthlyRecurrence monthlyRecurrence = MonthlyRecurrence.ByDayNumber;
		private YearlyRecurrence yearlyRecurrence = YearlyRecurrence.SpecificDate;
		private int days = 1;
		private int weeks = 1;
		private DaysOfWeek daysOfWeek = DaysOfWeek.None;
		private int dayOfMonth = 1;
		private int months = 1;
		private int monthOfYear = 1;
		private Occurrence occurrence = Occurrence.First;
		private DayOfWeekType day = DayOfWeekType.Sunday;
		private TimeSpan interval = TimeSpan.FromHours(1);
		private DateTime startDate = DateTime.Today;
		private RecurrenceEnd recurrenceEnd = RecurrenceEnd.NumOccurrences;
		private int numOccurrences = 10;
		private DateTime endDate = DateTime.Today;
		private Dictionary<int, RecurrenceException> exceptions = new Dictionary<int, RecurrenceException>();
		private Item master;
		private bool isTrackingViewState;

		/// <summary>
		/// Raised when the pattern changes, so that the master's schedule drops the occurrences it
		/// generated before.
		/// </summary>
		internal event EventHandler RecurrenceResetInternal;

		public RecurrencePattern Pattern
		{
			get { return pattern; }
			set { pattern = value; OnReset(); }
		}

		public DailyRecurrence DailyRecurrence
		{
			get { return dailyRecurrence; }
			set { dailyRecurrence = value; OnReset(); }
		}

		public MonthlyRecurrence MonthlyRecurrence
		{
			get { return monthlyRecurrence; }
			set { monthlyRecurrence = value; OnReset(); }
		}

		public YearlyRecurrence YearlyRecurrence
		{
			get { return yearlyRecurrence; }
			set { yearlyRecurrence = value; OnReset(); }
		}

		/// <summary>The number of days between occurrences of a daily recurrence by day interval.</summary>
		public int Days
		{
			get { return days; }
			set { days = CheckPositive(value); OnReset(); }
		}

		/// <summary>The number of weeks between the weeks of a weekly recurrence.</summary>
		public int Weeks
		{
			get { return weeks; }
			set { weeks = CheckPositive(value); OnReset(); }
		}

		public DaysOfWeek DaysOfWeek
		{
			get { return daysOfWeek; }
			set { daysOfWeek = value; OnReset(); }
		}

		public int DayOfMonth
		{
			get { return dayOfMonth; }
			set { dayOfMonth = CheckRange(value, 31); OnReset(); }
		}

		/// <summary>The number of months between occurrences of a monthly recurrence.</summary>
		public int Months
		{
			get { return months; }
			set { months = CheckPositive(value); OnReset(); }
		}

		public int MonthOfYear
		{
			get { return monthOfYear; }
			set { monthOfYear = CheckRange(value, 12); OnReset(); }
		}

		public Occurrence Occurrence
		{
			get { return occurrence; }
			set { occurrence = value; OnReset(); }
		}

		public DayOfWeekType Day
		{
			get { return day; }
			set { day = value; OnReset(); }
		}

		/// <summary>The time between occurrences of a recurrence by time interval.</summary>
		public TimeSpan Interval
		{
			get { return interval; }
			set
			{
				if (value <= TimeSpan.Zero)
					throw new ArgumentOutOfRangeException("value");
				interval = value;
				OnReset();
			}
		}

		public DateTime StartDate
		{
			get { return startDate; }
			set { startDate = value; OnReset(); }
		}

		public RecurrenceEnd RecurrenceEnd
		{
			get { return recurrenceEnd; }
			set { recurrenceEnd = value; OnReset(); }
		}

		public int NumOccurrences
		{
			get { return numOccurrences; }
			set { numOccurrences = CheckPositive(value); OnReset(); }
		}

		/// <summary>The last day on which an occurrence can fall when the series ends by date.</summary>
		public DateTime EndDate
		{
			get { return endDate; }
			set { endDate = value; OnReset(); }
		}

		/// <summary>The occurrences changed or deleted, by their index.</summary>
		public ICollection<RecurrenceException> Exceptions
		{
			get { return exceptions.Values; }
		}

		/// <summary>The item that holds this recurrence.</summary>
		public Item Master
		{
			get { return master; }
		}

		internal void SetMasterInternal(Item item)
		{
			master = item;
		}

		private static int CheckPositive(int value)
		{
			if (value < 1)
				throw new ArgumentOutOfRangeException("value");
			return value;
		}

		private static int CheckRange(int value, int max)
		{
			if (value < 1 || value > max)
				throw new ArgumentOutOfRangeException("value");
			return value;
		}

		private void OnReset()
		{
			if (RecurrenceResetInternal != null)
				RecurrenceResetInternal(this, EventArgs.Empty);
		}

		#region Occurrences

		/// <summary>
		/// Gets the occurrence with the specified index: its exception if it has one, else a new
		/// item; null when the series ends before it.
		/// </summary>
		public Item GetOccurrence(int index)
		{
			bool deleted = false;
			return GetOccurrence(index, ref deleted);
		}

		/// <summary>
		/// Gets the occurrence with the specified index and tells whether it was deleted.
		/// </summary>
		public Item GetOccurrence(int index, ref bool deleted)
		{
			RecurrenceException exception;
			if (exceptions.TryGetValue(index, out exception))
			{
				deleted = exception.IsDeleted;
				return exception.Item;
			}
			deleted = false;
			foreach (KeyValuePair<int, DateTime> start in GetStarts(DateTime.MaxValue))
			{
				if (start.Key == index)
					return CreateOccurrence(start.Key, start.Value);
			}
			return null;
		}

		/// <summary>
		/// Generates the occurrences that overlap the specified range: the exceptions in place of
		/// their occurrences, without the deleted ones.
		/// </summary>
		public ItemCollection<Item> GenerateItems(DateTime startDate, DateTime endDate)
		{
			if (master == null)
				throw new InvalidOperationException("The recurrence has no master item.");
			ItemCollection<Item> items = new ItemCollection<Item>(true);
			TimeSpan duration = master.EndTime - master.StartTime;
			foreach (KeyValuePair<int, DateTime> start in GetStarts(endDate))
			{
				if (!exceptions.ContainsKey(start.Key) && Overlaps(start.Value, start.Value + duration, startDate, endDate))
					items.Add(CreateOccurrence(start.Key, start.Value));
			}
			foreach (RecurrenceException exception in exceptions.Values)
			{
				Item item = exception.Item;
				if (!exception.IsDeleted && item != null && Overlaps(item.StartTime, item.EndTime, startDate, endDate))
					items.Add(item);
			}
			return items;
		}

		private static bool Overlaps(DateTime start, DateTime end, DateTime rangeStart, DateTime rangeEnd)
		{
			return start < rangeEnd && (end > rangeStart || start >= rangeStart && start == end);
		}

		/// <summary>
		/// Turns an occurrence into an exception of this recurrence, or marks it deleted; other
		/// items (the master) are left as they are.
		/// </summary>
		public void MarkException(Item item, bool deleted)
		{
			if (item == null || (item.RecurrenceState != RecurrenceState.Occurrence &&
				item.RecurrenceState != RecurrenceState.Exception))
				return;
			RecurrenceException exception;
			if (!exceptions.TryGetValue(item.OccurrenceIndex, out exception))
			{
				exception = new RecurrenceException(item, item.OccurrenceIndex);
				exceptions.Add(item.OccurrenceIndex, exception);
			}
			else
				exception.Item = item;
			item.MarkAsException();
			if (deleted)
				exception.MarkDeleted();
		}

		/// <summary>
		/// Gives a reminder set on an occurrence to the master, which all occurrences share.
		/// </summary>
		internal void MarkMaster(Item item, bool deleted, Reminder reminder)
		{
			if (master != null && master != item)
				master.Reminder = reminder;
			if (deleted)
				MarkException(item, true);
		}

		private Item CreateOccurrence(int index, DateTime start)
		{
			Item item = (Item)master.GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
			// The values are copied before the item is bound, so the copy marks no exception.
			item.CopyOccurrenceFrom(master);
			item.StartTime = start;
			item.EndTime = start + (master.EndTime - master.StartTime);
			item.AttachAsOccurrence(this, index);
			return item;
		}

		/// <summary>
		/// Lists the start times of the occurrences, with their indexes, in ascending order, up to
		/// the end of the series or the first start at or after <paramref name="until"/>.
		/// </summary>
		private IEnumerable<KeyValuePair<int, DateTime>> GetStarts(DateTime until)
		{
			TimeSpan timeOfDay = master != null ? master.StartTime.TimeOfDay : TimeSpan.Zero;
			int index = 0;
			foreach (DateTime date in GetDates())
			{
				DateTime start = pattern == RecurrencePattern.ByTimeInterval ? date : date + timeOfDay;
				if (start >= until ||
					recurrenceEnd == RecurrenceEnd.NumOccurrences && index >= numOccurrences ||
					recurrenceEnd == RecurrenceEnd.EndDate && start.Date > endDate.Date)
					yield break;
				yield return new KeyValuePair<int, DateTime>(index++, start);
			}
		}

		/// <summary>
		/// Lists the days of the pattern from the start date on (for a time interval, the start
		/// instants), ascending and without end.
		/// </summary>
		private IEnumerable<DateTime> GetDates()
		{
			DateTime first = startDate.Date;
			DateTime last = DateTime.MaxValue.Date.AddYears(-1);
			switch (pattern)
			{
				case RecurrencePattern.Daily:
					for (DateTime d = first; d < last; d = d.AddDays(dailyRecurrence == DailyRecurrence.ByDayInterval ? days : 1))
						if (dailyRecurrence == DailyRecurrence.ByDayInterval ||
							IsDayOfType(d, dailyRecurrence == DailyRecurrence.EveryWorkday ? DayOfWeekType.Workday : DayOfWeekType.Weekend))
							yield return d;
					break;
				case RecurrencePattern.Weekly:
					if ((daysOfWeek & DaysOfWeek.All) == DaysOfWeek.None)
						yield break;
					for (DateTime week = first.AddDays(-(int)first.DayOfWeek); week < last; week = week.AddDays(7 * weeks))
						for (int i = 0; i < 7; i++)
							if (week.AddDays(i) >= first && ((int)daysOfWeek & (1 << i)) != 0)
								yield return week.AddDays(i);
					break;
				case RecurrencePattern.Monthly:
					for (DateTime month = first.AddDays(1 - first.Day); month < last; month = month.AddMonths(months))
					{
						DateTime d = monthlyRecurrence == MonthlyRecurrence.ByDayNumber ?
							DayOfMonthIn(month) : NthDayIn(month);
						if (d >= first)
							yield return d;
					}
					break;
				case RecurrencePattern.Yearly:
					for (DateTime month = new DateTime(first.Year, monthOfYear, 1); month < last; month = month.AddYears(1))
					{
						DateTime d = yearlyRecurrence == YearlyRecurrence.SpecificDate ?
							DayOfMonthIn(month) : NthDayIn(month);
						if (d >= first)
							yield return d;
					}
					break;
				case RecurrencePattern.ByTimeInterval:
					DateTime t = first + (master != null ? master.StartTime.TimeOfDay : TimeSpan.Zero);
					for (; t < last; t = t.Add(interval))
						yield return t;
					break;
			}
		}

		private DateTime DayOfMonthIn(DateTime month)
		{
			return month.AddDays(Math.Min(dayOfMonth, DateTime.DaysInMonth(month.Year, month.Month)) - 1);
		}

		/// <summary>
		/// The first, second, third, fourth or last day of the month of <see cref="Day"/>'s type.
		/// </summary>
		private DateTime NthDayIn(DateTime month)
		{
			List<DateTime> matches = new List<DateTime>();
			for (DateTime d = month; d.Month == month.Month; d = d.AddDays(1))
				if (IsDayOfType(d, day))
					matches.Add(d);
			return occurrence == Occurrence.Last || (int)occurrence >= matches.Count ?
				matches[matches.Count - 1] : matches[(int)occurrence];
		}

		private static bool IsDayOfType(DateTime date, DayOfWeekType type)
		{
			bool weekend = date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
			switch (type)
			{
				case DayOfWeekType.AnyDay:
					return true;
				case DayOfWeekType.Workday:
					return !weekend;
				case DayOfWeekType.Weekend:
					return weekend;
				default:
					return (int)date.DayOfWeek == type - DayOfWeekType.Sunday;
			}
		}

		#endregion

		#region Persistence

		private object[] SavePattern()
		{
			return new object[] { pattern, dailyRecurrence, monthlyRecurrence, yearlyRecurrence, days, weeks,
				daysOfWeek, dayOfMonth, months, monthOfYear, occurrence, day, interval.Ticks, startDate.Ticks,
				recurrenceEnd, numOccurrences, endDate.Ticks };
		}

		private void LoadPattern(object[] values)
		{
			int i = 0;
			pattern = (RecurrencePattern)values[i++];
			dailyRecurrence = (DailyRecurrence)values[i++];
			monthlyRecurrence = (MonthlyRecurrence)values[i++];
			yearlyRecurrence = (YearlyRecurrence)values[i++];
			days = Convert.ToInt32(values[i++]);
			weeks = Convert.ToInt32(values[i++]);
			daysOfWeek = (DaysOfWeek)values[i++];
			dayOfMonth = Convert.ToInt32(values[i++]);
			months = Convert.ToInt32(values[i++]);
			monthOfYear = Convert.ToInt32(values[i++]);
			occurrence = (Occurrence)values[i++];
			day = (DayOfWeekType)values[i++];
			interval = new TimeSpan(Convert.ToInt64(values[i++]));
			startDate = new DateTime(Convert.ToInt64(values[i++]));
			recurrenceEnd = (RecurrenceEnd)values[i++];
			numOccurrences = Convert.ToInt32(values[i++]);
			endDate = new DateTime(Convert.ToInt64(values[i++]));
		}

		/// <summary>
		/// Binds an exception item read back from saved data to this recurrence.
		/// </summary>
		private void AddLoadedException(RecurrenceException exception)
		{
			if (exception.Item != null)
			{
				exception.Item.AttachAsOccurrence(this, exception.Index);
				exception.Item.RecurrenceState = RecurrenceState.Exception;
			}
			exceptions[exception.Index] = exception;
		}

		public void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			object[] values = SavePattern();
			foreach (object value in values)
			{
				if (value is Enum)
					context.WriteEnum(value, writer);
				else if (value is long)
					context.WriteLong((long)value, writer);
				else
					context.WriteInt((int)value, writer);
			}
			context.WriteInt(exceptions.Count, writer);
			foreach (RecurrenceException exception in exceptions.Values)
			{
				context.WriteInt(exception.Index, writer);
				context.WriteBool(exception.IsDeleted, writer);
				context.WriteItem(exception.Item, writer);
			}
		}

		public void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			object[] values = SavePattern();
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] is Enum)
					values[i] = context.ReadEnum(reader);
				else if (values[i] is long)
					values[i] = context.ReadLong(reader);
				else
					values[i] = context.ReadInt(reader);
			}
			LoadPattern(values);
			exceptions.Clear();
			for (int i = context.ReadInt(reader); i > 0; i--)
			{
				RecurrenceException exception = new RecurrenceException(null, context.ReadInt(reader));
				exception.IsDeleted = context.ReadBool(reader);
				exception.Item = context.ReadItem(reader);
				AddLoadedException(exception);
			}
		}

		private static readonly string[] xmlNames = { "pattern", "dailyRecurrence", "monthlyRecurrence",
			"yearlyRecurrence", "days", "weeks", "daysOfWeek", "dayOfMonth", "months", "monthOfYear",
			"occurrence", "day", "interval", "startDate", "recurrenceEnd", "numOccurrences", "endDate" };

		public void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			object[] values = SavePattern();
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] is Enum)
					context.WriteEnum(values[i], xmlNames[i], element);
				else if (values[i] is long)
					context.WriteLong((long)values[i], xmlNames[i], element);
				else
					context.WriteInt((int)values[i], xmlNames[i], element);
			}
			XmlElement list = context.AddChildElement("exceptions", element);
			foreach (RecurrenceException exception in exceptions.Values)
			{
				XmlElement xe = context.AddChildElement("exception", list);
				context.WriteInt(exception.Index, "index", xe);
				context.WriteBool(exception.IsDeleted, "deleted", xe);
				context.WriteItem(exception.Item, xe, "item");
			}
		}

		public void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			object[] values = SavePattern();
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] is Enum)
					values[i] = Enum.ToObject(values[i].GetType(), context.ReadEnum(xmlNames[i], element));
				else if (values[i] is long)
					values[i] = context.ReadLong(xmlNames[i], element);
				else
					values[i] = context.ReadInt(xmlNames[i], element);
			}
			LoadPattern(values);
			exceptions.Clear();
			XmlElement list = Converters.ScheduleDateHelpers.SelectSingleElement(element, "exceptions");
			if (list == null)
				return;
			foreach (XmlNode node in list.ChildNodes)
			{
				XmlElement xe = node as XmlElement;
				if (xe == null)
					continue;
				RecurrenceException exception = new RecurrenceException(null, context.ReadInt("index", xe));
				exception.IsDeleted = context.ReadBool("deleted", xe);
				exception.Item = context.ReadItem(Converters.ScheduleDateHelpers.SelectSingleElement(xe, "item"));
				AddLoadedException(exception);
			}
		}

		public object Clone()
		{
			Recurrence recurrence = new Recurrence();
			recurrence.LoadPattern(SavePattern());
			return recurrence;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		public void TrackViewState()
		{
			isTrackingViewState = true;
			foreach (RecurrenceException exception in exceptions.Values)
				((IStateManager)exception).TrackViewState();
		}

		/// <summary>
		/// The view state holds the whole pattern and the state of each exception.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			List<object> states = new List<object>();
			foreach (RecurrenceException exception in exceptions.Values)
				states.Add(((IStateManager)exception).SaveViewState());
			return new Pair(SavePattern(), states.ToArray());
		}

		void IStateManager.LoadViewState(object state)
		{
			Pair pair = state as Pair;
			if (pair == null)
				return;
			LoadPattern((object[])pair.First);
			exceptions.Clear();
			foreach (object exceptionState in (object[])pair.Second)
			{
				RecurrenceException exception = new RecurrenceException(null, 0);
				if (isTrackingViewState)
					((IStateManager)exception).TrackViewState();
				((IStateManager)exception).LoadViewState(exceptionState);
				AddLoadedException(exception);
			}
		}

		#endregion
	}
}
