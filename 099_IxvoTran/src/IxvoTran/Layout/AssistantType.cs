namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/AssistantType.cs (other platform's copy).
	/// <summary>
	/// Specifies assistant types.
	/// </summary>
	public enum AssistantType
	{
		/// <summary>
		/// None is 0, so default(AssistantType) equals None.
		/// </summary>
		None = 0,
		Normal = 1,
		Left = 2,
		Right = 3
	}
}
