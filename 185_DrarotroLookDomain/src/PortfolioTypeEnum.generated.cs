using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Type of workgroup to which the project belongs:
    ///      MAN = Manual.
    ///      AUTO = Auto-Maintained.
    ///      EPS =  Enterprise Project Structure.
    /// 	 PROJ_CODE = Project Code.
    /// 	It corresponds to char(10) values from the PT_PROJ_CODE enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum PortfolioTypeEnum {
        /// <summary>"Manual".</summary>
        [Caption(Caption = @"Manual", LanguageId = @"51446")]
        PT_MAN,
        /// <summary>"Auto-Maintained".</summary>
        [Caption(Caption = @"Auto-Maintained", LanguageId = @"51445")]
        PT_AUTO,
        /// <summary>"EPS".</summary>
        [Caption(Caption = @"EPS", LanguageId = @"1877")]
        PT_EPS,
        /// <summary>"Project Code".</summary>
        [Caption(Caption = @"Project Code", LanguageId = @"1878")]
        PT_PROJ_CODE,
    }
}
