using System;
using System.Windows;

namespace         A
{
    /// <summary>
    /// Error messages thrown by various components.
    /// </summary>
    internal static class ComponentErrorMessages
    {
        /// <summary>
        /// Unknown range name: {0}.
        /// </summary>
        public const string W = "Unknown range name: {0}.";

        /// <summary>
        /// Unknown function name: {0}.
        /// </summary>
        public const string P = "Unknown function name: {0}.";

        /// <summary>
        /// Wrong number of arguments to {0}.
        /// </summary>
        public const string U = "Wrong number of arguments to {0}.";

        /// <summary>
        /// Wrong argument type to {0}.
        /// </summary>
        public const string I = "Wrong argument type to {0}.";

        /// <summary>
        /// Wrong argument type.
        /// </summary>
        public const string O = "Wrong argument type.";

        /// <summary>
        /// Wrong argument type or missing argument to {0}.
        /// </summary>
        public const string K = "Wrong argument type or missing argument to {0}.";

        /// <summary>
        /// Argument out of range: {0}.
        /// </summary>
        public const string J = "Argument out of range: {0}.";

        /// <summary>
        /// Argument negative: {0}.
        /// </summary>
        public const string V = "Argument negative: {0}.";

        /// <summary>
        /// Argument not positive: {0}.
        /// </summary>
        public const string WN = "Argument not positive: {0}.";

        /// <summary>
        /// Arguments have different signs.
        /// </summary>
        public const string NN = "Arguments have different signs.";

        /// <summary>
        /// Argument must be a range.
        /// </summary>
        public const string PN = "Argument must be a range.";

        /// <summary>
        /// Argument is not an error.
        /// </summary>
        public const string SN = "Argument is not an error.";

        /// <summary>
        /// Argument is too small: {0}.
        /// </summary>
        public const string UN = "Argument is too small: {0}.";

        /// <summary>
        /// Argument is too large: {0}.
        /// </summary>
        public const string ZN = "Argument is too large: {0}.";

        /// <summary>
        /// Argument {0} is larger than {1}.
        /// </summary>
        public const string RN = "Argument {0} is larger than {1}.";

        /// <summary>
        /// Wrong argument value {0} of function {1}. It should be one of {2}.
        /// </summary>
        public const string QN = "Wrong argument value {0} of function {1}. It should be one of {2}.";

        /// <summary>
        /// Argument {0} of function {1} must be before argument {2}.
        /// </summary>
        public const string IN = "Argument {0} of function {1} must be before argument {2}.";

        /// <summary>
        /// Could not compute.
        /// </summary>
        public const string LN = "Could not compute.";

        /// <summary>
        /// Invalid range.
        /// </summary>
        public const string ON = "Invalid range.";

        /// <summary>
        /// No result.
        /// </summary>
        public const string HN = "No result.";

        /// <summary>
        /// No valid data.
        /// </summary>
        public const string XN = "No valid data.";

        /// <summary>
        /// Not a number: {0}.
        /// </summary>
        public const string TN = "Not a number: {0}.";

        /// <summary>
        /// Overflow
        /// </summary>
        public const string FN = "Overflow";

        /// <summary>
        /// Infinity
        /// </summary>
        public const string AN = "Infinity";

        /// <summary>
        /// Negative infinity
        /// </summary>
        public const string BN = "Negative infinity";

        /// <summary>
        /// Division by zero.
        /// </summary>
        public const string EN = "Division by zero.";

        /// <summary>
        /// Cannot parse text: {0}.
        /// </summary>
        public const string KN = "Cannot parse text: {0}.";

        /// <summary>
        /// Incompatible matrix sizes.
        /// </summary>
        public const string CN = "Incompatible matrix sizes.";

        /// <summary>
        /// Range has no entry corresponding to this cell.
        /// </summary>
        public const string JN = "Range has no entry corresponding to this cell.";

        /// <summary>
        /// Unknown sheet name.
        /// </summary>
        public const string VN = "Unknown sheet name.";

        /// <summary>
        /// The operator {0} cannot be applied to operand of type '{1}'.
        /// </summary>
        public const string YN = "The operator {0} cannot be applied to operand of type '{1}'.";

        /// <summary>
        /// The operator {0} cannot be applied to operands of type '{1}' and '{2}'.
        /// </summary>
        public const string DN = "The operator {0} cannot be applied to operands of type '{1}' and '{2}'.";

        /// <summary>
        /// Operand '{0}' of type '{1}' cannot be converted to type '{2}'.
        /// </summary>
        public const string GN = "Operand '{0}' of type '{1}' cannot be converted to type '{2}'.";

        /// <summary>
        /// More than one match found in {0} evaluation.
        /// </summary>
        public const string MN = "More than one match found in {0} evaluation.";

        /// <summary>
        /// No matches found in {0} evaluation.
        /// </summary>
        public const string WP = "No matches found in {0} evaluation.";
        
    }
}
