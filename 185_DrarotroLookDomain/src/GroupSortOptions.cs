/*
 * Holds the grouping and sorting field selections and the group caption settings as observable
 * state that raises property-change notifications. Both field collections are created on first
 * access and share one handler that makes this instance the parent of each added child. The two
 * factory methods also set the parent directly, but they do not add the new item to a collection.
 * Validation goes through IDataErrorInfo, which resolves a rule service from the container on
 * every query.
 */
namespace Drarotro.Look.Domain
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Microsoft.Practices.Unity;
    using Drarotro.Look.BusinessProcesses.Interfaces;
    using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
    using Drarotro.Look.Constants;
    using Drarotro.Look.Domain.GanttOptions;
    using Drarotro.Look.Infrastructure;

    /// <summary>
    ///   Class which holds Grouping and filtering details.  
    ///   In particular which Grouping fields 
    ///   sorting and filtering fields have been selected.
    /// </summary>
    public class GroupSortOptions : ChildAwareObservableObject, IDataErrorInfo
    {
        #region private data

        /// <summary>
        /// Group captions are shown until a caller turns them off.
        /// </summary>
        private bool _showGroupCaptions = true;

        private ObservableCollection<GroupSortFieldInfo> _groupingFields;

        private ObservableCollection<GroupSortFieldInfo> _sortingFields;

        private FontStyleOptions _groupTitleFont;

        #endregion 

        #region construction

        public GroupSortOptions()
        {

        }

        #endregion  

        #region public members

        public bool ShowGroupCaptions
        {
            get 
            {
                return _showGroupCaptions; 
            }

            set 
            { 
                _showGroupCaptions = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged("ShowGroupCaptions");
            }
        }
 
        /// <summary>
        ///  Gets or sets the collection GroupSortFieldInfos uses in grouping. 
        /// </summary>
        [SetValidationRule(typeof(ISortFieldsValidationRule))]
        public ObservableCollection<GroupSortFieldInfo> GroupingFields
        {
            get
            {
                // Created lazily; with no setter the collection cannot be replaced, so the handler
                // is attached exactly once.
                if (_groupingFields == null)
                {
                    _groupingFields = new ObservableCollection<GroupSortFieldInfo>();
                    _groupingFields.CollectionChanged += new NotifyCollectionChangedEventHandler(childCollectionChanged);
                }

                return _groupingFields;
            }
        }

        /// <summary>
        /// Builds an ascending, hidden group field with Parent already set and IsGroupByField true.
        /// The caller must add it to GroupingFields itself.
        /// </summary>
        public GroupSortFieldInfo CreateNewGroupFieldInfo(string fieldName, Brush backgroundColor)
        {
            return new GroupSortFieldInfo
            {
                FieldName = fieldName,
                SortOrder = ListSortDirection.Ascending,
                BackgroundColor = backgroundColor,
                Visible = false,
                Parent = this,
                IsGroupByField = true
            };
        }

        /// <summary>
        /// Gets or sets the collection GroupSortFieldInfos uses in sorting. 
        /// </summary>
        [SetValidationRule(typeof(ISortFieldsValidationRule))]
        public ObservableCollection<GroupSortFieldInfo> SortingFields
        {
            get
            {
                if (_sortingFields == null)
                {
                    _sortingFields = new ObservableCollection<GroupSortFieldInfo>();

                    _sortingFields.CollectionChanged += new NotifyCollectionChangedEventHandler(childCollectionChanged);
                }

                return _sortingFields;
            }
        }

        /// <summary>
        /// Only the Add action is handled; Remove, Replace, Move and Reset leave each item's Parent
        /// as it was.
        /// </summary>
        private void childCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var newtspl in e.NewItems)
                    {
                        // Items not derived from ChildAwareObservableObject are skipped.
                        if (newtspl is ChildAwareObservableObject)
                        {
                            (newtspl as ChildAwareObservableObject).Parent = this;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Same as CreateNewGroupFieldInfo but with no background color and IsGroupByField false;
        /// the item is not added to SortingFields.
        /// </summary>
        public GroupSortFieldInfo CreateNewSortFieldInfo(string fieldName)
        {
            return new GroupSortFieldInfo
            {
                FieldName = fieldName,
                SortOrder = ListSortDirection.Ascending,
                Visible = false,
                Parent = this,
                IsGroupByField = false
            };
        }

        public FontStyleOptions GroupTitleFont
        {
            get
            {
                // Default font options created here get no Parent and raise no change notice,
                // unlike a value passed through the setter.
                if (_groupTitleFont == null)
                {
                    _groupTitleFont = new FontStyleOptions();
                }
                return _groupTitleFont;
            }

            set
            {
                _groupTitleFont = value;
                // A null value throws NullReferenceException here, before any notification is
                // raised.
                _groupTitleFont.Parent = this;
                RaisePropertyChanged("GroupTitleFont");
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            get { throw new NotImplementedException(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Resolves the validation service on each call, so a null container throws. Both
                // collections are marked with ISortFieldsValidationRule.
                var vres = DomainRepository.Container.Resolve<IValidationRuleService>()
                    .Validate(this, columnName);

                // Returning null tells WPF binding that the property is valid; otherwise the error
                // content's text is shown.
                return vres.IsValid ? null : vres.ErrorContent.ToString();
            }
        }

        #endregion
    }
}
