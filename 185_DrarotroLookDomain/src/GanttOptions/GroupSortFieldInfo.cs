/*
 * Describes one field used for grouping, sorting or a bar label: its name and title, visibility,
 * sort direction, highlight settings and label position. Changes to FieldName and Visible are
 * forwarded to the Parent as a GroupingFields or SortingFields notification, chosen by
 * IsGroupByField. FieldType is derived by looking the name up in
 * GroupSortMetadataHelper.AllAvailableFields.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain.GanttOptions
{
    public class GroupSortFieldInfo : ChildAwareObservableObject, IDataErrorInfo
    {
        private string _fieldName;
        private string _fieldTitle;
        private bool _show;
        private Brush _backgroundColor = Brushes.Transparent;

        public GroupSortFieldInfo()
        {
            IsGroupByField = false;
        }

        /// <summary>
        /// Virtual and not serialized. The indexer resolves the validation service through this
        /// property, so a subclass can supply another container.
        /// </summary>
        [XmlIgnore]
        public virtual IUnityContainer Container
        {
            get
            {
                return DomainRepository.Container;
            }
        }

        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
                RaisePropertyChanged("FieldName");
                // FieldType is derived from the name, so its notification is raised here too.
                RaisePropertyChanged("FieldType");
                if (Parent != null)
                {
                    // Skipped while there is no Parent. IsGroupByField is read at the moment of
                    // the change, and setting IsGroupByField itself raises nothing.
                    Parent.RaisePropertyChanged(IsGroupByField ? "GroupingFields" : "SortingFields");
                }
            }
        }

        public string FieldTitle
        {
            get
            {
                return _fieldTitle;
            }
            set
            {
                _fieldTitle = value;
                RaisePropertyChanged("FieldTitle");
            }
        }

        [XmlIgnore]
        public FieldTypeEnum FieldType
        {

            get
            {
                // A null or empty name, or a name not found in the metadata, falls back to
                // FT_STRING. The match is exact and case-sensitive and takes the first hit, so a
                // name that differs only in casing gets FT_STRING.
                if (string.IsNullOrEmpty(FieldName)) return FieldTypeEnum.FT_STRING;

                var foundFields =
                    GroupSortMetadataHelper.AllAvailableFields.Where(x => x.FieldName == FieldName).Take(1);

                if (foundFields.Count() == 0) return FieldTypeEnum.FT_STRING;

                return foundFields.First().FieldType;
            }


        }

        public ListSortDirection SortOrder { get; set; }

        public bool Visible
        {
            get
            {
                return _show;
            }
            set
            {
                _show = value;
                RaisePropertyChanged("Visible");
                if (Parent != null)
                {
                    Parent.RaisePropertyChanged(IsGroupByField ? "GroupingFields" : "SortingFields");
                }
            }
        }

        public string HighlightColorField { get; set; }

        public bool IsGroupByField { get; set; }

        public Brush BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
                RaisePropertyChanged("BackgroundColor");
            }
        }

        public bool HighlightOnly { get; set; }

        public LabelPositions LabelPosition { get; set; }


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
                var result = Container.Resolve<IValidationRuleService>().Validate(this, columnName);
                if (!result.IsValid)
                    return result.ErrorContent.ToString();
                return null;
            }
        }
    }
}
