namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Shift Period
    /// Shift period rate details
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ShiftPeriod
    {
        /// <summary>
        /// Object ID
        /// Unique identifier of the shift period
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Start Hour
        /// The time at which the shift period starts.
        /// </summary>
        public Nullable<int> StartHour { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ShiftPeriod
        /// Provides information about shift periods for which rate hours have been assigned to resources.
        /// </summary>
        public static class ShiftPeriodMetadata
        {
            public const string CaptionId = "2708";
            public const string CaptionIdPlural = "51679";
            public const string StartHour = "51681";
        }
    }
}
