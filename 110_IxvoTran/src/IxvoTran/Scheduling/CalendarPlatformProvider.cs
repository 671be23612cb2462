/*
 * Forwards menu-button creation to whichever ICalendarPlatformProvider implementation the running
 * platform registered with Xamarin.Forms DependencyService.
 */
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    public static class CalendarPlatformProvider
    {
        public static IMenuButton CreateMenuButton(Xamarin.Forms.ImageSource image, Xamarin.Forms.Size imageSize, Xamarin.Forms.Size buttonSize, Pen stroke, Brush fillBrush)
        {
            // The provider is looked up anew on every call rather than cached, and all arguments
            // pass through unchanged.
            return Xamarin.Forms.DependencyService.Get<ICalendarPlatformProvider>().CreateMenuButton(image, imageSize, buttonSize, stroke, fillBrush);
        }
    }
}
