/*
 * Root of a saved Gantt layout: a named, XML-serializable container of option sections for layout,
 * group and sort, timescale, bar format and content, relationship lines, sight lines and page
 * setup. Each section is created on first read with this object as Parent and re-parented when
 * replaced, so a section getter never returns null. Child changes reported through
 * NotifyChildChanged set IsDirty. HasError polls a fixed list of sections. UnitsPerSecond turns
 * the timescale span and page width into a horizontal scale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Gives the root element an empty XML namespace. The XmlInclude attributes let XmlSerializer
    /// handle these concrete types where properties are declared with a base type such as Brush.
    /// </summary>
    [XmlRoot(Namespace = "")]
    [XmlInclude(typeof(System.Windows.Media.SolidColorBrush))]
    [XmlInclude(typeof(System.Windows.Media.MatrixTransform))]
    public class GanttOptionsObject : ChildAwareObservableObject
    {
        /// <summary>
        /// The fallback scale used when the computed UnitsPerSecond is not usable.
        /// </summary>
        private const double DefaultUPS = 0.0001;

        bool _isDirty;
        private AdvancedLayoutOptions _advancedLayoutOptions;
        private GroupSortOptions _groupSortOptions;
        private TimeScaleFormatOptions _timescaleformatoptions;
        private BarFormatOptions _barformatoptions;
        private BarContentOptions _BarContentoptions;
        private RelationshipLinesOptions _relationshipLinesOptions;
        private SightLinesOptions _sightLinesOptions;
        private PageSetupOptions _pageSetupOptions;
        
        private string _name;
        private double _unitsPerSecond;

        public GanttOptionsObject() { }

        /// <summary>
        /// Filled by Unity property injection when the object is built up through the container. It
        /// stays null after the plain constructor or XML deserialization, since it is ignored by
        /// the serializer.
        /// </summary>
        [XmlIgnore]
        [Dependency]
        public virtual IUnityContainer Container { get; set; }

        /// <summary>
        /// Not serialized, and it raises no notification. Here only NotifyChildChanged sets it to
        /// true, and clearing it is left to callers.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }

        protected override void NotifyChildChanged(ObservableObject aChild)
        {
            base.NotifyChildChanged(aChild);
            // Runs after the base handling, so any reported child change marks the whole options
            // object as modified.
            IsDirty = true;
        }

        public virtual AdvancedLayoutOptions AdvancedLayoutOptions
        {
            get
            {
                // Creating the default on first read with Parent = this keeps the getter non-null
                // and linked for change tracking. The same pattern repeats for every section
                // below.
                if (_advancedLayoutOptions == null)
                {
                    _advancedLayoutOptions = new AdvancedLayoutOptions() { Parent = this };
                }

                return _advancedLayoutOptions;
            }
            set
            {
                // A null value throws at the Parent assignment. The notification tells bindings
                // that the whole section was swapped.
                _advancedLayoutOptions = value;
                _advancedLayoutOptions.Parent = this;
                RaisePropertyChanged("AdvancedLayoutOptions");
            }
        }

        public virtual GroupSortOptions GroupSortOptions
        {
            get
            {
                if (_groupSortOptions == null)
                {
                    _groupSortOptions = new GroupSortOptions() { Parent = this };
                }

                return _groupSortOptions;
            }
            set
            {
                _groupSortOptions = value;
                _groupSortOptions.Parent = this;
                RaisePropertyChanged("GroupSortOptions");
            }
        }

        public TimeScaleFormatOptions TimeScaleFormatOptions
        {
            get
            {
                if (_timescaleformatoptions == null)
                {
                    _timescaleformatoptions = new TimeScaleFormatOptions() { Parent = this };
                }

                return _timescaleformatoptions;
            }
            set
            {
                _timescaleformatoptions = value;
                _timescaleformatoptions.Parent = this;
                RaisePropertyChanged("TimeScaleFormatOptions");
            }
        }

        public virtual BarFormatOptions BarFormatOptions
        {
            get
            {
                if (_barformatoptions == null)
                {
                    _barformatoptions = new BarFormatOptions() { Parent = this };
                }

                return _barformatoptions;
            }
            set
            {
                _barformatoptions = value;
                _barformatoptions.Parent = this;
                RaisePropertyChanged("BarFormatOptions");
            }
        }

        public BarContentOptions BarContentOptions
        {
            get
            {
                if (_BarContentoptions == null)
                {
                    _BarContentoptions = new BarContentOptions() { Parent = this };
                }

                return _BarContentoptions;
            }
            set
            {
                _BarContentoptions = value;
                _BarContentoptions.Parent = this;
                RaisePropertyChanged("BarContentOptions");
            }
        }

        public RelationshipLinesOptions RelationshipLinesOptions
        {
            get
            {
                if (_relationshipLinesOptions == null)
                {
                    _relationshipLinesOptions = new RelationshipLinesOptions() { Parent = this };
                }

                return _relationshipLinesOptions;
            }
            set
            {
                _relationshipLinesOptions = value;
                _relationshipLinesOptions.Parent = this;
                RaisePropertyChanged("RelationshipLinesOptions");
            }
        }
        public SightLinesOptions SightLinesOptions
        {
            get
            {
                if (_sightLinesOptions == null)
                {
                    _sightLinesOptions = new SightLinesOptions() { Parent = this };
                }

                return _sightLinesOptions;
            }
            set
            {
                _sightLinesOptions = value;
                _sightLinesOptions.Parent = this;
                RaisePropertyChanged("SightLinesOptions");
            }
        }

        public PageSetupOptions PageSetupOptions
        {
            get
            {
                if (_pageSetupOptions == null)
                {
                    _pageSetupOptions = new PageSetupOptions() { Parent = this };
                }

                return _pageSetupOptions;
            }
            set
            {
                _pageSetupOptions = value;
                _pageSetupOptions.Parent = this;
                RaisePropertyChanged("PageSetupOptions");
            }
        }

        [XmlIgnore]
        public override bool HasError
        {
            // Any stops at the first provider that reports an error. Reading the sections here
            // creates any that did not exist yet.
            get { return this.ErrorProviders.Any(x => x.HasError); }
        }

        [XmlIgnore]
        public IEnumerable<IErrorProvider> ErrorProviders
        {
            get
            {
                // Order matters only for that short-circuit. PageSetupOptions and its PageSettings
                // are yielded as separate providers.
                yield return TimeScaleFormatOptions;
                yield return BarFormatOptions;
                yield return BarContentOptions;
                yield return RelationshipLinesOptions;
                yield return this.GroupSortOptions;
                yield return PageSetupOptions;
                yield return AdvancedLayoutOptions;
                yield return PageSetupOptions.PageSettings;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public double UnitsPerSecond
        {
            get
            {
                // Scale = (printable width × horizontal sheets − 50) / timescale span in seconds.
                // For example, a width of 1000 over 2 sheets gives 1950, and over one day (86400
                // s) that is about 0.0226 units per second.
                var totalTimeSpan = TimeScaleFormatOptions.TimeScaleEnd - TimeScaleFormatOptions.TimeScaleOrigin;
                var ups = ((PageSetupOptions.PrintableSize.Width * PageSetupOptions.NumberOfHorizontalSheets) - 50) / totalTimeSpan.TotalSeconds;

                // Replaces unusable results with DefaultUPS. A zero span gives an infinite or NaN
                // ratio, an end before the origin or a total width under 50 gives a negative one,
                // and any positive result below 1e-8 is replaced too.
                if (double.IsNaN(ups) || ups < 0.00000001 || double.IsInfinity(ups))
                {
                    ups = DefaultUPS;
                }


                return ups;
            }
            set
            {
                _unitsPerSecond = value;
                RaisePropertyChanged("UnitsPerSecond");
            }
        }
    }
}
