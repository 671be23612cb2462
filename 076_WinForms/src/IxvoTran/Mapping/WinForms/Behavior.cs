namespace IxvoTran.Mapping.WinForms
{
	/// <summary>
	/// Specifies a user interaction (such as panning the map or selecting elements).
	/// </summary>
	public enum Behavior
	{
		/// <summary>
		/// Map panning.
		/// </summary>
		Pan,

		/// <summary>
		/// Element selecting.
		/// </summary>
		Select
	}
}
