namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ColumnStyle.cs (WPF copy), in the
	// namespace the WinForms table node and ColumnResizeManipulator use.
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
