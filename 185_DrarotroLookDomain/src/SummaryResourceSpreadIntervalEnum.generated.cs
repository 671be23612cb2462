using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the Spread Interval. undocumented.
    ///     It corresponds to char(2) values from the SP_Month enum class on Professional.Common.Types.GR.SummaryResourceSpreadInterval on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum SummaryResourceSpreadIntervalEnum {
        /// <summary>"Month".</summary>
        [Caption(Caption = @"Month", LanguageId = @"1467")]
        SP_Month,
        /// <summary>"Week".</summary>
        [Caption(Caption = @"Week", LanguageId = @"1433")]
        SP_Week,
    }
}
