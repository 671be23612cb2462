namespace IxvoTran.Drawing
{
	/// <summary>
	/// Global rendering switches of the MAUI.Graphics flavour.
	/// </summary>
	public static class RenderingOptions
	{
		/// <summary>
		/// Set while drawing into a Skia bitmap export: MauiGraphics then lays text out at device
		/// size and keeps font sizes in pixels.
		/// </summary>
		public static bool RenderingWithSkiaBitmapExport { get; set; }
	}
}
