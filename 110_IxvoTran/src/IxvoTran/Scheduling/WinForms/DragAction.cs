namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// What an item drag (ItemDragOperation) does: move the items (Cut), copy them (Copy), or
	/// change their start (ChangeStart) or end (ChangeEnd). The calendar names the two resize
	/// actions of a new item ResizeStart and ResizeEnd; they are kept here as aliases.
	/// </summary>
	internal enum DragAction
	{
		None,
		Cut,
		Copy,
		ChangeStart,
		ChangeEnd,

		/// <summary>Changing the start, as a new item is sized by a drag.</summary>
		ResizeStart = ChangeStart,
		/// <summary>Changing the end, as a new item is sized by a drag.</summary>
		ResizeEnd = ChangeEnd
	}
}
