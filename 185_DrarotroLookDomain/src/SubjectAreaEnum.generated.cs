using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     It corresponds to char(12) values from the TASKPROC enum class on Drarotro.Com.E5.Contracts.Enum on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum SubjectAreaEnum {
        /// <summary>"Activity Steps".</summary>
        [Caption(Caption = @"Activity Steps", LanguageId = @"50627")]
        TASKPROC,
        /// <summary>"Projects".</summary>
        [Caption(Caption = @"Projects", LanguageId = @"3969")]
        PROJECT,
        /// <summary>"Resources".</summary>
        [Caption(Caption = @"Resources", LanguageId = @"1032")]
        RSRC,
        /// <summary>"WBS".</summary>
        [Caption(Caption = @"WBS", LanguageId = @"1237")]
        PROJWBS,
        /// <summary>"Activities".</summary>
        [Caption(Caption = @"Activities", LanguageId = @"1331")]
        TASK,
        /// <summary>"Activity Resource Assignments".</summary>
        [Caption(Caption = @"Activity Resource Assignments", LanguageId = @"50631")]
        TASKRSRC,
        /// <summary>"Work Products and Documents".</summary>
        [Caption(Caption = @"Work Products and Documents", LanguageId = @"1765")]
        DOCUMENT,
        /// <summary>"Project Expenses".</summary>
        [Caption(Caption = @"Project Expenses", LanguageId = @"30440")]
        PROJCOST,
        /// <summary>"Issues".</summary>
        [Caption(Caption = @"Issues", LanguageId = @"50579")]
        PROJISSU,
        /// <summary>"Risks".</summary>
        [Caption(Caption = @"Risks", LanguageId = @"20299")]
        PROJRISK,
        /// <summary>"Activity Step Items".</summary>
        [Caption(Caption = @"Activity Step Items", LanguageId = @"57299")]
        PROCITEM,
    }
}
