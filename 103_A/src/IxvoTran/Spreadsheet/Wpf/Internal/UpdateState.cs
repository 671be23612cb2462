/*
 * Three states, idle, pending and updating, with Idle as the zero default.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal enum UpdateState
    {
        Idle,
        Pending,
        Updating
    }
}
