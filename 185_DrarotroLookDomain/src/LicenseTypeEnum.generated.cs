using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     It corresponds to char(12) values from the WU enum class on Professional.Com.Application.User.LicenseType on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum LicenseTypeEnum {
        /// <summary>"Project Management".</summary>
        [Caption(Caption = @"Project Management", LanguageId = @"30594")]
        PM,
        /// <summary>"Methodology Management".</summary>
        [Caption(Caption = @"Methodology Management", LanguageId = @"")]
        MM,
        /// <summary>"Team Member".</summary>
        [Caption(Caption = @"Team Member", LanguageId = @"")]
        TS,
        /// <summary>"Progress Reporter".</summary>
        [Caption(Caption = @"Progress Reporter", LanguageId = @"3160")]
        TS_ONLY,
        /// <summary>"Web Access Portfolios".</summary>
        [Caption(Caption = @"Web Access Portfolios", LanguageId = @"")]
        WU,
        /// <summary>"Web Access Projects".</summary>
        [Caption(Caption = @"Web Access Projects", LanguageId = @"")]
        WEB_PM,
        /// <summary>"Web Access Resources".</summary>
        [Caption(Caption = @"Web Access Resources", LanguageId = @"")]
        WEB_RM,
        /// <summary>"Integration API".</summary>
        [Caption(Caption = @"Integration API", LanguageId = @"")]
        INT_API,
        /// <summary>"Web Services".</summary>
        [Caption(Caption = @"Web Services", LanguageId = @"")]
        WS,
    }
}
