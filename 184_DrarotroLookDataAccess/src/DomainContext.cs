using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;
using System.Windows.Media;


namespace Drarotro.Look.DataAccess
{
    /// <summary>
    /// Domain context implementation which implements methods to obtain information about all the 
    /// entities in the data provider from the container
    /// </summary>
    public class DomainContext : IDomainContext
    {
        private IQueryable<Project> _projects;
        private IQueryable<ActivityCodeType> _globalCodes;
        private IQueryable<ActivityCode> _globalCodeValues;
        private IQueryable<ActivityCode> _allCodeValues;
        private IEnumerable<GanttOptionsObject> _allTemplates;
        private UserPreferences _userPreference;        
        private GanttOptionsObject _currentTemplate;

        /// <summary>
        /// The container if the dependency framework injector
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        /// <summary>
        /// The data provider resolved from the container
        /// </summary>
        [Dependency]
        public IDataProvider DataProvider { get; set; }

        /// <summary>
        /// The template provider resolved from the container
        /// </summary>
        [Dependency]
        public ITemplateProvider TemplateProvider { get; set; }
        
        /// <summary>
        /// Resets the domain context
        /// </summary>
        public void Reset()
        {
            // _currentTemplate is not cleared here, so the selected template survives a data
            // reload.
            _projects = null;
            _globalCodes = null;
            _globalCodeValues = null;
            _allCodeValues = null;
            _allTemplates = null;
            _userPreference = null;
            GroupSortMetadataHelper.Reset();
        }

        /// <summary>
        /// All the project info available in the domain
        /// </summary>
        public IQueryable<Project> Projects
        {
            get
            {
                if ( DataProvider == null)
                {
                    return null;
                }
                if ( _projects == null)
                {
                    _projects = DataProvider.AllProjects;
                }
                return _projects;
            }
        }

        /// <summary>
        /// All the acitivities across all the projects
        /// </summary>
        public IQueryable<Activity> Activities
        {
            get
            {
                if (DataProvider == null)
                { 
                    return null;
                }

                // The activity list is rebuilt from Projects on every read and never cached.
                var _activities = new List<Activity>();
                foreach(var aProject in Projects)
                {
                    _activities.AddRange(aProject.Activity);
                }
                return _activities.AsQueryable();
            }
        }

        /// <summary>
        /// All the relationships for all the projects
        /// </summary>
        public IQueryable<Relationship> Relationships
        {
            get
            {
                if ( DataProvider == null)
                {
                    return null;
                }
                // Projects without relationships are skipped, because their Relationship
                // collection may be null.
                var _rels = new List<Relationship>();
                foreach( var aProject in Projects)
                {
                    if ( aProject.Relationship != null)
                    {
                        _rels.AddRange(aProject.Relationship);
                    }
                }
                return _rels.AsQueryable();
            }
        }
        
        /// <summary>
        /// All the acitivity code types from all the projects
        /// </summary>
        public IQueryable<ActivityCodeType> ActivityCodeTypes
        {
            get
            {
                if ( DataProvider == null)
                {
                    return null;
                }

                // Project code types come first and global ones follow. The result is rebuilt on
                // every read.
                var _allCodes = new List<ActivityCodeType>();
                foreach(var aProject in Projects)
                {
                    _allCodes.AddRange(aProject.ActivityCodeType);
                }
                var _globals = GlobalActivityCodeTypes;
                if ( _globals != null)
                {
                    _allCodes.AddRange(_globals);
                }
                return _allCodes.AsQueryable();
            }
        }

        /// <summary>
        /// The activity cod types available in the domain across all the projects
        /// </summary>
        public IQueryable<ActivityCodeType> GlobalActivityCodeTypes
        {
            get
            {
                if ( _globalCodes != null)
                {
                    return _globalCodes;
                }

                if ( DataProvider == null)
                {
                    return null;
                }
                // A code type with no ProjectObjectId counts as global. The query is deferred, so
                // the XML is deserialized again each time it is enumerated.
                _globalCodes = DataProvider.AllActivityCodeTypes.Where( aCode => aCode.ProjectObjectId == null);
                return _globalCodes;
            }
        }

