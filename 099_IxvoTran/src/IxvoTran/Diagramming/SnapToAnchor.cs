namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/SnapToAnchor.cs (other platform's copy).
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
