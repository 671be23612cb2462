/*
 * Resizes a filled decoration by dragging, scaling every outline element about the decoration's
 * center in proportion to how far the mouse is from that center.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Manages visual element resize in a <see cref="ShapeDesignerCanvas"/>.
    /// </summary>
    internal class FilledDecorationResizeController
        : ElementController
    {
        private IxvoTran.Diagramming.Wpf.FilledDecorationBuilder filledDecoration;
        private Point center;
        private double initialDistance;
        private double currentScale = 1;

        public FilledDecorationResizeController(
            IxvoTran.Diagramming.Wpf.FilledDecorationBuilder filledDecoration,
            int handle)
            : base(filledDecoration, handle, null)
        {
            this.filledDecoration = filledDecoration;

            // The center is fixed when the controller is created. Each outline element is
            // registered with ChangeCommand here, so its state from before the drag is saved for
            // undo.
            center = filledDecoration.GetCenter();
            foreach (ElementBuilder e in filledDecoration.Outline)
            {
                ChangeCommand.RegisterElement(e);
            }
        }

        /// <summary>
        /// Processes mouse down events for the associated <see cref="VisualElement"/> object.
        /// </summary>
        public override void OnMouseDown(Point point)
        {
            base.OnMouseDown(point);

            initialDistance = Utilities.Distance(point, center);
        }

        /// <summary>
        /// Processes mouse move events for the associated <see cref="VisualElement"/> object.
        /// </summary>
        public override void OnMouseMove(Point point)
        {
            base.OnMouseMove(point);

            double currentDistance = Utilities.Distance(point, center);
            // Scale is the current distance over the distance at mouse-down. Each element is
            // scaled by scale / currentScale, so the product of the steps equals the total scale:
            // a move to 1.5 applies 1.5, and a later move to 1.2 applies 0.8. Skipping a zero
            // scale keeps currentScale from becoming zero, which would make the next division
            // infinite.
            double scale = currentDistance / initialDistance;
            if (scale == 0)
                return;

            foreach (ElementBuilder prim in filledDecoration.Outline)
            {
                prim.Scale(scale / currentScale, center);
                prim.InvalidateVisual();
            }

            filledDecoration.InvalidateVisual();
            currentScale = scale;
        }

        /// <summary>
        /// Processes mouse up events for the associated <see cref="VisualElement"/> object.
        /// </summary>
        public override void OnMouseUp(Point point)
        {
            base.OnMouseUp(point);
        }

        internal override Cursor GetMousePoiner(Point point)
        {
            double dx = Math.Abs(center.X - point.X);
            double dy = Math.Abs(center.Y - point.Y);

            // Shows a horizontal resize cursor when the pointer is farther from the center
            // horizontally than vertically; ties get the vertical cursor.
            if (dx > dy)
                return Cursors.SizeWE;
            else
                return Cursors.SizeNS;
        }
    }
}
