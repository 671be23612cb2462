using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Defines the format for e-mails sent by Drarotro via electronic mail to be brokered by the Common Mail System (CMS) component.
    ///     It corresponds to char(1) values from the ET_Internet enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum EmailProtocolEnum {
        /// <summary>"Internet".</summary>
        [Caption(Caption = @"Internet", LanguageId = @"1476")]
        ET_Internet,
        /// <summary>"MAPI".</summary>
        [Caption(Caption = @"MAPI", LanguageId = @"1477")]
        ET_MAPI,
    }
}
