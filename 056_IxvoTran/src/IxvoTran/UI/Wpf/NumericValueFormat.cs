/*
 * Names three numeric display formats; Numeric, being zero, is the default.
 */
namespace IxvoTran.UI.Wpf
{
    internal enum NumericValueFormat
    {
        Numeric,
        Currency,
        Percentage
    }
}
