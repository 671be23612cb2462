namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Schedule Options
    /// Some options that control the calculation of the project schedule are stored per project.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ScheduleOptions
    {
        /// <summary>
        /// ID
        /// Unique identifier or number that is associated with a project this resource hour belongs to
        /// </summary>
        public string ProjectId { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// User Name
        /// The account user name of the user used to logon to the enterprise database
        /// </summary>
        public string UserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the user database object
        /// </summary>
        public Nullable<int> UserObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ScheduleOptions
        /// Provides schedule options information.
        /// </summary>
        public static class ScheduleOptionsMetadata
        {
            public const string CaptionId = "1080";
            public const string CaptionIdPlural = "2702";
            public const string UserName = "50012";
        }
    }
}
