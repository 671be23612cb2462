namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Shift
    /// Shift Rate details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class Shift
    {
        /// <summary>
        /// Named
        /// Name of the resource shift rate.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource shift rate.
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class Shift
        /// Provides shift information.
        /// </summary>
        public static class ShiftMetadata
        {
            public const string CaptionId = "51676";
            public const string CaptionIdPlural = "51677";
            public const string Name = "51676";
        }
    }
}
