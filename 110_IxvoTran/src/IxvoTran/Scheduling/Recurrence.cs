using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.IO;
using System.ComponentModel;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{   
	/// <summary>
	/// Represents the recurrence pattern of calendar items.
	/// </summary>
	public class Recurrence : ICloneable
	{
		/// <summary>
		/// Initializes new instance of the Recurrence class.
		/// </summary>
		public Recurrence()
		{
			// Defaults: weekly on Monday, starting today, never ending, every count set to 1 and
			// an interval of one hour. All of these pass CheckLoadedPattern.
			pattern = RecurrencePattern.Weekly;
            dailyType = DailyRecurrence.ByDayInterval;
            monthlyType = MonthlyRecurrence.ByDayNumber;
            yearlyType = YearlyRecurrence.SpecificDate;
			days = 1;
			dayOfMonth = 1;
			weeks = 1;
			daysOfWeek = DaysOfWeek.Monday;
			months = 1;
			monthOfYear = 1;
			occurrence = IxvoTran.Scheduling.Occurrence.First;
			dayType = DayOfWeekType.AnyDay;
            interval = TimeSpanFactory.FromHours(1);
			startDate = DateTime.Today;
			recurrenceEnd = RecurrenceEnd.Never;
			numOccurrences = 1;
			endDate = DateTime.Today;
			exceptions = new Dictionary<int, RecurrenceException>();
            master = null;
		}

		/// <summary>
		/// Produces a string representation of the Recurrence 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="c"></param>
		public string ToString(DateTimeFormatInfo info, System.Globalization.Calendar c)
		{
			StringBuilder s = new StringBuilder();

			string[] occurrences =
				{ "first", "second", "third", "fourth", "last" };
			string[] dayTypes = { "day", "weekday", "weekend day",
									info.DayNames[0], info.DayNames[1], info.DayNames[2],
									info.DayNames[3], info.DayNames[4], info.DayNames[5], info.DayNames[6] };
			
			switch (pattern)
			{
				case RecurrencePattern.Daily:
					s.Append("Every ");
					switch (DailyRecurrence)
					{
						case DailyRecurrence.ByDayInterval:
							if (Days == 1)
								s.Append("day");
							else
							{
								s.Append("every ");
								s.Append(System.Convert.ToString(Days));
								s.Append(" days");
							}
							break;
						case DailyRecurrence.EveryWorkday:
							s.Append("weekday");
							break;
						case DailyRecurrence.EveryWeekend:
							s.Append("weekend day");
							break;
					}
					break;
				case RecurrencePattern.Weekly:
					s.Append("Every ");

					if (Weeks > 1)
					{
						s.Append("every ");
						s.Append(System.Convert.ToString(Weeks));
						s.Append(" weeks on ");
					}

					bool[] days = new bool[7];
					days[0] = (((int)DaysOfWeek & (int)DaysOfWeek.Sunday) > 0) ? true : false;
					days[1] = (((int)DaysOfWeek & (int)DaysOfWeek.Monday) > 0) ? true : false;
					days[2] = (((int)DaysOfWeek & (int)DaysOfWeek.Tuesday) > 0) ? true : false;
					days[3] = (((int)DaysOfWeek & (int)DaysOfWeek.Wednesday) > 0) ? true : false;
					days[4] = (((int)DaysOfWeek & (int)DaysOfWeek.Thursday) > 0) ? true : false;
					days[5] = (((int)DaysOfWeek & (int)DaysOfWeek.Friday) > 0) ? true : false;
					days[6] = (((int)DaysOfWeek & (int)DaysOfWeek.Saturday) > 0) ? true : false;

					int activedays = 0;
					foreach (bool day in days)
						if (day)
							activedays++;

					int activedaysdone = 0;
					for (int i = 0; i < days.Length; i++)
					{
						if (days[i])
						{
							// Two days are joined with " and ". Longer lists use ", " and put ",
							// and " before the last day.
							if (activedaysdone > 0)
								if (activedays == 2)
									s.Append(" and ");
								else if (activedaysdone < (activedays - 1))
									s.Append(", ");
								else
									s.Append(", and ");
							s.Append("every ");
							s.Append(info.DayNames[i]);
							activedaysdone++;
						}
					}
					break;
				case RecurrencePattern.Monthly:
					switch (monthlyType)
					{
						case MonthlyRecurrence.ByDayNumber:
							s.Append("Day ");
							s.Append(System.Convert.ToString(DayOfMonth));
							s.Append(" of every ");
							s.Append(System.Convert.ToString(Months));
							s.Append(" month(s)");
							break;
						case MonthlyRecurrence.ByDayType:
							s.Append("The ");
							s.Append(occurrences[(int)Occurrence]);
							s.Append(" ");
							s.Append(dayTypes[(int)dayType]);
							s.Append(" of every ");
							s.Append(System.Convert.ToString(Months));
							s.Append(" month(s)");
							break;
					}
					break;
				case RecurrencePattern.Yearly:
					switch (yearlyType)
					{
						case YearlyRecurrence.SpecificDate:
							s.Append("Every ");
							s.Append(info.MonthNames[monthOfYear - 1]);
							s.Append(" ");
							s.Append(System.Convert.ToString(DayOfMonth));
							break;
						case YearlyRecurrence.ByDayType:
							s.Append("The ");
							s.Append(occurrences[(int)Occurrence]);
							s.Append(" ");
							s.Append(dayTypes[(int)dayType]);
							s.Append(" of every ");
							s.Append(info.MonthNames[monthOfYear - 1]);

							break;
					}
					break;
				case RecurrencePattern.ByTimeInterval:
					{
						s.Append("Every ");

						int intervalDays = interval.Days;
						int hours = interval.Hours;
						int minutes = interval.Minutes;
						int seconds = interval.Seconds;

						if (intervalDays != 0)
						{
							s.Append(System.Convert.ToString(intervalDays));
							s.Append(" days");
						}
						if (hours != 0)
						{
							s.Append(" ");
							s.Append(System.Convert.ToString(hours));
							s.Append(" hours");
						}
						if (minutes != 0)
						{
							s.Append(" ");
							s.Append(System.Convert.ToString(minutes));
							s.Append(" minutes");
						}
						if (seconds != 0)
						{
							s.Append(" ");
							s.Append(System.Convert.ToString(seconds));
							s.Append(" seconds");
						}
					}
					break;
			}
			
			s.Append(", Start date: ");
			s.Append(startDate.ToString(info.ShortDatePattern, info));

            if (recurrenceEnd != RecurrenceEnd.Never)
            {
                s.Append(", End date: ");
                s.Append(GetEndDate(c).ToString(info.ShortDatePattern, info));
            }

            if (master != null)
            {
                // All-day events and events whose start and end both fall at midnight show no
                // time.
                if (master.StartTime.TimeOfDay.Ticks != 0 && !master.AllDayEvent ||
                    master.EndTime.TimeOfDay.Ticks != 0 && !master.AllDayEvent)
                {
                    if (master.StartTime.TimeOfDay.Ticks != master.EndTime.TimeOfDay.Ticks)
                    {
                        s.Append(", Time: ");
                        s.Append(master.StartTime.ToString(info.ShortTimePattern, info));
                        s.Append(" - ");
                        s.Append(master.EndTime.ToString(info.ShortTimePattern, info));
                    }
                    else
                    {
                        s.Append(", Time: ");
                        s.Append(master.StartTime.ToString(info.ShortTimePattern, info));
                    }
                }
            }

            return s.ToString();
		}

		/// <summary>
		/// Produces a string representation of the Recurrence 
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
			return ToString(info, info.Calendar);
		}

        /// <summary>
        /// Produces a string representation of the Recurrence 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="c"></param>
        public string ToLocalizedString(DateTimeFormatInfo info, System.Globalization.Calendar c, LocalizationInfo local)
        {
            // The order is fixed: 0-3 daily, 4-5 weekly, 6-7 monthly, 8-9 yearly, 10 interval, 11
            // start date, 12 end date, 13 time range, 14 single time. MetaDataPendingReadable
            // returns indices into this array.
            string[] resValues =
            {
                local.RecurrenceDailyOnePattern,
                local.RecurrenceDailyTwoPattern,
                local.RecurrenceDailyThreePattern,
                local.RecurrenceDailyFourPattern,

                local.RecurrenceWeeklyOnePattern,
                local.RecurrenceWeeklyTwoPattern,

                local.RecurrenceMonthlyOnePattern,
                local.RecurrenceMonthlyTwoPattern,

                local.RecurrenceYearlyOnePattern,
                local.RecurrenceYearlyTwoPattern,

                local.RecurrenceIntervalPattern,

                local.RecurrenceStartDatePattern,
                local.RecurrenceEndDatePattern,
                local.RecurrenceTimeOnePattern,
                local.RecurrenceTimeTwoPattern,
            };

            Dictionary<string, string> replacements = new Dictionary<string, string>();
            // numbers
            replacements.Add("{days}", Days.ToString());
            replacements.Add("{weekdays}", DaysOfWeekString(info));
            replacements.Add("{weeks}", Weeks.ToString());
            replacements.Add("{dayofmonth}", DayOfMonth.ToString());
            replacements.Add("{months}", Months.ToString());
            // i.e. first, second, third, ...
            replacements.Add("{occurrence}", OccurrenceString(local));
            // day, a specific week day, day of week
            replacements.Add("{day}", DayString(info, local));
            // month of year
            replacements.Add("{monthofyear}", MonthOfYear.ToString());
            // 0-day, 0-hour, 0-minute, 0-second
            replacements.Add("{intervalDay}", Interval.Days.ToString());
            replacements.Add("{intervalHour}", Interval.Hours.ToString());
            replacements.Add("{intervalMinute}", Interval.Minutes.ToString());
            replacements.Add("{intervalSecond}", Interval.Seconds.ToString());
            // dates and times
            replacements.Add("{startdate}", StartDate.ToString(info.ShortDatePattern, info));
            // For an open-ended series this yields DateTime.MaxValue. It is used only when the
            // end-date part is appended.
            replacements.Add("{enddate}", GetEndDate(c).ToString(info.ShortDatePattern, info));
            replacements.Add("{timeone}", master != null ? master.StartTime.ToString(info.ShortTimePattern, info) : string.Empty);
            replacements.Add("{timetwo}", master != null ? master.EndTime.ToString(info.ShortTimePattern, info) : string.Empty);

            var metaParts = MetaDataPendingReadable();
            // resValues[metaParts[0]] is a format string with slot {0}, which receives the
            // start-date pattern at index 11. The indices returned by MetaDataPendingReadable
            // depend on the order of resValues.
            string joinedLocales = string.Format(resValues[metaParts[0]], resValues[11]);
            if (metaParts[1] != -1) // end date
            {
                joinedLocales += string.Format(local.RecurrenceStringPattern, resValues[metaParts[1]]);
            }
            if (metaParts[2] != -1) // time of day
            {
                joinedLocales += string.Format(local.RecurrenceStringPattern, resValues[metaParts[2]]);
            }
            // Matches only the known {key} tokens. Any other braces in the localized text pass
            // through unchanged.
            System.Text.RegularExpressions.Regex findSquareBrackets = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape("{") + "(" + string.Join("|", new List<string>(replacements.Keys).ToArray()).Replace("{", "").Replace("}", "") + ")" + System.Text.RegularExpressions.Regex.Escape("}"));
            return findSquareBrackets.Replace(joinedLocales, m =>
            {
                string replacedValue = m.Value;
                if (replacements.ContainsKey(replacedValue))
                {
                    return replacements[replacedValue];
                }
                return m.Value;
            });
        }

        private string DayString(DateTimeFormatInfo info, LocalizationInfo local)
        {
            string[] values =
            {
                local.DayValue,
                local.WeekdayValue,
                local.WeekendValue,
                info.DayNames[0], info.DayNames[1], info.DayNames[2], info.DayNames[3], info.DayNames[4], info.DayNames[5], info.DayNames[6]
            };
            return values[(int)Day];
        }

        private string OccurrenceString(LocalizationInfo local)
        {
            string[] values =
            {
                local.FirstValue,
                local.SecondValue,
                local.ThirdValue,
                local.FourthValue,
                local.LastValue
            };
            return values[(int)Occurrence];
        }

        private string DaysOfWeekString(DateTimeFormatInfo info)
        {
            StringBuilder s = new StringBuilder();

            bool[] days = new bool[7];
            days[0] = (((int)DaysOfWeek & (int)DaysOfWeek.Sunday) > 0) ? true : false;
            days[1] = (((int)DaysOfWeek & (int)DaysOfWeek.Monday) > 0) ? true : false;
            days[2] = (((int)DaysOfWeek & (int)DaysOfWeek.Tuesday) > 0) ? true : false;
            days[3] = (((int)DaysOfWeek & (int)DaysOfWeek.Wednesday) > 0) ? true : false;
            days[4] = (((int)DaysOfWeek & (int)DaysOfWeek.Thursday) > 0) ? true : false;
            days[5] = (((int)DaysOfWeek & (int)DaysOfWeek.Friday) > 0) ? true : false;
            days[6] = (((int)DaysOfWeek & (int)DaysOfWeek.Saturday) > 0) ? true : false;

            for (int i = 0; i < days.Length; i++)
            {
                if (days[i])
                {
                    s.AppendFormat("{0}, ", info.DayNames[i]);
                }
            }
            // Removes the trailing ", " left by the loop. An empty flag set yields an empty
            // string.
            if (s.Length > 0)
                s.Remove(s.Length - 2, 2);
            return s.ToString();
        }

        private int[] MetaDataPendingReadable()
        {
            int[] meta = new int[] { -1, -1, -1 };
            int resLoc = -1;
            switch (pattern)
            {
                case RecurrencePattern.Daily:
                    switch (DailyRecurrence)
                    {
                        case DailyRecurrence.ByDayInterval:
                            if (Days == 1)
                                resLoc = 0;
                            else
                                resLoc = 1;
                            break;
                        case DailyRecurrence.EveryWorkday:
                            resLoc = 2;
                            break;
                        case DailyRecurrence.EveryWeekend:
                            resLoc = 3;
                            break;
                    }
                    break;
                case RecurrencePattern.Weekly:
                    if (Weeks == 1)
                        resLoc = 4;
                    else
                        resLoc = 5;
                    break;
                case RecurrencePattern.Monthly:
                    switch (monthlyType)
                    {
                        case MonthlyRecurrence.ByDayNumber:
                            resLoc = 6;
                            break;
                        case MonthlyRecurrence.ByDayType:
                            resLoc = 7;
                            break;
                    }
                    break;
                case RecurrencePattern.Yearly:
                    switch (yearlyType)
                    {
                        case YearlyRecurrence.SpecificDate:
                            resLoc = 8;
                            break;
                        case YearlyRecurrence.ByDayType:
                            resLoc = 9;
                            break;
                    }
                    break;
                case RecurrencePattern.ByTimeInterval:
                    resLoc = 10;
                    break;
            }
            meta[0] = resLoc;

            if (recurrenceEnd != RecurrenceEnd.Never)
            {
                meta[1] = 12;
            }

            // Interval patterns never get the time-of-day part, because their occurrences carry
            // their own times.
            if (pattern == RecurrencePattern.ByTimeInterval)
            {
                return meta;
            }

            if (master != null)
            {
                // A time is shown only for timed events where the start or end is not midnight.
                // Equal start and end times select the single-time pattern, 14.
                if (master.StartTime.TimeOfDay.Ticks != 0 && !master.AllDayEvent ||
                    master.EndTime.TimeOfDay.Ticks != 0 && !master.AllDayEvent)
                {
                    if (master.StartTime.TimeOfDay.Ticks != master.EndTime.TimeOfDay.Ticks)
                    {
                        meta[2] = 13;
                    }
                    else
                    {
                        meta[2] = 14;
                    }
                }
            }
            return meta;
        }
        
        /// <summary>
		/// Returns a copy of the Recurrence instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The copy starts from defaults and takes only the pattern fields. The exceptions and
			// the master are not carried over.
			Recurrence clone = new Recurrence();
			clone.ApplyPattern(this);
			return clone;
		}

		/// <summary>
		/// Determines whether this Recurrence has the same pattern as another one.
		/// </summary>
		/// <param name="recurrence"></param>
		/// <returns></returns>
		public bool SamePatternAs(Recurrence recurrence)
		{
			if (recurrence == null)
				return false;

			if (pattern != recurrence.pattern)
				return false;
            if (dailyType != recurrence.dailyType)
				return false;
            if (monthlyType != recurrence.monthlyType)
				return false;
            if (yearlyType != recurrence.yearlyType)
				return false;
            if (days != recurrence.days)
				return false;
            if (dayOfMonth != recurrence.dayOfMonth)
				return false;
            if (weeks != recurrence.weeks)
				return false;
            if (daysOfWeek != recurrence.daysOfWeek)
				return false;
            if (months != recurrence.months)
				return false;
            if (monthOfYear != recurrence.monthOfYear)
				return false;
            if (occurrence != recurrence.occurrence)
				return false;
            if (dayType != recurrence.dayType)
				return false;
            if (interval.Ticks != recurrence.interval.Ticks)
				return false;
            if (startDate != recurrence.startDate)
				return false;
            if (recurrenceEnd != recurrence.recurrenceEnd)
				return false;
            if (numOccurrences != recurrence.numOccurrences)
				return false;
            if (endDate != recurrence.endDate)
				return false;

			return true;
		}

		/// <summary>
		/// Sets pattern parameters from another Recurrence instance.
		/// </summary>
		/// <param name="recurrence"></param>
		public void ApplyPattern(Recurrence recurrence)
		{
			// An identical pattern returns early, so existing exceptions survive.
			if (SamePatternAs(recurrence))
				return;

			// Copying any pattern field invalidates occurrence indices, so OnReset at the end
			// clears the exceptions.
			pattern = recurrence.pattern;
            dailyType = recurrence.dailyType;
            monthlyType = recurrence.monthlyType;
            yearlyType = recurrence.yearlyType;
			days = recurrence.days;
			dayOfMonth = recurrence.dayOfMonth;
			weeks = recurrence.weeks;
			daysOfWeek = recurrence.daysOfWeek;
			months = recurrence.months;
			monthOfYear = recurrence.monthOfYear;
			occurrence = recurrence.occurrence;
			dayType = recurrence.dayType;
			interval = recurrence.interval;
			startDate = recurrence.startDate;
			recurrenceEnd = recurrence.recurrenceEnd;
			numOccurrences = recurrence.numOccurrences;
			endDate = recurrence.endDate;

			OnReset();
		}

		/// <summary>
		/// Gets the end date of this Recurrence.
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public DateTime GetEndDate(System.Globalization.Calendar c)
		{
			// Open-ended series report DateTime.MaxValue, which callers use as an unbounded end.
			if (recurrenceEnd == RecurrenceEnd.Never)
				return DateTime.MaxValue;
			if (recurrenceEnd == RecurrenceEnd.EndDate)
				return endDate;

			DateTime date = startDate;
			int count = 0;
			// The end of a count-based series is found by walking the pattern until numOccurrences
			// matches have been seen. Only dates for which GetRecurrentDate succeeds are counted.
			while (count < numOccurrences)
			{
				bool found = GetRecurrentDate(c, ref date);
				if (found)
				{
					count++;
					if (count >= numOccurrences)
						break;
				}

				switch (pattern)
				{
					case RecurrencePattern.Daily:
						switch (DailyRecurrence)
						{
							case DailyRecurrence.ByDayInterval:
								date = c.AddDays(date, days);
								break;
							case DailyRecurrence.EveryWorkday:
							case DailyRecurrence.EveryWeekend:
								date = c.AddDays(date, 1);
								break;
						}
						break;
					case RecurrencePattern.Weekly:
						int multiplier = weeks;
						if (count == 0)
							multiplier = 1;
						// From Saturday, one day lands on Sunday, the first day of the next week.
						// The (multiplier - 1) extra weeks skip the idle weeks. Before the first
						// occurrence the multiplier is 1, so the start week is never skipped.
						if (date.DayOfWeek == DayOfWeek.Saturday)
							date = c.AddDays(date, 7 * (multiplier - 1) + 1);
						else
						{
							// Inside a week, a found day moves on one day. An unmatched scan adds
							// the skipped weeks from the current day instead.
							if (!found)
								date = c.AddDays(date, 7 * (multiplier - 1));
							else
								date = c.AddDays(date, 1);
						}
						break;
					case RecurrencePattern.Monthly:
						{
							int daysInmonth = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
							// Moves the date to the first day of the next month. For example, Jan
							// 20 in a 31-day month gives delta = 31 - 20 + 1 = 12, which reaches
							// Feb 1.
							int delta = daysInmonth - c.GetDayOfMonth(date) + 1;
							date = c.AddDays(date, delta);
							// Further months are skipped only after an occurrence. A month where
							// the day had already passed must be retried in the very next month.
							if (found)
							{
								// Each step adds the length of the month the date is in, so
								// starting from the 1st it stays on the 1st of each month.
								for (int i = 0; i < months - 1; i++)
								{
									daysInmonth = c.GetDaysInMonth(
										c.GetYear(date), c.GetMonth(date));
									date = c.AddDays(date, daysInmonth);
								}
							}
						}
						break;
					case RecurrencePattern.Yearly:
						// Yearly patterns advance one day past the occurrence. GetRecurrentDate
						// then walks forward to the next target month.
						date = c.AddDays(date, 1);
						break;
					case RecurrencePattern.ByTimeInterval:
						date = date.Add(interval);
						break;
				}

				// Stops a count-based series before dates approach DateTime.MaxValue, where adding
				// days would overflow.
				if (c.GetYear(date) >= 9000)
					break;
			}

			return date;
		}
	
		/// <summary>
		/// Saves the Recurrence into specified BinaryWriter.
		/// </summary>
		/// <param name="writer"></param>
		public void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			// Fields are read back positionally, so this write order must match
			// LoadFrom(BinaryReader) exactly.
			context.WriteEnum(pattern, writer);
            context.WriteEnum(dailyType, writer);
            context.WriteEnum(monthlyType, writer);
            context.WriteEnum(yearlyType, writer);
			context.WriteInt(days, writer);
			context.WriteInt(dayOfMonth, writer);
			context.WriteInt(weeks, writer);
			context.WriteEnum(daysOfWeek, writer);
			context.WriteInt(months, writer);
			context.WriteInt(monthOfYear, writer);
			context.WriteEnum(occurrence, writer);
			context.WriteEnum(dayType, writer);
			context.WriteLong(interval.Ticks, writer);
			context.WriteDateTime(startDate, writer);
			context.WriteEnum(recurrenceEnd, writer);
			context.WriteInt(numOccurrences, writer);
			context.WriteDateTime(endDate, writer);
			context.WriteInt(exceptions.Count, writer);
			foreach (int index in exceptions.Keys)
			{
				RecurrenceException exp = exceptions[index];
				context.WriteInt(index, writer);
				context.WriteBool(exp.IsDeleted, writer);
				context.WriteItem(exp.Item, writer);
			}
		}

		/// <summary>
		/// Loads the Recurrence from specified BinaryReader.
		/// </summary>
		/// <param name="reader"></param>
		public void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			pattern = (RecurrencePattern)context.ReadEnum(reader);
			dailyType = (DailyRecurrence)context.ReadEnum(reader);
			monthlyType = (MonthlyRecurrence)context.ReadEnum(reader);
			yearlyType = (YearlyRecurrence)context.ReadEnum(reader);
			days = context.ReadInt(reader);
			dayOfMonth = context.ReadInt(reader);
			weeks = context.ReadInt(reader);
			daysOfWeek = (DaysOfWeek)context.ReadEnum(reader);
			months = context.ReadInt(reader);
			monthOfYear = context.ReadInt(reader);
			occurrence = (Occurrence)context.ReadEnum(reader);
			dayType = (DayOfWeekType)context.ReadEnum(reader);
			interval = new TimeSpan(context.ReadLong(reader));
			startDate = context.ReadDateTime(reader);
			recurrenceEnd = (RecurrenceEnd)context.ReadEnum(reader);
			numOccurrences = context.ReadInt(reader);
			endDate = context.ReadDateTime(reader);
			// Validation runs before the exceptions are read, so a corrupt pattern throws before
			// any item is attached to this recurrence.
			CheckLoadedPattern();

			// The entries are added to the existing dictionary. Dictionary.Add throws on a
			// duplicate index.
			int count = context.ReadInt(reader);
			for (int i = 0; i < count; i++)
			{
				int index = context.ReadInt(reader);
				bool deleted = context.ReadBool(reader);
				Item occurrence = context.ReadItem(reader);
				RecurrenceException exp = new RecurrenceException(occurrence, index);
				if (deleted)
					exp.MarkDeleted();
				// Each loaded item is bound to this recurrence under its saved index before it is
				// stored.
				occurrence.SetOccurrence(this, index);
                occurrence.RaiseApply();
				exceptions.Add(index, exp);
			}
		}

		/// <summary>
		/// Saves the Recurrence into specified XmlElement.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="context"></param>
		public void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			context.WriteString(pattern.ToString(), "pattern", element);
			context.WriteString(dailyType.ToString(), "dailyType", element);
			context.WriteString(monthlyType.ToString(), "monthlyType", element);
			context.WriteString(yearlyType.ToString(), "yearlyType", element);
			context.WriteInt(days, "days", element);
			context.WriteInt(dayOfMonth, "dayOfMonth", element);
			context.WriteInt(weeks, "weeks", element);
			context.WriteString(daysOfWeek.ToString(), "daysOfWeek", element);
			context.WriteInt(months, "months", element);
			context.WriteInt(monthOfYear, "monthOfYear", element);
			context.WriteString(occurrence.ToString(), "occurrence", element);
			context.WriteString(dayType.ToString(), "dayType", element);
			context.WriteLong(interval.Ticks, "interval", element);
			context.WriteDateTime(startDate, "startDate", element);
			context.WriteString(recurrenceEnd.ToString(), "recurrenceEnd", element);
			context.WriteInt(numOccurrences, "numOccurrences", element);
			context.WriteDateTime(endDate, "endDate", element);

			// The exceptions element is always written, even when empty, because LoadFrom looks it
			// up by name.
			XmlElement occurrences = context.AddChildElement("exceptions", element);
			foreach (int index in exceptions.Keys)
			{
				RecurrenceException exp = exceptions[index];
				XmlElement occ = context.AddChildElement("exceptionsOccurrence", occurrences);
				context.WriteInt(index, "exceptionsOccurrenceIndex", occ);
				context.WriteBool(exp.IsDeleted, "exceptionsOccurrenceDeleted", occ);
				context.SaveItem(exp.Item, occ, "");
			}
		}

		/// <summary>
		/// Loads the Recurrence from specified XmlElement.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="context"></param>
		public void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			pattern = (RecurrencePattern)StringValueConverter.ParseEnum(typeof(RecurrencePattern), context.ReadString("pattern", element));
			dailyType = (DailyRecurrence)StringValueConverter.ParseEnum(typeof(DailyRecurrence), context.ReadString("dailyType", element));
			monthlyType = (MonthlyRecurrence)StringValueConverter.ParseEnum(typeof(MonthlyRecurrence), context.ReadString("monthlyType", element));
			yearlyType = (YearlyRecurrence)StringValueConverter.ParseEnum(typeof(YearlyRecurrence), context.ReadString("yearlyType", element));
			days = context.ReadInt("days", element);
			dayOfMonth = context.ReadInt("dayOfMonth", element);
			weeks = context.ReadInt("weeks", element);
			daysOfWeek = (DaysOfWeek)StringValueConverter.ParseEnum(typeof(DaysOfWeek), context.ReadString("daysOfWeek", element));
			months = context.ReadInt("months", element);
			monthOfYear = context.ReadInt("monthOfYear", element);
			occurrence = (Occurrence)StringValueConverter.ParseEnum(typeof(Occurrence), context.ReadString("occurrence", element));
			dayType = (DayOfWeekType)StringValueConverter.ParseEnum(typeof(DayOfWeekType), context.ReadString("dayType", element));
			interval = new TimeSpan(context.ReadLong("interval", element));
			startDate = context.ReadDateTime("startDate", element);
			recurrenceEnd = (RecurrenceEnd)StringValueConverter.ParseEnum(typeof(RecurrenceEnd), context.ReadString("recurrenceEnd", element));
			numOccurrences = context.ReadInt("numOccurrences", element);
			endDate = context.ReadDateTime("endDate", element);
			CheckLoadedPattern();

            // Drops any exceptions held from before, so the loaded ones do not collide with them.
            OnReset();
            XmlNode occurrences = ScheduleHelpers.SelectSingleElement(element, "exceptions");
			foreach (XmlElement occ in ScheduleHelpers.SelectNodesAsList(occurrences, "exceptionsOccurrence"))
			{
				int index = context.ReadInt("exceptionsOccurrenceIndex", occ);
				bool deleted = context.ReadBool("exceptionsOccurrenceDeleted", occ);
				Item occurrence = context.ReadItem(occ);
				RecurrenceException exp = new RecurrenceException(occurrence, index);
				if (deleted)
					exp.MarkDeleted();
				occurrence.SetOccurrence(this, index);
                occurrence.RaiseApply();
				exceptions.Add(index, exp);
			}
		}

		/// <summary>
		/// Saves the Recurrence into specified JsonObject.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="context"></param>
		public void SaveTo(JsonObject obj, JsonSerializationContext context)
		{
			obj.Add("pattern", context.WriteEnum(pattern));
			obj.Add("dailyType", context.WriteEnum(dailyType));
			obj.Add("monthlyType", context.WriteEnum(monthlyType));
			obj.Add("yearlyType", context.WriteEnum(yearlyType));
			obj.Add("days", days);
			obj.Add("dayOfMonth", dayOfMonth);
			obj.Add("weeks", weeks);
			obj.Add("daysOfWeek", context.WriteEnum(daysOfWeek));
			obj.Add("months", months);
			obj.Add("monthOfYear", monthOfYear);
			obj.Add("occurrence", context.WriteEnum(occurrence));
			obj.Add("dayType", context.WriteEnum(dayType));
			obj.Add("interval", interval.Ticks);
			obj.Add("startDate", startDate);
			obj.Add("recurrenceEnd", context.WriteEnum(recurrenceEnd));
			obj.Add("numOccurrences", numOccurrences);
			obj.Add("endDate", endDate);

			ArrayList occurrences = new ArrayList();
			foreach (int index in exceptions.Keys)
			{
				RecurrenceException exp = exceptions[index];
				JsonObject occ = new JsonObject();
                occ.Add("exceptionsOccurrenceIndex", index);
                occ.Add("exceptionsOccurrenceDeleted", exp.IsDeleted);
				occ.Add("exceptionsOccurrence", context.SerializeItem(exp.Item));
				occurrences.Add(occ);
			}
			obj.Add("exceptions", new JsonValue(occurrences));
		}

		/// <summary>
		/// Loads the Recurrence from specified JsonObject.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="context"></param>
		public void LoadFrom(JsonObject obj, JsonSerializationContext context)
		{
			pattern = (RecurrencePattern)context.ReadEnum(obj["pattern"]);
			dailyType = (DailyRecurrence)context.ReadEnum(obj["dailyType"]);
			monthlyType = (MonthlyRecurrence)context.ReadEnum(obj["monthlyType"]);
			yearlyType = (YearlyRecurrence)context.ReadEnum(obj["yearlyType"]);
			days = (int)obj["days"];
			dayOfMonth = (int)obj["dayOfMonth"];
			weeks = (int)obj["weeks"];
			daysOfWeek = (DaysOfWeek)context.ReadEnum(obj["daysOfWeek"]);
			months = (int)obj["months"];
			monthOfYear = (int)obj["monthOfYear"];
			occurrence = (Occurrence)context.ReadEnum(obj["occurrence"]);
			dayType = (DayOfWeekType)context.ReadEnum(obj["dayType"]);
			interval = new TimeSpan((long)obj["interval"]);
			startDate = context.ReadDate(obj["startDate"]);
			recurrenceEnd = (RecurrenceEnd)context.ReadEnum(obj["recurrenceEnd"]);
			numOccurrences = (int)obj["numOccurrences"];
			endDate = context.ReadDate(obj["endDate"]);
			CheckLoadedPattern();

            // Drops any exceptions held from before, so the loaded ones do not collide with them.
            OnReset();
            foreach (JsonObject occ in obj["exceptions"].ToArrayList())
			{
                int index = (int)occ["exceptionsOccurrenceIndex"];
                bool deleted = (bool)occ["exceptionsOccurrenceDeleted"];
				Item occurrence = context.DeserializeItem((JsonObject)occ["exceptionsOccurrence"], "this recurrence");
				RecurrenceException exp = new RecurrenceException(occurrence, index);
				if (deleted)
					exp.MarkDeleted();
                occurrence.SetOccurrence(this, index);
                occurrence.RaiseApply();
                exceptions.Add(index, exp);
			}
		}

		private void CheckLoadedPattern()
		{
			// The binary and JSON readers cast raw numbers into the enums, so undefined values are
			// rejected here. The integer ranges match those enforced by the property setters.
			// daysOfWeek is a flags value and is not checked.
			if (!Enum.IsDefined(typeof(RecurrencePattern), pattern) ||
				!Enum.IsDefined(typeof(DailyRecurrence), dailyType) ||
				!Enum.IsDefined(typeof(MonthlyRecurrence), monthlyType) ||
				!Enum.IsDefined(typeof(YearlyRecurrence), yearlyType) ||
				!Enum.IsDefined(typeof(Occurrence), occurrence) ||
				!Enum.IsDefined(typeof(DayOfWeekType), dayType) ||
				days <= 0 || weeks <= 0 || months <= 0 ||
				dayOfMonth <= 0 || dayOfMonth > 31 ||
				monthOfYear <= 0 || monthOfYear > 12 ||
				interval.Ticks <= 0)
				throw new InvalidDataException("The recurrence pattern contains values outside of their accepted range.");
		}

		internal void AttachMaster(Item item)
		{
            // Reattaching the same item is a no-op, which keeps the exceptions.
            if (master == item)
                return;

            // The previous master's Recurrence is set to null before the new master is stored.
            if (master != null)
                master.Recurrence = null;
			master = item;
            OnReset();
        }

		/// <summary>
		/// Occurs whenever the recurrence pattern is changed.
		/// </summary>
		internal event EventHandler Reset;

		private void OnReset()
		{
			// Does nothing when there are no exceptions, so the Reset event fires only when
			// exceptions were actually dropped.
			if (exceptions.Count == 0)
				return;

			// clears the exceptions as they may no longer be valid
			exceptions.Clear();

			if (Reset != null)
				Reset(this, EventArgs.Empty);
		}

		/// <summary>
		/// Checks whether an occurrence is valid by raising
		/// the ValidateOccurrence event.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private bool IsOccurrenceValid(Item item, int index)
		{
			ValidateOccurrenceEventArgs e = new ValidateOccurrenceEventArgs(item, index);
			OnValidateOccurrence(e);
			return !e.Ignore;
		}

		/// <summary>
		/// Occurs for each occurrence during GetOccurrence
		/// and GenerateItems calls.
		/// </summary>
		public event EventHandler<ValidateOccurrenceEventArgs> ValidateOccurrence;

		/// <summary>
		/// Raises the ValidateOccurrence event.
		/// </summary>
		protected virtual void OnValidateOccurrence(ValidateOccurrenceEventArgs e)
		{
			if (ValidateOccurrence != null)
				ValidateOccurrence(this, e);
		}

		private static int GetMonthlyByDayTypeValue(DateTime date, Occurrence occ, DayOfWeekType dayType, System.Globalization.Calendar c)
		{
			int year = c.GetYear(date);
			int month = c.GetMonth(date);
			int totalDays = c.GetDaysInMonth(year, month);

			// For AnyDay the occurrence is simply a day number. First..Fourth give days 1..4, and
			// Last gives the month length.
			if (dayType == DayOfWeekType.AnyDay)
				if (occ == IxvoTran.Scheduling.Occurrence.Last)
					return totalDays;
				else
					return (int)occ + 1;
			else if (dayType == DayOfWeekType.Workday)
			{
				if (occ == IxvoTran.Scheduling.Occurrence.Last)
				{
					int days = totalDays;
					DateTime range = c.ToDateTime(year, month, totalDays, 0, 0, 0, 0);
					DayOfWeek d = range.DayOfWeek;
					while (d == DayOfWeek.Saturday || d == DayOfWeek.Sunday)
					{
						days--;
						// (d + 6) % 7 steps back one weekday and wraps Sunday (0) to Saturday (6).
						// Walking back from the month's last day in this way finds the last
						// workday.
						d = (DayOfWeek)((((int)d + 6) % (int)7));
					}
					return days;
				}

				int matchingDay = 1;
				// occ is zero-based (First = 0), so delta counts down the matching days still to
				// pass. For example, Second makes delta 2, and the loop stops on the second
				// matching day.
				int delta = 1 + (int)occ;
				DateTime start = c.ToDateTime(year, month, 1, 0, 0, 0, 0);
				DayOfWeek day = start.DayOfWeek;
				for (;;)
				{
					if (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday)
						delta--;

					if (delta == 0)
						break;

					matchingDay++;
					day = (DayOfWeek)((((int)day + 1) % (int)7));
				}
				return matchingDay;
			}
			else if (dayType == DayOfWeekType.Weekend)
			{
				if (occ == IxvoTran.Scheduling.Occurrence.Last)
				{
					int days = totalDays;
					DateTime range = c.ToDateTime(year, month, totalDays, 0, 0, 0, 0);
					DayOfWeek d = range.DayOfWeek;
					while (d != DayOfWeek.Saturday && d != DayOfWeek.Sunday)
					{
						days--;
						d = (DayOfWeek)((((int)d + 6) % (int)7));
					}
					return days;
				}

				int matchingDay = 1;
				int delta = 1 + (int)occ;
				DateTime start = c.ToDateTime(year, month, 1, 0, 0, 0, 0);
				DayOfWeek day = start.DayOfWeek;
				for (;;)
				{
					if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday)
						delta--;

					if (delta == 0)
						break;

					matchingDay++;
					day = (DayOfWeek)((((int)day + 1) % (int)7));
				}
				return matchingDay;
			}
			else // custom day of week type
			{
				// DayOfWeekType values from 3 onwards follow DayOfWeek order starting at Sunday,
				// so subtracting 3 gives the weekday. The dayTypes arrays used for text rely on
				// the same order: three generic entries, then DayNames[0..6].
				DayOfWeek dayOfWeek = (DayOfWeek)((int)dayType - 3);

				if (occ == IxvoTran.Scheduling.Occurrence.Last)
				{
					int days = totalDays;
					DateTime range = c.ToDateTime(year, month, totalDays, 0, 0, 0, 0);
					DayOfWeek d = range.DayOfWeek;
					while (d != dayOfWeek)
					{
						days--;
						d = (DayOfWeek)((((int)d + 6) % (int)7));
					}
					return days;
				}

				int matchingDay = 1;
				int delta = 1 + (int)occ;
				DateTime start = c.ToDateTime(year, month, 1, 0, 0, 0, 0);
				DayOfWeek day = start.DayOfWeek;
				for (;;)
				{
					if (day == dayOfWeek)
						delta--;

					if (delta == 0)
						break;

					matchingDay++;
					day = (DayOfWeek)((((int)day + 1) % (int)7));
				}
				return matchingDay;
			}
		}

		/// <summary>
		/// Offsets recurrence pattern to start at current date.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="c"></param>
		/// <param name="count">Returns the number of occurrences from the beginning to specified date.</param>
		private DateTime OffsetStartDate(DateTime date, System.Globalization.Calendar c, out int count)
		{
			count = 0;
			// An exact start date needs no offset, except for interval patterns, where the time of
			// day also matters.
			if (date == startDate)
				if (pattern != RecurrencePattern.ByTimeInterval)
					return date;

			switch (pattern)
			{
				case RecurrencePattern.Daily:
					switch (DailyRecurrence)
					{
						case DailyRecurrence.ByDayInterval:
							{
								int deltaDays = (date - startDate).Days;
								// adjust to the closest multiple of days
								int delta = (days - (deltaDays % days)) % days;
								count = (deltaDays + delta) / days;
								return c.AddDays(date, delta);
							}
						case DailyRecurrence.EveryWorkday:
							{
								int deltaDays = (date - startDate).Days;

								if (deltaDays >= 7)
								{
									// skip weeks in advance
									int weekDays = deltaDays - deltaDays % 7;
									// each week has exactly 5 workdays
									count = (weekDays / 7) * 5;
									return c.AddDays(startDate, weekDays);
								}
							}
							break;
						case DailyRecurrence.EveryWeekend:
							{
								int deltaDays = (date - startDate).Days;

								if (deltaDays >= 7)
								{
									// skip weeks in advance
									int weekDays = deltaDays - deltaDays % 7;
									// each week has exactly 2 weekend days
									count = (weekDays / 7) * 2;
									return c.AddDays(startDate, weekDays);
								}
							}
							break;
					}
					break;
				case RecurrencePattern.Weekly:
					{
						int deltaDays = (date - startDate).Days;
						// according to the semantic of weeks parameter,
						// the real width of the week is weeks * 7

						if (deltaDays >= weeks * 7)
						{
							// skip weeks in advance
							int weekDays = deltaDays - deltaDays % (weeks * 7);

							// count all days of week in date
							// note that we only get full weeks
							// and repeat that count as many times as there are weeks
							int daysActive = 0;
							if ((daysOfWeek & DaysOfWeek.Monday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Tuesday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Wednesday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Thursday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Friday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Saturday) > 0) daysActive++;
							if ((daysOfWeek & DaysOfWeek.Sunday) > 0) daysActive++;
							// Each full period contains every flagged weekday once. For example,
							// Mon and Wed over two 14-day periods give count 4.
							count = (weekDays / (weeks * 7)) * daysActive;

							return c.AddDays(startDate, weekDays);
						}
					}
					break;
				case RecurrencePattern.Monthly:
					switch (monthlyType)
					{
						case MonthlyRecurrence.ByDayNumber:
							{
								int startMonth = c.GetMonth(startDate);
								int startYear = c.GetYear(startDate);
								if (c.GetDayOfMonth(startDate) > Math.Min(
									dayOfMonth, c.GetDaysInMonth(startYear, startMonth)))
								{
									startMonth++;
									if (startMonth > 12)
									{
										startMonth = 1;
										startYear++;
									}
								}

								int dateMonth = c.GetMonth(date);
								int dateYear = c.GetYear(date);
								if (c.GetDayOfMonth(date) < Math.Min(
									dayOfMonth, c.GetDaysInMonth(dateYear, dateMonth)))
								{
									dateMonth--;
									if (dateMonth < 1)
									{
										dateMonth = 12;
										dateYear--;
									}
								}

								// Converts both months to one running month count measured from
								// startYear, so periods that cross a year can be subtracted. For
								// example, start 11/2023 and date 2/2024 give dateMonth = 2 + 12 =
								// 14 against startMonth 11.
								dateMonth += ((dateYear - startYear) * 12);
								if (dateMonth >= startMonth) // at least 1 occurrence has passed
								{
									// check which one exactly happened
									count = (dateMonth - startMonth - 1) / months;
									dateMonth = startMonth + (count * months);

									// advance year if needed
									dateYear = startYear + (dateMonth - 1) / 12;
									dateMonth = ((dateMonth - 1) % 12) + 1;

									// The day is clamped to the month length, so dayOfMonth 31 in
									// a 30-day month lands on the 30th.
									int day = Math.Min(dayOfMonth,
										c.GetDaysInMonth(dateYear, dateMonth));
									return c.ToDateTime(dateYear, dateMonth, day, 0, 0, 0, 0);
								}
							}
							break;
						case MonthlyRecurrence.ByDayType:
							{
								int startMonth = c.GetMonth(startDate);
								int startYear = c.GetYear(startDate);
								int dpValue = GetMonthlyByDayTypeValue(startDate, occurrence, dayType, c);

								if (c.GetDayOfMonth(startDate) > dpValue)
								{
									startMonth++;
									if (startMonth > 12)
									{
										startMonth = 1;
										startYear++;
									}
								}

								int dateMonth = c.GetMonth(date);
								int dateYear = c.GetYear(date);
								dpValue = GetMonthlyByDayTypeValue(date, occurrence, dayType, c);

								if (c.GetDayOfMonth(date) > dpValue)
								{
									dateMonth--;
									if (dateMonth < 1)
									{
										dateMonth = 12;
										dateYear--;
									}
								}

								dateMonth += ((dateYear - startYear) * 12);
								if (dateMonth > startMonth) // at least 1 occurrence has passed
								{
									// check which one exactly happened
									count = 1 + (dateMonth - startMonth - 1) / months;
									dateMonth = startMonth + (count * months);

									// advance year if needed
									dateYear = startYear + ((dateMonth - 1) / 12);
									dateMonth = ((dateMonth - 1) % 12) + 1;

									// The day number depends on the target month, so it is
									// computed again from that month's first day.
									dpValue = GetMonthlyByDayTypeValue(
										c.ToDateTime(dateYear, dateMonth, 1, 0, 0, 0, 0),
										occurrence, dayType, c);

									return c.ToDateTime(dateYear, dateMonth, dpValue, 0, 0, 0, 0);
								}
							}
							break;
					}
					break;
				case RecurrencePattern.Yearly:
					switch (yearlyType)
					{
						case YearlyRecurrence.SpecificDate:
							{
								int startMonth = c.GetMonth(startDate);
								int startYear = c.GetYear(startDate);

								int daysInMonth = c.GetDaysInMonth(startYear, startMonth);
								int day = Math.Min(dayOfMonth, daysInMonth);

								// If this year's occurrence already lies before startDate, the
								// first counted year is the next one.
								if (startMonth > monthOfYear ||
									startMonth == monthOfYear && day > c.GetDayOfMonth(startDate))
									startYear++;

								int dateMonth = c.GetMonth(date);
								int dateYear = c.GetYear(date);

								daysInMonth = c.GetDaysInMonth(dateYear, dateMonth);
								day = Math.Min(dayOfMonth, daysInMonth);

								// If the date lies before this year's occurrence, the last
								// occurrence reached is in the previous year.
								if (dateMonth < monthOfYear ||
									dateMonth == monthOfYear && day < c.GetDayOfMonth(date))
									dateYear--;

								if (dateYear >= startYear)
								{
									count = dateYear - startYear;
									// This returns the first day of the target month only.
									// GetRecurrentDate then moves the date to the actual day of
									// the occurrence.
									return c.ToDateTime(dateYear, monthOfYear, 1, 0, 0, 0, 0);
								}
							}
							break;
						case YearlyRecurrence.ByDayType:
							{
								int startMonth = c.GetMonth(startDate);
								int startYear = c.GetYear(startDate);
								int dpValue = GetMonthlyByDayTypeValue(startDate, occurrence, dayType, c);

								if (startMonth > monthOfYear ||
									startMonth == monthOfYear && dpValue > c.GetDayOfMonth(startDate))
									startYear++;

								int dateMonth = c.GetMonth(date);
								int dateYear = c.GetYear(date);
								dpValue = GetMonthlyByDayTypeValue(date, occurrence, dayType, c);

								if (dateMonth < monthOfYear ||
									dateMonth == monthOfYear && dpValue < c.GetDayOfMonth(date))
									dateYear--;

								if (dateYear >= startYear)
								{
									count = dateYear - startYear;
									return c.ToDateTime(dateYear, monthOfYear, 1, 0, 0, 0, 0);
								}
							}
							break;
					}
					break;
				case RecurrencePattern.ByTimeInterval:
					// Dates before the series simply begin at the first occurrence, with count 0.
					if (date < startDate)
						return startDate;
					// get the exact occurrence the date specifies
					long deltaTicks = date.Ticks - startDate.Ticks;
					long ticksPerSpan = interval.Ticks;
					long values = deltaTicks / ticksPerSpan;

					count = (int)values;
					// Rounds up to the next whole interval. With a 90-minute gap and a 60-minute
					// interval, values is 1 and the remainder is 30, so count becomes 2 and the
					// result is start + 120 min. When values is 0 the remainder is ignored and
					// count stays 0.
					if ((values != 0) && ((deltaTicks % ticksPerSpan) > 0)) // there exist a remainder
						count = count + 1;
					return startDate + new TimeSpan(count * ticksPerSpan);
			}
			return startDate;
		}

		/// <summary>
		/// Advances a date to the nearest date matched by the recurrence pattern.
		/// </summary>
		/// <param name="c"></param>
		/// <param name="date"></param>
		/// <returns><c>false</c> if no matching date exists in the current period; <c>true</c> otherwise</returns>
		private bool GetRecurrentDate(System.Globalization.Calendar c, ref DateTime date)
		{
			DateTime newDate = date;
			switch (pattern)
			{
				case RecurrencePattern.Daily:
					switch (DailyRecurrence)
					{
						case DailyRecurrence.ByDayInterval:
							break;
						case DailyRecurrence.EveryWorkday:
							DayOfWeek workdayDayOfWeek = newDate.DayOfWeek;
							if (workdayDayOfWeek == DayOfWeek.Saturday || workdayDayOfWeek == DayOfWeek.Sunday)
							{
								// Moves a weekend day forward to Monday. Saturday (6) gives (6 +
								// 1) % 7 = 0, so delta = 2. Sunday (0) gives 1, so delta = 1.
								int delta = (2 - ((int)workdayDayOfWeek + 1) % 7);
								newDate = c.AddDays(newDate, delta);
							}
							break;
						case DailyRecurrence.EveryWeekend:
							DayOfWeek weekendDayOfWeek = newDate.DayOfWeek;
							if (weekendDayOfWeek != DayOfWeek.Saturday && weekendDayOfWeek != DayOfWeek.Sunday)
							{
								// Moves a weekday forward to Saturday. Monday (1) gives 7 - 1 - 1
								// = 5 and Friday (5) gives 1.
								int delta = ((7 - (int)weekendDayOfWeek) - 1);
								newDate = c.AddDays(newDate, delta);
							}
							break;
					}
					break;
				case RecurrencePattern.Weekly:
					bool[] weekDaysActive = new bool[7];
					weekDaysActive[0] = (((int)daysOfWeek & (int)DaysOfWeek.Sunday) > 0) ? true : false;
					weekDaysActive[1] = (((int)daysOfWeek & (int)DaysOfWeek.Monday) > 0) ? true : false;
					weekDaysActive[2] = (((int)daysOfWeek & (int)DaysOfWeek.Tuesday) > 0) ? true : false;
					weekDaysActive[3] = (((int)daysOfWeek & (int)DaysOfWeek.Wednesday) > 0) ? true : false;
					weekDaysActive[4] = (((int)daysOfWeek & (int)DaysOfWeek.Thursday) > 0) ? true : false;
					weekDaysActive[5] = (((int)daysOfWeek & (int)DaysOfWeek.Friday) > 0) ? true : false;
					weekDaysActive[6] = (((int)daysOfWeek & (int)DaysOfWeek.Saturday) > 0) ? true : false;

					int daysOfWeekIndex = (int)newDate.DayOfWeek;
					// Scans from the current weekday towards Saturday for the first flagged day.
					// newDate only advances while the index stays below 7, so when no day matches,
					// the date is left on Saturday and false is returned. The caller's Saturday
					// branch then jumps to the next period.
					while (daysOfWeekIndex < 7)
					{
						if (weekDaysActive[daysOfWeekIndex])
							break;
						daysOfWeekIndex++;
						if (daysOfWeekIndex != 7)
							newDate = c.AddDays(newDate, 1);
					}
					if (daysOfWeekIndex == 7)
					{
						date = newDate;
						return false;
					}
					break;
				case RecurrencePattern.Monthly:
					switch (monthlyType)
					{
						case MonthlyRecurrence.ByDayNumber:
							int daysInMonth = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate));
							int day = Math.Min(dayOfMonth, daysInMonth);
							// If the day has already passed in this month, report no match. The
							// caller then advances to the next month without skipping any months.
							if (c.GetDayOfMonth(newDate) > day)
								return false;
							// Time of day is dropped here. CreateOccurrence restores it from the
							// master.
							newDate = c.ToDateTime(c.GetYear(newDate), c.GetMonth(newDate), day, 0, 0, 0, 0);
							break;
						case MonthlyRecurrence.ByDayType:
							int dpValue = GetMonthlyByDayTypeValue(newDate, occurrence, dayType, c);
							if (c.GetDayOfMonth(newDate) > dpValue)
								return false;
							newDate = c.ToDateTime(c.GetYear(newDate), c.GetMonth(newDate), dpValue, 0, 0, 0, 0);
							break;
					}
					break;
				case RecurrencePattern.Yearly:
					switch (yearlyType)
					{
						case YearlyRecurrence.SpecificDate:
							if (c.GetMonth(newDate) == monthOfYear)
							{
								int daysInMonth = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate));
								int dayToUse = Math.Min(dayOfMonth, daysInMonth);

								// If the day has passed in the target month, move to the 1st of
								// the next month. The walk below then reaches the same month a
								// year later.
								if (c.GetDayOfMonth(newDate) > dayToUse)
								{
									int daysToNextMonth = daysInMonth - c.GetDayOfMonth(newDate) + 1;
									newDate = c.AddDays(newDate, daysToNextMonth);
								}
								else
								{
									int delta = dayToUse - c.GetDayOfMonth(newDate);
									newDate = c.AddDays(newDate, delta);
									break;
								}
							}
							// Walks month by month to monthOfYear. Each step lands on day 1 of the
							// next month, which the following day offset depends on.
							while (c.GetMonth(newDate) != monthOfYear)
							{
								int daysInMonth = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate));
								newDate = c.AddDays(newDate, daysInMonth - c.GetDayOfMonth(newDate) + 1);
							}
							int totalDays = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate));
							int day = Math.Min(dayOfMonth, totalDays);
							// After the month walk the date is on the 1st, so subtracting the
							// current day adds day - 1 days.
							if (day > 1)
							{
								int delta = day - c.GetDayOfMonth(newDate);
								newDate = c.AddDays(newDate, delta);
							}
							break;
						case YearlyRecurrence.ByDayType:
							if (c.GetMonth(newDate) == monthOfYear)
							{
								int dpValue = GetMonthlyByDayTypeValue(newDate, occurrence, dayType, c);
								if (c.GetDayOfMonth(newDate) > dpValue)
								{
									int numUpTo = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate)) - c.GetDayOfMonth(newDate) + 1;
									newDate = c.AddDays(newDate, numUpTo);
								}
								else
								{
									int delta = dpValue - c.GetDayOfMonth(newDate);
									newDate = c.AddDays(newDate, delta);
									break;
								}
							}
							while (c.GetMonth(newDate) != monthOfYear)
							{
								int numUpTo = c.GetDaysInMonth(c.GetYear(newDate), c.GetMonth(newDate));
								newDate = c.AddDays(newDate, numUpTo - c.GetDayOfMonth(newDate) + 1);
							}
							int matchingDay = GetMonthlyByDayTypeValue(newDate, occurrence, dayType, c);
							// The date sits on the 1st of the target month here, so adding matchingDay -
							// 1 days reaches day matchingDay.
							if (matchingDay > 1)
								newDate = c.AddDays(newDate, matchingDay - 1);
							break;
					}
					break;
				case RecurrencePattern.ByTimeInterval:
					break;
			}
			date = newDate;
			return true;
		}

		/// <summary>
		/// Obtains the occurance of recurring item for exact a date.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="c"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		private Item CreateOccurrence(Item item, System.Globalization.Calendar c, ref DateTime date)
		{
			if (GetRecurrentDate(c, ref date) == false)
				return null;

			// Occurrences are built through a public parameterless constructor of the master's
			// runtime type. Without one, GetConstructor returns null and the Invoke call fails.
			Item occurrence = (Item)item.GetType().
				GetConstructor(Type.EmptyTypes).Invoke(null);

			// copy the date and time of day of the new date
			if (pattern != RecurrencePattern.ByTimeInterval)
			{
				int year = c.GetYear(date);
				int month = c.GetMonth(date);
				int day = c.GetDayOfMonth(date);
				// Non-interval occurrences take the master's time of day, because pattern dates
				// carry no time. Interval occurrences keep the computed instant instead.
				int hour = this.master.StartTime.Hour;
				int minute = this.master.StartTime.Minute;
				int second = this.master.StartTime.Second;
				occurrence.StartTime = c.ToDateTime(year, month, day, hour, minute, second, 0);
			}
			else
				occurrence.StartTime = date;
			// Every occurrence keeps the master's duration.
			occurrence.EndTime = occurrence.StartTime + (item.EndTime - item.StartTime);
			return occurrence;
		}

		/// <summary>
		/// Allows the recurrent item's occurance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// The method honors format and holiday characteristics of provided
		/// calendar.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index)
		{
			return GetOccurrence(index, CultureInfo.CurrentCulture.Calendar);
		}

		/// <summary>
		/// Allows the recurrent item's occurrance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <param name="c">A calendar to be used in the retrieve process.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index, System.Globalization.Calendar c)
		{
			bool isDeleted = false;
			return GetOccurrence(index, c, ref isDeleted);
		}

		/// <summary>
		/// Allows the recurrent item's occurance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// The method honors format and holiday characteristics of provided
		/// calendar.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <param name="isDeleted">Indicates whether the occurrence has been explicitly deleted.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index, ref bool isDeleted)
		{
			return GetOccurrence(index, CultureInfo.CurrentCulture.Calendar, ref isDeleted);
		}

		/// <summary>
		/// Allows the recurrent item's occurrance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <param name="c">A calendar to be used in the retrieve process.</param>
		/// <param name="isDeleted">Indicates whether the occurrence has been explicitly deleted.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index, System.Globalization.Calendar c, ref bool isDeleted)
		{
			return GetOccurrence(index, c, ref isDeleted, false);
		}

		/// <summary>
		/// Allows the recurrent item's occurance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// The method honors format and holiday characteristics of provided
		/// calendar.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <param name="isDeleted">Indicates whether the occurrence has been explicitly deleted.</param>
		/// <param name="noException">If an exception exists for the occurrence indicated by the specified index, the occurrence itself is returned.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index, ref bool isDeleted, bool noException)
		{
			return GetOccurrence(index, CultureInfo.CurrentCulture.Calendar, ref isDeleted, noException);
		}

		/// <summary>
		/// Allows the recurrent item's occurrance to be selected
		/// by index, when <see cref="Item.OccurrenceIndex"/> is used.
		/// </summary>
		/// <param name="index">The index of an occurrence to retrieve.</param>
		/// <param name="c">A calendar to be used in the retrieve process.</param>
		/// <param name="isDeleted">Indicates whether the occurrence has been explicitly deleted.</param>
		/// <param name="noException">If an exception exists for the occurrence indicated by the specified index, the occurrence itself is returned.</param>
		/// <returns>An Item object that represents the recurrent event's
		/// occurrence</returns>
		public Item GetOccurrence(int index, System.Globalization.Calendar c, ref bool isDeleted, bool noException)
		{
			if (master == null)
				throw new InvalidOperationException("No master was set for this object!");

			if (index < 0)
				throw new ArgumentException("The parameter " + "index" + " passed to method " +
					"GetOccurrence" + " in class " + "Recurrence" + " is not greater than or equal to " +
					0 + "!", "index");

			// Indices are zero-based, so a series limited to N occurrences has indices 0..N-1.
			if (recurrenceEnd == RecurrenceEnd.NumOccurrences && index >= numOccurrences)
				return null;

			DateTime terminal = startDate;
			DateTime end = DateTime.MaxValue;
			if (recurrenceEnd == RecurrenceEnd.EndDate && endDate < end)
				end = endDate;

			// go on with regular approach to generate items
			int occurrenceIndex = 0;
			Item item = null;
			DateTime date = OffsetStartDate(startDate, c, out occurrenceIndex);
			while (date <= end)
			{
				if (recurrenceEnd == RecurrenceEnd.NumOccurrences && occurrenceIndex >= numOccurrences)
					break;

				Item newItem = CreateOccurrence(master, c, ref date);
				if (date > end)
					break;

				// Only the occurrence whose running number equals index is built. A failed
				// validation ends the search, and null is returned.
				if (newItem != null && date >= terminal && occurrenceIndex == index)
				{
					newItem.SetMasterWeak(master);
					if (!IsOccurrenceValid(newItem, occurrenceIndex))
						break;

					newItem.SetOccurrence(this, occurrenceIndex);
					item = newItem;
					break;
				}
				// The running number advances only on real matches, so indices stay in step with
				// those used in GenerateItems and in the exceptions dictionary.
				if (newItem != null)
					occurrenceIndex++;

				switch (pattern)
				{
					case RecurrencePattern.Daily:
						switch (DailyRecurrence)
						{
							case DailyRecurrence.ByDayInterval:
								date = c.AddDays(date, days);
								break;
							case DailyRecurrence.EveryWeekend:
							case DailyRecurrence.EveryWorkday:
								date = c.AddDays(date, 1);
								break;
						}
						break;
					case RecurrencePattern.Weekly:
						int multiplier = weeks;
						if (occurrenceIndex == 0)
							multiplier = 1;
						if (date.DayOfWeek == DayOfWeek.Saturday)
							date = c.AddDays(date, 7 * (multiplier - 1) + 1);
						else
						{
							if (newItem == null)
								date = c.AddDays(date, 7 * (multiplier - 1));
							else
								date = c.AddDays(date, 1);
						}
						break;
					case RecurrencePattern.Monthly:
						{
							int daysInmonth = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
							int delta = daysInmonth - c.GetDayOfMonth(date) + 1;
							date = c.AddDays(date, delta);
							if (newItem != null)
							{
								for (int i = 0; i < months - 1; i++)
								{
									daysInmonth = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
									date = c.AddDays(date, daysInmonth);
								}
							}
						}
						break;
					case RecurrencePattern.Yearly:
						date = c.AddDays(date, 1);
						break;
					case RecurrencePattern.ByTimeInterval:
						date = date.Add(interval);
						break;
				}
			}

			// Stored exceptions replace the computed occurrence unless noException is set.
			// isDeleted is written only in this case, so callers see their own initial value
			// otherwise.
			if (item != null && exceptions.ContainsKey(index) && !noException)
			{
				RecurrenceException exp = exceptions[index];
				item = exp.Item;
				isDeleted = exp.IsDeleted;
			}

			return item;
		}

        internal void MoveSeriesStart(Item item, DateTime newDate)
        {
            if (item.Recurrence != this)
                throw new InvalidOperationException("The specified item is not part of this recurrence pattern!");

            System.Globalization.Calendar c = CultureInfo.CurrentCulture.Calendar;
            DateTime date = newDate;
            DateTime start = item.StartTime;
            int itemDay = c.GetDayOfMonth(start);
            // delta is the distance from the new date to the item's start, and startDate is
            // shifted by that amount.
            TimeSpan delta = start - date;

            // adjust the start date to match the position of the new master
            startDate = startDate + delta;

            switch (pattern)
            {
                case RecurrencePattern.Daily:
                    switch (DailyRecurrence)
                    {
                        case DailyRecurrence.ByDayInterval:
                            break;
                        case DailyRecurrence.EveryWeekend:
                            if (!IsWeekend(start))
                                dailyType = DailyRecurrence.EveryWorkday;
                            break;
                        case DailyRecurrence.EveryWorkday:
                            if (IsWeekend(start))
                                dailyType = DailyRecurrence.EveryWeekend;
                            break;
                    }
                    break;
                case RecurrencePattern.Weekly:
                    // set the appropriate flag in the week parameter for the day of the moved master
                    // and clear the flag for the day of the former position of the master
                    Dictionary<DayOfWeek, DaysOfWeek> weekParams =
                        new Dictionary<DayOfWeek, DaysOfWeek>
					            {
					                { DayOfWeek.Monday, IxvoTran.Scheduling.DaysOfWeek.Monday },
					                { DayOfWeek.Tuesday, IxvoTran.Scheduling.DaysOfWeek.Tuesday },
					                { DayOfWeek.Wednesday, IxvoTran.Scheduling.DaysOfWeek.Wednesday },
					                { DayOfWeek.Thursday, IxvoTran.Scheduling.DaysOfWeek.Thursday },
					                { DayOfWeek.Friday, IxvoTran.Scheduling.DaysOfWeek.Friday },
					                { DayOfWeek.Saturday, IxvoTran.Scheduling.DaysOfWeek.Saturday},
					                { DayOfWeek.Sunday, IxvoTran.Scheduling.DaysOfWeek.Sunday}
					            };
                    // The flag for the item's weekday is set and the flag for newDate's weekday is
                    // cleared. The other flagged days are kept.
                    DaysOfWeek dayParamNew = weekParams[start.DayOfWeek];
                    DaysOfWeek dayParamOld = weekParams[date.DayOfWeek];
                    if (dayParamOld != dayParamNew)
                    {
                        daysOfWeek = (daysOfWeek & ~dayParamOld) | dayParamNew;
                    }
                    break;
                case RecurrencePattern.Monthly:
                    switch (monthlyType)
                    {
                        case MonthlyRecurrence.ByDayNumber:
                            // use the day of month parameter to keep the day of month from the master
                            dayOfMonth = itemDay;
                            break;
                        case MonthlyRecurrence.ByDayType:
                            // use the Occurrence parameter to keep the occurrence of the day type from the master
                            // use the DayType parameter to keep the day type of the master
                            if (!FindOccurrenceAndDayType(start, c))
                            {
                                // if no acceptable values for the Occurrence and the DayType are found
                                // replace the monthly type with MonthlyRecurrence.ByDayNumber
                                monthlyType = MonthlyRecurrence.ByDayNumber;
                                dayOfMonth = itemDay;
                            }
                            break;
                    }
                    break;
                case RecurrencePattern.Yearly:
                    switch (yearlyType)
                    {
                        case YearlyRecurrence.SpecificDate:
                            dayOfMonth = c.GetDayOfMonth(start);
                            monthOfYear = c.GetMonth(start);
                            break;
                        case YearlyRecurrence.ByDayType:
                            // use the Occurrence parameter to keep the occurrence of the day type from the master
                            // use the DayType parameter to keep the day type of the master
                            if (!FindOccurrenceAndDayType(start, c))
                            { 
                                // if no acceptable values for the Occurrence and the DayType are found
                                // replace the yearly type with YearlyRecurrence.SpecificDate
                                yearlyType = YearlyRecurrence.SpecificDate;
                                dayOfMonth = itemDay;
                            }
                            monthOfYear = c.GetMonth(start);
                            break;
                    }
                    break;
                case RecurrencePattern.ByTimeInterval:
                    // Interval patterns need no further adjustment beyond the shift above.
                    break;
            }

            // The master is moved to the first occurrence of the adjusted pattern, keeping its
            // duration.
            Item first = GetOccurrence(0);
            if (first != null)
            {
                TimeSpan length = master.EndTime - master.StartTime;
                master.StartTime = first.StartTime;
                master.EndTime = master.StartTime + length;
            }

            OnReset();
        }

        private bool FindOccurrenceAndDayType(DateTime start, System.Globalization.Calendar c)
        {
            int itemDay = c.GetDayOfMonth(start);
            switch (dayType)
            {
                case DayOfWeekType.AnyDay:
                    int daysInMonth = c.GetDaysInMonth(c.GetYear(start), c.GetMonth(start));
                    // Only days 1-4 and the month's last day have a First..Fourth or Last form.
                    // Other days return false.
                    if (itemDay <= 4 || itemDay == daysInMonth)
                    {
                        if (itemDay == daysInMonth)
                            occurrence = IxvoTran.Scheduling.Occurrence.Last;
                        else
                            occurrence = (Occurrence)(itemDay - 1);
                        return true;
                    }
                    return false;
                case DayOfWeekType.Workday:
                case DayOfWeekType.Weekend:
                    if (!IsWeekend(start))
                    {
                        int numberForDay = itemDay;
                        // Each full 7-day block before the item holds 5 workdays. For example, day
                        // 10 gives 5 from days 1-7, and the loop then counts workdays among days
                        // 8-10.
                        int numOfWorkdays = ((numberForDay - 1) / 7) * 5;
                        // divide the day of the month to get the current week number;
                        numberForDay = ((numberForDay - 1) % 7) + 1;
                        // move back and check for Saturday and Sunday to calculate the current workday from the current week
                        DateTime currentDate = start.AddDays(-(numberForDay - 1) / 7 * 7);
                        while (numberForDay >= 1)
                        {
                            if (!IsWeekend(currentDate))
                                numOfWorkdays++;
                            numberForDay--;
                            currentDate = currentDate.AddDays(-1);
                        }
                        // Positions 1-4 map to First..Fourth. Later positions qualify only as
                        // Last.
                        if (numOfWorkdays <= 4)
                        {
                            // set occurrence and day type
                            occurrence = (Occurrence)(numOfWorkdays - 1);
                            dayType = DayOfWeekType.Workday;
                            return true;
                        }
                        // check whether this is the last workday of the current month
                        else if (IsLastWorkday(start, c))
                        {
                            occurrence = IxvoTran.Scheduling.Occurrence.Last;
                            dayType = DayOfWeekType.Workday;
                            return true;
                        }
                    }
                    else
                    {
                        int currentDate = itemDay;
                        // Each full 7-day block holds 2 weekend days. The remaining days are then
                        // counted back from the item's date.
                        int numberForWeekend = ((currentDate - 1) / 7) * 2;

                        // divide the day of the month to get the current week number;
                        currentDate = ((currentDate - 1) % 7) + 1;
                        // move back and check for Saturday and Sunday to calculate the current weekend from the current week
                        DateTime minusDate = start.AddDays(-(currentDate - 1) / 7 * 7);
                        while (currentDate >= 1)
                        {
                            if (IsWeekend(minusDate))
                                numberForWeekend++;
                            currentDate--;
                            minusDate = minusDate.AddDays(-1);
                        }
                        if (numberForWeekend <= 4)
                        {
                            // set occurrence and day type
                            occurrence = (Occurrence)(numberForWeekend - 1);
                            dayType = DayOfWeekType.Weekend;
                            return true;
                        }
                        // check whether this is the last weekend day of the current month
                        else if (IsLastWeekend(start, c))
                        {
                            occurrence = IxvoTran.Scheduling.Occurrence.Last;
                            dayType = DayOfWeekType.Weekend;
                            return true;
                        }
                    }
                    return false;
                case DayOfWeekType.Sunday:
                case DayOfWeekType.Monday:
                case DayOfWeekType.Tuesday:
                case DayOfWeekType.Wednesday:
                case DayOfWeekType.Thursday:
                case DayOfWeekType.Friday:
                case DayOfWeekType.Saturday:
                    // we have a specific day of the week
                    occurrence = (Occurrence)((itemDay - 1) / 7);
                    // This is the inverse of the mapping in GetMonthlyByDayTypeValue: the
                    // DayOfWeek value plus 3 gives the specific-day DayOfWeekType.
                    dayType = (DayOfWeekType)(3 + (int)start.DayOfWeek);
                    return true;
                default:
                    return false;
            }
        }

        private bool IsWeekend(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        private bool IsLastWorkday(DateTime date, System.Globalization.Calendar c)
        {
            // monthLength bounds the scan to the current month, so days of the next month are
            // never checked.
            int monthLength = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
            // Scans the days after the date to the month's end. Any workday found means the date
            // is not the last workday.
            int itemDay = c.GetDayOfMonth(date) + 1;
            date = c.AddDays(date, 1);

            while (itemDay <= monthLength)
            {
                if (!IsWeekend(date))
                {
                    return false;
                }
                itemDay++;
                date = c.AddDays(date, 1);
            }
            return true;
        }

        private bool IsLastWeekend(DateTime date, System.Globalization.Calendar c)
        {
            int monthLength = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
            int itemDay = c.GetDayOfMonth(date) + 1;
            date = c.AddDays(date, 1);

            while (itemDay <= monthLength)
            {
                if (IsWeekend(date))
                {
                    return false;
                }
                itemDay++;
                date = c.AddDays(date, 1);
            }
            return true;
        }

        /// <summary>
        /// Generates whole series of occurrences of recurring item.
        /// The method honors format and holiday characteristics of current
        /// calendar - CultureInfo.CultureInfo.CurrentCalendar.
        /// </summary>
        /// <param name="startDate">The start date range to generate items from.</param>
        /// <param name="endDate">The end date range to generate items to.</param>
        public ItemCollection GenerateItems(DateTime startDate, DateTime endDate)
        {
            return GenerateItems(startDate, endDate, CultureInfo.CurrentCulture.Calendar);
        }

        /// <summary>
        /// Generates whole series of occurrences of recurring item.
        /// </summary>
        /// <param name="startDate">The start date range to generate items from.</param>
        /// <param name="endDate">The end date range to generate items to.</param>
        /// <param name="c">A calendar to be used in the generation process.</param>
        public ItemCollection GenerateItems(DateTime startDate, DateTime endDate, System.Globalization.Calendar c)
        {
            if (master == null)
                throw new InvalidOperationException("No master was set for this object!");

            ItemCollection items = new ItemCollection(true);

            // begin with master's start date and the start date range
            DateTime terminal = startDate;

            // Non-interval patterns compare whole days, so the range bounds are truncated to
            // midnight. Interval patterns keep the time of day.
            if (pattern != RecurrencePattern.ByTimeInterval)
            {
                // we should not get time of day here because of ByTimeInverval recurrence
                terminal = startDate.Date;
            }

            // Range bounds before the series start are clamped to startDate.
            if (this.startDate > terminal)
                terminal = this.startDate;

            // end at the specified end range and at the end date of the recurrence
            DateTime end = endDate;
            if (pattern != RecurrencePattern.ByTimeInterval)
            {
                // we should not get time of day here because of ByTimeInverval recurrence
                end = endDate.Date;
            }

            if (recurrenceEnd == RecurrenceEnd.EndDate && this.endDate < end)
                end = this.endDate;

            int occurrenceIndex = 0;
            // Jumps close to the range start, so that occurrenceIndex already holds the index of the first
            // occurrence generated.
            DateTime date = OffsetStartDate(terminal, c, out occurrenceIndex);
            while (date <= end)
            {
                // check for excess of occurrences
                if (recurrenceEnd == RecurrenceEnd.NumOccurrences && occurrenceIndex >= numOccurrences)
                    break;

                // check for date
                Item item = CreateOccurrence(master, c, ref date);
                if (date > end)
                    break;

                // Occurrences before the requested start are skipped but still counted, so their
                // indices are kept.
                if (item != null && date >= terminal)
                {
                    item.SetMasterWeak(master);
                    if (IsOccurrenceValid(item, occurrenceIndex))
                    {
                        item.SetOccurrence(this, occurrenceIndex);
                        items.Add(item);
                    }
                }
                if (item != null)
                    occurrenceIndex++;

                // advance depending on the pattern
                switch (pattern)
                {
                    case RecurrencePattern.Daily:
                        switch (DailyRecurrence)
                        {
                            case DailyRecurrence.ByDayInterval:
                                date = c.AddDays(date, days);
                                break;
                            case DailyRecurrence.EveryWeekend:
                            case DailyRecurrence.EveryWorkday:
                                date = c.AddDays(date, 1);
                                break;
                        }
                        break;
                    case RecurrencePattern.Weekly:
                        int multiplier = weeks;
                        if (occurrenceIndex == 0)
                            multiplier = 1;
                        if (date.DayOfWeek == DayOfWeek.Saturday)
                            date = c.AddDays(date, 7 * (multiplier - 1) + 1);
                        else
                        {
                            if (item == null)
                                date = c.AddDays(date, 7 * (multiplier - 1));
                            else
                                date = c.AddDays(date, 1);
                        }
                        break;
                    case RecurrencePattern.Monthly:
                        {
                            int daysInmonth = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
                            int delta = daysInmonth - c.GetDayOfMonth(date) + 1;
                            date = c.AddDays(date, delta);
                            if (item != null)
                            {
                                for (int i = 0; i < months - 1; i++)
                                {
                                    daysInmonth = c.GetDaysInMonth(c.GetYear(date), c.GetMonth(date));
                                    date = c.AddDays(date, daysInmonth);
                                }
                            }
                        }
                        break;
                    case RecurrencePattern.Yearly:
                        date = c.AddDays(date, 1);
                        break;
                    case RecurrencePattern.ByTimeInterval:
                        date = date.Add(interval);
                        break;
                }
            }

            // replace generated occurrences with exceptions where applicable
            Dictionary<RecurrenceException, RecurrenceException> excluded = new Dictionary<RecurrenceException, RecurrenceException>();
            int position = 0;
            // position is not advanced after a removal, because RemoveAt shifts the next item into
            // the same slot.
            while (position < items.Count)
            {
                occurrenceIndex = items[position].OccurrenceIndex;
                if (exceptions.ContainsKey(occurrenceIndex))
                {
                    RecurrenceException exp = exceptions[occurrenceIndex];
                    // Records each exception already matched, so the loop below does not add it a
                    // second time.
                    excluded.Add(exp, exp);
                    if (exp.IsDeleted)
                    {
                        items.RemoveAt(position);
                        continue;
                    }
                    items[position] = exp.Item;
                }
                position++;
            }

            // add exceptions which were created with undeleted 
            // item outside the occurrence range
            foreach (RecurrenceException exp in exceptions.Values)
            {
                if (!excluded.ContainsKey(exp) && exp.IsDeleted == false)
                    items.Add(exp.Item);
            }
            return items;
        }

        /// <summary>
		/// Removes all exceptions to recurrence pattern.
		/// </summary>
		public void ClearExceptions()
		{
			OnReset();
		}

		/// <summary>
		/// Marks an item as deleted exception or undeletes deleted exception.
		/// If item's recurrence state is not Exception or Occurrence, the method
		/// has no effect.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="deleted"></param>
		public void MarkException(Item item, bool deleted)
		{
			// Proceeds only for an occurrence, or for an existing exception being marked deleted.
			// Un-deleting an exception is ignored.
			if (item.RecurrenceState != RecurrenceState.Occurrence &&
				(item.RecurrenceState != RecurrenceState.Exception || deleted == false))
			{
				return;
			}

			// The item records the exception itself, and MarkOccurrenceException stores it here
			// under the item's index.
			item.MarkRecurrenceException(deleted);
		}

		internal void MarkOccurrenceException(Item item, bool deleted)
		{
			RecurrenceException exp;
			int indexOccurrence = item.OccurrenceIndex;

			// An existing exception for the same index is reused, so each index holds at most one
			// exception.
			if (exceptions.ContainsKey(indexOccurrence))
				exp = exceptions[indexOccurrence];
			else
			{
                // create new exception
				exp = new RecurrenceException(item, indexOccurrence);
				exceptions.Add(indexOccurrence, exp);
			}

            item.RaiseApply();
            if (item.Recurrence.Master.Reminder != null)
                item.Reminder = item.Recurrence.Master.Reminder.Clone() as Reminder;
#if !WPF && !XAMARIN
            item.Style = item.Recurrence.Master.Style.Clone() as Style;
            item.SelectedStyle = item.Recurrence.Master.SelectedStyle.Clone() as Style;
            item.PointedStyle = item.Recurrence.Master.PointedStyle.Clone() as Style;
            item.PointedSelectedStyle = item.Recurrence.Master.PointedSelectedStyle.Clone() as Style;
#endif
            // A deleted mark is only ever set here. Passing false never clears an existing
            // deletion.
            if (deleted)
				exp.MarkDeleted();
        }
        
        internal void RemoveException(Item item)
		{
            // Removing inside the foreach is possible only because the method returns straight
            // after the Remove.
            foreach (int key in exceptions.Keys)
            {
                if (item.OccurrenceIndex != key)
                    continue;
                // The item is re-bound as a plain occurrence at its index before its exception
                // entry is dropped.
                item.SetOccurrence(this, key);
                exceptions.Remove(key);
                return;
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets a RecurrencePattern which determines the pattern
        /// (daily, weekly etc.) of recurrence.
        /// </summary>
        public RecurrencePattern Pattern
		{
			get { return pattern; }
            set
            {
                if (pattern == value)
                    return;

                pattern = value;
                OnReset();
            }
		}

        /// <summary>
		/// Gets or sets a DailyRecurence which determines the daily
		/// pattern of recurrence.
		/// </summary>
		public DailyRecurrence DailyRecurrence
        {
            get { return dailyType; }
            set
            {
                if (dailyType == value)
                    return;

                dailyType = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets a MonthlyRecurrence which determines the monthly
		/// pattern of recurrence.
		/// </summary>
		public MonthlyRecurrence MonthlyRecurrence
        {
            get { return monthlyType; }
            set
            {
                if (monthlyType == value)
                    return;

                monthlyType = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets a YearlyRecurence which determines the yearly
		/// pattern of recurrence.
		/// </summary>
		public YearlyRecurrence YearlyRecurrence
        {
            get { return yearlyType; }
            set
            {
                if (yearlyType == value)
                    return;

                yearlyType = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets the number of days after which the event
		/// is to be repeated.
		/// </summary>
		public int Days
		{
			get { return days; }
			set
			{
                // Values of 0 or less are rejected.
                if (value <= 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" Days" + " in class " + "Recurrence" + " is not in the accepted range of [" + 1 +
						" " + 1 + "]!");

                if (days == value)
                    return;

                days = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets the day of the month to repeat the event.
		/// </summary>
		public int DayOfMonth
		{
			get { return dayOfMonth; }
			set
			{
                if (value <= 0 || value > 31)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" DayOfMonth" + " in class " + "Recurrence" + " is not in the accepted range of [" + 1 +
						" " + 31 + "]!");

                if (dayOfMonth == value)
                    return;

                dayOfMonth = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets the number of weeks after which the event
		/// is to be repeated.
		/// </summary>
		public int Weeks
		{
			get { return weeks; }
			set
			{
                if (value <= 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" Weeks" + " in class " + "Recurrence" + " is not in the accepted range of [" + 1 +
						" " + 1 + "]!");

                if (weeks == value)
                    return;

                weeks = value;
                OnReset();
            }
		}


		/// <summary>
		/// Gets or sets the days of the week to repeat the event.
		/// </summary>
		public DaysOfWeek DaysOfWeek
        {
            get { return daysOfWeek; }
            set
			{
				// A zero flag set is ignored, so at least one weekday always stays selected once
				// set.
				if (value == 0)
					return;

                if (daysOfWeek == value)
                    return;

                daysOfWeek = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets the number of months after which the event
		/// is to be repeated.
		/// </summary>
		public int Months
		{
			get { return months; }
			set
			{
                if (value <= 0)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" Months" + " in class " + "Recurrence" + " is not in the accepted range of [" + 1 +
						" " + 1 + "]!");

                if (months == value)
                    return;

                months = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets or sets the month of the year to repeat the event.
		/// </summary>
		public int MonthOfYear
		{
			get { return monthOfYear; }
			set
			{
                if (value <= 0 || value > 12)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" MonthOfYear" + " in class " + "Recurrence" + " is not in the accepted range of [" + 1 +
						" " + 12 + "]!");

                if (monthOfYear == value)
                    return;

                monthOfYear = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets an Occurrence which determines which occurrence of
		/// the specified day to run the event on.
		/// </summary>
		public Occurrence Occurrence
		{
			get { return occurrence; }
            set
            {
                if (occurrence == value)
                    return;

                occurrence = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets an DayOfWeekType which specifies on which day type to run
		/// the event on.
		/// </summary>
		public DayOfWeekType Day
		{
			get { return dayType; }
            set
            {
                if (dayType == value)
                    return;

                dayType = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets an TimeSpan which specifies the interval between which the event
		/// is to be repeated.
		/// </summary>
		[TypeConverter(typeof(TimeSpanTypeConverter))]
		public TimeSpan Interval
		{
			get { return interval; }
			set
			{
				// Zero or negative intervals are rejected, because GenerateItems and GetEndDate
				// would never advance the date.
				if (value.Ticks <= 0)
					throw new InvalidOperationException("Interval cannot be zero, negative, or empty!");

                if (interval == value)
                    return;

                interval = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets an Date which specifies the start date of the event.
		/// </summary>
		public DateTime StartDate
		{
			get { return startDate; }
            set
            {
                // adjust to date only
                if (startDate == value.Date)
                    return;

                startDate = value.Date;
                OnReset();
            }
		}

        /// <summary>
		/// Gets an RecurrenceEnd value which specifies where the recurrece generation
        /// will stop.
		/// </summary>
		public RecurrenceEnd RecurrenceEnd
        {
            get
            {
                return recurrenceEnd;
            }
            set
            {
                if(recurrenceEnd == value)
                    return;

                recurrenceEnd = value;
                OnReset();
            }
        }

        /// <summary>
		/// Gets or sets the number of occurrences in recurrence range.
		/// </summary>
		public int NumOccurrences
		{
			get { return numOccurrences; }
			set
			{
                // check for minimum and maximum 
                if (value <= 0 || value > 999)
					ScheduleHelpers.ThrowArgumentOutOfRange("value",
						"The parameter " + "value" + " assigned to property" +
						" NumOccurances" + " in class " + "Recurrence" + " is not in the accepted range of [" + 
						1 + " " + 999 + "]!");

                if (numOccurrences == value)
                    return;

                numOccurrences = value;
                OnReset();
            }
		}

		/// <summary>
		/// Gets an DateTime value which specifies the end date
        /// of recurrence range.
		/// </summary>
		public DateTime EndDate
		{
			get { return endDate; }
			set
			{
                if(endDate == value)
                    return;
                
                endDate = value;
                OnReset();
            }
		}

        /// <summary>
        /// Gets a collection of the recurrence exceptions defined in this recurrence.
        /// </summary>
        public System.Collections.ICollection Exceptions
        {
            get
            {
                // Returns the dictionary's live Values view, not a copy.
                return exceptions.Values as System.Collections.ICollection;
            }
        }

        internal System.Collections.IList ExceptionsInternal
        {
            get
            {
                // Each call wraps the same dictionary. Changes made through the list change this
                // recurrence's exceptions directly.
                return new ExceptionList(exceptions);
            }
        }

        /// <summary>
        /// This list wraps the exceptions dictionary. Membership and removal go by exception Index,
        /// and positional members throw.
        /// </summary>
        private class ExceptionList : System.Collections.IList
        {
            private Dictionary<int, RecurrenceException> exceptions;

            public ExceptionList(Dictionary<int, RecurrenceException> exceptions)
            {
                this.exceptions = exceptions;
            }

            public int Add(object value)
            {
                var exp = value as RecurrenceException;
                // Entries are keyed by their Index. Adding a second exception for the same index
                // throws.
                exceptions.Add(exp.Index, exp);
                return 0;
            }

            public void Clear()
            {
                exceptions.Clear();
            }

            public bool Contains(object value)
            {
                var exp = value as RecurrenceException;
                return exceptions.ContainsKey(exp.Index);
            }

            public int IndexOf(object value)
            {
                throw new Exception("This list type doesn't support indexed operations!");
            }

            public void Insert(int index, object value)
            {
                throw new Exception("This list type doesn't support indexed operations!");
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public void Remove(object value)
            {
                var exp = value as RecurrenceException;
                exceptions.Remove(exp.Index);
            }

            public void RemoveAt(int index)
            {
                throw new Exception("This list type doesn't support indexed operations!");
            }

            public object this[int index]
            {
                get
                {
                    throw new Exception("This list type doesn't support indexed operations!");
                }
                set
                {
                    throw new Exception("This list type doesn't support indexed operations!");
                }
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return exceptions.Values.GetEnumerator();
            }

            public void CopyTo(Array array, int index)
            {
                throw new Exception("This list type doesn't support indexed operations!");
            }

            public int Count
            {
                get { return exceptions.Count; }
            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            public object SyncRoot
            {
                get { return null; }
            }
        }

        /// <summary>
        /// Gets an Item whose recurrence this object describes.
        /// </summary>
        public Item Master
        {
            get { return master; }
        }
        
        internal Item MasterInternal
        {
            get { return master; }
            set { master = value; }
        }
        
        #endregion

		private RecurrencePattern pattern;
		private DailyRecurrence dailyType;
		private MonthlyRecurrence monthlyType;
		private YearlyRecurrence yearlyType;
		private int days;
		private int dayOfMonth;
		private int weeks;
		private DaysOfWeek daysOfWeek;
		private int months;
		private int monthOfYear;
		private Occurrence occurrence;
		private DayOfWeekType dayType;
		private TimeSpan interval;
		private DateTime startDate;
		private RecurrenceEnd recurrenceEnd;
		private int numOccurrences;
		private DateTime endDate;
		private Dictionary<int, RecurrenceException> exceptions;
		private Item master;
    }
}
