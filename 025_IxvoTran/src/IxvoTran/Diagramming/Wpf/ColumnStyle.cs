namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how column widths are determined.
	/// </summary>
	public enum ColumnStyle
	{
		/// <summary>
		/// FixedWidth is 0, so an unassigned ColumnStyle value means fixed width.
		/// </summary>
		FixedWidth = 0,
		AutoWidth = 1
	}
}
