namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Timesheet
    /// A timesheet is a record of the hours worked by a resource in relation to a given project activity and overhead code.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class Timesheet
    {
        /// <summary>
        /// Daily Timesheet
        /// Indicates whether the timesheet hours worked are logged based on a daily period
        /// </summary>
        public Nullable<bool> IsDaily { get; set; }
        
        /// <summary>
        /// Last Received Date
        /// Last day the timesheet was received for processing
        /// </summary>
        public Nullable<System.DateTime> LastReceivedDate { get; set; }
        
        /// <summary>
        /// Timesheet Notes
        /// Notes entered by the resource during timesheet entry
        /// </summary>
        public string Notes { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned to the resource
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Name
        /// Resource's full name
        /// </summary>
        public string ResourceName { get; set; }
        
        /// <summary>
        /// Resource Object ID
        /// Unique identifier of the resource associated with the timesheet
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// Status
        /// Indicates the approval status of the timesheet. Values include: Not Submitted, In Review, Rejected, Approved
        /// </summary>
        public string Status { get; set; }
        
        /// <summary>
        /// Timesheet Status Date
        /// Date on which the timesheet was last updated (for example: Submitted, Approved, or Rejected)
        /// </summary>
        public Nullable<System.DateTime> StatusDate { get; set; }
        
        /// <summary>
        /// Period Object ID
        /// Unique identifier of the timesheet period
        /// </summary>
        public Nullable<int> TimesheetPeriodObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class Timesheet
        /// Provides timesheet information.
        /// </summary>
        public static class TimesheetMetadata
        {
            public const string CaptionId = "1163";
            public const string CaptionIdPlural = "40010";
        }
    }
}
