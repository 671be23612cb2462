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
        public const string UnknownRangeName = "Unknown range name: {0}.";

        /// <summary>
        /// Unknown function name: {0}.
        /// </summary>
        public const string UnknownFunctionName = "Unknown function name: {0}.";

        /// <summary>
        /// Wrong number of arguments to {0}.
        /// </summary>
        public const string WrongArgumentCount = "Wrong number of arguments to {0}.";

        /// <summary>
        /// Wrong argument type to {0}.
        /// </summary>
        public const string WrongArgumentType = "Wrong argument type to {0}.";

        /// <summary>
        /// Wrong argument type.
        /// </summary>
        public const string WrongArgumentType2 = "Wrong argument type.";

        /// <summary>
        /// Wrong argument type or missing argument to {0}.
        /// </summary>
        public const string WrongArgumentTypeOrMissing = "Wrong argument type or missing argument to {0}.";

        /// <summary>
        /// Argument out of range: {0}.
        /// </summary>
        public const string ArgumentOutOfRange = "Argument out of range: {0}.";

        /// <summary>
        /// Argument negative: {0}.
        /// </summary>
        public const string ArgumentNegative = "Argument negative: {0}.";

        /// <summary>
        /// Argument not positive: {0}.
        /// </summary>
        public const string ArgumentNotPositive = "Argument not positive: {0}.";

        /// <summary>
        /// Arguments have different signs.
        /// </summary>
        public const string ArgumentsHaveDifferentSigns = "Arguments have different signs.";

        /// <summary>
        /// Argument must be a range.
        /// </summary>
        public const string ArgumentNotARange = "Argument must be a range.";

        /// <summary>
        /// Argument is not an error.
        /// </summary>
        public const string ArgumentNotAnError = "Argument is not an error.";

        /// <summary>
        /// Argument is too small: {0}.
        /// </summary>
        public const string ArgumentTooSmall = "Argument is too small: {0}.";

        /// <summary>
        /// Argument is too large: {0}.
        /// </summary>
        public const string ArgumentTooLarge = "Argument is too large: {0}.";

        /// <summary>
        /// Argument {0} is larger than {1}.
        /// </summary>
        public const string ArgumentLargerThan = "Argument {0} is larger than {1}.";

        /// <summary>
        /// Wrong argument value {0} of function {1}. It should be one of {2}.
        /// </summary>
        public const string WrongArgumentEnumValue = "Wrong argument value {0} of function {1}. It should be one of {2}.";

        /// <summary>
        /// Argument {0} of function {1} must be before argument {2}.
        /// </summary>
        public const string ArgumentMustBeBefore = "Argument {0} of function {1} must be before argument {2}.";

        /// <summary>
        /// Could not compute.
        /// </summary>
        public const string CouldNotCompute = "Could not compute.";

        /// <summary>
        /// Invalid range.
        /// </summary>
        public const string InvalidRange = "Invalid range.";

        /// <summary>
        /// No result.
        /// </summary>
        public const string NoResult = "No result.";

        /// <summary>
        /// No valid data.
        /// </summary>
        public const string NoValidData = "No valid data.";

        /// <summary>
        /// Not a number: {0}.
        /// </summary>
        public const string NotANumber = "Not a number: {0}.";

        /// <summary>
        /// Overflow
        /// </summary>
        public const string Overflow = "Overflow";

        /// <summary>
        /// Infinity
        /// </summary>
        public const string Infinity = "Infinity";

        /// <summary>
        /// Negative infinity
        /// </summary>
        public const string NegativeInfinity = "Negative infinity";

        /// <summary>
        /// Division by zero.
        /// </summary>
        public const string DivisionByZero = "Division by zero.";

        /// <summary>
        /// Cannot parse text: {0}.
        /// </summary>
        public const string CannotParseText = "Cannot parse text: {0}.";

        /// <summary>
        /// Incompatible matrix sizes.
        /// </summary>
        public const string IncompatibleMatrixSizes = "Incompatible matrix sizes.";

        /// <summary>
        /// Range has no entry corresponding to this cell.
        /// </summary>
        public const string RangeHasNoCorrespondingCell = "Range has no entry corresponding to this cell.";

        /// <summary>
        /// Unknown sheet name.
        /// </summary>
        public const string UnknownSheetName = "Unknown sheet name.";

        /// <summary>
        /// The operator {0} cannot be applied to operand of type '{1}'.
        /// </summary>
        public const string OperatorCannotApply1 = "The operator {0} cannot be applied to operand of type '{1}'.";

        /// <summary>
        /// The operator {0} cannot be applied to operands of type '{1}' and '{2}'.
        /// </summary>
        public const string OperatorCannotApply2 = "The operator {0} cannot be applied to operands of type '{1}' and '{2}'.";

        /// <summary>
        /// Operand '{0}' of type '{1}' cannot be converted to type '{2}'.
        /// </summary>
        public const string OperandCannotConvert = "Operand '{0}' of type '{1}' cannot be converted to type '{2}'.";

        /// <summary>
        /// More than one match found in {0} evaluation.
        /// </summary>
        public const string MoreThanOneMatchFound = "More than one match found in {0} evaluation.";

        /// <summary>
        /// No matches found in {0} evaluation.
        /// </summary>
        public const string NoMatchesFound = "No matches found in {0} evaluation.";
        
    }
}
