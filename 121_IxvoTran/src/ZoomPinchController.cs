/*
 * Zooms a diagram view with a pinch. The press stores the document point under the pointers'
 * midpoint and their distance in device pixels. Each move sets the zoom to the original factor
 * times the ratio of current to starting distance. It then scrolls so that the stored document
 * point is back under the midpoint.
 */
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Drawing;
using System.Drawing;

/// <summary>
/// Provides functionality for zooming up and down the view of a diagram.
/// </summary>
class ZoomPinchController : 
	MultiPointerController 
{
	#region Constructor

	public ZoomPinchController(DiagramView view)
	{
		this.view = view;
		diagram = view.Diagram;
		// The zoom and scroll are captured when the controller is built, and every move computes
		// the zoom from them rather than from the previous move.
		originalZoomFactor = view.ZoomFactor;
		originalScrollX = view.ScrollX;
		originalScrollY = view.ScrollY;
	}

	#endregion

	#region Implementation

	public override void OnTwoPointerDown(PointerInfo pointerA, PointerInfo pointerB)
	{
		middlePoint = view.ClientToDoc(
			InternalUtils.MidPoint(pointerA.StartDevicePoint,
								   pointerB.StartDevicePoint));

		initialDistance = Utilities.Distance(pointerA.StartDevicePoint,
											 pointerB.StartDevicePoint);

		base.OnTwoPointerDown(pointerA, pointerB);
	}

	public override void OnTwoPointerMove(PointerInfo pointerA, PointerInfo pointerB)
	{
		base.OnTwoPointerMove(pointerA, pointerB);

		float distance = Utilities.Distance(
			pointerA.CurrentDevicePoint,
			pointerB.CurrentDevicePoint)
			/ initialDistance;

		// For example, pointers 100 pixels apart at the press and 150 apart now, with an original
		// factor of 80, give 80 * 1.5 = 120.
		float newFactor = originalZoomFactor * distance;
		view.ZoomFactor = newFactor;

		// The midpoint is converted after the new zoom is set, so the offset measures how far the
		// anchored document point drifted. Scrolling back by that offset cancels the drift.
		PointF zooms = view.ClientToDoc(
			InternalUtils.MidPoint(pointerA.CurrentDevicePoint,
								   pointerB.CurrentDevicePoint));

		float offsetX = zooms.X - middlePoint.X;
		float offsetY = zooms.Y - middlePoint.Y;

		view.ScrollTo(view.ScrollX - offsetX, view.ScrollY - offsetY);
	}

	public override void OnTwoPointerUp(PointerInfo pointerA, PointerInfo pointerB)
	{
		base.OnTwoPointerUp(pointerA, pointerB);
	}

	public override void OnCancel(PointerInfo pointerA, PointerInfo pointerB)
	{
	}

	public override void DrawInteraction(IGraphics graphics)
	{
	}

	#endregion

	#region Variables

	DiagramView view;
	Diagram diagram;
	float originalZoomFactor;
	float originalScrollX;
	float originalScrollY;
	PointF middlePoint;
	float initialDistance;

	#endregion
}
