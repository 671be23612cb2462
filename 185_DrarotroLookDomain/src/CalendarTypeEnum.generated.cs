using System.CodeDom.Compiler;
using System.Diagnostics;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents which Calendar Type applies to the Activity. Used by the user (UI) to create a new Calendar.
    ///     It corresponds to int values from the CA_Project enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum CalendarTypeEnum {
        /// <summary>"Global Calendar".</summary>
        [Caption(Caption = @"Global Calendar", LanguageId = @"1904")]
        CA_Base,
        /// <summary>"Resource Calendar".</summary>
        [Caption(Caption = @"Resource Calendar", LanguageId = @"30007")]
        CA_Rsrc,
        /// <summary>"Project Calendar".</summary>
        [Caption(Caption = @"Project Calendar", LanguageId = @"51413")]
        CA_Project,
    }
}
