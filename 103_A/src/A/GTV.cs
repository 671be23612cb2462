namespace A;

/// <summary>
/// Gives a track-changes command from the implementer.
/// </summary>
internal interface GTV
{
    IxvoTran.Spreadsheet.Wpf.TrackChangesCommand SB();
}
