namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Risk Type
    /// Risk type codes are user-defined codes for identifying the category or type of project-related risk.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class RiskType
    {
        /// <summary>
        /// Name
        /// Name of the risk type code, as specified by the user
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the risk type code
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Sequence Number
        /// Prioritizes the risk type code list so that the most important ones appear first and the least important ones appear last. The default is 1.
        /// </summary>
        public Nullable<int> SequenceNumber { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class RiskType
        /// Provides risk type information.
        /// </summary>
        public static class RiskTypeMetadata
        {
            public const string CaptionId = "50594";
            public const string CaptionIdPlural = "50595";
            public const string Name = "50594";
            public const string SequenceNumber = "51214";
        }
    }
}
