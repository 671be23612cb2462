/*
 * Represents one span of a timescale between a start and a finish date, and turns it into a label
 * and a length. ToString chooses the label from both the unit type and the format. Text formats
 * give day names, day numbers, month names, quarter names or week-start dates. Numeric formats for
 * Workday, Month and Week count the units elapsed since TimeScaleOrigin. GetDistance converts the
 * span's duration into a length by multiplying its seconds by a scale factor.
 */
namespace Drarotro.Look.Data.Primitives
{
    using System;
    using Drarotro.Look.Constants;

    public class DateRange
    {
        /// <summary>
        /// Reference date for the numeric Workday, Month and Week labels; only the five-argument
        /// constructor sets it, and the other constructors leave it at default(DateTime).
        /// </summary>
        private DateTime TimeScaleOrigin { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime FinishDate { get; set; }

        public DateUnitType UnitType { get; set; }

        public TimescaleDateFormatType DateFormat { get; set; }

        public DateRange(DateTime startDate, DateTime finishDate, DateUnitType unitType, TimescaleDateFormatType aFormatType)
        {
            this.StartDate = startDate;
            this.FinishDate = finishDate;
            this.UnitType = unitType;
            this.DateFormat = aFormatType;
        }

        /// <summary>
        /// Uses yearly units with short text labels, so ToString returns the start year.
        /// </summary>
        public DateRange(DateTime startDate, DateTime finishDate)
            : this(startDate, finishDate, DateUnitType.Year, TimescaleDateFormatType.DateShortText)
        { }

        public DateRange(DateTime startDate, DateTime finishDate, DateUnitType unitType, TimescaleDateFormatType aFormatType, DateTime aTimeScaleOrigin)
        {
            this.StartDate = startDate;
            this.FinishDate = finishDate;
            this.UnitType = unitType;
            this.DateFormat = aFormatType;
            this.TimeScaleOrigin = aTimeScaleOrigin;
        }

        public override string ToString()
        {
            switch (this.UnitType)
            {
                case DateUnitType.Day:
                    switch (DateFormat)
                    {
                        case TimescaleDateFormatType.DateShortText:
                            // DayOfWeek.ToString() gives the enum name, such as "Monday", which
                            // does not follow the current culture.
                            return this.StartDate.DayOfWeek.ToString();
                        case TimescaleDateFormatType.DateNumeric:
                            return this.StartDate.Day.ToString();
                        default:
                            return this.StartDate.DayOfWeek.ToString();
                    }
                case DateUnitType.Workday:
                    switch (DateFormat)
                    {
                        case TimescaleDateFormatType.DateShortText:
                            return this.StartDate.Day.ToString();
                        case TimescaleDateFormatType.DateNumeric:
                            // Whole days from the origin's midnight to StartDate; TimeSpan.Days
                            // truncates, so an origin on the 1st and a start of the 4th at 18:00
                            // give 3.
                            return this.StartDate.Subtract(this.TimeScaleOrigin.Date).Days.ToString();
                        default:
                            return this.StartDate.Day.ToString();
                    }
                case DateUnitType.Hour:
                    return this.StartDate.Hour.ToString();
                case DateUnitType.Minute:
                    return this.StartDate.Minute.ToString();
                case DateUnitType.Month:
                    switch (DateFormat)
                    {
                        case TimescaleDateFormatType.DateShortText:
                            // The genitive names array is zero-based, hence Month - 1; May uses
                            // index 4.
                            return System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthGenitiveNames[this.StartDate.Month - 1];
                        case TimescaleDateFormatType.DateNumeric:
                            // Months elapsed since the origin's month, ignoring days: an origin in
                            // March 2020 and a start in February 2021 give (1 * 12) + (2 - 3) =
                            // 11.
                            return (((this.StartDate.Year - this.TimeScaleOrigin.Year) * 12) + (this.StartDate.Month - this.TimeScaleOrigin.Month)).ToString();
                        default:
                            return this.StartDate.Month.ToString();
                    }
                case DateUnitType.Week:
                    switch(DateFormat){
                        case TimescaleDateFormatType.DateShortText:
                            // Days back to the start of the week under the current culture's
                            // FirstDayOfWeek, wrapped into 0..6: a Wednesday (3) with a Saturday
                            // (6) week start gives -3 + 7 = 4, which lands on the previous
                            // Saturday.
                            int weekDayIndex = (int)this.StartDate.DayOfWeek - (int)System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
                            if (weekDayIndex < 0)
                            {
                                weekDayIndex += 7;
                            }

                            DateTime sunday = this.StartDate.AddDays(-1 * weekDayIndex).Date;
                            // The label is the abbreviated month name plus the day number of that
                            // week start, so every date in one week gets the same label.
                            return sunday.Date.ToString("MMM") + " " + sunday.Date.Day;
                        case TimescaleDateFormatType.DateNumeric:
                            // The same wrap as above, applied to the origin so that weeks are
                            // counted from the start of the origin's week.
                            int aWeekDayIndex = (int)this.TimeScaleOrigin.DayOfWeek - (int)System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
                            if (aWeekDayIndex < 0)
                            {
                                aWeekDayIndex += 7;
                            }

                            DateTime firstSunday = this.TimeScaleOrigin.AddDays(-1 * aWeekDayIndex).Date;
                            // Integer division by 7 counts completed weeks, so any start inside
                            // the origin's own week gives 0.
                            return (this.StartDate.Subtract(firstSunday).Days / 7).ToString();
                        default:
                            int weekDayIndex2 = (int)this.StartDate.DayOfWeek - (int)System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
                            if (weekDayIndex2 < 0)
                            {
                                weekDayIndex2 += 7;
                            }

                            DateTime sunday2 = this.StartDate.AddDays(-1 * weekDayIndex2).Date;

                            return sunday2.Date.ToString("MMM") + " " + sunday2.Date.Day;
                    }
                case DateUnitType.Year:
                    return this.StartDate.Year.ToString();
                case DateUnitType.Quarter:
                    return GetQuarterName(this.StartDate);
                default:
                    return this.StartDate.ToString();
            }
        }

        /// <summary>
        /// Maps a month to Q1–Q4 in groups of three months, so August gives Q3; DateTime.Month is
        /// always 1 to 12, so one case always matches and the empty starting value is replaced.
        /// </summary>
        public string GetQuarterName(DateTime dtDate)
        {
            string quarterName = string.Empty;

            switch (dtDate.Month)
            {
                case 1:
                case 2:
                case 3:
                    quarterName = "Q1";
                    break;
                case 4:
                case 5:
                case 6:
                    quarterName = "Q2";
                    break;
                case 7:
                case 8:
                case 9:
                    quarterName = "Q3";
                    break;
                case 10:
                case 11:
                case 12:
                    quarterName = "Q4";
                    break;
            }

            return quarterName;
        }

        /// <summary>
        /// Scales the span's duration to a length: a one-day range (86400 seconds) at 0.001 units
        /// per second gives 86.4, and a FinishDate before StartDate gives a negative result.
        /// </summary>
        public double GetDistance(double unitsPerSecond)
        {
            return (FinishDate - StartDate).TotalSeconds * unitsPerSecond;
        }
    }
}
