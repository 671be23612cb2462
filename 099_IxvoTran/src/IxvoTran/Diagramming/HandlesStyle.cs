namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/HandlesStyle.cs (other platform's copy).
	/// <summary>
	/// Determines the style of diagram item manipulators.
	/// </summary>
	public enum HandlesStyle
	{
		/// <summary>
		/// Indicates invisible diagram manipulators.
		/// </summary>
		Invisible = 0,

		/// <summary>
		/// All manipulators are square.
		/// </summary>
		SquareHandles = 1,

		/// <summary>
		/// Values are explicit and run 0 to 13 without gaps; add new styles after RoundAndSquare2
		/// so existing integer values keep their meaning.
		/// </summary>
		DashFrame = 2,

		HatchFrame = 3,

		HatchHandles = 4,

		HatchHandles2 = 5,

		HatchHandles3 = 6,

		/// <summary>
		/// Only the center handle is visible.
		/// </summary>
		MoveOnly = 7,

		EasyMove = 8,

		SquareHandles2 = 9,

		/// <summary>
		/// Diagram item manipulators are created in a custom manner.
		/// </summary>
		Custom = 10,

		InvisibleMove = 11,

		RoundAndSquare = 12,

		RoundAndSquare2 = 13
	}
}
