/*
 * Lets the user drag with the mouse to scroll a diagram view. It can also, when supportsModify is
 * set, keep handle adjustment of the active or auto-handles item. A press records the current
 * scroll position and mouse point. Each move turns the pixel offset from that press into document
 * units, using the diagram's measure unit and the zoom, and scrolls to the recorded position minus
 * that offset. With supportsModify, mouse events go to the base behavior first, and panning needs
 * the pressed flag that StartDrawCommon sets and no active interaction.
 */
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms.Behaviors;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
    /// <summary>
    /// Handles mouse events to scroll a diagram.
    /// </summary>
	public class PanBehavior : BehaviorBase
	{
		/// <summary>
		/// Scroll position at the last mouse down; every move scrolls relative to this fixed
		/// anchor.
		/// </summary>
		private PointF pan;
		/// <summary>
		/// Device-pixel mouse position at the last mouse down.
		/// </summary>
		private Point mouse;

        private bool supportsModify;
        /// <summary>
        /// Cleared on every mouse down and set by StartDrawCommon; it only gates panning when
        /// supportsModify is true.
        /// </summary>
        private bool pressed;

        /// <summary>
        /// Initializes a new instance of the PanBehavior class.
        /// </summary>
        /// <param name="diagramView">Parent diagram view.</param>
        /// <param name="supportsModify">Whether diagram items can be modified.</param>
        public PanBehavior(DiagramView diagramView, bool supportsModify)
            : base(diagramView)
        {
            this.supportsModify = supportsModify;
        }

		protected internal override void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
            // Reset first, so a pan allowed by an earlier press does not carry over into this one.
            this.pressed = false;

            if (supportsModify)
                base.OnMouseDown(mousePosition, mouseButton);

			pan = new PointF(DiagramView.ScrollX, DiagramView.ScrollY);
			this.mouse = mousePosition;
		}

        protected internal override void OnMouseMove(Point mousePosition)
        {
            if (supportsModify)
            {
                base.OnMouseMove(mousePosition);
                // With modification enabled, panning yields to any running interaction and needs a
                // press that reached StartDrawCommon.
                if (DiagramView.Diagram.Interaction != null || !pressed)
                    return;
            }

            Point p = mousePosition;

            // The offset is taken from the press point, not the previous move, so no error builds
            // up; pressed at (100,100) and now at (130,90) gives dx=30, dy=-10.
            int dx = p.X - this.mouse.X;
            int dy = p.Y - this.mouse.Y;

            // Rebuilds the view's transform, measure unit then zoom percentage, so pixel offsets
            // convert to document units; a ZoomFactor of 200 scales by 2.
            IGraphics g = DiagramView.CreateIGraphics();
            g.ResetTransform();
            DiagramView.Diagram.MeasureUnit.ApplyTo(g);
            g.ScaleTransform(DiagramView.ZoomFactor / 100f, DiagramView.ZoomFactor / 100f);

            PointF d = Utilities.DeviceToDoc(g, dx, dy);
            RectangleF viewport = Utilities.DeviceToDoc(g, DiagramView.ClientRectangle);
            g.Dispose();

            // Subtracting makes the content follow the pointer: dragging right lowers the scroll X
            // below the anchor.
            float x = pan.X - d.X;
            float y = pan.Y - d.Y;

            DiagramView.ScrollPositionChanged(x, y, viewport);
        }

		protected internal override void OnMouseUp(Point mousePosition, MouseButtons mouseButton)
        {
            if (supportsModify)
                base.OnMouseUp(mousePosition, mouseButton);

            DiagramView.Cursor = DiagramView.PointerCursor;
		}

        protected internal override InteractionState StartDrawCommon(PointF point, MouseButtons button)
        {
            // Marks that this press went through the base drawing start, which lets OnMouseMove
            // pan.
            pressed = true;
            return base.StartDrawCommon(point, button);
        }

        /// <summary>
        /// Prepares for an interactive operation.
        /// </summary>
        /// <param name="point">The document point under the mouse.</param>
        /// <returns>An InteractionState object or null (Nothing in Basic)
        /// to indicate that no interactive operation was started.</returns>
        public override InteractionState StartDraw(PointF point)
        {
            // Only a hit on an adjustment handle of an interactive active item starts an
            // operation; anything else returns null.
            if (supportsModify)
            {
                DiagramItem item = Diagram.ActiveItem;
                AdjustmentHandle handle =
                    item != null && Diagram.IsItemInteractive(item) ?
                    item.HitTestHandle(point) : null;

                if (handle != null)
                    return new InteractionState(item, handle, Action.AdjustHandle);
            }

            return null;
        }

        public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
        {
            if (supportsModify)
            {
                // Stays true for the link-cursor and handle cases below; it is set to false only
                // on the final pan fallback.
                startInteraction = true;

                if (SetNoCreateLinkCursor(point))
                    return CurrentCursor;

                // set adjustment handle cursor, start modify interaction
                AdjustmentHandle handle = Diagram.ActiveItem != null && Diagram.IsItemInteractive(Diagram.ActiveItem)
                    ? Diagram.ActiveItem.HitTestHandle(point)
                    : null;

                if (handle != null)
                {
                    CursorHint cur = SetModfCursor(point, handle,
                        true, false);
                    return CurrentCursor;
                }

                // No handle on the active item was hit, so the auto-handles item is tried next,
                // with different flags.
                handle = DiagramView.AutoHandlesItem != null
                    ? DiagramView.AutoHandlesItem.HitTestHandle(point)
                    : null;

                if (handle != null)
                {
                    SetModfCursor(point, handle,
                        false, true);
                    return CurrentCursor;
                }
            }

            // don't start an interaction, just set cursor
            startInteraction = false;
            // No handle was hit, or modification is off, so the view just shows the pan cursor.
            DiagramView.Cursor = DiagramView.PanCursor;
            return CursorHint.Pan;
        }

        internal override bool AllowSelectNodes()
        {
            // Nodes can be selected only when modification is enabled and an interaction is in
            // progress.
            return supportsModify && DiagramView.Diagram.Interaction != null;
        }
	}
}
