using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the review status of the of the document.
    ///     It corresponds to char(1) values from the RV_Reject enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ReviewStatusEnum {
        /// <summary>"OK".</summary>
        [Caption(Caption = @"OK", LanguageId = @"1320")]
        RV_OK,
        /// <summary>"For Review".</summary>
        [Caption(Caption = @"For Review", LanguageId = @"51493")]
        RV_Review,
        /// <summary>"Rejected".</summary>
        [Caption(Caption = @"Rejected", LanguageId = @"1013")]
        RV_Reject,
    }
}
