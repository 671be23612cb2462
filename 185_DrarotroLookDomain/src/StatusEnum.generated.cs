using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the Status of the Activity. This Enum is used to set the color showed on the back office Gantt.
    ///     It corresponds to char(1) values from the BC_NotApproved enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum StatusEnum {
        /// <summary>"Pending".</summary>
        [Caption(Caption = @"Pending", LanguageId = @"1874")]
        BC_Pending,
        /// <summary>"Approved".</summary>
        [Caption(Caption = @"Approved", LanguageId = @"1012")]
        BC_Approved,
        /// <summary>"Not Approved".</summary>
        [Caption(Caption = @"Not Approved", LanguageId = @"1876")]
        BC_NotApproved,
    }
}
