namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Code
    /// Resource codes are user-defined codes. A type of resource code consists of code value and description details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceCode
    {
        /// <summary>
        /// Type Name
        /// Name of this resource code type. This value is only provided for convenience; its value is not stored in the database.
        /// </summary>
        public string CodeTypeName { get; set; }
        
        /// <summary>
        /// Type Object ID
        /// Unique identifier of the resource code type.
        /// </summary>
        public Nullable<int> CodeTypeObjectId { get; set; }
        
        /// <summary>
        /// Value
        /// Value of the code, as specified by the user.
        /// </summary>
        public string CodeValue { get; set; }
        
        /// <summary>
        /// Description
        /// Description of this code value, as defined by the user. Can be displayed in Projects.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource code. If not specified when inserting a resource code, then the database will automatically generate a code when saving.
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Parent Object ID
        /// Unique identifier of the parent resource code. This can only be set if the code has the same code type as the parent; otherwise, it will be ignored.
        /// </summary>
        public Nullable<int> ParentObjectId { get; set; }
        
        /// <summary>
        /// Sequence Number
        /// Prioritizes the resource codes list so that the most important ones appear first and the least important ones appear last. The default is 1.
        /// </summary>
        public Nullable<int> SequenceNumber { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceCode
        /// Provides resource code information.
        /// </summary>
        public static class ResourceCodeMetadata
        {
            public const string CaptionId = "51612";
            public const string CaptionIdPlural = "51613";
            public const string CodeTypeObjectId = "51610";
            public const string CodeValue = "51610";
            public const string Description = "51667";
            public const string ParentObjectId = "51978";
            public const string SequenceNumber = "1317";
        }
    }
}
