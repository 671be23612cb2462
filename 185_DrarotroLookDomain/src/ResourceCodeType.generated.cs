namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Codes
    /// Resource codes are user-defined codes. A type of resource code consists of code value and description details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceCodeType
    {
        /// <summary>
        /// Secure Code
        /// Indicates whether users may edit the code type. For example, if a user has the Actuals privilege in Resources, Roles and Approvals, that user would be allowed to edit resource codes of type “Secure” only if IsSecureCodes is set to “true.”
        /// </summary>
        public Nullable<bool> IsSecureCode { get; set; }
        
        /// <summary>
        /// Length
        /// Defines the maximum character length of code values for this code type.
        /// </summary>
        public Nullable<int> Length { get; set; }
        
        /// <summary>
        /// Name
        /// Name of the resource code type
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource code type
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Sequence Number
        /// Prioritizes the resource list so that the most important ones appear first and the least important ones appear last. The default is 1.
        /// </summary>
        public Nullable<int> SequenceNumber { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceCodeType
        /// Represents a code of code category using which we categories the resource using a code value.
        /// </summary>
        public static class ResourceCodeTypeMetadata
        {
            public const string CaptionId = "51610";
            public const string CaptionIdPlural = "1672";
            public const string IsSecureCode = "57273";
            public const string Length = "20379";
            public const string Name = "51610";
            public const string SequenceNumber = "1317";
        }
    }
}
