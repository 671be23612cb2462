namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Assignment Spreadsheet
    /// Resource assignment spread across a given period.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceAssignmentPeriodActual
    {
        /// <summary>
        /// Activity Object ID
        /// Unique identifier of the activity associated with the resource assignment
        /// </summary>
        public Nullable<int> ActivityObjectId { get; set; }
        
        /// <summary>
        /// Cost
        /// Actual cost incurred on the activity
        /// </summary>
        public Nullable<double> ActualCost { get; set; }
        
        /// <summary>
        /// Unit
        /// A unit of measurement factor used to assign the amount of time it will take an individual to accomplish an activity 
        /// </summary>
        public Nullable<double> ActualUnits { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of a financial period that the user has opened by running Projects to Financial Periods.
        /// </summary>
        public Nullable<int> FinancialPeriodObjectId { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project this resource assignment belongs to
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// Spread Object ID
        /// Unique identifier of the resource assignment associated with the spreadsheet.
        /// </summary>
        public Nullable<int> ResourceAssignmentObjectId { get; set; }
        
        /// <summary>
        /// Resource Type
        /// Defines the type of Drarotro resource such as Labor, Nonlabor, and Material.
        /// </summary>
        public string ResourceType { get; set; }
        
        /// <summary>
        /// WBS Object ID
        /// Unique identifier of the WBS element to which the log belongs
        /// </summary>
        public Nullable<int> WBSObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceAssignmentPeriodActual
        /// Provides information about the resource assignment that spreads the actuals for a resource assignment.
        /// </summary>
        public static class ResourceAssignmentPeriodActualMetadata
        {
            public const string CaptionId = "57356";
            public const string CaptionIdPlural = "57356";
            public const string ActivityObjectId = "1158";
            public const string ActualCost = "1074";
            public const string ActualUnits = "30260";
            public const string FinancialPeriodObjectId = "30872";
            public const string ProjectObjectId = "10030";
            public const string ResourceAssignmentObjectId = "57359";
        }
    }
}
