using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Data type of a custom field (CustomField class on EPPM).
    ///     It corresponds to char(1) values from the FT_MONEY enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum DataTypeEnum {
        /// <summary>"Text".</summary>
        [Caption(Caption = @"Text", LanguageId = @"4299")]
        FT_TEXT,
        /// <summary>"Start Date".</summary>
        [Caption(Caption = @"Start Date", LanguageId = @"1151")]
        FT_START_DATE,
        /// <summary>"Finish Date".</summary>
        [Caption(Caption = @"Finish Date", LanguageId = @"1113")]
        FT_END_DATE,
        /// <summary>"Cost".</summary>
        [Caption(Caption = @"Cost", LanguageId = @"1109")]
        FT_MONEY,
        /// <summary>"Indicator".</summary>
        [Caption(Caption = @"Indicator", LanguageId = @"4311")]
        FT_STATICTYPE,
        /// <summary>"Integer".</summary>
        [Caption(Caption = @"Integer", LanguageId = @"3088")]
        FT_INT,
        /// <summary>"Number".</summary>
        [Caption(Caption = @"Number", LanguageId = @"4298")]
        FT_FLOAT_2_DECIMALS,
        /// <summary>"PickList".</summary>
        [Caption(Caption = @"PickList", LanguageId = @"")]
        FT_CODE,
    }
}
