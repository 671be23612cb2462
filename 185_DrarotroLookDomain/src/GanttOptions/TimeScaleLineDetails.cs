namespace Drarotro.Look.Domain.GanttOptions
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Practices.Unity;
    using Drarotro.Look.BusinessProcesses.Interfaces;
    using Drarotro.Look.Constants;
    using Drarotro.Look.Infrastructure;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Xml.Serialization;

    /// <summary>
    /// Class which holds Timescale item details like its name and whether it is visible 
    /// and what sort of timescale type it is.
    /// </summary>
    public class TimeScaleLineDetails : ChildAwareObservableObject,IDataErrorInfo
    {
        #region private data

        private bool _show;
       
        private TimescaleDateFormatType _dateFormat;
      
        private DateUnitType _unitType;

        #endregion

        #region construction

        /// <summary>
        /// New lines are visible by default.
        /// </summary>
        public TimeScaleLineDetails()
        {
            _show = true;
        }

        #endregion

        #region public members

        /// <summary>
        /// Gets or sets Name of Timescale line
        /// </summary>
        public string TimeScaleName { set; get; }

        /// <summary>
        /// Get or set whether the line is shown
        /// </summary>
        public bool Show
        {
            get
            {
                return _show;
            }
            set
            {
                // Raises only on a real change, so that the parent's TimeScaleCollection
                // notification, and the visible count with it, refreshes once per toggle.
                if (value != _show)
                {
                    _show = value;
                    RaisePropertyChanged("Show");
                    if (Parent != null)
                    {
                        // The owner's collection is raised so that VisibleTimeScaleCount and bound
                        // views re-evaluate.
                        Parent.RaisePropertyChanged("TimeScaleCollection");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether Dates should appear In Left-most box having first visible timescale item
        /// </summary>
        public bool ShowPrimaryDates { set; get; }

        /// <summary>
        ///  Gets or sets whether Date format is Calendar or Ordinal. 
        ///  If its Calendar then between TimescaleDateFormatType.Calendar and TimescaleDateFormatType.Ordinal.
        /// </summary>
        public TimescaleDateFormatType DateFormat
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                _dateFormat = value;
                this.RaisePropertyChanged("DateFormat");
                this.RaisePropertyChanged("TimescaleDateIntervalValues");

                // Changing the format resets the unit to a value that format offers: Calendar
                // gives Hour, Ordinal gives DayNumber. Any UnitType chosen before is lost.
                if (_dateFormat == TimescaleDateFormatType.Calendar)
                {
                    UnitType = DateUnitType.Hour;
                }
                if (_dateFormat == TimescaleDateFormatType.Ordinal)
                {
                    UnitType = DateUnitType.DayNumber;
                }
            }
        }

        /// <summary>
        /// Calendar: Day Name, Day Number, Hour, Week, Month, Quarter, Year.
        /// Ordinal: Day Number, Week, Month.
        /// </summary>
        public DateUnitType UnitType
        {
            get
            {
                return _unitType;
            }
            set
            {
                if (value != _unitType)
                {
                    _unitType = value;
                    // The interval list is raised as well, so the drop-down is refreshed along
                    // with the selection.
                    this.RaisePropertyChanged("TimescaleDateIntervalValues");
                    this.RaisePropertyChanged("UnitType");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show Ordinal Date
        /// </summary>
        public bool ShowOrdinalDate { set; get; }

        /// <summary>
        /// Gets or sets the Ordinal Start
        /// </summary>
        public TimescaleBoundary OrdinalStart { set; get; }

        /// <summary>
        ///  Gets the Unit Type values that are available based on the Date Format.
        /// </summary>
#pragma warning disable 618
        [XmlIgnore]
        public IEnumerable<ValueAndText<DateUnitType>> TimescaleDateIntervalValues
#pragma warning restore 618
        {
            // The lists must stay in step with the DateFormat setter's defaults; each default unit
            // appears in its own format's list.
            get
            {
                if (DateFormat == TimescaleDateFormatType.Calendar)
                {
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Hour, "Hour"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.DayName, "Day Name"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.DayNumber, "Day Number"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Week, "Week"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Month, "Month"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Quarter, "Quarter"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Year, "Year"
                    );
                }

                if (DateFormat == TimescaleDateFormatType.Ordinal)
                {
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.DayNumber, "Day Number"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Week, "Week"
                    );
                    yield return new ValueAndText<DateUnitType>(
                        DateUnitType.Month, "Month"
                    );
                }
            }
        }

        /// <summary>
        ///  Gets the Date Format Type values.
        /// </summary>
#pragma warning disable 618
        [XmlIgnore]
        public IEnumerable<ValueAndText<TimescaleDateFormatType>> TimeScaleDateFormatTypesValues
#pragma warning restore 618
        {
            get
            {
                yield return new ValueAndText<TimescaleDateFormatType>(
                    TimescaleDateFormatType.Calendar, "Calendar"
                );
                yield return new ValueAndText<TimescaleDateFormatType>(
                    TimescaleDateFormatType.Ordinal, "Ordinal"
                );
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            // Only the per-column indexer is used; reading Error throws.
            get { throw new NotImplementedException(); }
        }

        public string this[string columnName]
        {
            get
            {
                var vres = DomainRepository.Container.Resolve<IValidationRuleService>()
                    .Validate(this, columnName);

                return vres.IsValid ? null : vres.ErrorContent.ToString();
            }
        }

        #endregion

    }
}
