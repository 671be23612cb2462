using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using IxvoTran.Drawing;
using IxvoTran.Common;
using IxvoTran.Common.Universal;


namespace IxvoTran.Scheduling.Universal
{
  public static class Platform
  {
    /// <summary>
    /// Initializes the library, must be called once before
    /// any of the library types are being used.
    /// </summary>
    public static void Init()
    {
      // The flag is set before the common library's Init runs, so it reads true even if that call
      // throws.
      Initialized = true;
      // Initializes the shared common support library that this scheduling layer builds on.
      global::IxvoTran.Common.Universal.Platform.Init();
      Xamarin.Forms.DependencyService.Register<ICalendarPlatformProvider, global::PlatformProvider>();
    }

    /// <summary>
    /// Gets whether the support library has been initialized.
    /// </summary>
    public static bool Initialized { get; private set; }
  }
}
