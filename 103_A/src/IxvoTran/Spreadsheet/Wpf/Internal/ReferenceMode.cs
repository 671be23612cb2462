/*
 * Three reference modes: relative, absolute, or a mix of both.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum ReferenceMode
    {
        Relative,
        Absolute,
        Mixed
    }
}
