using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the Relation Type.
    ///     It corresponds to char(2) values from the PR_SF enum class in EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum RelationshipTypeEnum {
        /// <summary>"FS".</summary>
        [Caption(Caption = @"FS", LanguageId = @"1463")]
        PR_FS,
        /// <summary>"FF".</summary>
        [Caption(Caption = @"FF", LanguageId = @"1462")]
        PR_FF,
        /// <summary>"SS".</summary>
        [Caption(Caption = @"SS", LanguageId = @"1465")]
        PR_SS,
        /// <summary>"SF".</summary>
        [Caption(Caption = @"SF", LanguageId = @"1464")]
        PR_SF,
    }
}
