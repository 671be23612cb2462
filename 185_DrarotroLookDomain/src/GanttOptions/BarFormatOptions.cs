/*
 * Holds the bar-drawing settings for the Gantt chart: which schedule dates bars follow, bar
 * colors, placement method and overlap, bar height, coloring by activity code and a placement
 * tolerance. Most setters raise a change notification, but the overlap, offset and Placeby
 * settings are plain auto-properties that raise none. The *Values properties supply value and
 * display-text pairs for pickers and are left out of XML. BarHeight is validated through the
 * IDataErrorInfo indexer and the container's IValidationRuleService, not in its setter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain.GanttOptions
{
    public class BarFormatOptions : ChildAwareObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Not initialized, so ShowScheduleBy starts at the default (zero) value of its enum, while
        /// PlacementMethod starts at Standard.
        /// </summary>
        ShowScheduleBy _showScheduleby;
        private Brush _barColor = Brushes.Black;
        private Brush _barOutlineColor = Brushes.Black;
        private PlacementMethod _placementMethod = PlacementMethod.Standard;
        private int? _activityCodeTypeId;
        private double _barHeight = 8;
        private bool _colorByCode = false;
        /// <summary>
        /// Bar height and placement tolerance both default to 8, but only bar height is
        /// range-validated.
        /// </summary>
        private double _tolaranceForBarPlacement = 8;


        /// <summary>
        /// An iterator that yields two new pairs on each enumeration, Early Dates then Late Dates,
        /// so nothing is cached or shared between readers.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<ValueAndText<ShowScheduleBy>> ShowScheduleByValues
        {
            get
            {
                yield return new ValueAndText<ShowScheduleBy>(ShowScheduleBy.EarlyDates, "Early Dates");
                yield return new ValueAndText<ShowScheduleBy>(ShowScheduleBy.LateDates, "Late Dates");
            }
        }

        public virtual ShowScheduleBy ShowScheduleBy
        {
            get
            {
                return _showScheduleby;
            }
            set
            {
                _showScheduleby = value;
                RaisePropertyChanged("ShowScheduleBy");
            }
        }
        public Brush BarColor
        {
            get
            {
                return _barColor;
            }
            set
            {
                _barColor = value;
                RaisePropertyChanged("BarColor");
            }
        }
        public Brush BarOutlineColor
        {
            get
            {
                return _barOutlineColor;
            }
            set
            {
                _barOutlineColor = value;
                RaisePropertyChanged("BarOutlineColor");
            }
        }

        [XmlIgnore]
        public IEnumerable<ValueAndText<PlacementMethod>> PlacementMethodValues
        {
            get
            {
                yield return new ValueAndText<PlacementMethod>(PlacementMethod.Standard, "Standard");
                yield return new ValueAndText<PlacementMethod>(PlacementMethod.OneActivityPerRow, "One Activity Per Row");
            }
        }

        public virtual PlacementMethod PlacementMethod
        {
            get
            {
                return _placementMethod;
            }
            set
            {
                _placementMethod = value;
                RaisePropertyChanged("PlacementMethod");
            }
        }
        /// <summary>
        /// These three auto-properties, and Placeby below, raise no change notification, so a bound
        /// view is not told when code sets them.
        /// </summary>
        public bool AllowBarsToOverlap { get; set; }
        public int MaximumOverlap { get; set; }
        public int OffsetOverlapBy { get; set; }

        [XmlIgnore]
        public IEnumerable<ValueAndText<Placeby>> PlacebyValues
        {
            get
            {
                yield return new ValueAndText<Placeby>(Placeby.DrivingRelationship, "Driving Relationship");
                yield return new ValueAndText<Placeby>(Placeby.AllAvailableActivityCodes, "All Available Activity Codes");
            }
        }

        public Placeby Placeby { get; set; }

        /// <summary>
        /// A value outside 3-60 is still stored, and the indexer reports the attribute's message
        /// when asked about BarHeight.
        /// </summary>
        [SetValidationRule(typeof(IMinMaxRuleValidation), Parameters = new object[] { 3, 60, 100004, "Bar Size must be in the range of 3-60." })]
        public double BarHeight
        {
            get
            {
                return _barHeight;
            }
            set
            {
                _barHeight = value;
                RaisePropertyChanged("BarHeight");
            }
        }

        public int? ActivityCodeTypeId
        {
            get
            {
                return _activityCodeTypeId;
            }
            set
            {
                _activityCodeTypeId = value;
                RaisePropertyChanged("ActivityCodeTypeId");
            }
        }

        public bool ColorByCode
        {
            get
            {
                return _colorByCode;
            }
            set
            {
                _colorByCode = value;
                RaisePropertyChanged("ColorByCode");
            }
        }


        /// <summary>
        /// Always null. Errors are reported only per property.
        /// </summary>
        [XmlIgnore]
        public string Error
        {
            get { return null; }
        }

        [XmlIgnore]
        public string this[string columnName]
        {
            get
            {
                // Resolves the validation service from the shared container on every lookup, then
                // returns its error text, or null when the value passes.
                var result = DomainRepository.Container.Resolve<IValidationRuleService>().Validate(this, columnName);
                if (!result.IsValid)
                    return result.ErrorContent.ToString();
                return null;
            }
        }

        public double TolaranceForBarPlacement
        {
            get
            {
                return _tolaranceForBarPlacement;
            }
            set
            {
                _tolaranceForBarPlacement = value;
                RaisePropertyChanged("TolaranceForBarPlacement");
            }
        }
    }
}
