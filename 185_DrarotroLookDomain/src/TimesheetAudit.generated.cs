namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Timesheet Audit
    /// Timesheet audit history holds information about the audit details of a timesheet
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class TimesheetAudit
    {
        /// <summary>
        /// User Name
        /// User name of the user that approved the timesheet
        /// </summary>
        public string ApproverUserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the user that approved the timesheet
        /// </summary>
        public Nullable<int> ApproverUserObjectId { get; set; }
        
        /// <summary>
        /// Audit Date
        /// Date the user audited the timesheet hours
        /// </summary>
        public Nullable<System.DateTime> AuditDate { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the object
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Regular Overhead Hours
        /// Overhead hours worked by the resource within regular work time hours
        /// </summary>
        public Nullable<double> OverheadHours { get; set; }
        
        /// <summary>
        /// Overtime Overhead Hours
        /// Overhead hours worked by the resource outside of regular work hours
        /// </summary>
        public Nullable<double> OverheadOvertimeHours { get; set; }
        
        /// <summary>
        /// Pending Overhead Regular Units
        /// Pending overhead hours worked by the resource within regular work time hours
        /// </summary>
        public Nullable<double> PendingOverheadHours { get; set; }
        
        /// <summary>
        /// Pending Overhead Overtime Hours
        /// Pending overhead hours worked by the resource outside of regular work hours
        /// </summary>
        public Nullable<double> PendingOverheadOvertimeHours { get; set; }
        
        /// <summary>
        /// Pending Task Reg.Hours
        /// Pending resource hours worked directly on activities within regular work time hours
        /// </summary>
        public Nullable<double> PendingProjectHours { get; set; }
        
        /// <summary>
        /// Pending Task Actual Overtime Hours
        /// Pending resource hours worked directly on activities outside of regular work hours
        /// </summary>
        public Nullable<double> PendingProjectOvertimeHours { get; set; }
        
        /// <summary>
        /// Regular Task Hours
        /// Resource hours worked directly on activities within regular work time hours
        /// </summary>
        public Nullable<double> ProjectHours { get; set; }
        
        /// <summary>
        /// Project ID
        /// Unique identifier or number that is associated with a project this resource hour belongs to
        /// </summary>
        public string ProjectId { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// Overtime Task Hours
        /// Resource hours worked directly on activities outside regular work hours
        /// </summary>
        public Nullable<double> ProjectOvertimeHours { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned to the resource
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Name
        /// Resource's name
        /// </summary>
        public string ResourceName { get; set; }
        
        /// <summary>
        /// Resource Object ID
        /// Unique identifier of the resource
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// Timesheet Activity Status
        /// Indicates the status of the timesheet activities during the audit period
        /// </summary>
        public string TimesheetActivityStatus { get; set; }
        
        /// <summary>
        /// Timesheet Approving As
        /// The role (within Drarotro Resource Manager) that the user is operating under during approval
        /// </summary>
        public string TimesheetApprovingAs { get; set; }
        
        /// <summary>
        /// Timesheet Period End Date
        /// End date of the timesheet audit period
        /// </summary>
        public Nullable<System.DateTime> TimesheetPeriodEndDate { get; set; }
        
        /// <summary>
        /// Timesheet Period Object ID
        /// Unique identifier of the timesheet period
        /// </summary>
        public Nullable<int> TimesheetPeriodObjectId { get; set; }
        
        /// <summary>
        /// Timesheet Period Start Date
        /// Start date of the timesheet audit period
        /// </summary>
        public Nullable<System.DateTime> TimesheetPeriodStartDate { get; set; }
        
        /// <summary>
        /// Timesheet Status
        /// Indicates the approval status of the timesheet. Values include: Not Submitted, In Review, Rejected, Approved
        /// </summary>
        public string TimesheetStatus { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class TimesheetAudit
        /// Provides timesheet audit information.
        /// </summary>
        public static class TimesheetAuditMetadata
        {
            public const string CaptionId = "57561";
            public const string CaptionIdPlural = "57561";
        }
    }
}
