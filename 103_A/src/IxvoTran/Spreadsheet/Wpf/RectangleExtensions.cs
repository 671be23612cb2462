namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Cell-rectangle tests that StyleCollection calls on System.Drawing.Rectangle.
	/// </summary>
	internal static class RectangleExtensions
	{
		/// <summary>
		/// Like Rectangle.IntersectsWith, but rectangles that only touch along an edge count too.
		/// </summary>
		public static bool IntersectsWithInclusive(this System.Drawing.Rectangle a, System.Drawing.Rectangle b)
		{
			return b.X <= a.Right && a.X <= b.Right && b.Y <= a.Bottom && a.Y <= b.Bottom;
		}
	}
}
