namespace IxvoTran.Drawing
{
	/// <summary>
	/// Handles the BrushAdded event of a <see cref="BrushCollection"/>.
	/// </summary>
	public delegate void BrushAddedEventHandler(object sender, BrushEventArgs e);

	/// <summary>
	/// Handles the BrushRemoved event of a <see cref="BrushCollection"/>.
	/// </summary>
	public delegate void BrushRemovedEventHandler(object sender, BrushEventArgs e);

	/// <summary>
	/// Handles the BrushChanged event of a <see cref="BrushCollection"/>.
	/// </summary>
	public delegate void BrushChangedEventHandler(object sender, BrushEventArgs e);
}
