using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     It corresponds to int values from the tfDontShowTime field on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum TimeFormatEnum {
        /// <summary>"12 Hour".</summary>
        [Caption(Caption = @"12 Hour", LanguageId = @"")]
        tf12Hour,
        /// <summary>"24 Hour".</summary>
        [Caption(Caption = @"24 Hour", LanguageId = @"")]
        tf24Hour,
        /// <summary>"Dont Show Time".</summary>
        [Caption(Caption = @"Dont Show Time", LanguageId = @"")]
        tfDontShowTime,
    }
}
