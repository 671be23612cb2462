/*
 * Pans the view with one pointer. Pointer down records the device point and the scroll offsets,
 * and each move shifts the scroll so the content follows the pointer.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Controllers
{
    internal class DiagramViewPanController : SinglePointerController
    {
        public DiagramViewPanController(DiagramView view)
        {
            this.view = view;
            this.diagram = view.Diagram;
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);

            origDevice = pointer.CurrentDevicePoint;
            origScroll = new Point(view.ScrollX, view.ScrollY);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            // The recorded device point is mapped through the current view on every move. The
            // difference from the pointer's diagram point is subtracted from the original scroll.
            Point pt = view.ViewToDiagram(origDevice);
            double dx = pointer.CurrentPoint.X - pt.X;
            double dy = pointer.CurrentPoint.Y - pt.Y;
            view.ScrollX = origScroll.X - dx;
            view.ScrollY = origScroll.Y - dy;
        }

        private DiagramView view;
        private Diagram diagram;
        private Point origDevice;
        private Point origScroll;
    }
}
