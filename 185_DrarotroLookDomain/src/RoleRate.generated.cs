namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Role Rate
    /// Role rate details.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class RoleRate
    {
        /// <summary>
        /// Object ID
        /// Unique identifier of the role rates history row
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Price/Unit
        /// Amount an organization charges or is charged for each unit of the role
        /// </summary>
        public Nullable<double> PricePerUnit { get; set; }
        
        /// <summary>
        /// Price/Unit2
        /// Additional price per unit of the role
        /// </summary>
        public Nullable<double> PricePerUnit2 { get; set; }
        
        /// <summary>
        /// Price/Unit3
        /// Additional price per unit of the role
        /// </summary>
        public Nullable<double> PricePerUnit3 { get; set; }
        
        /// <summary>
        /// Price/Unit4
        /// Additional price per unit of the role
        /// </summary>
        public Nullable<double> PricePerUnit4 { get; set; }
        
        /// <summary>
        /// Price/Unit5
        /// Additional price per unit of the role
        /// </summary>
        public Nullable<double> PricePerUnit5 { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned by the user to the role
        /// </summary>
        public string RoleId { get; set; }
        
        /// <summary>
        /// Name
        /// Primary title or classification of the role
        /// </summary>
        public string RoleName { get; set; }
        
        /// <summary>
        /// Role Object ID
        /// Unique identifier of the role associated with the resource assignment
        /// </summary>
        public Nullable<int> RoleObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class RoleRate
        /// Provides information about the role rate
        /// </summary>
        public static class RoleRateMetadata
        {
            public const string CaptionId = "57443";
            public const string CaptionIdPlural = "57444";
            public const string PricePerUnit = "50997";
            public const string RoleObjectId = "1470";
        }
    }
}
