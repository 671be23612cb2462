using System.Collections.Generic;
using System.Linq;
using Drarotro.Look.Domain;

namespace Drarotro.Look.DataAccess
{
    /// <summary>
    /// Base data provider class that will be navigated from  domain context for data retrieval 
    /// </summary>
    public abstract class BaseDataProvider : IDataProvider
    {
        /// <summary>
        /// THe list of projects in the business object
        /// </summary>
        protected IList<Project> Projects;

        /// <summary>
        /// All the activity available in the provider
        /// </summary>
        public abstract IQueryable<Activity> AllActivities { get; }

        /// <summary>
        /// Provides the DataSource within the BO instance or the object
        /// </summary>
        public abstract object DataSource { set; }

        /// <summary>
        /// The gantt options available in the data provider
        /// </summary>
        public GanttOptionsObject GanttOptions
        {
            get
            {
                // Reading this may create and save a default template, because the domain
                // context's CurrentTemplate does that when no templates exist.
                return DomainRepository.DomainContext.CurrentTemplate;
            }
        }

        /// <summary>
        /// The projects available in the data provider
        /// </summary>
        public abstract IQueryable<Project> AllProjects { get; }

        /// <summary>
        /// Activity code types in the business objects
        /// </summary>
        public abstract IQueryable<ActivityCodeType> AllActivityCodeTypes { get; }

        /// <summary>
        /// The relationships between the activities
        /// </summary>
        public abstract IQueryable<Relationship> AllRelations { get; }

        /// <summary>
        /// The activicty code variables 
        /// </summary>
        public abstract IQueryable<ActivityCode> AllActivityCodeValues { get; }

        /// <summary>
        /// The user reference settings object
        /// </summary>
        public abstract UserPreferences Preferences { get; }
    }
}
