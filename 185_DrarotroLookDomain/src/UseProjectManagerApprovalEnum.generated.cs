using System.CodeDom.Compiler;
namespace Drarotro.Look.Domain {
    /// <summary>
    ///     PM Approval Setting allow you to specify that resource managers must wait until project managers approve timesheets before they themselves can approve them, or you can allow approval to occur in any order. For example, while a project manager can always forego approval if a resource manager approves the timesheet first, you can configure the Resource Management module to allow project managers to see a summary of all projects, across the different units, listed on the approved timesheet. This setting may be used because although a project manager can always forego approval if a resource manager approves the timesheet first.
    /// 
    /// It corresponds to char(10) values from the AT_Any enum class on Professional.Common.Types.GR.ApprovalType on EPPM.
    /// </summary>
    [GeneratedCodeAttribute("LookT4", "1.2")]
    public enum UseProjectManagerApprovalEnum {
        /// <summary>"PM before RM".</summary>
        [Caption(Caption = @"PM before RM", LanguageId = @"51429")]
        AT_PM_RM,
        /// <summary>"Any Order".</summary>
        [Caption(Caption = @"Any Order", LanguageId = @"51430")]
        AT_Any,
    }
}
