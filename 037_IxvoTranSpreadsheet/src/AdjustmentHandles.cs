namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The handle of an object that an interaction drags: a resize handle, or the body to move
	/// it. The values are the handle indices of the grid view (corners clockwise from the
	/// top-left, then the edge midpoints top, right, bottom, left, then the body).
	/// </summary>
	public enum AdjustmentHandles
	{
		/// <summary>No handle.</summary>
		None = -1,
		/// <summary>The top-left corner.</summary>
		TopLeft = 0,
		/// <summary>The top-right corner.</summary>
		TopRight = 1,
		/// <summary>The bottom-right corner.</summary>
		BottomRight = 2,
		/// <summary>The bottom-left corner.</summary>
		BottomLeft = 3,
		/// <summary>The middle of the top edge.</summary>
		TopCenter = 4,
		/// <summary>The middle of the right edge.</summary>
		MiddleRight = 5,
		/// <summary>The middle of the bottom edge.</summary>
		BottomCenter = 6,
		/// <summary>The middle of the left edge.</summary>
		MiddleLeft = 7,
		/// <summary>The body of the object: it is moved.</summary>
		Move = 8
	}
}
