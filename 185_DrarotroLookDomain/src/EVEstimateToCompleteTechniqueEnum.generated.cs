using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     ETC (EstimateToCompleteTechnique) is used to update the project's ETC values.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum EVEstimateToCompleteTechniqueEnum {
        /// <summary>"Remaining Total Cost".</summary>
        [Caption(Caption = @"Remaining Total Cost", LanguageId = @"50710")]
        EE_Rem_hr,
        /// <summary>"(BAC - BCWP)".</summary>
        [Caption(Caption = @"(BAC - BCWP)", LanguageId = @"51425")]
        EE_PF_1,
        /// <summary>"(BAC - BCWP) * Custom".</summary>
        [Caption(Caption = @"(BAC - BCWP) * Custom", LanguageId = @"51426")]
        EE_PF_user,
        /// <summary>"(BAC - BCWP) / CPI".</summary>
        [Caption(Caption = @"(BAC - BCWP) / CPI", LanguageId = @"51427")]
        EE_PF_cpi,
        /// <summary>"(BAC - BCWP) / (CPI * SPI)".</summary>
        [Caption(Caption = @"(BAC - BCWP) / (CPI * SPI)", LanguageId = @"51428")]
        EE_PF_cpi_spi,
    }
}
