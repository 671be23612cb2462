/*
 * Gives horizontal and vertical dots-per-inch as two separate read-only values.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface IDpiProvider
    {
        double DpiX
        {
            get;
        }

        double DpiY
        {
            get;
        }
    }
}
