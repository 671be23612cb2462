namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; the values are 139's (IxvoTran.Diagramming.Silverlight.cs), which
	// 025's handle code and fluent extensions name.
	/// <summary>
	/// Specifies the adjustment handles of a node, as flags.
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
		All = 1023,
		LeftHandles = 137,
		RightHandles = 38,
		TopHandles = 19,
		BottomHandles = 76,
		CornerHandles = 15,
		MiddleHandles = 240,
		ResizeHandles = 255,
		WidthHandles = 175,
		HeightHandles = 95
	}
}
