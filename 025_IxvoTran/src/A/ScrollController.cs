/*
 * Pans a DiagramView by dragging. A press stores the device point and the scroll offsets at that
 * moment. Each move then sets the scroll so that the content follows the pointer.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Windows;
using System.Windows.Threading;

namespace A
{
    internal class ScrollController : SinglePointerController
    {
        private readonly DiagramView view;

        private readonly Diagram diagram;

        private Point startDevicePoint;

        private Point startScroll;

        public ScrollController(DiagramView view)
        {
            this.view = view;
            diagram = view.Diagram;
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            startDevicePoint = pointer.CurrentDevicePoint;
            startScroll = new Point(view.ScrollX, view.ScrollY);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            // The stored device point is converted with the view's current mapping so that it can
            // be compared with CurrentPoint. For example, with a start scroll of (100, 50), a
            // start point mapping to (200, 200) and the pointer at (230, 190), the delta is (30,
            // -10) and the scroll becomes (70, 60).
            Point start = view.ViewToDiagram(startDevicePoint);
            double deltaX = pointer.CurrentPoint.X - start.X;
            double deltaY = pointer.CurrentPoint.Y - start.Y;

            view.ScrollX = startScroll.X - deltaX;
            view.ScrollY = startScroll.Y - deltaY;
        }
    }
}
