namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how item modification can be started.
	/// </summary>
	public enum ModificationStart
	{
		/// <summary>
		/// SelectedOnly is 0, so default(ModificationStart) equals SelectedOnly.
		/// </summary>
		SelectedOnly = 0,
		AutoHandles = 1
	}
}
