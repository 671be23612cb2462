namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Each single handle owns one bit, so handles can be combined with |. The named groups below
	/// are fixed sums of those bits and must be recomputed if a bit value changes.
	/// </summary>
	[System.Flags]
	public enum AdjustmentHandles
	{
		None = 0,
		ResizeTopLeft = 1,
		ResizeTopRight = 2,
		ResizeBottomRight = 4,
		ResizeBottomLeft = 8,
		ResizeTopCenter = 16,
		ResizeMiddleRight = 32,
		ResizeBottomCenter = 64,
		ResizeMiddleLeft = 128,
		Move = 256,
		Rotate = 512,
		/// <summary>
		/// Sets all ten bits 2^0 through 2^9: 255 for the eight resize handles, plus Move (256) and
		/// Rotate (512), gives 1023.
		/// </summary>
		All = 1023,
		/// <summary>
		/// The three left-side handles: ResizeTopLeft + ResizeBottomLeft + ResizeMiddleLeft = 1 + 8
		/// + 128 = 137.
		/// </summary>
		LeftHandles = 137,
		/// <summary>
		/// The three right-side handles: ResizeTopRight + ResizeBottomRight + ResizeMiddleRight = 2
		/// + 4 + 32 = 38.
		/// </summary>
		RightHandles = 38,
		/// <summary>
		/// The three top handles: ResizeTopLeft + ResizeTopRight + ResizeTopCenter = 1 + 2 + 16 =
		/// 19.
		/// </summary>
		TopHandles = 19,
		/// <summary>
		/// The three bottom handles: ResizeBottomRight + ResizeBottomLeft + ResizeBottomCenter = 4
		/// + 8 + 64 = 76.
		/// </summary>
		BottomHandles = 76,
		/// <summary>
		/// The four corner handles, 1 + 2 + 4 + 8 = 15.
		/// </summary>
		CornerHandles = 15,
		/// <summary>
		/// The four edge-middle handles, 16 + 32 + 64 + 128 = 240.
		/// </summary>
		MiddleHandles = 240,
		/// <summary>
		/// All eight resize handles, 15 + 240 = 255, without Move or Rotate.
		/// </summary>
		ResizeHandles = 255,
		/// <summary>
		/// Every resize handle that changes width: the corners plus ResizeMiddleLeft and
		/// ResizeMiddleRight, 15 + 32 + 128 = 175. It is 255 minus the top and bottom center
		/// handles (16 + 64).
		/// </summary>
		WidthHandles = 175,
		/// <summary>
		/// Every resize handle that changes height: the corners plus ResizeTopCenter and
		/// ResizeBottomCenter, 15 + 16 + 64 = 95.
		/// </summary>
		HeightHandles = 95,
	}
}
