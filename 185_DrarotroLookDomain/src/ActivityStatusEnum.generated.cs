using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the current status of the Activity.
    ///     It corresponds to char(1) values from the TK_Complete enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ActivityStatusEnum {
        /// <summary>"Not Started".</summary>
        [Caption(Caption = @"Not Started", LanguageId = @"1015")]
        TK_NotStart,
        /// <summary>"In Progress".</summary>
        [Caption(Caption = @"In Progress", LanguageId = @"1016")]
        TK_Active,
        /// <summary>"Completed".</summary>
        [Caption(Caption = @"Completed", LanguageId = @"1018")]
        TK_Complete,
    }
}
