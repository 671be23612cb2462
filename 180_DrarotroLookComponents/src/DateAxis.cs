using System.Collections.Generic;
using System.Windows;
using Drarotro.Look.Constants;
using Drarotro.Look.Data.Primitives;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// One line of the time scale: the periods of its unit between the time scale's origin and
    /// end, labelled as its date format says.
    /// </summary>
    public class DateAxis : Artifact
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(DateAxis), new PropertyMetadata(true));

        public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(DateUnitType), typeof(DateAxis));

        public static readonly DependencyProperty DateFormatProperty = DependencyProperty.Register("DateFormat", typeof(TimescaleDateFormatType), typeof(DateAxis));

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public DateUnitType UnitType
        {
            get { return (DateUnitType)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); }
        }

        public TimescaleDateFormatType DateFormat
        {
            get { return (TimescaleDateFormatType)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// The line's unit and format as the date ranges know them: a calendar line is labelled
        /// with text (day names, month names, week starts), an ordinal one with numbers counted
        /// from the origin; day numbers are the day of the month, or the days from the origin; the
        /// major, item and minor lines of a new template are years, months and weeks.
        /// </summary>
        public IEnumerable<DateRange> AxisPoints
        {
            get
            {
                bool ordinal = DateFormat == TimescaleDateFormatType.Ordinal;
                DateUnitType unit = UnitType;
                TimescaleDateFormatType format = ordinal ? TimescaleDateFormatType.DateNumeric : TimescaleDateFormatType.DateShortText;
                switch (UnitType)
                {
                    case DateUnitType.DayName:
                        unit = DateUnitType.Day;
                        break;
                    case DateUnitType.DayNumber:
                        unit = ordinal ? DateUnitType.Workday : DateUnitType.Day;
                        format = TimescaleDateFormatType.DateNumeric;
                        break;
                    case DateUnitType.MajorTimeScale:
                        unit = DateUnitType.Year;
                        break;
                    case DateUnitType.ItemTimeScale:
                        unit = DateUnitType.Month;
                        break;
                    case DateUnitType.MinorTimeScale:
                        unit = DateUnitType.Week;
                        break;
                }
                return new DateRangeCollection
                {
                    UnitType = unit,
                    DateFormat = format,
                    TimeScaleOrigin = TimeScaleOrigin,
                    TimeScaleEnd = TimeScaleEnd
                };
            }
        }
    }
}
