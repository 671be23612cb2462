namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ExpandButtonPosition.cs (other platform's copy).
	/// <summary>
	/// Specifies the position of expand buttons.
	/// </summary>
	public enum ExpandButtonPosition
	{
		OuterRight = 0,
		OuterLowerRight = 1,
		OuterUpperRight = 2,
		OuterBottom = 3,
		OuterLeft = 4,
		OuterLowerLeft = 5,
		OuterUpperLeft = 6,
		OuterTop = 7,
		/// <summary>
		/// Custom is 8, after the eight Outer positions numbered 0 to 7.
		/// </summary>
		Custom = 8
	}
}
