namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Role Limit
    /// Role rate limits are set on roles to limit the availability of a resource in a given time.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class RoleLimit
    {
        /// <summary>
        /// Effective Date
        /// Date when resource availability begins to change
        /// </summary>
        public Nullable<System.DateTime> EffectiveDate { get; set; }
        
        /// <summary>
        /// Max Units/Time
        /// Maximum percentage of time that the resource can receive new assignments. Represents the percentage of a resource's workload that is already assigned.
        /// </summary>
        public Nullable<double> MaxUnitsPerTime { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the row of maximum percentage data
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Role Object ID
        /// Unique identifier of the role that the rate limits applies to
        /// </summary>
        public Nullable<int> RoleObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class RoleLimit
        /// Provides role limit information.
        /// </summary>
        public static class RoleLimitMetadata
        {
            public const string CaptionId = "57535";
            public const string CaptionIdPlural = "57536";
            public const string EffectiveDate = "51297";
            public const string MaxUnitsPerTime = "51260";
            public const string RoleObjectId = "1470";
        }
    }
}
