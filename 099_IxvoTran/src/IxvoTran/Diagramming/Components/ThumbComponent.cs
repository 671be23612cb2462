using System;
using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming.Components
{
    /// <summary>
    /// Represents a component that is used to resize the height and width of tables.
    /// </summary>
    internal class ThumbComponent : ShapeComponent
    {
        /// <summary>
        /// Initializes a new instance of the ThumbComponent class.
        /// </summary>
        public ThumbComponent()
        {
            // Without this the view would not route mouse events to the thumb, and dragging would
            // never start.
            IsInteractive = true;
            // Vertical gradient with four stops at 0, 0.4, 0.6 and 1; the colors come from the
            // string table.
            Brush = InternalUtils.LinearGradient(90,
                0, StringDecoder.Lookup(7500),
                0.4, StringDecoder.Lookup(7478),
                0.6, StringDecoder.Lookup(7468),
                1, StringDecoder.Lookup(7452));
            // A width of 0 gives a one-device-pixel line whatever the zoom level.
            Pen = new IxvoTran.Drawing.Pen(Color.FromArgb(3, 59, 105), 0);
        }

        /// <summary>
        /// Draws the component on the specified graphic device.
        /// </summary>
        /// <param name="g">Graphic device wrapper that draws on a GDI+ <see cref="Graphics"/> object.</param>
        /// <param name="options">An object that controls how shapes are rendered.</param>
        public override void Draw(IxvoTran.Drawing.IGraphics g, RenderOptions options)
        {
            // A hidden thumb draws nothing, not even the base shape.
            if (!Visible)
                return;

            base.Draw(g, options);

            // The outline is drawn on top of the base fill, a translucent white glow first and
            // then the border pen.
            GraphicsPath path = CreateGraphicsPath();
            if (path != null)
            {
                using (GdiPen glow = new GdiPen(Color.FromArgb(100, Color.White), 1))
                    g.DrawPath(glow, path);

                if (Pen != null)
                {
                    using (GdiPen pen = Pen.CreateGdiPen(g, Bounds))
                        g.DrawPath(pen, path);
                }

                // The path is disposed here because it is created anew on each draw; nothing else
                // holds it.
                path.Dispose();
            }
        }

        /// <summary>
        /// Handles MouseDown events that the containing diagram view receives
        /// when the component is active, and starts dragging the thumb.
        /// </summary>
        /// <param name="p">The point where the mouse/pen is clicked, in diagram coordinates.</param>
        public override void OnMouseDown(PointF p)
        {
            // The drag start point is stored before DragStarted fires so the first move reports a
            // distance from the press point.
            base.OnMouseDown(p);
            isMouseDown = true;
            mousePosition = p;
            OnDragStarted(EventArgs.Empty);
        }

        /// <summary>
        /// Handles MouseMove events that the containing
        /// diagram view receives when the component is active.
        /// </summary>
        /// <param name="p">Mouse position in diagram coordinates.</param>
        public override void OnMouseMove(PointF p)
        {
            base.OnMouseMove(p);
            if (isMouseDown)
            {
                // Only horizontal movement counts; vertical motion is ignored. The anchor moves to
                // each new point, so every Dragged event carries the step since the last move and
                // not the total. For example, moves from X=10 to 14 to 11 report +4 and then -3.
                float diff = p.X - mousePosition.X;
                mousePosition = p;

                OnDragged(new ThumbDragEventArgs(diff));
            }
        }

        /// <summary>
        /// Handles MouseUp events that the containing
        /// diagram view receives when the component is active.
        /// </summary>
        /// <param name="p">The point where the mouse/pen is released, in diagram coordinates.</param>
        public override void OnMouseUp(PointF p)
        {
            base.OnMouseUp(p);
            // A mouse-up without a preceding press on this thumb raises no DragEnded, so
            // DragStarted and DragEnded always come in pairs.
            if (isMouseDown)
            {
                isMouseDown = false;
                OnDragEnded(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Retrieves the cursor at specified point.
        /// </summary>
        /// <param name="p">Cursor request position.</param>
        /// <returns>Mouse cursor hint.</returns>
        public override CursorHint GetCursor(PointF p)
        {
            // The thumb shows the same horizontal-resize cursor at every point, because only X
            // movement is reported.
            return CursorHint.HorizontalResize;
        }

        /// <summary>
        /// Raises the Dragged event.
        /// </summary>
        protected virtual void OnDragged(ThumbDragEventArgs e)
        {
            if (Dragged != null)
                Dragged(this, e);
        }

        /// <summary>
        /// Raises the DragStarted event.
        /// </summary>
        protected virtual void OnDragStarted(EventArgs e)
        {
            if (DragStarted != null)
                DragStarted(this, e);
        }

        /// <summary>
        /// Raises the DragEnded event.
        /// </summary>
        protected virtual void OnDragEnded(EventArgs e)
        {
            if (DragEnded != null)
                DragEnded(this, e);
        }

        /// <summary>
        /// Occurs when component is dragged.
        /// </summary>
        public event EventHandler<ThumbDragEventArgs> Dragged;

        /// <summary>
        /// Occurs when dragging of the component begins.
        /// </summary>
        public event EventHandler DragStarted;

        /// <summary>
        /// Occurs when dragging of the component ends.
        /// </summary>
        public event EventHandler DragEnded;

        /// <summary>
        /// Set only between mouse-down and mouse-up; it gates both Dragged and DragEnded.
        /// </summary>
        bool isMouseDown;
        PointF mousePosition;
    }

    /// <summary>
    /// Represents arguments of a thumb dragged event.
    /// </summary>
    internal class ThumbDragEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ThumbDragEventArgs class.
        /// </summary>
        /// <param name="amount">The amount the thumb was dragged.</param>
        public ThumbDragEventArgs(float amount)
        {
            this.amount = amount;
        }

        /// <summary>
        /// Gets the amount the thumb was dragged.
        /// </summary>
        public float Amount
        {
            get { return amount; }
        }

        float amount;
    }
}
