namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Code Assignment
    /// Resource code assignment details assigned to resources.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceCodeAssignment
    {
        /// <summary>
        /// Description
        /// Description of the code value
        /// </summary>
        public string ResourceCodeDescription { get; set; }
        
        /// <summary>
        /// Code Object ID
        /// Unique identifier of the resource code. If not provided, the database will automatically generate a code after saving.
        /// </summary>
        public Nullable<int> ResourceCodeObjectId { get; set; }
        
        /// <summary>
        /// Name
        /// Name of the resource code type
        /// </summary>
        public string ResourceCodeTypeName { get; set; }
        
        /// <summary>
        /// Type Object ID
        /// Unique identifier of the resource code type to which the code belongs.
        /// </summary>
        public Nullable<int> ResourceCodeTypeObjectId { get; set; }
        
        /// <summary>
        /// Value
        /// Value of the code, as specified by the user.
        /// </summary>
        public string ResourceCodeValue { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assign to the resource or role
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
        /// Metadata for the attributes in class ResourceCodeAssignment
        /// Represents an assignment of a resource code value to a resource.
        /// </summary>
        public static class ResourceCodeAssignmentMetadata
        {
            public const string CaptionId = "51900";
            public const string CaptionIdPlural = "51901";
            public const string ResourceCodeObjectId = "50834";
            public const string ResourceObjectId = "1144";
        }
    }
}
