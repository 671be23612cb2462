using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Project risk status.
    ///     It corresponds to char(1) values from the RS_Closed enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ProjectRiskStatusEnum {
        /// <summary>"Open".</summary>
        [Caption(Caption = @"Open", LanguageId = @"1341")]
        RS_Open,
        /// <summary>"Closed".</summary>
        [Caption(Caption = @"Closed", LanguageId = @"1342")]
        RS_Closed,
    }
}
