namespace IxvoTran.Drawing
{
	/// <summary>
	/// Handles the PenAdded event of a <see cref="PenCollection"/>.
	/// </summary>
	public delegate void PenAddedEventHandler(object sender, PenEventArgs e);

	/// <summary>
	/// Handles the PenRemoved event of a <see cref="PenCollection"/>.
	/// </summary>
	public delegate void PenRemovedEventHandler(object sender, PenEventArgs e);

	/// <summary>
	/// Handles the PenChanged event of a <see cref="PenCollection"/>.
	/// </summary>
	public delegate void PenChangedEventHandler(object sender, PenEventArgs e);
}
