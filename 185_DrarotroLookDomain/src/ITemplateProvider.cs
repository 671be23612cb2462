/*
 * Declares template storage tied to a settable file name: an enumerable of all templates plus
 * save, copy, delete, rename, revert and name validation.
 */
using System.Collections.Generic;

namespace Drarotro.Look.Domain {
    public interface ITemplateProvider {
        string TemplateFileName { get; set; }
        IEnumerable<GanttOptionsObject> AllTemplates { get; }

        void SaveTemplate(GanttOptionsObject anOption);
        GanttOptionsObject CreateCopy(GanttOptionsObject sourceOption, string newName);
        void DeleteTempate(GanttOptionsObject anOption);
        void RenameTemplate(GanttOptionsObject ganttOptions, string newName);
        string GetValidatedTemplateName(string aName);
        void RevertTemplate(GanttOptionsObject aTemplate);
    }
}
