namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// An object whose changes can be recorded as one undoable command.
	/// </summary>
	internal interface ICanTrackChanges
	{
		/// <summary>
		/// Starts recording changes; disposing the returned command ends the recording. Returns
		/// null when undo is disabled.
		/// </summary>
		TrackChangesCommand TrackChanges();
	}
}
