using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the Activity type.
    ///     It corresponds to char(12) values from the TT_FinMile enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ActivityTypeEnum {
        /// <summary>"Task Dependent".</summary>
        [Caption(Caption = @"Task Dependent", LanguageId = @"51495")]
        TT_Task,
        /// <summary>"Resource Dependent".</summary>
        [Caption(Caption = @"Resource Dependent", LanguageId = @"51496")]
        TT_Rsrc,
        /// <summary>"Level of Effort".</summary>
        [Caption(Caption = @"Level of Effort", LanguageId = @"3137")]
        TT_LOE,
        /// <summary>"Start Milestone".</summary>
        [Caption(Caption = @"Start Milestone", LanguageId = @"1203")]
        TT_Mile,
        /// <summary>"Finish Milestone".</summary>
        [Caption(Caption = @"Finish Milestone", LanguageId = @"3756")]
        TT_FinMile,
        /// <summary>"WBS Summary".</summary>
        [Caption(Caption = @"WBS Summary", LanguageId = @"57293")]
        TT_WBS,
    }
}
