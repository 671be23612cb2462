using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the % complete associated with a Activity (e.g., PERCENT_COMPLETE_TYPE field in Microsoft Project).
    ///     It corresponds to the char(1) values from the CP_Phys enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum PercentCompleteTypeEnum {
        /// <summary>"Physical".</summary>
        [Caption(Caption = @"Physical", LanguageId = @"1487")]
        CP_Phys,
        /// <summary>"Duration".</summary>
        [Caption(Caption = @"Duration", LanguageId = @"1488")]
        CP_Drtn,
        /// <summary>"Units".</summary>
        [Caption(Caption = @"Units", LanguageId = @"1489")]
        CP_Units,
    }
}
