/*
 * Supplies the Android menu button to shared scheduling code. Each request builds a new
 * AndroidMenuButton from the given image, sizes, pen and brush.
 */
using IxvoTran.Common.Android;
using Xamarin.Forms;
using MfDrawing = IxvoTran.Drawing;

namespace IxvoTran.Scheduling.Android
{
    internal sealed class AndroidCalendarPlatformProvider : AndroidPlatformProvider, ICalendarPlatformProvider
	{
        public IMenuButton CreateMenuButton(Xamarin.Forms.ImageSource source, Size imageSize, Size buttonSize, MfDrawing.Pen stroke, MfDrawing.Brush fillBrush)
		{
			return new AndroidMenuButton (source, imageSize, buttonSize, stroke, fillBrush);
		}
	}
}
