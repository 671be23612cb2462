/*
 * Init sets the Initialized flag, initializes the common universal platform and registers
 * UniversalChartPlatformProvider as the IChartPlatformProvider that chart code resolves through
 * DependencyService.
 */
#nullable disable


using Windows.UI;

using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

using IxvoTran.Charting;
using IxvoTran.Common.Universal;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Universal
{
    public static class Platform
    {
        public static void Init()
        {
            // The flag is set before the common platform init runs.
            Initialized = true;
            IxvoTran.Common.Universal.Platform.Init();
            Xamarin.Forms.DependencyService.Register<IChartPlatformProvider, UniversalChartPlatformProvider>();
        }

        public static bool Initialized { get; private set; } = false;
    }
}

class UniversalChartPlatformProvider : UniversalPlatformProvider, IChartPlatformProvider
{
    public IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, IxvoTran.Drawing.Brush fillBrush, Size imageSize)
    {
        // Each call returns a new MenuItemImage; note that imageSize moves from last to
        // last-but-none of the sizes, passed after fillBrush.
        return new MenuItemImage(source, buttonSize, strokeColor, fillBrush, imageSize);
    }
}
