namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies when links snap to anchor points.
	/// </summary>
	public enum SnapToAnchor
	{
		/// <summary>
		/// OnCreate is 0, so default(SnapToAnchor) equals OnCreate.
		/// </summary>
		OnCreate = 0,
		OnCreateOrModify = 1
	}
}
