namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents the type of a button.
	/// </summary>
	public enum IxvoTranButtonType
	{
		/// <summary>
		/// Simple command button.
		/// </summary>
		Normal,
		/// <summary>
		/// Repeat button. Repeated when held down.
		/// </summary>
		Repeat,
		/// <summary>
		/// Combined button and drop-down list.
		/// </summary>
		DropDown,
		/// <summary>
		/// Splitted button and drop-down list.
		/// </summary>
		SplitDropDown
	}
}
