namespace Drarotro.Look.Domain
{
    using System;
    using System.Linq;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Role
    /// Role resource details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class Role
    {
        /// <summary>
        /// Calculate cost from units
        /// Indicates whether to calculate RoleAssignment.ActualCost from RoleAssignment.ActualUnits for activity roles
        /// </summary>
        public Nullable<bool> CalculateCostFromUnits { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned by the user to the role
        /// </summary>
        public string Id { get; set; }
        
        /// <summary>
        /// Name
        /// Primary title or classification of the role
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the role associated with the resource assignment
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Parent Object ID
        /// Unique identifier of the parent role
        /// </summary>
        public Nullable<int> ParentObjectId { get; set; }
        
        /// <summary>
        /// Responsibilities
        /// Description of the role
        /// </summary>
        public string Responsibilities { get; set; }
        
        /// <summary>
        /// Sequence Number
        /// Prioritizes the resource list so that the most important ones appear first and the least important ones appear last. The default is 1.
        /// </summary>
        public Nullable<int> SequenceNumber { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class Role
        /// Provides resource information.
        /// </summary>
        public static class RoleMetadata
        {
            public const string CaptionId = "1147";
            public const string CaptionIdPlural = "1395";
            public const string CalculateCostFromUnits = "51623";
            public const string Id = "1470";
            public const string Name = "1148";
            public const string Responsibilities = "20056";
            public const string SequenceNumber = "1317";
        }
    }
}
