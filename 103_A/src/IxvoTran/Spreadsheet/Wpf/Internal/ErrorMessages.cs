/*
 * Holds one message template for each ErrorKind member, under the same name. Templates use
 * composite format placeholders such as {0}, which callers fill with details like a function or
 * range name. Some templates take no placeholder and others take up to three. Being const, each
 * text is copied into the code that uses it at compile time, so a change needs a rebuild of every
 * user.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal static class ErrorMessages
    {
        public const string UnknownRangeName = "Unknown range name: {0}.";

        public const string UnknownFunctionName = "Unknown function name: {0}.";

        public const string WrongArgumentCount = "Wrong number of arguments to {0}.";

        /// <summary>
        /// Takes the function name as {0}, while WrongArgumentType below has no placeholder at all.
        /// </summary>
        public const string WrongArgumentTypeFor = "Wrong argument type to {0}.";

        public const string WrongArgumentType = "Wrong argument type.";

        public const string WrongArgumentTypeOrMissing = "Wrong argument type or missing argument to {0}.";

        public const string ArgumentOutOfRange = "Argument out of range: {0}.";

        public const string ArgumentNegative = "Argument negative: {0}.";

        public const string ArgumentNotPositive = "Argument not positive: {0}.";

        public const string ArgumentsDifferentSigns = "Arguments have different signs.";

        public const string ArgumentMustBeRange = "Argument must be a range.";

        public const string ArgumentNotError = "Argument is not an error.";

        public const string ArgumentTooSmall = "Argument is too small: {0}.";

        public const string ArgumentTooLarge = "Argument is too large: {0}.";

        /// <summary>
        /// Takes two placeholders: formatting with "start" and "end" gives "Argument start is
        /// larger than end."
        /// </summary>
        public const string ArgumentLargerThan = "Argument {0} is larger than {1}.";

        /// <summary>
        /// Takes three placeholders in order: the given value, the function name, then the allowed
        /// values as one string.
        /// </summary>
        public const string WrongArgumentValue = "Wrong argument value {0} of function {1}. It should be one of {2}.";

        /// <summary>
        /// {0} and {2} are argument names and {1} is the function, so {0} must come before {2}.
        /// </summary>
        public const string ArgumentOrder = "Argument {0} of function {1} must be before argument {2}.";

        public const string CouldNotCompute = "Could not compute.";

        public const string InvalidRange = "Invalid range.";

        public const string NoResult = "No result.";

        public const string NoValidData = "No valid data.";

        public const string NotANumber = "Not a number: {0}.";

        public const string Overflow = "Overflow";

        public const string Infinity = "Infinity";

        public const string NegativeInfinity = "Negative infinity";

        public const string DivisionByZero = "Division by zero.";

        public const string CannotParseText = "Cannot parse text: {0}.";

        public const string IncompatibleMatrixSizes = "Incompatible matrix sizes.";

        public const string NoCorrespondingEntry = "Range has no entry corresponding to this cell.";

        public const string UnknownSheetName = "Unknown sheet name.";

        /// <summary>
        /// {0} is the operator and {1} the operand's type name, which the text puts in single
        /// quotes.
        /// </summary>
        public const string UnaryOperatorType = "The operator {0} cannot be applied to operand of type '{1}'.";

        /// <summary>
        /// With "+", "Text" and "Boolean" this reads: The operator + cannot be applied to operands
        /// of type 'Text' and 'Boolean'.
        /// </summary>
        public const string BinaryOperatorType = "The operator {0} cannot be applied to operands of type '{1}' and '{2}'.";

        public const string OperandConversion = "Operand '{0}' of type '{1}' cannot be converted to type '{2}'.";

        /// <summary>
        /// In both this template and NoMatches, {0} is the name of what was being evaluated.
        /// </summary>
        public const string MultipleMatches = "More than one match found in {0} evaluation.";

        public const string NoMatches = "No matches found in {0} evaluation.";
    }
}
