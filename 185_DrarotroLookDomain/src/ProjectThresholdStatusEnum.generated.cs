using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     Explains whether to update project progress with the settings in project thresholds. By default, project thresholds are not included while calculating the progress information for the project.
    ///     It corresponds to char(1) values from the TS_Enable enum class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum ProjectThresholdStatusEnum {
        /// <summary>"Enabled".</summary>
        [Caption(Caption = @"Enabled", LanguageId = @"1379")]
        TS_Enable,
        /// <summary>"Disabled".</summary>
        [Caption(Caption = @"Disabled", LanguageId = @"1380")]
        TS_Disable,
    }
}
