using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System;
using System.ComponentModel;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight {
#else
namespace IxvoTran.Gauges.Wpf {
#endif
	/// <summary>
	/// Represents a panel that positions child elements in the center of the panel.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CenterPanel : Panel {

		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements. May be infinity (when a parent is measuring to size-to-content) or a specific size.</param>
		protected override Size MeasureOverride(Size availableSize) {
			// Each child is offered a square whose side is the smaller of the available width and
			// height. For example, 300x200 gives 200x200. If one dimension is infinite, the other
			// sets the side.
			double d = Math.Min(availableSize.Width, availableSize.Height);
			foreach (UIElement child in this.Children)
				if (child != null)
					child.Measure(new Size(d, d));

			// The panel reports a zero desired size, so its extent comes from the space its parent
			// arranges it in.
			return new Size();
		}

		/// <summary>
		/// Provides the behavior for the Arrange pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		protected override Size ArrangeOverride(Size finalSize) {
			double d = Math.Min(finalSize.Width, finalSize.Height);
			foreach (UIElement child in this.Children)
				if (child != null)
					child.Arrange(new Rect(finalSize.Width / 2 - d / 2, finalSize.Height / 2 - d / 2, d, d));

			// The panel itself occupies the whole final size, not just the square.
			return finalSize;
		}
	}
}
