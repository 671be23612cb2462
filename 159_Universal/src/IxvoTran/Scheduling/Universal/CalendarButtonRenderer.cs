/*
 * Copies the CalendarButton's padding onto the native button each time any element property
 * changes, after the base renderer has handled that change.
 */
using System.ComponentModel;

using Windows.UI.Text;
using Windows.UI.Xaml;

using Xamarin.Forms.Platform.UWP;

using IxvoTran.Common.Universal;


namespace IxvoTran.Scheduling.Universal
{
  public class CalendarButtonRenderer : ButtonRenderer
  {
    protected override void OnElementPropertyChanged(object sender,
      PropertyChangedEventArgs e)
    {
      base.OnElementPropertyChanged(sender, e);

      CalendarButton calendarButton = (CalendarButton)this.Element;
      // The cast throws if the element is not a CalendarButton, and the padding is rebuilt side by
      // side as a XAML Thickness.
      this.Control.Padding =
        new Thickness(calendarButton.Padding.Left,
          calendarButton.Padding.Top,
          calendarButton.Padding.Right,
          calendarButton.Padding.Bottom);
    }
  }
}
