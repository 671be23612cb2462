using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Define the IO.Wbs or IO.Project of the object to monitor (x.UD_TemplateObjectId on Microsoft Project).
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum DetailToMonitorEnum {
        /// <summary>"WBS".</summary>
        [Caption(Caption = @"WBS", LanguageId = @"1237")]
        TM_WBS,
        /// <summary>"Activity".</summary>
        [Caption(Caption = @"Activity", LanguageId = @"1090")]
        TM_Task,
    }
}
