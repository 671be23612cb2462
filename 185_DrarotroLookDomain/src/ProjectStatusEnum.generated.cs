using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Identifier of last status assigned to the Project:
    ///      PLANNED = Planned.
    ///      ACTIVE  = Active.
    /// 	 INACTIVE = Inactive.
    /// 	 WHATIF = What-if.
    /// 	It corresponds to char(12) values from the WS_Whatif enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ProjectStatusEnum {
        /// <summary>"Planned".</summary>
        [Caption(Caption = @"Planned", LanguageId = @"1221")]
        WS_Planned,
        /// <summary>"Active".</summary>
        [Caption(Caption = @"Active", LanguageId = @"1329")]
        WS_Open,
        /// <summary>"Inactive".</summary>
        [Caption(Caption = @"Inactive", LanguageId = @"1330")]
        WS_Closed,
        /// <summary>"What-if".</summary>
        [Caption(Caption = @"What-if", LanguageId = @"2898")]
        WS_Whatif,
    }
}
