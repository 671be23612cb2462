/*
 * Renders a calendar button with the stock iOS button renderer, passing each element property
 * change through to the base handler.
 */
using Xamarin.Forms.Platform.iOS;
using System.ComponentModel;

namespace IxvoTran.Scheduling.iOS
{
    public class CalendarButtonRenderer : ButtonRenderer
    {
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            CalendarButton cb = Element as CalendarButton;
        }
    }
}
