/*
 * Declares a single method, TrackChanges, which returns a TrackChangesCommand.
 */
namespace A;

internal interface ITrackChangesSource
{
    IxvoTran.Spreadsheet.Wpf.TrackChangesCommand TrackChanges();
}
