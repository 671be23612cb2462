using Windows.Graphics.Display;

namespace IxvoTran.Common.Universal
{
  /// <summary>
  /// The Xamarin initialization method for the UWP platform
  /// does its best to compensate for the scale difference between
  /// desktop and mobile dpi. This service attempts to revert to
  /// the unscaled logical dpi.
  /// </summary>
  public class UniversalDisplayService : IDisplayService
  {
    public double DpiX
    {
      get
      {
        // This is a per-view value, so it must be read on a thread that has a current view.
        return DisplayInformation.GetForCurrentView().LogicalDpi;
      }
    }

    /// <summary>
    /// The same logical dpi is reported for both axes.
    /// </summary>
    public double DpiY
    {
      get
      {
        return DisplayInformation.GetForCurrentView().LogicalDpi;
      }
    }
  }
}
