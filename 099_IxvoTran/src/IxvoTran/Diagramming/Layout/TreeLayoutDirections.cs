using System;

namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/TreeLayoutDirections.cs (other platform's copy).
	/// <summary>
	/// Specifies tree layout directions.
	/// </summary>
	[Flags]
	public enum TreeLayoutDirections
	{
		/// <summary>
		/// No member is 0, so default is unnamed; TopToBottom | LeftToRight equals 5.
		/// </summary>
		TopToBottom = 1,
		BottomToTop = 2,
		LeftToRight = 4,
		RightToLeft = 8
	}
}
