using Xamarin.Forms;
using IxvoTran.Scheduling;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Interface of platform specific providers for the Calendar control.
  /// </summary>
  public interface ICalendarPlatformProvider : IPlatformProvider
  {
    /// <summary>
    /// Constructs a new <see cref="IMenuButton">IMenuButton</see> object.
    /// </summary>
    /// <param name="image">The image of the button.</param>
    /// <param name="imageSize">The size of the image in the button.</param>
    /// <param name="buttonSize">The size of the button.</param>
    /// <param name="stroke">The button's outline.</param>
    /// <param name="fillBrush">The button's fill.</param>
    /// <returns>A new IMenuButon instance.</returns>
    IMenuButton CreateMenuButton(Xamarin.Forms.ImageSource image, 
      Xamarin.Forms.Size imageSize, Xamarin.Forms.Size buttonSize, IxvoTran.Drawing.Pen stroke, IxvoTran.Drawing.Brush fillBrush);
  }
}
