using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Controllers
{
	/// <summary>
	/// Scrolls the diagram view as the pointer is dragged.
	/// </summary>
	internal class PanController : SinglePointerController
	{
		#region PanController Fields

		private readonly DiagramView diagramView;
		private readonly Diagram diagram;

		private Point panStartClick;
		private Point panStartOffset;

		#endregion

		#region PanController Constructor
		/// <summary>
		/// Constructs a pan controller for the specified diagram view.
		/// </summary>
		/// <param name="diagramView"></param>
		public PanController(DiagramView diagramView) {
			this.diagramView = diagramView;
			this.diagram = diagramView.Diagram;
		}
		#endregion

		public override void OnPointerDown(PointerInfo pointer) {
			base.OnPointerDown(pointer);
			// either gets it from the mouse or from the touch whoever enabled it
			panStartClick = pointer.CurrentDevicePoint;

			// Scroll offsets at pointer down; each move sets an absolute position from these
			// rather than adding increments.
			panStartOffset = new Point(diagramView.ScrollX, diagramView.ScrollY);
		}

		public override void OnPointerMove(PointerInfo pointer) {
			base.OnPointerMove(pointer);

			// convert the start point to diagram coordinates
			Point old = diagramView.ViewToDiagram(panStartClick);

			// compute the offsets from the difference
			double offsetX = pointer.CurrentPoint.X - old.X;
			double offsetY = pointer.CurrentPoint.Y - old.Y;

			// Update the scroll offset based on how much the cursor moved from the start point
			diagramView.ScrollX = panStartOffset.X - offsetX;
			diagramView.ScrollY = panStartOffset.Y - offsetY;
		}
	}
}
