using Xamarin.Forms;

namespace IxvoTran.Charting
{
	/// <summary>
	/// This class provides definition methods to create platforms-specific entities (IMenuItem for example).
	/// This is useful to abstract the Charting platform-specific elements.
	/// </summary>
	public static class ChartPlatformProvider
	{
		/// <summary>
		/// Creates a native IMenuItem.
		/// </summary>
		/// <param name="source">Source of the image to display in the menu item. It must be provided the same way as for a standard Xamarin ImageSource.</param>
		/// <param name="buttonSize">Size of the menu button to create.</param>
		/// <param name="strokeColor">Color of the button's border.</param>
		/// <param name="fillBrush">Fill color of the button.</param>
		/// <param name="imageSize">Size of the image to provide to the rendering method. This is the actual image control size, taking into account stroke.</param>
		/// <returns>The newly created IMenuItem.</returns>
		public static IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, IxvoTran.Drawing.Pen strokeColor, IxvoTran.Drawing.Brush fillBrush, Size imageSize)
		{
			// The platform implementation is resolved through the Xamarin.Forms DependencyService
			// on every call, so each platform project must register an IChartPlatformProvider
			// before any menu item is created.
			return DependencyService.Get<IChartPlatformProvider>().CreateMenuItem(source, buttonSize, strokeColor, fillBrush, imageSize);
		}
	}
}
