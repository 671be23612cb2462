using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace A {
	/// <summary>
	/// A helper class that captures the mouse and remembers the capturing element.
	/// </summary>
	class MouseHelper {

		/// <summary>
		/// Captures the mouse within a UIElement, or releases the previous
		/// capture when no element is specified.
		/// </summary>
		/// <param name="target">The capturing element.</param>
		/// <param name="e">The associated mouse event args.</param>
		public static void CaptureMouse(UIElement target, MouseButtonEventArgs e) {
			if (target != null) {
				// The result of CaptureMouse is ignored, so captured is set even when capture
				// fails.
				bool b = target.CaptureMouse();
				captured = target;
			}
			else {
				// Passing null when nothing is captured does nothing.
				if (captured != null) {
					captured.ReleaseMouseCapture();
					captured = null;
				}
			}
		}

		/// <summary>
		/// Shared by all callers, so only one element is tracked at a time; a new capture
		/// overwrites it without release.
		/// </summary>
		static UIElement captured;
		/// <summary>
		/// Gets the element that has previously captured the mouse.
		/// </summary>
		public static UIElement CapturingElement {
			get { return captured; }
		}
	}
}
