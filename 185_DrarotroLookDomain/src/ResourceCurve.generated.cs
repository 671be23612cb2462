namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Curve
    /// Resource curve represents time distribution of resource assignment units, according to a preset distribution pattern.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceCurve
    {
        /// <summary>
        /// Primary Flag
        /// Indicates whether this curve serves as the rightmost column on the 'Resource Curves' tab
        /// </summary>
        public Nullable<bool> IsDefault { get; set; }
        
        /// <summary>
        /// Name
        /// Name of the curve
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the curve
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceCurve
        /// Provides resource curve information.
        /// </summary>
        public static class ResourceCurveMetadata
        {
            public const string CaptionId = "57172";
            public const string CaptionIdPlural = "57173";
            public const string IsDefault = "20161";
            public const string Name = "57174";
        }
    }
}
