using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Receives each element that a hit test finds at a point.
	/// </summary>
	/// <param name="element">The element that was hit.</param>
	/// <param name="point">The point, in the coordinates of the element's container.</param>
	public delegate void HitTestResultHandler(VisualElement element, PointF point);
}
