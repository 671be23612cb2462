namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Spread By Date Range
    /// Spreads resource assignment data by a given date range
    /// </summary>
    [GeneratedCode("LookT4", "1.0")]
    public class ResourceAssignmentSpread
    {
        /// <summary>
        /// Start Date
        /// The beginning of a spread period for the resource assignment.
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        
        /// <summary>
        /// End Date
        /// The end of a spread period for the resource assignment.
        /// </summary>
        public Nullable<System.DateTime> EndDate { get; set; }
        
        /// <summary>
        /// Spread Period Type
        /// Used in the Ending Period property of the ResourceAssignment.SpreadUnitsByPeriod method and in the Start Period property of the ResourceAssignment.GetUnitSpreadByPeriod method.
        /// </summary>
        public string PeriodType { get; set; }
    }
}
