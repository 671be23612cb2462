using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     This value defines the date order used in both the Date and Time columns.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum DateOrderEnum {
        /// <summary>"Month. Day. Year".</summary>
        [Caption(Caption = @"Month. Day. Year", LanguageId = @"")]
        doMDY,
        /// <summary>"Day. Month. Year".</summary>
        [Caption(Caption = @"Day. Month. Year", LanguageId = @"")]
        doDMY,
        /// <summary>"Year. Month. Day".</summary>
        [Caption(Caption = @"Year. Month. Day", LanguageId = @"")]
        doYMD,
    }
}
