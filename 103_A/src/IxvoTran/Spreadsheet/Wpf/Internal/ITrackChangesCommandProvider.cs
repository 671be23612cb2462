/*
 * Declares a single factory method that returns a TrackChangesCommand.
 */
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface ITrackChangesCommandProvider
    {
        TrackChangesCommand CreateCommand();
    }
}
