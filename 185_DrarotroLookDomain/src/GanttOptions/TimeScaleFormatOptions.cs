namespace Drarotro.Look.Domain.GanttOptions
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Serialization;
    using Microsoft.Practices.Unity;
    using Drarotro.Look.BusinessProcesses.Interfaces;
    using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
    using Drarotro.Look.Constants;
    using Drarotro.Look.Infrastructure;

    /// <summary>
    ///  Class used to store current timescale format options.
    /// </summary>
    public class TimeScaleFormatOptions : ChildAwareObservableObject, IDataErrorInfo
    {
        #region private data

        private TimescaleBoundary _timescalestart;

        private TimescaleBoundary _timescalefinish;

        private DateTime _timescaleorigin;

        private DateTime _timescaleEnd;

        private Brush _timeScaleBackgroundColor = Brushes.Silver;

        private ObservableCollection<TimeScaleLineDetails> _timescalesitems;

        private FontStyleOptions _timeScaleFontOptions;

        #endregion

        #region construction
        /// <summary>
        /// Start defaults to following the activity and finish to the activity's planned finish, so
        /// a new instance takes both ends from the project rules.
        /// </summary>
        public TimeScaleFormatOptions()
        {
            TimeScaleStart = TimescaleBoundary.ByActivity;
            TimeScaleFinish = TimescaleBoundary.ByActivityPlannedFinish;
            if (DomainRepository.Container != null)
            {
                var mess = DomainRepository.Container.Resolve<Messenger>();
                if (mess != null)
                {
                    // When the messenger signals a change in the visible count, views bound to
                    // TimeScaleCollection re-read it; otherwise a Show toggle would not redraw the
                    // rows.
                    mess.Register("TimeScaleVisibleCountChange", () => RaisePropertyChanged("TimeScaleCollection"));
                }
            }
        }

        #endregion

        #region properties

        [XmlIgnore]
        public int VisibleTimeScaleCount
        {
            // Counts only lines whose Show is true; an empty collection gives zero.
            get
            {
                int count = 0;
                foreach (TimeScaleLineDetails tsl in this.TimeScaleCollection)
                {
                    if (tsl.Show)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        ///  Gets or sets the start of the timescale.
        /// </summary>
        public virtual TimescaleBoundary TimeScaleStart
        {
            get
            {
                return _timescalestart;
            }

            set
            {
                _timescalestart = value;
                RaisePropertyChanged("TimeScaleStart");
            }
        }

        /// <summary>
        ///  Gets or sets the finish of the timescale.
        /// </summary>
        public virtual TimescaleBoundary TimeScaleFinish
        {
            get
            {
                return _timescalefinish;
            }

            set
            {
                _timescalefinish = value;
                RaisePropertyChanged("TimeScaleFinish");
                // Start is raised too, because listeners that compare the two boundaries must
                // re-check the start once the finish changes.
                RaisePropertyChanged("TimeScaleStart");
            }
        }

        /// <summary>
        ///  Gets or sets the origin of the timescale.
        /// </summary>
        [SetValidationRule(typeof(ITimeScaleStartDateValidationRule))]
        public DateTime TimeScaleOrigin
        {
            // While a boundary is selected and project rules resolve, this getter replaces the
            // stored field, so a value set through the setter is overwritten on the next read.
            get
            {
                var projectRules = DomainRepository.Container == null ? null : 
                    DomainRepository.Container.Resolve<IProjectRules>();

                // If the Time Scale start is by the selected Activity and not empty
                //   then get the current value based on whether Auto Schedule is selected.
                if (TimeScaleStart != TimescaleBoundary.NotSelected
                    && projectRules != null)
                {
                    // Passing true asks the rules for the start date; TimeScaleEnd passes false
                    // for the finish.
                    _timescaleorigin = projectRules.GetTimeScaleDate(TimeScaleStart, true);
                }

                // If there is no data then set it to today.  This is the best we can do.
                if (_timescaleorigin.Equals(DateTime.MinValue))
                {
                    // An unset date (DateTime.MinValue) falls back to today, so the getter never
                    // returns MinValue.
                    _timescaleorigin = DateTime.Today;
                }

                return  _timescaleorigin;
            }

            set
            {
                _timescaleorigin = value;
                this.RaisePropertyChanged("TimeScaleOrigin");
                // End is raised as well, because validation of one date depends on the other.
                this.RaisePropertyChanged("TimeScaleEnd");
            }
        }

        /// <summary>
        ///  Gets or sets the end date of the timescale.
        /// </summary>
        [SetValidationRule(typeof(ITimeScaleFinishDateValidationRule))]
        public DateTime TimeScaleEnd
        {
            // Same order as TimeScaleOrigin: rules value first, then fall back to today, then
            // align to the end of the day.
            get
            {
                var projectRules = DomainRepository.Container == null ? null :
                    DomainRepository.Container.Resolve<IProjectRules>();

                // If the Time Scale finish is by the selected Activity and not empty
                //   then get the current value based on whether Auto Schedule is selected.
                if (TimeScaleFinish != TimescaleBoundary.NotSelected 
                    && projectRules != null)
                {
                    _timescaleEnd = projectRules.GetTimeScaleDate(TimeScaleFinish, false);
                }

                // If there is no data then set it to today.  This is the best we can do.
                if (_timescaleEnd.Equals(DateTime.MinValue))
                {
                    _timescaleEnd =  DateTime.Today;
                }

                // Check whether to set the time to be the end of the day e.g. 23:59:59 if needed.
                if (AlignFinishToEndOfDay)
                {
                    // Example: a finish of 2 March 00:00 becomes 2 March 23:59:59, so the last day
                    // is drawn in full.
                    return _timescaleEnd.Date.Add(new TimeSpan(23, 59, 59));
                }
                else
                {
                    return _timescaleEnd;
                }
            }

            set
            {
                _timescaleEnd = value;
                // Both dates are raised so that the start/finish validation rules re-run together.
                this.RaisePropertyChanged("TimeScaleOrigin");
                this.RaisePropertyChanged("TimeScaleEnd");
            }
        }

        /// <summary>
        ///  Gets or sets the TimeScale collection.
        /// </summary>
        [SetValidationRule(typeof(ITimeScaleLinesValidation))]
        public ObservableCollection<TimeScaleLineDetails> TimeScaleCollection
        {
            get
            {
                // Created lazily and given the handler once, so items added by XML deserialization
                // also get their Parent set.
                if (_timescalesitems == null)
                {
                    _timescalesitems = new ObservableCollection<TimeScaleLineDetails>();
                    _timescalesitems.CollectionChanged += new NotifyCollectionChangedEventHandler(_timescalesitems_CollectionChanged);
                }

                return _timescalesitems;
            }
        }

        /// <summary>
        /// Only Add sets Parent; a removed or replaced item keeps its old Parent reference.
        /// </summary>
        private void _timescalesitems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newtspl in e.NewItems)
                    {
                        if (newtspl is TimeScaleLineDetails)
                        {
                            (newtspl as TimeScaleLineDetails).Parent = this;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The DateFormat setter runs before UnitType in this initializer and resets the unit to
        /// Hour, so the given unitType is applied afterwards and wins.
        /// </summary>
        public TimeScaleLineDetails CreateNewTimeScaleLineDetails(
            string tsLineName, DateUnitType unitType, bool checkTsLine
        )
        {
            return new TimeScaleLineDetails
            {
                TimeScaleName = tsLineName,
                DateFormat = TimescaleDateFormatType.Calendar,
                UnitType = unitType,
                Show = checkTsLine
            };
        }

       /// <summary>
       /// Gets or sets the font options for the timescale text
       /// </summary>
        public FontStyleOptions TimeScaleFontOptions
        {
            get 
            {
                // Lazily created so that callers and serialization never see null.
                if (_timeScaleFontOptions == null)
                {
                    _timeScaleFontOptions = new FontStyleOptions();
                }
                return _timeScaleFontOptions;
            }

            set
            {
                _timeScaleFontOptions = value;
                RaisePropertyChanged("TimeScaleFontOptions");
            }
        }

        /// <summary>
        /// Background of timescale area
        /// </summary>
        public Brush TimeScaleBackgroundColor
        {
            get
            {
                return _timeScaleBackgroundColor;
            }
            set 
            { 
                _timeScaleBackgroundColor = value;
                RaisePropertyChanged("TimeScaleBackgroundColor");
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            // Only the per-column indexer is used for validation; reading Error throws.
            get { throw new NotImplementedException(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Needs DomainRepository.Container to be set; unlike the date getters, this does
                // not check for null.
                var vres = DomainRepository.Container.Resolve<IValidationRuleService>()
                    .Validate(this, columnName);

                return vres.IsValid ? null : vres.ErrorContent.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Defaults to true, so TimeScaleEnd is aligned to 23:59:59 unless this is turned off;
        /// being XmlIgnore, it is not persisted.
        /// </summary>
        private bool _alignFinishToEndOfDay = true;

        /// <summary>
        /// Gets or sets whether the timescale finish should be set to 23:59:59 or left as midnight.
        /// </summary>
        [XmlIgnore]
        public bool AlignFinishToEndOfDay
        {
            get
            {
                return _alignFinishToEndOfDay;
            }

            set
            {
                _alignFinishToEndOfDay = value;
            }
        }
    }
}
