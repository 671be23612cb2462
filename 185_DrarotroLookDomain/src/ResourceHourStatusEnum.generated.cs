using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Period status.
    ///     It corresponds to char(1) values from the TS_Approv enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ResourceHourStatusEnum {
        /// <summary>"Not Started".</summary>
        [Caption(Caption = @"Not Started", LanguageId = @"1015")]
        TS_NotStart,
        /// <summary>"Not Submitted".</summary>
        [Caption(Caption = @"Not Submitted", LanguageId = @"30339")]
        TS_Active,
        /// <summary>"Submitted".</summary>
        [Caption(Caption = @"Submitted", LanguageId = @"30338")]
        TS_Review,
        /// <summary>"Resubmitted".</summary>
        [Caption(Caption = @"Resubmitted", LanguageId = @"57583")]
        TS_ReSubmit,
        /// <summary>"PM Approved".</summary>
        [Caption(Caption = @"PM Approved", LanguageId = @"30377")]
        TS_PMApprov,
        /// <summary>"RM Approved".</summary>
        [Caption(Caption = @"RM Approved", LanguageId = @"30551")]
        TS_RMApprov,
        /// <summary>"Approved".</summary>
        [Caption(Caption = @"Approved", LanguageId = @"1012")]
        TS_Approv,
        /// <summary>"Rejected".</summary>
        [Caption(Caption = @"Rejected", LanguageId = @"1013")]
        TS_Reject,
    }
}
