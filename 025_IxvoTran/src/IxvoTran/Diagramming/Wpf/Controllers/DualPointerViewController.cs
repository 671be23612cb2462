/*
 * Zooms and scrolls a diagram view with a two-finger pinch, working in device coordinates. The
 * zoom factor and scroll position are captured at construction, and the fingers' starting midpoint
 * and distance at touch down. Each move sets the zoom to the starting zoom times current over
 * starting finger distance. It then scrolls from the starting position by the midpoint's movement
 * divided by that ratio. Moves in which neither finger changed position are skipped, and
 * cancelling restores nothing.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Used to zoom a diagram view using two touches.
	/// </summary>
	internal class DualPointerViewController : DualPointerController
	{
		public DualPointerViewController(DiagramView diagramView)
		{
			this.diagramView = diagramView;
			this.diagram = diagramView.Diagram;
			this.startZoom = diagramView.ZoomFactor;
			this.startScrollX = diagramView.ScrollX;
			this.startScrollY = diagramView.ScrollY;
            this.lastScrollX = diagramView.ScrollX;
            this.lastScrollY = diagramView.ScrollY;
		}

		public override void OnTouchDown(
            PointerInfo touch1,
            PointerInfo touch2)
		{
            // The start device points, not the current ones, define the reference midpoint and
            // distance.
            this.startPoint = InternalUtils.MidPoint(
                touch1.StartDevicePoint,
                touch2.StartDevicePoint);

			this.startPivot = diagramView.ViewToDiagram(
				this.startPoint);

            this.startDistance = Utilities.Distance(
                touch1.StartDevicePoint,
                touch2.StartDevicePoint);

			base.OnTouchDown(touch1, touch2);
		}

		public override void OnTouchMove(
            PointerInfo touch1,
            PointerInfo touch2)
		{
			base.OnTouchMove(touch1, touch2);

            // Events in which both fingers sit at the same device points as last time are ignored.
            if (this.lastDevicePoint1 == touch1.CurrentDevicePoint &&
                this.lastDevicePoint2 == touch2.CurrentDevicePoint)
                return;

            this.lastDevicePoint1 = touch1.CurrentDevicePoint;
            this.lastDevicePoint2 = touch2.CurrentDevicePoint;

            var p = touch1.CurrentDevicePoint;
            var p2 = touch2.CurrentDevicePoint;

            double scale = Utilities.Distance(p, p2) / this.startDistance;

            // A start zoom of 100, with the fingers going from 200 to 300 apart, gives 150.
            double newZoom = this.startZoom * scale;
            diagramView.ZoomFactor = newZoom;

            var currPoint = InternalUtils.MidPoint(p, p2);
            double mmPerPageUnit = diagramView.Diagram.MeasureUnit.Convert(
                1,
                GraphicsUnit.WpfPoint);

            var matrix = new Matrix();
            matrix.Translate(-lastScrollX, -lastScrollY);
            matrix.Scale(mmPerPageUnit, mmPerPageUnit);
            matrix.Invert();

            double dx = currPoint.X - this.startPoint.X;
            double dy = currPoint.Y - this.startPoint.Y;

            // The midpoint shift is divided by the scale, so at scale 1.5 a shift of 30 scrolls by
            // 20. The scroll is always taken from the starting position, not the last one.
            dx /= scale;
            dy /= scale;

            diagramView.ScrollTo(
                startScrollX - dx,
                startScrollY - dy);
		}

		public override void OnTouchUp(
            PointerInfo touch1,
            PointerInfo touch2)
		{
			base.OnTouchUp(touch1, touch2);
		}

		/// <summary>
		/// Cancelling leaves whatever zoom and scroll the moves have already set.
		/// </summary>
		public override void OnCancel(PointerInfo touch1, PointerInfo touch2)
		{
		}

		private DiagramView diagramView;
		private Diagram diagram;

		private double startZoom;
		private double startScrollX;
		private double startScrollY;

        private double lastScrollX;
        private double lastScrollY;

		private Point startPivot;
        private Point startPoint;
        private double startDistance;

        private Point lastDevicePoint1;
        private Point lastDevicePoint2;
	}
}
