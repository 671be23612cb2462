/*
 * Splits the timescale from TimeScaleOrigin to TimeScaleEnd into consecutive DateRange objects,
 * one per unit of UnitType, for use with foreach. GetEnumerable walks forward from the origin and
 * asks GetAdjustedFinishDate for each next finish. That method snaps the current date back to its
 * unit boundary with GetUnitBoundary, adds one unit in GetFinishDate, and clips the result to
 * TimeScaleEnd. Ranges are produced lazily, so UnitType, DateFormat and both dates are read when
 * enumeration runs and must be set before then.
 */
namespace Drarotro.Look.Data.Primitives
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Drarotro.Look.Constants;

    /// <summary>
    /// Thrown by GetUnitBoundary when UnitType matches none of its cases; because enumeration is
    /// lazy, it surfaces on the first MoveNext rather than when GetEnumerable is called.
    /// </summary>
    public class InvalidUnitTypeException : Exception
    {
        public InvalidUnitTypeException()
            : base("Invalid unit type")
        {
        }
    }

    /// <summary>
    /// An enumerable collection that describes a set of DateRanges.  
    /// Each range represents the unit-bounded dates created by walking the 
    /// outer boundaries of the collection.
    /// </summary>
    public class DateRangeCollection : IEnumerable<DateRange>
    {
        public DateUnitType UnitType { get; set; }

        public DateTime TimeScaleOrigin { get; set; }

        /// <summary>
        /// Exclusive upper limit: no range starts at or after it, and the last range is cut short
        /// so that it ends on it.
        /// </summary>
        public DateTime TimeScaleEnd { get; set; }

        public TimescaleDateFormatType DateFormat { get; set; }

        public IEnumerable<DateRange> GetEnumerable()
        {
            // The first range starts exactly at the origin even when the origin is not on a unit
            // boundary; with Day units and an origin of 8:34 on the 4th, the first range runs to
            // midnight of the 5th and the later ones are whole days.
            DateTime aStartDate = this.TimeScaleOrigin;
            DateTime aFinishDate = aStartDate;

            while (aStartDate < this.TimeScaleEnd)
            {
                aFinishDate = GetAdjustedFinishDate(aStartDate, this.UnitType, 1);

                // Ends the walk if the finish date did not move forward, which would otherwise
                // loop forever.
                if (aFinishDate == aStartDate)
                {
                    yield break;
                }
                else
                {
                    yield return new DateRange(aStartDate, aFinishDate, this.UnitType, this.DateFormat, this.TimeScaleOrigin);
                }

                // Each range starts where the previous one finished, so the ranges neither overlap
                // nor leave gaps.
                aStartDate = aFinishDate;

            }
        }

        /// <summary>
        /// Get the finish date, limited by the Timescale end date
        /// </summary>
        private DateTime GetAdjustedFinishDate(DateTime aStartDate, DateUnitType aUnitType, int units)
        {
            DateTime finishDate = GetFinishDate(aStartDate, aUnitType, units);

            if (finishDate > this.TimeScaleEnd)
            {
                return this.TimeScaleEnd;
            }

            return finishDate;
        }

        /// <summary>
        /// Gets the finish date based on the specified unit type and number of units
        /// </summary>
        public DateTime GetFinishDate(DateTime aStartDate, DateUnitType aUnitType, int units)
        {
            // The boundary is taken from the collection's UnitType property while the amount added
            // follows aUnitType, so the result lies on a unit boundary only when the two agree.
            DateTime aFinishDate = GetUnitBoundary(aStartDate);

            switch (aUnitType)
            {
                case DateUnitType.Day:
                case DateUnitType.Workday:
                    aFinishDate = aFinishDate.AddDays(units);
                    break;
                case DateUnitType.Hour:
                    aFinishDate = aFinishDate.AddHours(units);
                    break;
                case DateUnitType.Minute:
                    aFinishDate = aFinishDate.AddMinutes(units);
                    break;
                case DateUnitType.Month:
                    aFinishDate = aFinishDate.AddMonths(units);
                    break;
                case DateUnitType.Quarter:
                    aFinishDate = aFinishDate.AddMonths(3 * units);
                    break;
                case DateUnitType.Week:
                    aFinishDate = aFinishDate.AddDays(7 * units);
                    break;
                case DateUnitType.Year:
                    aFinishDate = aFinishDate.AddYears(units);
                    break;
                // An unrecognised unit returns the start date unchanged, which GetEnumerable
                // treats as the end of the walk.
                default:
                    aFinishDate = aStartDate;
                    break;
            }

            return aFinishDate;
        }

        public IEnumerator<DateRange> GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }

        /// <summary>
        /// Given a date, return the start of the appropriate unit based on UnitType.
        /// </summary>
        /// <example>
        /// For the date 2012/02/04 8:34, the following timeunits would return:
        /// 
        /// Hour:           2012/02/04 8:00
        /// Day:            2012/02/04 0:00
        /// Month:          2012/02/01 0:00
        /// Quarter:        2012/01/01 0:00
        /// Year:           2012/01/01 0:00
        /// </example>
        public DateTime GetUnitBoundary(DateTime aDate)
        {
            switch (this.UnitType)
            {
                case DateUnitType.Minute:
                    return aDate.Date.AddHours(aDate.Hour).AddMinutes(aDate.Minute);
                case DateUnitType.Hour:
                    return aDate.Date.AddHours(aDate.Hour);
                case DateUnitType.Workday:
                    return aDate.Date;
                case DateUnitType.Day:
                    return aDate.Date;
                case DateUnitType.Month:
                    return new DateTime(aDate.Year, aDate.Month, 1, 0, 0, 0);
                case DateUnitType.Year:
                    return new DateTime(aDate.Year, 1, 1);
                case DateUnitType.Quarter:
                    // Zero-based quarter index: August gives floor(7 / 3) = 2, so the quarter
                    // starts in month 1 + 2 * 3 = 7.
                    int quarter = (int)Math.Floor(Convert.ToDouble((aDate.Month - 1)) / 3.0d);
                    int month = 1 + (quarter * 3);
                    return new DateTime(aDate.Year, month, 1);
                case DateUnitType.Week:
                    // Offset to the culture's first day of the week, kept in -6..0 so that the
                    // result never moves forward: with a Monday (1) week start, a Sunday (0) gives
                    // 1, which becomes -6.
                    int offset = (int)System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek - (int)aDate.DayOfWeek;
                    if (offset > 0)
                    {
                        offset -= 7;
                    }

                    aDate = aDate.Date.AddDays(offset);

                    return aDate;
                default:
                    throw new InvalidUnitTypeException();
            }
        }
    }
}
