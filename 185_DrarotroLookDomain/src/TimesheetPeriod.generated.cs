namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Timesheet Period
    /// Timesheet period history holds information about the end status of each timesheet period.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class TimesheetPeriod
    {
        /// <summary>
        /// End Date
        /// End date of the timesheet period
        /// </summary>
        public Nullable<System.DateTime> EndDate { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the timesheet period
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Start Date
        /// Start date of the timesheet period
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class TimesheetPeriod
        /// Provides information about timesheet periods.
        /// </summary>
        public static class TimesheetPeriodMetadata
        {
            public const string CaptionId = "1844";
            public const string CaptionIdPlural = "50641";
            public const string EndDate = "30107";
            public const string StartDate = "1151";
        }
    }
}
