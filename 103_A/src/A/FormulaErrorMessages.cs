/*
 * Holds the message texts for formula errors as compile-time constants. Texts that contain {0},
 * {1} or {2} are composite format strings and need that many arguments when passed to
 * string.Format. The others are complete messages that can be used as they are.
 */
namespace A;

internal static class FormulaErrorMessages
{
    public const string UnknownRangeName = "Unknown range name: {0}.";

    public const string UnknownFunctionName = "Unknown function name: {0}.";

    public const string WrongArgumentCount = "Wrong number of arguments to {0}.";

    public const string WrongArgumentType = "Wrong argument type to {0}.";

    public const string WrongArgumentType2 = "Wrong argument type.";

    public const string WrongArgumentTypeOrMissing = "Wrong argument type or missing argument to {0}.";

    public const string ArgumentOutOfRange = "Argument out of range: {0}.";

    public const string ArgumentNegative = "Argument negative: {0}.";

    public const string ArgumentNotPositive = "Argument not positive: {0}.";

    public const string ArgumentsHaveDifferentSigns = "Arguments have different signs.";

    public const string ArgumentNotARange = "Argument must be a range.";

    public const string ArgumentNotAnError = "Argument is not an error.";

    public const string ArgumentTooSmall = "Argument is too small: {0}.";

    public const string ArgumentTooLarge = "Argument is too large: {0}.";

    /// <summary>
    /// Takes two arguments, in the order they appear in the text.
    /// </summary>
    public const string ArgumentLargerThan = "Argument {0} is larger than {1}.";

    /// <summary>
    /// Takes three arguments in this order: the rejected value, the function name, and the list of
    /// accepted values.
    /// </summary>
    public const string WrongArgumentEnumValue = "Wrong argument value {0} of function {1}. It should be one of {2}.";

    /// <summary>
    /// Takes three arguments in this order: the first argument's name, the function name, and the
    /// argument it must come before.
    /// </summary>
    public const string ArgumentMustBeBefore = "Argument {0} of function {1} must be before argument {2}.";

    public const string CouldNotCompute = "Could not compute.";

    public const string InvalidRange = "Invalid range.";

    public const string NoResult = "No result.";

    public const string NoValidData = "No valid data.";

    public const string NotANumber = "Not a number: {0}.";

    /// <summary>
    /// Unlike most messages here, this one and the two infinity messages below have no trailing
    /// period.
    /// </summary>
    public const string Overflow = "Overflow";

    public const string Infinity = "Infinity";

    public const string NegativeInfinity = "Negative infinity";

    public const string DivisionByZero = "Division by zero.";

    public const string CannotParseText = "Cannot parse text: {0}.";

    public const string IncompatibleMatrixSizes = "Incompatible matrix sizes.";

    public const string RangeHasNoCorrespondingCell = "Range has no entry corresponding to this cell.";

    public const string UnknownSheetName = "Unknown sheet name.";

    /// <summary>
    /// Takes the operator followed by the type of its single operand.
    /// </summary>
    public const string OperatorCannotApply1 = "The operator {0} cannot be applied to operand of type '{1}'.";

    /// <summary>
    /// Takes the operator followed by the types of the left and right operands.
    /// </summary>
    public const string OperatorCannotApply2 = "The operator {0} cannot be applied to operands of type '{1}' and '{2}'.";

    /// <summary>
    /// Takes the operand text, its current type and the target type, in that order.
    /// </summary>
    public const string OperandCannotConvert = "Operand '{0}' of type '{1}' cannot be converted to type '{2}'.";

    public const string MoreThanOneMatchFound = "More than one match found in {0} evaluation.";

    public const string NoMatchesFound = "No matches found in {0} evaluation.";
}
