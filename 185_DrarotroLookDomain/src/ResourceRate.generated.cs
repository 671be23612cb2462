namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Rate
    /// Resource rate details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceRate
    {
        /// <summary>
        /// Effective Date
        /// Resource rate effective date
        /// </summary>
        public Nullable<System.DateTime> EffectiveDate { get; set; }
        
        /// <summary>
        /// Max Units/Time
        /// Maximum percentage of time that the resource can receive new assignments. Represents the percentage of a resource's workload that is already assigned.
        /// </summary>
        public Nullable<double> MaxUnitsPerTime { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource or role rate row
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Price/Unit
        /// Amount an organization charges or is charged for each unit of the resource
        /// </summary>
        public Nullable<double> PricePerUnit { get; set; }
        
        /// <summary>
        /// Price/Unit2
        /// Additional price per unit of the resource. Price/Unit2 is not used by default.
        /// </summary>
        public Nullable<double> PricePerUnit2 { get; set; }
        
        /// <summary>
        /// Price/Unit3
        /// Additional price per unit of the resource. Price/Unit3 is not used by default.
        /// </summary>
        public Nullable<double> PricePerUnit3 { get; set; }
        
        /// <summary>
        /// Price/Unit4
        /// Additional price per unit of the resource. Price/Unit4 is not used by default.
        /// </summary>
        public Nullable<double> PricePerUnit4 { get; set; }
        
        /// <summary>
        /// Price/Unit5
        /// Additional price per unit of the resource. Price/Unit5 is not used by default.
        /// </summary>
        public Nullable<double> PricePerUnit5 { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned to the resource
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Name
        /// Resource's full name
        /// </summary>
        public string ResourceName { get; set; }
        
        /// <summary>
        /// Resource Object ID
        /// Unique identifier of the resource associated with the resource assignment
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// Shift Period Object ID
        /// Unique identifier of the shift period associated with the resource assignment
        /// </summary>
        public Nullable<int> ShiftPeriodObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceRate
        /// Provides resource rate information.
        /// </summary>
        public static class ResourceRateMetadata
        {
            public const string CaptionId = "50610";
            public const string CaptionIdPlural = "50611";
            public const string EffectiveDate = "51297";
            public const string MaxUnitsPerTime = "51260";
            public const string PricePerUnit = "50997";
        }
    }
}
