namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// User Defined Fields
    /// User defined fields (UDFs) are user-defined database fields that can be associated with an enterprise project. This class represents a UDF assignment (associating one UDF value with one project).
    /// </summary>
    [GeneratedCode("LookT4", "1.0")]
    public class UDFAssignment
    {
        /// <summary>
        /// Type Object ID
        /// Unique identifier of the user-defined field type
        /// </summary>
        public Nullable<int> TypeObjectId { get; set; }
        
        /// <summary>
        /// Code Object ID
        /// Unique identifier of the user-defined field value (if the code field
        /// type is specified)
        /// </summary>
        public Nullable<int> CodeObjectId { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined cost value for an assignment (if not null, value is non-null
        /// only if the user-defined field type is of type 'Double').
        /// </summary>
        public Nullable<double> CostValue { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined integer assignment value (if not null, value is non-null
        /// only if the user-defined field type is of type 'Int').
        /// </summary>
        public Nullable<int> IntegerValue { get; set; }
        
        /// <summary>
        /// Indicator
        /// User-defined indicator value: 'Y', 'y', 'N', 'n' or null.
        /// </summary>
        public string IndicatorValue { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined double value for an assignment (if not null, value is non-null
        /// only if the user-defined field type is of type 'Double').
        /// </summary>
        public Nullable<double> DoubleValue { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined text value for an assignment (if not null, value is non-null
        /// only if the user-defined field type is of type 'Text').
        /// </summary>
        public string TextValue { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined planning start value (if not null, value is non-null
        /// only if the user-defined field type is of type 'StartDate').
        /// </summary>
        public Nullable<System.DateTime> StartDateValue { get; set; }
        
        /// <summary>
        /// Value
        /// User-defined planning finish value (if not null, value is non-null
        /// only if the user-defined field type is of type 'FinishDate').
        /// </summary>
        public Nullable<System.DateTime> FinishDateValue { get; set; }
    }
}