        /// <summary>
        /// The activity code values available in the domain
        /// </summary>
        public IQueryable<ActivityCode> ActivityCodes
        {
            get
            {
                if ( DataProvider == null)
                {
                    return null;
                }
                // Unlike Activities, the merged code values are cached until Reset.
                if ( _allCodeValues == null)
                {
                    var _allCodes = new List<ActivityCode>();
                    foreach(var aProject in Projects)
                    {
                        _allCodes.AddRange(aProject.ActivityCode);
                    }
                    var _globals = GlobalActivityCodeValues;
                    if ( _globals != null)
                    {
                        _allCodes.AddRange(_globals);
                    }
                    _allCodeValues = _allCodes.AsQueryable();
                }
                return _allCodeValues;
            }
        }

        /// <summary>
        /// The activity code values available in the domain
        /// </summary>
        public IQueryable<ActivityCode> GlobalActivityCodeValues
        {
            get
            {
                if ( _globalCodeValues != null)
                {
                    return _globalCodeValues;
                }

                if ( DataProvider == null)
                {
                    return null;
                }
                // A code value with no ProjectObjectId counts as global, as with code types.
                _globalCodeValues = DataProvider.AllActivityCodeValues.Where( aValue =>  aValue.ProjectObjectId == null);
                return _globalCodeValues;
            }
        }

        /// <summary>
        /// Availble perferences in the data
        /// </summary>
        public UserPreferences Preference
        {
            get
            {
                if ( DataProvider == null)
                {
                    return null;
                }
                if ( null == _userPreference)
                {
                    _userPreference = DataProvider.Preferences;
                }
                return _userPreference;
            }
        }

        /// <summary>
        /// All the saved templates in the domain context
        /// </summary>
        public IQueryable<GanttOptionsObject> Templates
        {
            get
            {
                if ( TemplateProvider == null)
                {
                    return null;
                }
                if ( _allTemplates == null)
                {
                    _allTemplates = TemplateProvider.AllTemplates;
                }
                // _allTemplates holds the provider's SortedList values view, so renames made in
                // the provider appear here without a reload.
                return _allTemplates.AsQueryable();
            }
        }

        /// <summary>
        /// The current format option in use
        /// </summary>
        public GanttOptionsObject CurrentTemplate
        {
            get
            {
                if ( _currentTemplate == null)
                {
                    // Templates come back in the provider's sorted key order, so First() is the
                    // template whose name sorts lowest.
                    if ( Templates.Count() > 0)
                    {
                        _currentTemplate = Templates.First();
                    }
                    else
                    { 
                        // With no saved templates, a default one is built and saved at once, so
                        // the next read finds it in the store.
                        _currentTemplate = CreateDefaultTemplate();
                        SaveCurrentTemplate();
                    }
                }
                return _currentTemplate;
            }
            set
            { 
                _currentTemplate = value;
            }
        }

        /// <summary>
        /// The default template picked up by all the projects
        /// </summary>
        /// <returns>the default templates</returns>
        public GanttOptionsObject CreateDefaultTemplate()
        {
            var templateOptions = CreateNewTemplate();
            // The name goes through validation, so if "Default Template" is already taken a suffix
            // such as "~1" is added.
            templateOptions.Name = GetValidatedTemplateName("Default Template");
            return templateOptions;
        }

