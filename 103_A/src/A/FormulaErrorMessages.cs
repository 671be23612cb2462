namespace A;

/// <summary>
/// Formula error message templates; placeholders in braces are filled in with string.Format.
/// </summary>
internal static class FormulaErrorMessages
{
    /// <summary>
    /// {0} is the range name that could not be resolved.
    /// </summary>
    public const string V = "Unknown range name: {0}.";

    public const string K = "Unknown function name: {0}.";

    public const string J = "Wrong number of arguments to {0}.";

    public const string W = "Wrong argument type to {0}.";

    public const string U = "Wrong argument type.";

    public const string O = "Wrong argument type or missing argument to {0}.";

    public const string I = "Argument out of range: {0}.";

    public const string P = "Argument negative: {0}.";

    public const string SQ = "Argument not positive: {0}.";

    public const string QQ = "Arguments have different signs.";

    public const string VQ = "Argument must be a range.";

    public const string NQ = "Argument is not an error.";

    public const string HQ = "Argument is too small: {0}.";

    public const string KQ = "Argument is too large: {0}.";

    /// <summary>
    /// {0} and {1} are argument values, with the first expected not to be larger.
    /// </summary>
    public const string CQ = "Argument {0} is larger than {1}.";

    /// <summary>
    /// {0} is the bad value, {1} the function name and {2} the allowed values.
    /// </summary>
    public const string ZQ = "Wrong argument value {0} of function {1}. It should be one of {2}.";

    /// <summary>
    /// {0} and {2} are argument names, and {1} is the function name.
    /// </summary>
    public const string TQ = "Argument {0} of function {1} must be before argument {2}.";

    public const string JQ = "Could not compute.";

    public const string DQ = "Invalid range.";

    public const string BQ = "No result.";

    public const string WQ = "No valid data.";

    public const string MQ = "Not a number: {0}.";

    /// <summary>
    /// Unlike most messages here, this one and the next two have no trailing full stop.
    /// </summary>
    public const string XQ = "Overflow";

    public const string UQ = "Infinity";

    public const string YQ = "Negative infinity";

    public const string OQ = "Division by zero.";

    public const string LQ = "Cannot parse text: {0}.";

    public const string AQ = "Incompatible matrix sizes.";

    public const string IQ = "Range has no entry corresponding to this cell.";

    public const string RQ = "Unknown sheet name.";

    public const string GQ = "The operator {0} cannot be applied to operand of type '{1}'.";

    /// <summary>
    /// {0} is the operator, and {1} and {2} are the operand type names.
    /// </summary>
    public const string EQ = "The operator {0} cannot be applied to operands of type '{1}' and '{2}'.";

    public const string PQ = "Operand '{0}' of type '{1}' cannot be converted to type '{2}'.";

    /// <summary>
    /// {0} names the evaluation that found more than one match.
    /// </summary>
    public const string FQ = "More than one match found in {0} evaluation.";

    public const string SV = "No matches found in {0} evaluation.";
}
