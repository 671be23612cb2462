using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Provides platform-specific services for charts.
    /// </summary>
    public interface IChartPlatformProvider : IPlatformProvider
    {
        /// <summary>
        /// Creates a menu item.
        /// </summary>
        /// <param name="source">The image shown by the item.</param>
        /// <param name="buttonSize">The size of the item.</param>
        /// <param name="strokeColor">The pen used to draw the item outline.</param>
        /// <param name="fillBrush">The brush used to fill the item.</param>
        /// <param name="imageSize">The size of the image.</param>
        /// <returns>The new menu item.</returns>
        IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, Brush fillBrush, Size imageSize);
    }
}
