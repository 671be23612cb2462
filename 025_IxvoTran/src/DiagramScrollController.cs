/*
 * Pans the diagram view by dragging: pointer down records the device point and the current scroll
 * offsets, and each move sets the scroll so the content follows the pointer.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Windows;

internal class DiagramScrollController : SinglePointerController
{
	private readonly DiagramView DiagramView;
	private readonly Diagram Diagram;
	private Point scrollStart;
	private Point origin;

	public DiagramScrollController(DiagramView diagram)
	{
		this.DiagramView = diagram;
		this.Diagram = diagram.Diagram;
	}

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		scrollStart = info.CurrentDevicePoint;
		origin = new Point(this.DiagramView.ScrollX, this.DiagramView.ScrollY);
	}

    public override void OnPointerMove(PointerInfo info)
    {
        base.OnPointerMove(info);

        // The start point is remapped with the current scroll on every move; if the pointer is now
        // 10 units right of it, ScrollX becomes origin.X - 10.
        Point pt = this.DiagramView.ViewToDiagram(scrollStart);
        double dx = info.CurrentPoint.X - pt.X;
        double dy = info.CurrentPoint.Y - pt.Y;
        this.DiagramView.ScrollX = origin.X - dx;
        this.DiagramView.ScrollY = origin.Y - dy;
    }
}
