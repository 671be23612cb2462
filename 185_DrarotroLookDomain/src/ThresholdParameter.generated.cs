namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Threshold Parameter Object has the methods to get or set values to project threshold parameters.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ThresholdParameter
    {
        /// <summary>
        /// Name
        /// Name of the threshold
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the threshold parameter
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Type
        /// Indicates if the threshold is set for a project or resources and roles independent of a project.
        /// </summary>
        public string Type { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ThresholdParameter
        /// Contains a threshold parameter assigned to a spread project
        /// </summary>
        public static class ThresholdParameterMetadata
        {
            public const string CaptionId = "50634";
            public const string CaptionIdPlural = "50635";
            public const string Name = "50634";
            public const string Type = "51376";
        }
    }
}
