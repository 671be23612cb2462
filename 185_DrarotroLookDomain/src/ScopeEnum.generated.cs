using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Nature of the activity.
    ///     It corresponds to char(1) values from the AS_Project enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ScopeEnum {
        /// <summary>"Global".</summary>
        [Caption(Caption = @"Global", LanguageId = @"2703")]
        AS_Global,
        /// <summary>"EPS".</summary>
        [Caption(Caption = @"EPS", LanguageId = @"1877")]
        AS_EPS,
        /// <summary>"Project".</summary>
        [Caption(Caption = @"Project", LanguageId = @"10030")]
        AS_Project,
    }
}
