#if UWP
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

// The XAML side of a diagram in the UWP flavour that the behaviors and the lane grid's
// interaction call (099's UWP BehaviorBase, the behaviors derived from it, LaneGridInteraction);
// written from those callers. The document plane is the element whose coordinates are document
// coordinates: a pointer's position relative to it is the point in the diagram.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		private Canvas documentPlane;

		internal Canvas DocumentPlane => documentPlane ??= new Canvas();
	}

	internal static class PointerRoutedEventArgsExtensions
	{
		/// <summary>
		/// Returns the pointer's position relative to the document plane, as a point of the model.
		/// </summary>
		internal static PointF ToDocumentPoint(this PointerRoutedEventArgs e, UIElement plane)
		{
			var position = e.GetCurrentPoint(plane).Position;
			return new PointF((float)position.X, (float)position.Y);
		}
	}
}
#endif
