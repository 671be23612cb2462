/*
 * Supplies iOS menu buttons to calendar code through ICalendarPlatformProvider, inheriting its
 * other platform services from IOSPlatformProvider; each call builds a new IOSMenuButton.
 */
using IxvoTran.Common.iOS;
using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling.iOS
{
    internal sealed class IOSCalendarPlatformProvider : IOSPlatformProvider, ICalendarPlatformProvider
    {
        public IMenuButton CreateMenuButton(ImageSource source, Size imageSize, Size buttonSize, Pen strokeColor, Brush fillBrush)
        {
            return new IOSMenuButton(source, imageSize, buttonSize, strokeColor, fillBrush);
        }
    }
}
