/*
 * Declares read access to activities, activity codes and code types, projects, relationships,
 * Gantt options and user preferences, plus a write-only DataSource.
 */
using System.Linq;

namespace Drarotro.Look.Domain {
    public interface IDataProvider {
        IQueryable<Activity> AllActivities { get;}
        IQueryable<ActivityCode> AllActivityCodeValues { get; }
        IQueryable<ActivityCodeType> AllActivityCodeTypes { get; }
        IQueryable<Project> AllProjects { get; }
        IQueryable<Relationship> AllRelations { get; }
        GanttOptionsObject GanttOptions { get; }

        object DataSource { set; }
        UserPreferences Preferences { get; }
    }
}
