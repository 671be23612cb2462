using System;

namespace IxvoTran.Diagramming.Wpf.Layout
{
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
