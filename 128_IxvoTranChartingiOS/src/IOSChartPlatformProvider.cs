/*
 * Supplies iOS chart platform services by extending the common iOS provider and creating menu
 * items as IOSMenuItem images.
 */
using IxvoTran.Common.iOS;

namespace IxvoTran.Charting.iOS
{
    internal sealed class IOSChartPlatformProvider : IOSPlatformProvider, IChartPlatformProvider
    {
        public IMenuItem CreateMenuItem(Xamarin.Forms.ImageSource source, Xamarin.Forms.Size buttonSize, Drawing.Pen strokeColor, Drawing.Brush fillBrush, Xamarin.Forms.Size imageSize)
        {
            return new IOSMenuItem(source, buttonSize, strokeColor, fillBrush, imageSize);
        }
    }
}
