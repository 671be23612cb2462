/*
 * Tracks which single element holds pointer capture, in one static field shared by all callers:
 * Capture with an element captures the event's pointer and records it, Capture with null releases
 * it.
 */
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
	internal class Mouse
	{
		static UIElement mouseCapturer;

		public static void Capture(UIElement element, PointerRoutedEventArgs e)
		{
			if (element != null)
			{
				element.CapturePointer(e.Pointer);
				mouseCapturer = element;
			}
			else if (mouseCapturer != null)
			{
				// The argument is null here, so the release goes to the recorded element.
				mouseCapturer.ReleasePointerCapture(e.Pointer);
				mouseCapturer = null;
			}
		}

		public static UIElement Capturer
		{
			get { return mouseCapturer; }
		}
	}
}
