using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     DurationQuantityType determines if the display of durations and units will be Hours, Days, Weeks, etc.
    ///     It corresponds to the char(1) values from the QT_Hour in the UserPreference class on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum DurationQuantityTypeEnum {
        /// <summary>"QT_Minute".</summary>
        [Caption(Caption = @"QT_Minute", LanguageId = @"")]
        QT_Minute,
        /// <summary>"QT_Hour".</summary>
        [Caption(Caption = @"QT_Hour", LanguageId = @"")]
        QT_Hour,
        /// <summary>"QT_Day".</summary>
        [Caption(Caption = @"QT_Day", LanguageId = @"")]
        QT_Day,
        /// <summary>"QT_Week".</summary>
        [Caption(Caption = @"QT_Week")]
        QT_Week,
        /// <summary>"QT_Month".</summary>
        [Caption(Caption = @"QT_Month")]
        QT_Month,
        /// <summary>"QT_Year".</summary>
        [Caption(Caption = @"QT_Year")]
        QT_Year,
    }
}
