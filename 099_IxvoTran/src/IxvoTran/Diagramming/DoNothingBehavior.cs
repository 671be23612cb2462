using Windows.Foundation;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming
{
    /// <summary>
	/// This behavior can be applied to a diagram to obtain a read-only diagram.
	/// </summary>
	public class DoNothingBehavior : BehaviorBase
	{
		/// <summary>
		/// Empty behaviors should perform no action.
		/// </summary>
		protected internal DoNothingBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Empty behaviors should return null from this method.
		/// </summary>
		public override InteractionState StartDraw(Point point)
		{
			// Returning null means no interaction starts, so nothing can be drawn or edited.
			return null;
		}

		/// <summary>
		/// Empty behaviors should return false from this method.
		/// </summary>
		protected internal override bool OnMouseDown(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			// Returning false leaves every pointer press unhandled by this behavior.
			return false;
		}

		/// <summary>
		/// Empty behaviors should perform no action.
		/// </summary>
		protected internal override void OnMouseMove(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
		}

		/// <summary>
		/// Empty behaviors should perform no action.
		/// </summary>
		protected internal override void OnMouseUp(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
		}

		/// <summary>
		/// Empty behaviors should always return an Arrow shaped system cursor.
		/// </summary>
		public override Windows.UI.Core.CoreCursor SetMouseCursor(Point point, out bool startInteraction)
		{
			// Hovering never starts an interaction, so the diagram stays read-only.
			startInteraction = false;
			return Interop.GetArrow();
		}
	}
}
