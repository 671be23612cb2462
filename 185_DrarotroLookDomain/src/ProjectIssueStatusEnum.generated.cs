using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the issue status.
    ///     It corresponds to char(1) values from the IS_On_Hold enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ProjectIssueStatusEnum {
        /// <summary>"Open".</summary>
        [Caption(Caption = @"Open", LanguageId = @"1341")]
        IS_Open,
        /// <summary>"On Hold".</summary>
        [Caption(Caption = @"On Hold", LanguageId = @"30193")]
        IS_On_Hold,
        /// <summary>"Closed".</summary>
        [Caption(Caption = @"Closed", LanguageId = @"1342")]
        IS_Closed,
    }
}
