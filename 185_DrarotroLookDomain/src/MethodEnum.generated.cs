using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents a short-hand value for identifying the estimating method employed by the submitter.
    ///     It corresponds to char(12) values from the PE_BottomUp enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum MethodEnum {
        /// <summary>"Function Point".</summary>
        [Caption(Caption = @"Function Point", LanguageId = @"1019")]
        PE_FP,
        /// <summary>"Top Down Estimate".</summary>
        [Caption(Caption = @"Top Down Estimate", LanguageId = @"30074")]
        PE_UserDef,
        /// <summary>"Bottom Up".</summary>
        [Caption(Caption = @"Bottom Up", LanguageId = @"1023")]
        PE_BottomUp,
    }
}
