namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/CustomDraw.cs (other platform's copy).
	/// <summary>
	/// Specifies custom drawing modes.
	/// </summary>
	public enum CustomDraw
	{
		None = 0,
		Additional = 1,
		Full = 2,
		/// <summary>
		/// Additional2 is numbered after Full, so range checks like value &gt;= Full also match it.
		/// </summary>
		Additional2 = 3
	}
}
