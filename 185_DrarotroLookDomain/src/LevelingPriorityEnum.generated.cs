using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents a priority number.
    ///     Higher priority level numbers take precedence (priority of Level first vs. level second) in resource sharing when leveling. Essentially, the higher the priority value, the less likely the leveling will be delayed.
    ///     It corresponds to char(2) values from the PT_Lowest enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum LevelingPriorityEnum {
        /// <summary>"1 - Top".</summary>
        [Caption(Caption = @"1 - Top", LanguageId = @"1040")]
        PT_Top,
        /// <summary>"2 - High".</summary>
        [Caption(Caption = @"2 - High", LanguageId = @"1041")]
        PT_High,
        /// <summary>"3 - Normal".</summary>
        [Caption(Caption = @"3 - Normal", LanguageId = @"1042")]
        PT_Normal,
        /// <summary>"4 - Low".</summary>
        [Caption(Caption = @"4 - Low", LanguageId = @"1043")]
        PT_Low,
        /// <summary>"5 - Lowest".</summary>
        [Caption(Caption = @"5 - Lowest", LanguageId = @"1044")]
        PT_Lowest,
    }
}
