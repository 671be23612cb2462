using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Completed % (PerformancePctCompleteTechnique) value is used to update the progress of the project.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum EVPerformancePctCompleteTechniqueEnum {
        /// <summary>"Activity % Complete".</summary>
        [Caption(Caption = @"Activity % Complete", LanguageId = @"50742")]
        EC_Cmp_pct,
        /// <summary>"0/100 % Complete".</summary>
        [Caption(Caption = @"0/100 % Complete", LanguageId = @"51417")]
        EC_0_pct,
        /// <summary>"50/50 % Complete".</summary>
        [Caption(Caption = @"50/50 % Complete", LanguageId = @"51418")]
        EC_50_pct,
        /// <summary>"Custom % Complete".</summary>
        [Caption(Caption = @"Custom % Complete", LanguageId = @"51423")]
        EC_User_pct,
        /// <summary>"Use WBS Milestones".</summary>
        [Caption(Caption = @"Use WBS Milestones", LanguageId = @"1898")]
        EC_MS,
        /// <summary>"Resource Curves".</summary>
        [Caption(Caption = @"Resource Curves", LanguageId = @"57173")]
        EC_Curve,
    }
}
