namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/TableConnectionStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies how links connect to tables.
	/// </summary>
	public enum TableConnectionStyle
	{
		Table = 0,
		Rows = 1,
		/// <summary>
		/// Both is its own value 2, not Table | Rows, which is 1.
		/// </summary>
		Both = 2
	}
}
