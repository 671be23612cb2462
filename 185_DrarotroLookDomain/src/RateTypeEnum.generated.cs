using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Identifies the five costs per quantity rates for a resource (PricePerUnit attribute in Microsoft Project).
    ///     It corresponds to char(1) values from the COST_PER_QTY enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum RateTypeEnum {
        /// <summary>"Price / Unit".</summary>
        [Caption(Caption = @"Price / Unit", LanguageId = @"50997")]
        COST_PER_QTY,
        /// <summary>"Price / Unit2".</summary>
        [Caption(Caption = @"Price / Unit2", LanguageId = @"")]
        COST_PER_QTY2,
        /// <summary>"Price / Unit3".</summary>
        [Caption(Caption = @"Price / Unit3", LanguageId = @"")]
        COST_PER_QTY3,
        /// <summary>"Price / Unit4".</summary>
        [Caption(Caption = @"Price / Unit4", LanguageId = @"")]
        COST_PER_QTY4,
        /// <summary>"Price / Unit5".</summary>
        [Caption(Caption = @"Price / Unit5", LanguageId = @"")]
        COST_PER_QTY5,
    }
}
