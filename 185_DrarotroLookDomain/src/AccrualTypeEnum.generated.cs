using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents logic used to sum costs over time.
    ///     It corresponds to char(1) values from the CL_Accrual enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum AccrualTypeEnum {
        /// <summary>"Start of Activity".</summary>
        [Caption(Caption = @"Start of Activity", LanguageId = @"1295")]
        CL_Start,
        /// <summary>"End of Activity".</summary>
        [Caption(Caption = @"End of Activity", LanguageId = @"1296")]
        CL_End,
        /// <summary>"Uniform over Activity".</summary>
        [Caption(Caption = @"Uniform over Activity", LanguageId = @"1297")]
        CL_Uniform,
    }
}
