using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Represents the resource type set on the resource (ResourceType attribute in Microsoft Project).
    ///     It corresponds to the char(8) values from the RT_Equip enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ResourceTypeEnum {
        /// <summary>"Labor".</summary>
        [Caption(Caption = @"Labor", LanguageId = @"1451")]
        RT_Labor,
        /// <summary>"Nonlabor".</summary>
        [Caption(Caption = @"Nonlabor", LanguageId = @"1717")]
        RT_Equip,
        /// <summary>"Material".</summary>
        [Caption(Caption = @"Material", LanguageId = @"4307")]
        RT_Mat,
    }
}
