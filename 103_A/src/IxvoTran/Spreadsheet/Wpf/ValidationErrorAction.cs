namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Defines actions to take if an invalid value is entered.
	/// </summary>
	public enum ValidationErrorAction
	{
		/// <summary>
		/// A validation error window is displayed and the user is asked to modifying the incorrect data.
		/// 
		/// </summary>
		Stop,

		/// <summary>
		/// A warning window is displayed.
		/// </summary>
		Warning,

		/// <summary>
		/// An information window is displayed.
		/// </summary>
		Information,

		/// <summary>
		/// The application receives an event and decides itself what action to take.
		/// </summary>
		RaiseEvent
	}
}
