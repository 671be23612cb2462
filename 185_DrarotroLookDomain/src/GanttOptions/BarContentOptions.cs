/*
 * Holds the settings for what is drawn on and around each Gantt bar: four corner labels, label
 * wrapping limits, progress and critical highlighting, bar necking over non-work time, and the
 * label font. Each setter raises a property-change notification. The four label slots are
 * GroupSortFieldInfo children that get this object as Parent when assigned through their
 * properties, so a later change to a label's field name or visibility raises SortingFields here.
 * The two numeric limits are not enforced by their setters: an out-of-range value is stored, and
 * the IDataErrorInfo indexer asks the container's IValidationRuleService to report it by property
 * name.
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
    public class BarContentOptions : ChildAwareObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Default labels are Id at top-left and Name at bottom-left, both shown, and
        /// RemainingDuration at bottom-right and TotalFloat at top-right, both hidden. These
        /// instances are created without a Parent, so their FieldName and Visible setters notify
        /// nothing here until a label is assigned through its property setter.
        /// </summary>
        private GroupSortFieldInfo _topLeftLabel = new GroupSortFieldInfo { FieldName = "Id", LabelPosition = LabelPositions.TopLeft, Visible = true };
        private GroupSortFieldInfo _bottomLeftLabel = new GroupSortFieldInfo { FieldName = "Name", LabelPosition = LabelPositions.BottomLeft, Visible = true };
        private GroupSortFieldInfo _bottomRightLabel = new GroupSortFieldInfo { FieldName = "RemainingDuration", LabelPosition = LabelPositions.BottomRight, Visible = false };
        private GroupSortFieldInfo _topRightLabel = new GroupSortFieldInfo { FieldName = "TotalFloat", LabelPosition = LabelPositions.TopRight, Visible = false };

        /// <summary>
        /// Wrapping starts on, with 100 characters and 2 lines, both inside their validated ranges
        /// of 10-1000 and 2-10.
        /// </summary>
        private bool _wrapLabels = true;
        private int _labelCharactersLimit = 100;
        private int _wrapTextLinesLimit = 2;

        private bool _showProgressItems = true;
        private Brush _progressItemColor = Brushes.Blue;
        /// <summary>
        /// The progress basis and both fill types are not initialized, so they start at the default
        /// (zero) value of their enums.
        /// </summary>
        private ProgressBasedOn _progressItemBasedOn;
        private FillType _progressItemFillType;

        private bool _showCriticalItems = true;
        private Brush _criticalItemColor = Brushes.Red;
        private FillType _criticalItemFillType;

        private bool _barNeckCalendarNonworkTime = false;
        private bool _barNeckActivityNonworkIntervals = false;

        private FontStyleOptions _labelFontOptions;

        private Brush _criticalLabelColor = Brushes.Red;

        /// <summary>
        /// Not serialized. When a parented label field whose IsGroupByField is false changes its
        /// FieldName or Visible, it raises a change notification under this name on this object.
        /// </summary>
        [XmlIgnore]
        public string SortingFields { get; set; }

        public GroupSortFieldInfo TopLeftLabel
        {
            get
            {
                return _topLeftLabel;
            }
            set
            {
                // The assigned label must not be null, because the next line dereferences it and
                // would throw before any notification. Setting Parent lets the label's own setters
                // notify this object, and the other three label setters follow the same rule.
                _topLeftLabel = value;
                _topLeftLabel.Parent = this;
                RaisePropertyChanged("TopLeftLabel");
            }
        }

        public GroupSortFieldInfo BottomLeftLabel
        {
            get
            {
                return _bottomLeftLabel;
            }
            set
            {
                _bottomLeftLabel = value;
                _bottomLeftLabel.Parent = this;
                RaisePropertyChanged("BottomLeftLabel");
            }
        }

        public GroupSortFieldInfo BottomRightLabel
        {
            get
            {
                return _bottomRightLabel;
            }
            set
            {
                _bottomRightLabel = value;
                _bottomRightLabel.Parent = this;
                RaisePropertyChanged("BottomRightLabel");
            }
        }

        public GroupSortFieldInfo TopRightLabel
        {
            get
            {
                return _topRightLabel;
            }
            set
            {
                _topRightLabel = value;
                _topRightLabel.Parent = this;
                RaisePropertyChanged("TopRightLabel");
            }
        }

        public bool WrapLabels
        {
            get
            {
                return _wrapLabels;
            }
            set
            {
                _wrapLabels = value;
                RaisePropertyChanged("WrapLabels");
            }
        }

        /// <summary>
        /// Checked only through the indexer, not in the setter. A value of 5 or 1001 is stored
        /// as-is, and the validation service reports the attribute's message for this property
        /// name. The first two parameters are the bounds named in that message.
        /// </summary>
        [SetValidationRule(typeof(IMinMaxRuleValidation), Parameters = new object[] { 10, 1000, 100008, "Label width must be in the range of 10-1000." })]
        public int LabelCharactersLimit
        {
            get
            {
                return _labelCharactersLimit;
            }
            set
            {
                _labelCharactersLimit = value;
                RaisePropertyChanged("LabelCharactersLimit");
            }
        }

        /// <summary>
        /// Follows the same validation path as LabelCharactersLimit, with bounds of 2 and 10.
        /// </summary>
        [SetValidationRule(typeof(IMinMaxRuleValidation), Parameters = new object[] { 2, 10, 100007, "Maximum number lines of wrap text must be in the range of 2-10." })]
        public int WrapTextLinesLimit
        {
            get
            {
                return _wrapTextLinesLimit;
            }
            set
            {
                _wrapTextLinesLimit = value;
                RaisePropertyChanged("WrapTextLinesLimit");
            }
        }

        /// <summary>
        /// Builds a new list on every read, in the order top-left, bottom-left, top-right,
        /// bottom-right, so changing the list never changes these options. It is left out of XML
        /// because the four label properties are serialized on their own.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<GroupSortFieldInfo> LabelFields
        {
            get
            {
                return new List<GroupSortFieldInfo> { TopLeftLabel, BottomLeftLabel, TopRightLabel, BottomRightLabel };
            }
        }

        public bool ShowProgressItems
        {
            get
            {
                return _showProgressItems;
            }
            set
            {
                _showProgressItems = value;
                RaisePropertyChanged("ShowProgressItems");
            }
        }

        public Brush ProgressItemColor
        {
            get
            {
                return _progressItemColor;
            }
            set
            {
                _progressItemColor = value;
                RaisePropertyChanged("ProgressItemColor");
            }
        }

        public FillType ProgressItemFillType
        {
            get
            {
                return _progressItemFillType;
            }
            set
            {
                _progressItemFillType = value;
                RaisePropertyChanged("ProgressItemFillType");
            }
        }

        public ProgressBasedOn ProgressItemBasedOn
        {
            get
            {
                return _progressItemBasedOn;
            }
            set
            {
                _progressItemBasedOn = value;
                RaisePropertyChanged("ProgressItemBasedOn");
            }
        }

        public bool ShowCriticalItems
        {
            get
            {
                return _showCriticalItems;
            }
            set
            {
                _showCriticalItems = value;
                RaisePropertyChanged("ShowCriticalItems");
            }
        }

        public Brush CriticalItemColor
        {
            get
            {
                return _criticalItemColor;
            }
            set
            {
                _criticalItemColor = value;
                RaisePropertyChanged("CriticalItemColor");
            }
        }

        public FillType CriticalItemFillType
        {
            get
            {
                return _criticalItemFillType;
            }
            set
            {
                _criticalItemFillType = value;
                RaisePropertyChanged("CriticalItemFillType");
            }
        }

        public bool BarNeckCalendarNonworkTime
        {
            get
            {
                return _barNeckCalendarNonworkTime;
            }
            set
            {
                _barNeckCalendarNonworkTime = value;
                RaisePropertyChanged("BarNeckCalendarNonworkTime");
            }
        }

        public bool BarNeckActivityNonworkIntervals
        {
            get
            {
                return _barNeckActivityNonworkIntervals;
            }
            set
            {
                _barNeckActivityNonworkIntervals = value;
                RaisePropertyChanged("BarNeckActivityNonworkIntervals");
            }
        }

        public FontStyleOptions LabelFontOptions
        {
            get
            {
                // Creates a default font (Arial, size 10, black) on first read, so callers never
                // get null. Parent is assigned only in the setter, not to this lazily created
                // instance.
                if (_labelFontOptions == null)
                {
                    _labelFontOptions = new FontStyleOptions();
                }

                return _labelFontOptions;
            }
            set
            {
                _labelFontOptions = value;
                _labelFontOptions.Parent = this;
                RaisePropertyChanged("LabelFontOptions");
            }
        }

        public Brush CriticalItemLabelColor
        {
            get
            {
                return _criticalLabelColor;
            }
            set
            {
                _criticalLabelColor = value;
                RaisePropertyChanged("CriticalItemLabelColor");
            }
        }

        /// <summary>
        /// Always null. Errors are reported only per property, through the indexer.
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
                // Resolves the validation service from the shared domain container on every call,
                // so that container must be set up before a binding asks for errors. A valid
                // result returns null, meaning columnName has no error.
                var result = DomainRepository.Container.Resolve<IValidationRuleService>().Validate(this, columnName);
                if (!result.IsValid)
                    return result.ErrorContent.ToString();
                return null;
            }
        }
    }
}