        /// <summary>
        /// The new template created from the hardcoded values
        /// </summary>
        /// <returns>the new template created</returns>
        public GanttOptionsObject CreateNewTemplate()
        {
            var templateOptions = new GanttOptionsObject();            
            // The three timescale lines are major, item and minor. Their order in the collection
            // is the order they are added here.
            templateOptions.TimeScaleFormatOptions.TimeScaleCollection.Add(templateOptions.TimeScaleFormatOptions.CreateNewTimeScaleLineDetails("Timescale Line 1", DateUnitType.MajorTimeScale, true));
            templateOptions.TimeScaleFormatOptions.TimeScaleCollection.Add(templateOptions.TimeScaleFormatOptions.CreateNewTimeScaleLineDetails("Timescale Line 2", DateUnitType.ItemTimeScale, true));
            templateOptions.TimeScaleFormatOptions.TimeScaleCollection.Add(templateOptions.TimeScaleFormatOptions.CreateNewTimeScaleLineDetails("Timescale Line 3", DateUnitType.MinorTimeScale, true));
            templateOptions.GroupSortOptions.GroupingFields.Add(templateOptions.GroupSortOptions.CreateNewGroupFieldInfo("WBSPath", Brushes.PaleGreen));
            templateOptions.GroupSortOptions.GroupingFields.Add(templateOptions.GroupSortOptions.CreateNewGroupFieldInfo("Status", Brushes.LightSkyBlue));
            templateOptions.GroupSortOptions.GroupingFields.Add(templateOptions.GroupSortOptions.CreateNewGroupFieldInfo("TotalFloat", Brushes.LightPink));
            // Apply Sorting to Gantt options
            templateOptions.GroupSortOptions.SortingFields.Add(templateOptions.GroupSortOptions.CreateNewSortFieldInfo("StartDate"));            
            templateOptions.GroupSortOptions.SortingFields.Add(templateOptions.GroupSortOptions.CreateNewSortFieldInfo("FinishDate"));
            templateOptions.GroupSortOptions.SortingFields.Add(templateOptions.GroupSortOptions.CreateNewSortFieldInfo("RemainingDuration"));
            templateOptions.PageSetupOptions.PageSettings.PrinterName = "";

            return templateOptions;
        }

        /// <summary>
        /// Save the current templates in the domain context
        /// </summary>
        public void SaveCurrentTemplate()
        {
            SaveTemplate(_currentTemplate);
        }

        /// <summary>
        /// Save the given option as a template
        /// </summary>
        /// <param name="anOption">the option to save as a template</param>
        public void SaveTemplate(GanttOptionsObject anOption)
        {
            TemplateProvider.SaveTemplate(anOption);
            // Only the cached template list is dropped. The next read of Templates fetches it from
            // the provider again.
            ReloadTemplates();
        }

        /// <summary>
        /// Reload the template from the backing store
        /// </summary>
        private void ReloadTemplates()
        {
            _allTemplates = null;
        }

        /// <summary>
        /// Delete the given template
        /// </summary>
        /// <param name="newOption">the option to remove</param>
        public void DeleteTemplate(GanttOptionsObject newOption)
        {
            if ( Templates.Contains(newOption))
            {
                TemplateProvider.DeleteTempate(newOption);
                ReloadTemplates();
                // The deleted template may have been the current one. Clearing it makes the next
                // read pick the first remaining template, or create a new default.
                if ( Equals(_currentTemplate?.Name, newOption.Name))
                {
                    CurrentTemplate = null;
                }
            }
        }

        /// <summary>
        /// Given the gantt options and the new name renames the template
        /// </summary>
        /// <param name="ganttOptions">the gantt options</param>
        /// <param name="newName">the new name for the template</param>
        public void RenameTemplate(GanttOptionsObject ganttOptions, string newName)
        {
            TemplateProvider.RenameTemplate(ganttOptions, newName);
        }

        /// <summary>
        /// Create a copy of the template with the new name
        /// </summary>
        /// <param name="sourceOption">the source template</param>
        /// <param name="newName">the new name fot the slectd template</param>
        /// <returns>the new gantt options created</returns>
        public GanttOptionsObject CreateTemplateCopy(GanttOptionsObject sourceOption, string newName)
        {
            return TemplateProvider.CreateCopy(sourceOption, newName);
        }

        /// <summary>
        /// A new validated name for the template name
        /// </summary>
        /// <param name="aName">the original name of the template</param>
        /// <returns>the validated name of the template</returns>
        public string GetValidatedTemplateName(string aName)
        {
            return TemplateProvider.GetValidatedTemplateName(aName);
        }

        /// <summary>
        /// Revert the current changes to the template done
        /// </summary>
        /// <param name="aTemplate">the gantt option on which the changes are reverted</param>
        public void RevertTemplate(GanttOptionsObject aTemplate)
        {
            TemplateProvider.RevertTemplate(aTemplate);
            ReloadTemplates();
        }
    }
}
