using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     This indicator describes where the prime rate is picked up from for resource assignments (PricePerUnit attribute in Microsoft Project).
    ///     It corresponds to char(1) values from the ST_Custom enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum RateSourceEnum {
        /// <summary>"Override".</summary>
        [Caption(Caption = @"Override", LanguageId = @"5931")]
        ST_Custom,
        /// <summary>"Resource".</summary>
        [Caption(Caption = @"Resource", LanguageId = @"1144")]
        ST_Rsrc,
        /// <summary>"Role".</summary>
        [Caption(Caption = @"Role", LanguageId = @"1147")]
        ST_Role,
    }
}
