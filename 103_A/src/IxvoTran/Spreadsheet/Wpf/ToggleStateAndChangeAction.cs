namespace IxvoTran.Spreadsheet.Wpf {
    /// <summary>
    /// Off is 0, so an unset ToggleState reads as Off.
    /// </summary>
    internal enum ToggleState {
        Off,
        On,
    }

    /// <summary>
    /// None is the zero default, with Partial numerically between None and Full.
    /// </summary>
    internal enum TriState {
        None,
        Partial,
        Full,
    }

    /// <summary>
    /// None is 0, so an unset ChangeAction means no change.
    /// </summary>
    internal enum ChangeAction {
        None,
        Insert,
        Delete,
        Modify,
        Move,
    }

    internal interface ITrackChangesCommandProvider {
        IxvoTran.Spreadsheet.Wpf.TrackChangesCommand GetTrackChangesCommand();
    }
}
