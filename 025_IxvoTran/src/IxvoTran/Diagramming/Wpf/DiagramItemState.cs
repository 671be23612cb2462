using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Stores a diagram item state.
	/// </summary>
	public class DiagramItemState
	{
		/// <summary>
		/// Point and Rect are structs, so these fields keep copies, not references.
		/// </summary>
		internal Point Origin;

		internal Point Position;

		internal Rect Bounds;

		internal bool Dirty;
	}
}
