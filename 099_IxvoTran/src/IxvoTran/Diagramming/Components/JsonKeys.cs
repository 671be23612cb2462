namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// The key names the components write their JSON values under. Written from its caller,
	/// ButtonComponent; each key is its property's name in camel case, as the rest of the JSON
	/// format names its keys.
	/// </summary>
	internal static class JsonKeys
	{
		public const string Brush = "brush";
		public const string BrushHovered = "brushHovered";
		public const string BrushPressed = "brushPressed";
		public const string Pen = "pen";
		public const string PenHovered = "penHovered";
		public const string PenPressed = "penPressed";
		public const string ImageList = "imageList";
		public const string Type = "type";
	}
}
