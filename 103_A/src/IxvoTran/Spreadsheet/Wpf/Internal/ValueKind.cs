/*
 * Kinds a value can take: empty, number, text, boolean or error, with Empty as zero.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum ValueKind
    {
        Empty,
        Number,
        Text,
        Boolean,
        Error
    }
}
