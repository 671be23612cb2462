namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/SimpleOrientation.cs (other platform's copy).
	/// <summary>
	/// Specifies simple orientations.
	/// </summary>
	public enum SimpleOrientation
	{
		LeftToRight = 0,
		RightToLeft = 1,
		BottomToTop = 2,
		TopToBottom = 3,
		/// <summary>
		/// None is 4, so default(SimpleOrientation) is LeftToRight, not None.
		/// </summary>
		None = 4
	}
}
