/*
 * Kinds a token can have: literal values, references, ranges, names, functions, operators,
 * parentheses and separators. None comes first and is the default.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum TokenKind
    {
        None,
        Number,
        Text,
        Boolean,
        Error,
        Reference,
        Range,
        Name,
        Function,
        Operator,
        OpenParenthesis,
        CloseParenthesis,
        Separator
    }
}
