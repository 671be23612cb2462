/*
 * Names each kind of error as an enum member. The 35 members have the same names, in the same
 * order, as the message templates in ErrorMessages, so a new kind needs a matching message there.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum ErrorKind
    {
        UnknownRangeName,
        UnknownFunctionName,
        WrongArgumentCount,
        WrongArgumentTypeFor,
        WrongArgumentType,
        WrongArgumentTypeOrMissing,
        ArgumentOutOfRange,
        ArgumentNegative,
        ArgumentNotPositive,
        ArgumentsDifferentSigns,
        ArgumentMustBeRange,
        ArgumentNotError,
        ArgumentTooSmall,
        ArgumentTooLarge,
        ArgumentLargerThan,
        WrongArgumentValue,
        ArgumentOrder,
        CouldNotCompute,
        InvalidRange,
        NoResult,
        NoValidData,
        NotANumber,
        Overflow,
        Infinity,
        NegativeInfinity,
        DivisionByZero,
        CannotParseText,
        IncompatibleMatrixSizes,
        NoCorrespondingEntry,
        UnknownSheetName,
        /// <summary>
        /// UnaryOperatorType and BinaryOperatorType stand for operand types that do not fit an
        /// operator, as their messages show, not for kinds of operator.
        /// </summary>
        UnaryOperatorType,
        BinaryOperatorType,
        OperandConversion,
        MultipleMatches,
        NoMatches
    }
}
