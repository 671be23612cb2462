namespace Drarotro.Look.Domain
{
    using System;
    using System.Linq;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Hour
    /// Resource hours are hours that are worked, along with the time period, activity, and job with which they are associated. Resource hours are a part of timesheet management.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceHour
    {
        /// <summary>
        /// Activity Object ID
        /// Unique identifier of the activity to which the resource hours belong
        /// </summary>
        public Nullable<int> ActivityObjectId { get; set; }
        
        /// <summary>
        /// Actual Flag
        /// Indicates whether the timesheet resource hours have been upated to the resource assignment during timesheet approval. No = resource assignment actual units are derived from the timesheet resource hours. Yes = resource assignment actual units have been updated manually by the user.
        /// </summary>
        public Nullable<bool> ActivityTimesheetLinkFlag { get; set; }
        
        /// <summary>
        /// Regular Hours
        /// Resource hours worked within regular work time hours
        /// </summary>
        public Nullable<double> ApprovedHours { get; set; }
        
        /// <summary>
        /// Overtime Hours
        /// Resource hours worked outside of regular work hours
        /// </summary>
        public Nullable<double> ApprovedOvertimeHours { get; set; }
        
        /// <summary>
        /// Created
        /// Date the object was created
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
        
        /// <summary>
        /// User Name
        /// User name of the individual who created the object
        /// </summary>
        public string CreateUser { get; set; }
        
        /// <summary>
        /// Date
        /// Date the resource hours were logged
        /// </summary>
        public Nullable<System.DateTime> Date { get; set; }
        
        /// <summary>
        /// Last Updated
        /// The most recent date the object was updated
        /// </summary>
        public Nullable<System.DateTime> LastUpdateDate { get; set; }
        
        /// <summary>
        /// Updated By
        /// User name of the individual who last updated the object
        /// </summary>
        public string LastUpdateUser { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource hour
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Overhead Code Name
        /// Name of a valid resource code. Indicates where the overhead event occurred or how to categorize the resource hours
        /// </summary>
        public string OverheadCodeName { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource code valid for use as overhead code. Indicates where the overhead event occurred or how to categorize the resource hours
        /// </summary>
        public Nullable<int> OverheadCodeObjectId { get; set; }
        
        /// <summary>
        /// Project ID
        /// Unique identifier or number that is associated with a project this resource hour belongs to
        /// </summary>
        public string ProjectId { get; set; }
        
        /// <summary>
        /// Name
        /// Name of the project
        /// </summary>
        public string ProjectName { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project to which the resource hours belong
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// Resource Assignment Object ID
        /// Unique identifier of the resource assignment or role assignment to which the resource hours belong.
        /// </summary>
        public Nullable<int> ResourceAssignmentObjectId { get; set; }
        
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
        /// Unique identifier of the resource to which the resource hours belong
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// Status
        /// Indicates the approval status of the entered resource hours. Values include: Not Submitted, In Review, Rejected, Approved
        /// </summary>
        public string Status { get; set; }
        
        /// <summary>
        /// Period Object ID
        /// Unique identifier of the timesheet period
        /// </summary>
        public Nullable<int> TimesheetPeriodObjectId { get; set; }
        
        /// <summary>
        /// Regular Hours
        /// Resource hours worked within regular work time hours
        /// </summary>
        public Nullable<double> UnapprovedHours { get; set; }
        
        /// <summary>
        /// Overtime Hours
        /// Resource hours worked outside of regular work hours
        /// </summary>
        public Nullable<double> UnapprovedOvertimeHours { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceHour
        /// Provides resource hour information.
        /// </summary>
        public static class ResourceHourMetadata
        {
            public const string CaptionId = "50608";
            public const string CaptionIdPlural = "50609";
            public const string ActivityTimesheetLinkFlag = "51291";
            public const string ApprovedHours = "51286";
            public const string ApprovedOvertimeHours = "51289";
            public const string Date = "51292";
            public const string ProjectObjectId = "10030";
            public const string ResourceObjectId = "1144";
            public const string Status = "1152";
            public const string TimesheetPeriodObjectId = "1163";
            public const string UnapprovedHours = "51287";
            public const string UnapprovedOvertimeHours = "51288";
        }
    }
}
