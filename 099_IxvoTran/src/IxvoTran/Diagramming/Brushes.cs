/*
 * Supplies shared solid-color brushes, each created once by the static initializer and reused by
 * every caller.
 */
using Windows.UI.Xaml.Media;
using Windows.UI;
using Windows.UI.Core;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Enumerates stock brush objects.
	/// </summary>
	public static class Brushes
	{
		/// <summary>
		/// Each field holds one brush instance shared by all callers, so setting its Color or
		/// Opacity changes every element painted with it.
		/// </summary>
		public static readonly Brush Black = new SolidColorBrush(Colors.Black);
		public static readonly Brush Gray = new SolidColorBrush(Colors.Gray);
		public static readonly Brush White = new SolidColorBrush(Colors.White);
		/// <summary>
		/// Internal, so only this assembly can use it; an alpha of 255 makes it fully opaque.
		/// </summary>
		internal static readonly Brush LightPurple = new SolidColorBrush(
			Color.FromArgb(255, 242, 240, 255));

		public static readonly Brush Red = new SolidColorBrush(Colors.Red);
		public static readonly Brush Green = new SolidColorBrush(Colors.Green);
		public static readonly Brush Cyan = new SolidColorBrush(Colors.Cyan);
		public static readonly Brush Yellow = new SolidColorBrush(Colors.Yellow);
		public static readonly Brush Blue = new SolidColorBrush(Colors.Blue);
		public static readonly Brush LightGray = new SolidColorBrush(Colors.LightGray);
		public static readonly Brush Transparent = new SolidColorBrush(Colors.Transparent);
	}
}
