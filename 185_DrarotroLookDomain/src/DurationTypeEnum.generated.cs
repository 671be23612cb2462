using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     This property defines how duration and resource units are affected when the duration, resource unit, or duration per time unit is changed.
    /// It corresponds to char (1) values from the DT_FixedQty enum class on Drarotro.Com.E5.Contracts.BusinessObjects.Enum.DurationType on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum DurationTypeEnum {
        /// <summary>"Fixed Units/Time".</summary>
        [Caption(Caption = @"Fixed Units/Time", LanguageId = @"1430")]
        DT_FixedRate,
        /// <summary>"Fixed Duration and Units/Time".</summary>
        [Caption(Caption = @"Fixed Duration and Units/Time", LanguageId = @"1024")]
        DT_FixedDrtn,
        /// <summary>"Fixed Units".</summary>
        [Caption(Caption = @"Fixed Units", LanguageId = @"1025")]
        DT_FixedQty,
        /// <summary>"Fixed Duration & Units".</summary>
        [Caption(Caption = @"Fixed Duration & Units", LanguageId = @"3742")]
        DT_FixedDUR2,
    }
}
