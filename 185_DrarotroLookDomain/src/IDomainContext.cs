/*
 * Declares the queryable model data, the Gantt option templates with a settable current template,
 * and the operations that create, copy, rename, validate the name of, save, revert and delete
 * templates.
 */
using System.Linq;

namespace Drarotro.Look.Domain {
	public interface IDomainContext {
		IQueryable<Project> Projects { get; }
		IQueryable<Activity> Activities { get; }
		IQueryable<Relationship> Relationships { get; }
		IQueryable<ActivityCodeType> ActivityCodeTypes { get; }
		IQueryable<ActivityCode> ActivityCodes { get; }
		IQueryable<GanttOptionsObject> Templates { get; }
        /// <summary>
        /// Unlike the read-only Templates query, this has a setter, so callers can switch which
        /// template is current.
        /// </summary>
        GanttOptionsObject CurrentTemplate {get; set;}
		UserPreferences Preference { get; }

		void Reset();
		void RenameTemplate(GanttOptionsObject ganttOptions, string newName);
		void SaveCurrentTemplate();
		GanttOptionsObject CreateTemplateCopy(GanttOptionsObject ganttOptions, string newName);
		string GetValidatedTemplateName(string aName);
		GanttOptionsObject CreateNewTemplate();
		void SaveTemplate(GanttOptionsObject newOption);
		void DeleteTemplate(GanttOptionsObject ganttOptionsObject);
		void RevertTemplate(GanttOptionsObject CurrentTemplate);
	}
}
