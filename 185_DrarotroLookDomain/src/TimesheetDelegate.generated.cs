namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Timesheet Delegate
    /// A timesheet delegate is a member of the project team who can approve timesheets on behalf of a resource.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class TimesheetDelegate
    {
        /// <summary>
        /// Active
        /// Indicates whether the object is active
        /// </summary>
        public Nullable<bool> ActiveFlag { get; set; }
        
        /// <summary>
        /// User Name
        /// User name of the delegate
        /// </summary>
        public string ApproverUserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the delegate
        /// </summary>
        public Nullable<int> ApproverUserObjectId { get; set; }
        
        /// <summary>
        /// Email
        /// Email of the delegate user the Approver wants to delegate timesheet approvals to
        /// </summary>
        public string DelegateUserEmailAddress { get; set; }
        
        /// <summary>
        /// Name
        /// Username of the delegate user the Approver wants to delegate timesheet approvals to
        /// </summary>
        public string DelegateUserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the delegate user the Approver wants to delegate timesheet approvals to
        /// </summary>
        public Nullable<int> DelegateUserObjectId { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the timesheet delegate
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class TimesheetDelegate
        /// Provides timesheet delegate information.
        /// </summary>
        public static class TimesheetDelegateMetadata
        {
            public const string CaptionId = "57584";
            public const string CaptionIdPlural = "57585";
        }
    }
}
