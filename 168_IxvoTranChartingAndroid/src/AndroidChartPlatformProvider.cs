/*
 * Supplies the Android chart platform provider: it inherits the shared Android provider and builds
 * menu items as AndroidMenuItem images.
 */
using IxvoTran.Common.Android;
using IxvoTran.Drawing;
using Xamarin.Forms;

using Pen = IxvoTran.Drawing.Pen;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Charting.Android
{
	internal sealed class AndroidChartPlatformProvider : 
		AndroidPlatformProvider,
		IChartPlatformProvider
    {
        /// <summary>
        /// The buttonSize argument becomes the item's ItemSize.
        /// </summary>
        public IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, Brush fillBrush, Size imageSize)
        {
            return new AndroidMenuItem(source, buttonSize, strokeColor, fillBrush, imageSize);
        }
    }
}
