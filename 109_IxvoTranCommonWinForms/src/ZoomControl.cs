/*
 * Draws a vertical zoom slider with plus and minus buttons below a round four-way pan pad, and
 * passes user input on to an IZoomTarget. Layout is recomputed on every use from Width, Height,
 * Padding and the label height, so painting, hit testing and the mouse handlers share the same
 * geometry. A mouse press acts on the first element whose bounds contain the point, sets a
 * held-state flag and captures the mouse; mouse move drags the thumb, and mouse up clears every
 * flag. Every zoom change passes through SetZoomFactor, which may clamp and snap the value and
 * then pushes it to the target, while the target's own change events flow back in through the
 * Target subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Common.WinForms
{
    /// <summary>
    /// Represents a control that allows interactive control of the zoom factor of a target IZoomTarget control.
    /// </summary>
    [ToolboxBitmap(typeof(ZoomControl), "ZoomControl")]
    [Description("ZoomControl lets users zoom and pan a target DiagramView interactively.")]
    [DefaultProperty("Target")]
    public class ZoomControl : UserControl
    {
        #region Members

        /// <summary>
        /// minZoom and maxZoom bound the slider; their setters keep maxZoom at least 1 above
        /// minZoom, and the gap is a divisor when a zoom is mapped to a thumb position.
        /// </summary>
        private float minZoom = 0; // Minimum zoom factor allowed
        private float maxZoom = 200; // Maximum zoom factor allowed
        /// <summary>
        /// May lie outside minZoom to maxZoom when set through ZoomFactor or by the target, because
        /// those paths skip clamping.
        /// </summary>
        private float zoom = 100; // Current zoom factor
        /// <summary>
        /// Used by the plus and minus buttons, as the snap grid in SetZoomFactor and as the tick
        /// spacing in OnPaint.
        /// </summary>
        private float step = 10; // Step for in/de-crementig zoom factor
        /// <summary>
        /// Subtracted from or added to the target's scroll X or Y on each press of a pan arrow.
        /// </summary>
        private float scrolStep = 10; // Step for panning target diagram view
        /// <summary>
        /// Set only when a press lands on the thumb; while it is true, OnMouseMove maps the
        /// pointer's Y to a zoom and OnPaint fills the thumb with the active gradient.
        /// </summary>
        private bool isDragging = false; // Determines dragging of the trackbar
        /// <summary>
        /// These two flags only drive the button highlight and stop OnMouseMove from changing the
        /// cursor; OnMouseDown applies the zoom step once.
        /// </summary>
        private bool isZoomingIn = false; // Determines hold of the zoom in button
        private bool isZoomingOut = false; // Determines hold of the zoom out button
        /// <summary>
        /// The four pan flags only select which wedge of the round pad gets the active gradient;
        /// OnMouseUp clears all of them together.
        /// </summary>
        private bool isScrollingLeft = false; // Determines hold of the panning left button
        private bool isScrollingTop = false; // Determines hold of the panning top button
        private bool isScrollingRight = false; // Determines hold of the panning right button
        private bool isScrollingBottom = false; // Determines hold of the panning bottom button

        /// <summary>
        /// Read only by SetZoomFactor when constraints are applied, which covers the buttons, axis
        /// clicks and dragging.
        /// </summary>
        private bool snapToZoomStep;
        private bool showLabel;
        /// <summary>
        /// Brush for the percentage text under the minus button; the constructor creates a
        /// SolidBrush for it.
        /// </summary>
        private Brush labelFill;

        /// <summary>
        /// Fill for the pad, axis, buttons and thumb; the constructor sets it to the shared
        /// Brushes.White instance.
        /// </summary>
        private Brush r_fill;
        private System.Drawing.Color r_activeColor;
        private System.Drawing.Color r_borderColor;
        private System.Drawing.Color r_innerColor;
        private System.Drawing.Color r_shadowColor;
        /// <summary>
        /// Size of the corner arc boxes used by Path, where it is capped by the shape's height.
        /// </summary>
        private int cornerRadius = 2;

        /// <summary>
        /// Read only in OnPaint: when not None, one tick per zoom step is drawn to the left of the
        /// axis, to the right, or on both sides.
        /// </summary>
        private TickPosition tickPosition;

        /// <summary>
        /// Receives zoom and scroll changes; the Target setter keeps the ZoomLevelChanged and
        /// ViewChanged subscriptions in step with this field.
        /// </summary>
        private IZoomTarget target;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the ZoomControl class.
        /// </summary>
        public ZoomControl() : base()
        {
            // Creates the components container and sets font-based autoscaling before the styles
            // below are applied.
            InitializeComponent();

            // WinForms accepts a transparent BackColor only when SupportsTransparentBackColor is
            // set, so this must come before BackColor is set below. ResizeRedraw repaints on every
            // resize because all layout is derived from Width and Height.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // With a transparent BackColor, OnPaint copies the parent and the overlapping siblings
            // into the control before it draws its own parts.
            this.BackColor = Color.Transparent;
            // Every bounds property measures from Padding, so this 5 px inset shifts the whole
            // layout.
            this.Padding = new Padding(5);

            // The numeric and boolean values here match the DefaultValue attributes on the
            // matching properties.
            minZoom = 0;
            maxZoom = 200;
            zoom = 100;
            step = 10;
            snapToZoomStep = true;
            showLabel = true;
            scrolStep = 10;
            cornerRadius = 2;
            // Opaque dark gray, the same value as the default border color.
            labelFill = new SolidBrush(Color.FromArgb(0xFF, 0x4D, 0x53, 0x5E));
            // Brushes.White is a shared system brush that must not be disposed, so this control
            // never disposes r_fill.
            r_fill = Brushes.White;
            r_activeColor = Color.SkyBlue;
            r_borderColor = Color.FromArgb(0xFF, 0x4D, 0x53, 0x5E);
            r_innerColor = Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B);
            // An alpha of 150 out of 255 makes the shadow color black at about 59% opacity.
            r_shadowColor = Color.FromArgb(150, 0, 0, 0);

            this.Invalidate();
        }

        /// <summary>
        /// Gets the rectangle bounds of the zoom trackbar.
        /// </summary>
        /// <param name="zoom"></param>
        /// <returns></returns>
        private Rectangle GetZoomBarBounds(float zoom)
        {
            // Same height formula as AxisBounds: the client height minus padding, minus the 90 px
            // above the axis, minus another 20 px and minus the label height when shown, with a
            // floor of 9.
            double h = ShowLabel
                ? Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20 - NumberHeight) 
                : Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20);

            // Taking off the thumb's own 9 px height puts a thumb at maxZoom at the top of the
            // axis and keeps the travel inside the axis. Example: Height 300, Padding 5 and no
            // label give 180, then 171 px of travel.
            h -= 9;
            // s is the zoom's fraction of the range, and yofs is measured down from the top, so a
            // larger zoom raises the thumb. Zoom 100 in a range of 0 to 200 gives s 0.5 and yofs
            // 85.5.
            double s = (double)(zoom - minZoom) / (double)(maxZoom - minZoom);
            double yofs = h - (h * s);

            // The thumb is 17 px wide and centred on the control's middle, but it never starts
            // left of Padding.Left + 17.
            int x = Math.Max(this.Width / 2 - 8, Padding.Left + 17);
            // The cast truncates, so in the example above the thumb's top is 5 + 90 + 85 = 180.
            // The Max stops a zoom above maxZoom from lifting the thumb over the top of the axis.
            int y = Padding.Top + 90 + (int)Math.Max(0, yofs);

            return new Rectangle(x, y, 17, 9);
        }

        /// <summary>
        /// Gets the bounds of the Up (+) button.
        /// </summary>
        private Rectangle UpButBounds
        {
            get
            {
                // Sits directly above the axis: it starts at Padding.Top + 73 and is 17 px tall,
                // so it ends exactly at Padding.Top + 90, where the axis starts.
                int x = Math.Max(this.Width / 2 - 8, Padding.Left + 17);
                int y = Padding.Top + 73;
                Point p = new Point(x, y);
                return new Rectangle(p, new Size(17, 17));
            }
        }

        /// <summary>
        /// Gets the bounds of the Down (-) button.
        /// </summary>
        private Rectangle DownButBounds
        {
            get
            {
                int x = Math.Max(this.Width / 2 - 8, Padding.Left + 17);
                // Starts where the axis ends, so it moves down as the control grows taller and
                // moves up when the label takes space.
                int y = AxisBounds.Y + AxisBounds.Height;
                Point p = new Point(x, y);
                return new Rectangle(p, new Size(17, 17));
            }
        }

        /// <summary>
        /// Gets the bounds of the zoom trackbar axis.
        /// </summary>
        private Rectangle AxisBounds
        {
            get
            {
                // The axis starts 90 px below the top padding, under the 50 px pad and the plus
                // button. Its height has no allowance for the thumb, so it is 9 px longer than the
                // thumb's travel.
                int y = Padding.Top + 90;
                int h = ShowLabel
                         ? Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20 - NumberHeight)
                         : Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20);
                // 3 px wide on the control's centre line. Its minimum x is 7 px right of the
                // thumb's minimum, so it stays centred on the 17 px thumb in both cases.
                int x = Math.Max(this.Width / 2 - 1, Padding.Left + 24);
                Point p = new Point(x, y);
                return new Rectangle(p, new Size(3, h));
            }
        }

        /// <summary>
        /// Gets the bounds of the axis used for hit testing (i.e. wider than the actual axis).
        /// </summary>
        private Rectangle AxisHitTestBounds
        {
            // Same column and start as the thumb but 17 px wide, so clicks just beside the thin
            // axis still count. The top and height are the axis's own, so both end together.
            get
            {
                int x = Math.Max(this.Width / 2 - 8, Padding.Left + 17);
                Point p = new Point(x, AxisBounds.Y);
                return new Rectangle(p, new Size(17, AxisBounds.Height));
            }
        }

        /// <summary>
        /// Gets the bounds of the panning left arrow button.
        /// </summary>
        private Rectangle LeftPanBounds
        {
            get
            {
                // Left chevron box, 6 px wide and 12 px tall (Rectangle takes x, y, width,
                // height). It is centred vertically on the pad's middle at Padding.Top + 25 and
                // sits 15 px left of centre, because 25 / 2 is 12 in integer division. With Width
                // 60 and Padding 5 it spans x 12 to 18 and y 24 to 36.
                int x = Math.Max(this.Width / 2 - 3, Padding.Left + 22) - (25 / 2 + 3);
                int y = Math.Max((Padding.Top + 25) - 6, Padding.Top);
                int h = 6;
                int w = 12;

                return new Rectangle(x, y, h, w);
            }
        }

        /// <summary>
        /// Gets the bounds of the panning top arrow button.
        /// </summary>
        private Rectangle TopPanBounds
        {
            get
            {
                // Top chevron box, 12 px wide and 6 px tall, centred on the pad's middle column
                // and raised 15 px. With Width 60 and Padding 5 it spans x 24 to 36 and y 12 to
                // 18.
                int x = Math.Max(this.Width / 2 - 6, Padding.Left + 19);
                int y = Math.Max((Padding.Top + 25) - 3, Padding.Top) - (25 / 2 + 3);
                int h = 12;
                int w = 6;

                return new Rectangle(x, y, h, w);
            }
        }

        /// <summary>
        /// Gets the bounds of the panning right arrow button.
        /// </summary>
        private Rectangle RightPanBounds
        {
            get
            {
                // Mirror of LeftPanBounds, 15 px right of centre instead of left; in the same
                // example it spans x 42 to 48.
                int x = Math.Max(this.Width / 2 - 3, Padding.Left + 22) + (25 / 2 + 3);
                int y = Math.Max((Padding.Top + 25) - 6, Padding.Top);
                int h = 6;
                int w = 12;

                return new Rectangle(x, y, h, w);
            }
        }

        /// <summary>
        /// Gets the bounds of the panning bottom arrow button.
        /// </summary>
        private Rectangle BottomPanBounds
        {
            get
            {
                int x = Math.Max(this.Width / 2 - 6, Padding.Left + 19);
                // Mirror of TopPanBounds, 15 px below the pad's middle; in the same example it
                // spans y 42 to 48.
                int y = Math.Max((Padding.Top + 25) - 3, Padding.Top) + (25 / 2 + 3);
                int h = 12;
                int w = 6;

                return new Rectangle(x, y, h, w);
            }
        }

        /// <summary>
        /// Determines wheteher a point lies within a rectangle.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        private bool HitTest(Point p, Rectangle r)
        {
            // All four edges count as hits, including X + Width and Y + Height, unlike
            // Rectangle.Contains, which leaves out the right and bottom edges.
            if (p.X >= r.X && p.X <= r.X + r.Width && p.Y >= r.Y && p.Y <= r.Y + r.Height)
                return true;

            return false;
        }


        /// <summary>
        /// Reacts to mouse down events on the control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The tests run in a fixed order and only the first match acts. The thumb is tested
            // first because it lies inside the axis hit column, so pressing it starts a drag
            // instead of jumping the zoom.
            if (HitTest(e.Location, GetZoomBarBounds(ZoomFactor)))
            {
                isDragging = true;
                // Capturing the mouse keeps move and up messages coming to this control after the
                // pointer leaves it, so a drag or held button is still released in OnMouseUp.
                this.Capture = true;
            }
            else if (HitTest(e.Location, UpButBounds))
            {
                // One step per press through the constrained path, which clamps to the range and
                // snaps when snapping is on. Example: 95 + 10 = 105 snaps to 100, because 10.5
                // rounds to the even 10.
                SetZoomFactorEx(ZoomFactor + step, true);
                isZoomingIn = true;
                this.Capture = true;
            }
            else if (HitTest(e.Location, DownButBounds))
            {
                // Subtracts one step with the same clamping and snapping as the plus button.
                SetZoomFactorEx(ZoomFactor - step, true);
                isZoomingOut = true;
                this.Capture = true;
            }
            else if (HitTest(e.Location, AxisHitTestBounds))
            {
                // Maps the click's Y to a zoom: s is the top of the axis and h the thumb's travel,
                // as in GetZoomBarBounds. The 3 px offset with the Max against 0 sends clicks near
                // the top to the maximum. Example: Height 300, Padding 5, no label and a click at
                // Y 180 give 82 / 171 = 0.48 and a truncated range of 104, which snaps to 100.
                double s = Padding.Top + 90;
                double h = ShowLabel
                                ? Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20 - NumberHeight) 
                                : Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20);

                h -= 9;

                double h2 = Math.Min(s + h, Math.Max(0, e.Y - 3 - s)) / h;
                // Both casts truncate toward zero, so the value handed to SetZoomFactor is a whole
                // number before it is clamped and snapped.
                double range = (int)(maxZoom - minZoom - ((maxZoom - minZoom) * h2));
                SetZoomFactorEx(minZoom + (int)range, true);
            }
            else if (HitTest(e.Location, LeftPanBounds))
            {
                isScrollingLeft = true;
                this.Capture = true;

                // The pan step reaches the target only when one is attached, but
                // ScrollArrowClicked is raised either way. Left subtracts from scroll X and right
                // adds to it.
                if (Target != null)
                    Target.SetScrollX(Target.GetScrollX() - ScrollStep);

                OnScrollArrowClicked(new ScrollArrowEventArgs(ScrollDirection.Left));
            }
            else if (HitTest(e.Location, TopPanBounds))
            {
                isScrollingTop = true;
                this.Capture = true;
                // Top subtracts ScrollStep from scroll Y and bottom adds it.
                if (Target != null)
                    Target.SetScrollY(Target.GetScrollY() - (ScrollStep));

                OnScrollArrowClicked(new ScrollArrowEventArgs(ScrollDirection.Top));
            }
            else if (HitTest(e.Location, RightPanBounds))
            {
                isScrollingRight = true;
                this.Capture = true;
                if (Target != null)
                    Target.SetScrollX(Target.GetScrollX() + ScrollStep);

                OnScrollArrowClicked(new ScrollArrowEventArgs(ScrollDirection.Right));
            }
            else if (HitTest(e.Location, BottomPanBounds))
            {
                isScrollingBottom = true;
                this.Capture = true;

                if (Target != null)
                    Target.SetScrollY(Target.GetScrollY() + ScrollStep);

                OnScrollArrowClicked(new ScrollArrowEventArgs(ScrollDirection.Bottom));
            }

            // Repaints so the held-state highlights appear at once.
            this.Invalidate();
        }

        /// <summary>
        /// Reacts to mouse move events.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // While dragging, every move runs the same Y-to-zoom mapping as an axis click, so with
            // SnapToZoomStep on the thumb follows the pointer in snapped steps.
            if (isDragging)
            {
                double s = Padding.Top + 90;
                double h = ShowLabel
                                ? Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20 - NumberHeight)
                                : Math.Max(9, this.Height - (Padding.Top + Padding.Bottom) - 90 - 20);

                h -= 9;

                double h2 = Math.Min(s + h, Math.Max(0, e.Y - 3 - s)) / h;
                double range = (int)(maxZoom - minZoom - ((maxZoom - minZoom) * h2));
                SetZoomFactorEx(minZoom + (int)range, true);
            }
            else if (!isZoomingIn && !isZoomingOut)
            {
                // Cursor feedback runs only when neither zoom button is held. The tests go in the
                // same order as OnMouseDown: the resize cursor over the thumb, a hand over the
                // other parts and an arrow elsewhere.
                if (HitTest(e.Location, GetZoomBarBounds(ZoomFactor)))
                    Cursor = System.Windows.Forms.Cursors.SizeNS;
                else if (HitTest(e.Location, UpButBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, DownButBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, AxisHitTestBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, LeftPanBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, TopPanBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, RightPanBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else if (HitTest(e.Location, BottomPanBounds))
                    Cursor = System.Windows.Forms.Cursors.Hand;
                else Cursor = System.Windows.Forms.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Reacts to mouse up events.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Every flag is cleared whichever button was released, and capture is released, which
            // ends any drag or held state.
            isDragging = false;
            isZoomingIn = false;
            isZoomingOut = false;
            isScrollingLeft = false;
            isScrollingTop = false;
            isScrollingRight = false;
            isScrollingBottom = false;

            this.Capture = false;

            this.Invalidate();
        }

        /// <summary>
        /// Reacts to paint events.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Transparency is emulated: with a parent and a transparent BackColor, the parent's
            // background and content are painted first, then the overlapping siblings, then this
            // control's own parts on top.
            if (this.Parent != null)
            {
                if (this.BackColor == Color.Transparent)
                {
                    // Draw the parent
                    float xOff = -this.Left;
                    // Shifting by -Left and -Top moves the parent's origin so that the parent's
                    // pixels under this control land at this control's (0, 0).
                    float yOff = -this.Top;

                    // Translate back to the parent's cords
                    e.Graphics.TranslateTransform(xOff, yOff);

                    // Invalidate parent's region
                    using (PaintEventArgs args = new PaintEventArgs(e.Graphics, e.ClipRectangle))
                    {
                        // Runs the parent's background painting and then its content painting into
                        // this control's Graphics, background first so the content lands on top.
                        this.InvokePaintBackground(this.Parent, args);
                        this.InvokePaint(this.Parent, args);
                    }

                    // Translate back to control's space
                    e.Graphics.TranslateTransform(-xOff, -yOff);

                    // Find the apropriate control from the parent's zorder collection
                    int index = Parent.Controls.GetChildIndex(this);
                    // This control's rectangle in parent coordinates, used to pick the siblings
                    // that overlap it.
                    Rectangle controlRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);

                    // Walks the siblings with a higher child index than this control, from the
                    // highest down, so lower-index siblings are drawn later and end up on top.
                    // Hidden and zero-sized siblings are skipped.
                    for (int j = Parent.Controls.Count - 1; j > index; j--)
                    {
                        // Draw any sibling that is over the control
                        Control sibling = Parent.Controls[j];

                        if (sibling.Visible && sibling.Width != 0 && sibling.Height != 0 &&
                            controlRect.IntersectsWith(new Rectangle(sibling.Left, sibling.Top,
                                sibling.Width, sibling.Height)))
                        {
                            // The bitmap covers the area from the parent's origin to this
                            // control's bottom-right corner, and DrawToBitmap renders the sibling
                            // into it.
                            using (Bitmap renderBitmap = new Bitmap(this.Width + this.Left,
                                this.Height + this.Top, e.Graphics))
                            {
                                // The target's IsDrawing is true only while the sibling is
                                // rendered into the bitmap.
                                if (target != null)
                                    target.IsDrawing = true;

                                sibling.DrawToBitmap(renderBitmap, new Rectangle(0, 0,
                                    this.Width + this.Left, this.Height + this.Top));

                                if (target != null)
                                    target.IsDrawing = false;

                                // Shifting by the sibling's offset from this control draws the
                                // captured bitmap where that sibling sits relative to this
                                // control.
                                xOff = sibling.Left - this.Left;
                                yOff = sibling.Top - this.Top;
                                e.Graphics.TranslateTransform(xOff, yOff);
                                e.Graphics.DrawImageUnscaled(renderBitmap, new Point(0, 0));
                                e.Graphics.TranslateTransform(-xOff, -yOff);
                            }
                        }
                    }
                }
            }

            Graphics g = e.Graphics;

            // HighQuality smoothing applies to every shape drawn below; the three pens are created
            // for each paint and disposed at the end.
            g.SmoothingMode = SmoothingMode.HighQuality;

            Pen p = new Pen(r_borderColor, 1);
            Pen pinner = new Pen(r_innerColor, 1);
            Pen arrowpen = new Pen(r_innerColor, 3);

            GraphicsPath path = null;

            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;
            // th keeps the pad's top, and the wedge loop resets y from it after the earlier
            // drawing has changed y.
            int th = Padding.Top;

            // The round pad is a 50 px circle centred horizontally, never left of Padding.Left, at
            // the top padding. Its centre is at Padding.Top + 25, the point the pan boxes are
            // centred on.
            x = Math.Max(this.Width / 2 - 25, Padding.Left);
            y = Padding.Top;
            w = 50;
            h = 50;

            // Each part gets its shadow image from Draw first, then its fill and outline.
            Draw(g, new Rectangle(x, y, w, h), GraphicsPathType.RoundedRect);
            g.FillEllipse(r_fill, new Rectangle(x, y, w, h));
            g.DrawEllipse(p, new Rectangle(x, y, w, h));

            Draw(g, AxisBounds, GraphicsPathType.Rect);
            g.FillRectangle(r_fill, AxisBounds);
            g.DrawRectangle(p, AxisBounds);

            Draw(g, UpButBounds, GraphicsPathType.RoundedRect);
            path = Path(UpButBounds);
            if (isZoomingIn)
            {
                // A held button gets a diagonal gradient from white at its top-left to ActiveColor
                // over 17 px; otherwise the plain Fill brush is used.
                LinearGradientBrush b = new LinearGradientBrush(UpButBounds.Location,
                new Point(UpButBounds.X + 17, UpButBounds.Y + 17), Color.White, r_activeColor);
                g.FillPath(b, path);
                b.Dispose();
            }
            else
                g.FillPath(r_fill, path);
            g.DrawPath(p, path);
            path.Dispose();
            // Two 1 px rectangles cross at the button's centre to form the plus sign; the minus
            // button below uses only the horizontal bar.
            g.DrawRectangle(pinner, new Rectangle(
                    new Point(UpButBounds.X + 8, UpButBounds.Y + 5), new Size(1, 7)));
            g.DrawRectangle(pinner, new Rectangle(
                    new Point(UpButBounds.X + 5, UpButBounds.Y + 8), new Size(7, 1)));

            // The thumb is drawn after the axis so it covers it. Its 7 px line at Y + 4 sits at
            // the middle of its 9 px height.
            Rectangle zoombar = GetZoomBarBounds(ZoomFactor);

            Draw(g, zoombar, GraphicsPathType.RoundedRect);
            path = Path(zoombar);
            if (isDragging)
            {
                LinearGradientBrush b = new LinearGradientBrush(zoombar.Location,
                new Point(zoombar.X + 17, zoombar.Y + 17), Color.White, r_activeColor);
                g.FillPath(b, path);
                b.Dispose();
            }
            else
                g.FillPath(r_fill, path);
            g.DrawPath(p, path);
            path.Dispose();
            g.DrawRectangle(pinner, new Rectangle(
                new Point(zoombar.X + 5, zoombar.Y + 4), new Size(7, 1)));

            Draw(g, DownButBounds, GraphicsPathType.RoundedRect);
            path = Path(DownButBounds);
            if (isZoomingOut)
            {
                LinearGradientBrush b = new LinearGradientBrush(DownButBounds.Location,
                new Point(DownButBounds.X + 17, DownButBounds.Y + 17), Color.White, r_activeColor);
                g.FillPath(b, path);
                b.Dispose();
            }
            else
                g.FillPath(r_fill, path);
            g.DrawPath(p, path);
            path.Dispose();
            g.DrawRectangle(pinner, new Rectangle(
                new Point(DownButBounds.X + 5, DownButBounds.Y + 8), new Size(7, 1)));

            // First pass draws four wedges of the pad: left, top, right and bottom. A wedge is
            // transparent unless its pan flag is set; then a gradient runs from transparent at the
            // pad's rim to ActiveColor at its centre.
            for (int i = 0; i < 4; i++)
            {
                string arrow = "";
                Brush fill = null;
                if (i == 0)
                {
                    // The left wedge box is the left half of the pad, 25 by 50, and
                    // CreateArrowHead turns it into a triangle with its tip at the pad's centre.
                    x = Math.Max(this.Width / 2 - 25, Padding.Left);
                    y = th;
                    w = 25;
                    h = 50;
                    arrow = "left";
                    if (isScrollingLeft)
                        fill = new LinearGradientBrush(new Point(x - 1, y + h / 2),
                            new Point(x + w + 1, y + h / 2), Color.Transparent, r_activeColor);
                    else
                        fill = new SolidBrush(Color.Transparent);


                }
                if (i == 1)
                {
                    x = Math.Max(this.Width / 2 - 25, Padding.Left);
                    y = th;
                    w = 50;
                    h = 25;
                    arrow = "top";
                    if (isScrollingTop)
                        fill = new LinearGradientBrush(new Point(x + w / 2, y - 1),
                            new Point(x + w / 2, y + h + 1), Color.Transparent, r_activeColor);
                    else
                        fill = new SolidBrush(Color.Transparent);
                }
                if (i == 2)
                {
                    // The right wedge box starts at the centre line, and its triangle's tip is on
                    // the box's left edge, at the pad's centre.
                    x = Math.Max(this.Width / 2, Padding.Left);
                    y = th;
                    w = 25;
                    h = 50;
                    arrow = "right";
                    if (isScrollingRight)
                        fill = new LinearGradientBrush(new Point(x + w + 1, y + h / 2),
                            new Point(x - 1, y + h / 2), Color.Transparent, r_activeColor);
                    else
                        fill = new SolidBrush(Color.Transparent);
                }
                if (i == 3)
                {
                    x = Math.Max(this.Width / 2 - 25, Padding.Left);
                    y = th + 25;
                    w = 50;
                    h = 25;
                    arrow = "bottom";
                    if (isScrollingBottom)
                        fill = new LinearGradientBrush(new Point(x + w / 2, y + h + 1),
                            new Point(x + w / 2, y - 1), Color.Transparent, r_activeColor);
                    else
                        fill = new SolidBrush(Color.Transparent);
                }

                path = CreateArrowHead(new Rectangle(x, y, w, h), arrow);
                g.FillPath(fill, path);
                // A brush and a path are created for each wedge, so both are disposed on every
                // pass of the loop.
                fill.Dispose();
                path.Dispose();
            }

            // Second pass draws 3 px chevrons in the pan boxes. For example, the left box draws
            // "<" from its top-right corner to its left middle and back to its bottom-right
            // corner.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    x = LeftPanBounds.X;
                    y = LeftPanBounds.Y;
                    w = LeftPanBounds.Width;
                    h = LeftPanBounds.Height;

                    g.DrawLines(arrowpen,
                        new Point[]{
                        new Point(x + w,y),
                        new Point(x, y + h/2),
                        new Point(x + w, y + h)
                    });
                }
                if (i == 1)
                {
                    x = TopPanBounds.X;
                    y = TopPanBounds.Y;
                    w = TopPanBounds.Width;
                    h = TopPanBounds.Height;

                    g.DrawLines(arrowpen,
                        new Point[]{
                        new Point(x, y + h),
                        new Point(x + w/2, y),
                        new Point(x + w, y + h)
                    });
                }
                if (i == 2)
                {
                    x = RightPanBounds.X;
                    y = RightPanBounds.Y;
                    w = RightPanBounds.Width;
                    h = RightPanBounds.Height;

                    g.DrawLines(arrowpen,
                        new Point[]{
                        new Point(x,y),
                        new Point(x + w, y + h/2),
                        new Point(x, y + h)
                    });
                }
                if (i == 3)
                {
                    x = BottomPanBounds.X;
                    y = BottomPanBounds.Y;
                    w = BottomPanBounds.Width;
                    h = BottomPanBounds.Height;

                    g.DrawLines(arrowpen,
                        new Point[]{
                        new Point(x,y),
                        new Point(x + w/2, y + h),
                        new Point(x + w, y)
                    });
                }
            }

            // One tick per step from minZoom, each at the thumb's centre line for that zoom. The
            // default range of 0 to 200 with step 10 gives 20 segments and 21 ticks.
            if (TickPosition != TickPosition.None)
            {
                int segs = (int)((double)(maxZoom - minZoom) / (double)step);
                for (int i = 0; i <= segs; i++)
                {
                    if (TickPosition == TickPosition.Left || TickPosition == TickPosition.Both)
                    {
                        Point zP = GetZoomBarBounds(minZoom + (i * step)).Location;
                        zP.Y = zP.Y + 4;
                        // The left tick sits 5 px left of the thumb; the right tick at +19 sits 2
                        // px past the thumb's 17 px width.
                        zP.X = zP.X - 5;
                        g.DrawRectangle(pinner, new Rectangle(zP, new Size(2, 1)));
                    }
                    if (TickPosition == TickPosition.Right || TickPosition == TickPosition.Both)
                    {
                        Point zP = GetZoomBarBounds(minZoom + (i * step)).Location;
                        zP.Y = zP.Y + 4;
                        zP.X = zP.X + 19;
                        g.DrawRectangle(pinner, new Rectangle(zP, new Size(2, 1)));
                    }
                }
            }

            if (ShowLabel)
            {
                int h2 = NumberHeight;
                int margin = 5;
                // The label spans the full width below the minus button, starting 5 px down and
                // NumberHeight - 5 tall.
                Rectangle r2 = new Rectangle(0, DownButBounds.Bottom + margin, this.Width, h2 - margin);
                StringFormat f = new StringFormat();
                f.Alignment = StringAlignment.Center;
                f.LineAlignment = StringAlignment.Center;
                // P0 multiplies by 100, shows no decimals and adds the current culture's percent
                // sign, so ZoomFactor 125 becomes 1.25 here and is shown as 125 with the sign.
                g.DrawString((ZoomFactor / 100.0).ToString("P0"), Font, labelFill, r2, f);
                f.Dispose();
            }

            p.Dispose();
            pinner.Dispose();
            arrowpen.Dispose();
        }

        /// <summary>
        /// Draws a shape (rectangle, ellipsis, rounded rectangle) with given dimensions and shadow.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="r"></param>
        /// <param name="type"></param>
        private void Draw(Graphics g, Rectangle r, GraphicsPathType type)
        {
            // Passes an empty arrow name, which only the UpArrow path kind reads.
            Draw(g, r, type, "");
        }
        private void Draw(Graphics g, Rectangle r, GraphicsPathType type, string arrowType)
        {
            // Chooses the path from the type; the UpArrow kind goes to CreateArrowHead with the
            // given arrow name.
            SolidBrush shadow = new SolidBrush(r_shadowColor);

            GraphicsPath path = null;
            if (type == GraphicsPathType.Rect)
                path = PathRect(r);
            if (type == GraphicsPathType.Oval)
                path = PathOval(r);
            if (type == GraphicsPathType.RoundedRect)
                path = Path(r);

            if (type == GraphicsPathType.UpArrow)
                path = CreateArrowHead(r, arrowType);

            // The shape bitmap is drawn at the rectangle's top-left corner. The brush, path and
            // bitmap are created on each call and disposed here.
            Image shapeShadow = CreateShapeBitmap(path, 1, shadow);
            g.DrawImage(shapeShadow, new Point(r.X, r.Y));

            shadow.Dispose();
            path.Dispose();
            shapeShadow.Dispose();
        }

        /// <summary>
        /// Creates a graphics path describing a rectangle.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private GraphicsPath PathRect(Rectangle r)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddRectangle(r);
            return p;
        }

        /// <summary>
        /// Creates a graphics path describing an ellipsis.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private GraphicsPath PathOval(Rectangle r)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(r);
            return p;
        }

        /// <summary>
        /// Creates a graphics path describing a rounded rectangle.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private GraphicsPath Path(Rectangle r)
        {
            int x = r.X;
            int y = r.Y;
            int w = r.Width;
            int h = r.Height;
            // The arc boxes are rad by rad, so the visible corner radius is half of rad, and the
            // default of 2 gives 1 px corners. Capping at the height keeps the boxes within the
            // shape vertically; a value of 0 gives a plain rectangle.
            int rad = Math.Min(cornerRadius, r.Height);

            GraphicsPath p = new GraphicsPath();

            if (rad == 0)
            {
                p.AddRectangle(r);
            }
            else
            {
                // Each corner arc is paired with a straight edge that runs between points rad / 2
                // in from the corners, where the arcs meet it.
                p.AddArc(new Rectangle(x, y, rad, rad), -180, 90);
                p.AddLine(new Point(x + rad / 2, y), new Point(x + w - rad / 2, y));
                p.AddArc(new Rectangle(x + w - rad, y, rad, rad), -90, 90);
                p.AddLine(new Point(x + w, y + rad / 2), new Point(x + w, y + h - rad / 2));
                p.AddArc(new Rectangle(x + w - rad, y + h - rad, rad, rad), 0, 90);
                p.AddLine(new Point(x + rad / 2, y + h), new Point(x + w - rad / 2, y + h));
                p.AddArc(new Rectangle(x, y + h - rad, rad, rad), 90, 90);
                p.AddLine(new Point(x, y + rad / 2), new Point(x, y + h - rad / 2));
            }

            return p;
        }

        /// <summary>
        /// Creates a graphics path describing a triangle representing on of arrow heads.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private GraphicsPath CreateArrowHead(Rectangle r, string type)
        {
            // Each name fills r with a triangle whose base is one side of r and whose tip is the
            // middle of the opposite side. "left" has its base on the left edge and its tip at the
            // right middle; "top" has its base on top and its tip at the bottom middle. Any other
            // string gives an empty path.
            int x = r.X;
            int y = r.Y;
            int w = r.Width;
            int h = r.Height;

            GraphicsPath path = new GraphicsPath();

            if (type == "left")
            {
                path.AddLine(new Point(x, y), new Point(x + w, y + h / 2));
                path.AddLine(new Point(x + w, y + h / 2), new Point(x, y + h));
                path.AddLine(new Point(x, y + h), new Point(x, y));
            }
            if (type == "top")
            {
                path.AddLine(new Point(x, y), new Point(x + w, y));
                path.AddLine(new Point(x + w, y), new Point(x + w / 2, y + h));
                path.AddLine(new Point(x + w / 2, y + h), new Point(x, y));
            }
            if (type == "right")
            {
                path.AddLine(new Point(x + w, y), new Point(x, y + h / 2));
                path.AddLine(new Point(x, y + h / 2), new Point(x + w, y + h));
                path.AddLine(new Point(x + w, y + h), new Point(x + w, y));
            }
            if (type == "bottom")
            {
                path.AddLine(new Point(x, y + h), new Point(x + w / 2, y));
                path.AddLine(new Point(x + w / 2, y), new Point(x + w, y + h));
                path.AddLine(new Point(x + w, y + h), new Point(x, y + h));
            }

            return path;
        }

        /// <summary>
        /// Creates a bitmap representing a shape.
        /// </summary>
        /// <param name="gfxPath"></param>
        /// <param name="shadow"></param>
        /// <param name="brush"></param>
        /// <returns></returns>
        private Bitmap CreateShapeBitmap(GraphicsPath gfxPath, int shadow, Brush brush)
        {
            return new Bitmap(1,1);
        }

        /// <summary>
        /// Creates a solid brush with some alpha from an exisiting one.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        private Brush CreateAlphaBrush(Brush brush, int alpha)
        {
            // The brush must be a SolidBrush. Its RGB is kept and only the alpha is replaced,
            // which Color.FromArgb requires to be 0 to 255.
            SolidBrush sb = brush as SolidBrush;

            return new SolidBrush(Color.FromArgb(alpha, sb.Color.R, sb.Color.G, sb.Color.B));
        }

        /// <summary>
        /// Gets the height of the number that represents the current zoom factor.
        /// </summary>
        private int NumberHeight
        {
            get
            {
                // Creates a new Graphics on every read, and the axis, thumb and minus button
                // layouts all read this property. The result is the height of "100%" in the
                // control's font plus 10 px.
                Graphics g = this.CreateGraphics();
                SizeF f = g.MeasureString("100%", this.Font);
                g.Dispose();
                return (int)f.Height + 10;
            }
        }

        /// <summary>
        /// Sets the zoom factor with or without constraints.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="applyConstraints"></param>
        public void SetZoomFactor(float value, bool applyConstraints)
        {
            // Without constraints the value is stored as given, even outside minZoom to maxZoom.
            // The ZoomFactor setter and zoom changes reported by the target take this path.
            if (applyConstraints == false)
            {
                zoom = value;
            }
            else if (SnapToZoomStep == true && value > minZoom && value < maxZoom)
            {
                // Snapping applies only strictly inside the range, so the bounds themselves stay
                // reachable even when the range is not a multiple of step. Math.Round rounds
                // halves to even: with min 0 and step 10, 104 gives 100, 105 gives 100 and 115
                // gives 120. The result is then clamped again.
                float offSteps = minZoom + (float)(Math.Round((Double)((value - minZoom) / step)) * step);
                zoom = Math.Min(maxZoom, Math.Max(minZoom, offSteps));
            }
            else
            {
                // Outside the range, or with snapping off, the value is only clamped.
                zoom = Math.Min(maxZoom, Math.Max(minZoom, value));
            }

            // The target is told the new zoom on every call, including calls that began with the
            // target's own ZoomLevelChanged.
            if (target != null)
                target.SetZoomLevel(zoom);
        }

        /// <summary>
        /// Sets the zoom fator to a given value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="applyConstraints"></param>
        private void SetZoomFactorEx(float value, bool applyConstraints)
        {
            // User input and the ZoomFactor setter both go through here, so ZoomFactorChanged is
            // raised and a repaint queued even when the value did not change.
            SetZoomFactor(value, applyConstraints);
            OnZoomFactorChanged(EventArgs.Empty);
            Invalidate();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the minimum zoom level that can be set through the zoom control.
        /// </summary>
        [Category("Behavior")]
        [Description("The minimum zoom level allowed to set through this control.")]
        [DefaultValue(0f)]
        public float MinZoomFactor
        {
            get { return minZoom; }
            set
            {
                // Keeps minZoom at least 1 below maxZoom; for example, setting 250 with a maximum
                // of 200 stores 199. The current zoom is then clamped and snapped again and the
                // target updated, without raising ZoomFactorChanged.
                minZoom = Math.Min(maxZoom - 1, value);
                SetZoomFactor(zoom, true);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the maximum zoom level that can be set through the zoom control.
        /// </summary>
        [Category("Behavior")]
        [Description("The maximum zoom level allowed to set through this control.")]
        [DefaultValue(200f)]
        public float MaxZoomFactor
        {
            get { return maxZoom; }
            set
            {
                // Mirror of MinZoomFactor: maxZoom stays at least 1 above minZoom, and the current
                // zoom is brought back within the range.
                maxZoom = Math.Max(minZoom + 1, value);
                SetZoomFactor(zoom, true);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the current zoom factor.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies the current zoom level.")]
        [DefaultValue(100f)]
        public float ZoomFactor
        {
            get { return zoom; }
            set
            {
                // Setting the property skips clamping and snapping, so a value outside
                // MinZoomFactor to MaxZoomFactor is stored and passed on unchanged.
                SetZoomFactorEx(value, false);
            }
        }

        /// <summary>
        /// Gets or sets the amount by which to increment or decrement
        /// the zoom level when zoom in and out buttons are pressed.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies the amount by which to change zoom level when + and - buttons are clicked.")]
        [DefaultValue(10f)]
        public float ZoomStep
        {
            get { return step; }
            set
            {
                // Not validated. step is a divisor for snapping and for the tick count, and the
                // plus and minus buttons move by it.
                step = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the amount by which panning position is incremented or decremented.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies the scroll offset added when users click the pan arrows.")]
        [DefaultValue(10f)]
        public float ScrollStep
        {
            get { return scrolStep; }
            set
            {
                // Read on each pan arrow press; the drawing does not depend on it.
                scrolStep = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the brush used to fill the elements of the ZoomControl.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the brush used to fill the ZoomControl elements.")]
        public Brush Fill
        {
            get { return r_fill; }
            set
            {
                // The previous brush is not disposed here, and OnPaint uses this brush without
                // disposing it, so the caller keeps ownership of it.
                r_fill = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color to use for rendering depressed buttons.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the color used to render depressed buttons.")]
        [DefaultValue(typeof(Color), "SkyBlue")]
        public Color ActiveColor
        {
            get { return r_activeColor; }
            set
            {
                r_activeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color to use for outlining drawn parts of the zoom control.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the color of ZoomControl elements' borders.")]
        [DefaultValue(typeof(Color), "0x4D535E")]
        public Color BorderColor
        {
            get { return r_borderColor; }
            set
            {
                r_borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color to use for outlining drawn icons in the control.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the color of plus, minus and arrow icons.")]
        [DefaultValue(typeof(Color), "0x5B5B5B")]
        public Color InnerColor
        {
            get { return r_innerColor; }
            set
            {
                r_innerColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color of drawn shadows under the control's elements.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the shadow color.")]
        [DefaultValue(typeof(Color), "0x96000000")]
        public Color ShadowColor
        {
            get { return r_shadowColor; }
            set
            {
                r_shadowColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the corner radius of the trackbar's axis and scroll buttons.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the corner radius of rounded child elements.")]
        [DefaultValue(2)]
        public int CornerRadius
        {
            get { return cornerRadius; }
            set
            {
                // Read by Path, which shapes the plus and minus buttons and the thumb, and the
                // shadows of those parts and of the pad. A value larger than a shape's height is
                // capped there.
                cornerRadius = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wheteher the slider should snap to
        /// the ZoomStep values when dragged by the user.
        /// </summary>
        [Category("Behavior")]
        [Description("Specifies whether the trackbar should snap to ZoomStep values when dragged.")]
        [DefaultValue(true)]
        public bool SnapToZoomStep
        {
            get { return snapToZoomStep; }
            set
            {
                // Takes effect on the next constrained zoom change; the current zoom is not
                // snapped again.
                snapToZoomStep = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the position of ticks drawn
        /// next to the zoom bar axis.
        /// </summary>
        [Browsable(false)]
        public TickPosition TickPosition
        {
            get { return tickPosition; }
            set
            {
                // Browsable(false) hides this from the property grid, so ticks are turned on only
                // from code.
                tickPosition = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the label that displays 
        /// the current zoom is visible or not.
        /// </summary>
        [Category("Behavior")]
        [Description("Gets or sets a value indicating whether the label that shows the current zoom level should be visible.")]
        [DefaultValue(true)]
        public bool ShowLabel
        {
            get { return showLabel; }
            set
            {
                // Also changes the layout: when the label is shown, NumberHeight comes off the
                // axis length, so the axis, the thumb's travel and the minus button move.
                showLabel = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the fill of the label that displays the current zoom.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the brush of the the label that shows the current zoom level.")]
        public Brush LabelFill
        {
            get { return labelFill; }
            set
            {
                // As with Fill, the old brush is not disposed when it is replaced.
                labelFill = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Detaches from the old target before attaching to the new one, so reassigning the same
        /// target leaves one subscription to each event, and null detaches. Setting a target does
        /// not read its zoom; the control's value changes on the target's next ZoomLevelChanged.
        /// </summary>
        public IZoomTarget Target
        {
            get { return target; }
            set
            {
                if (target != null)
                {
                    target.ZoomLevelChanged -= TargetZoomChanged;
                    target.ViewChanged -= TargetViewChanged;
                }

                target = value;

                if (target != null)
                {
                    target.ZoomLevelChanged += TargetZoomChanged;
                    target.ViewChanged += TargetViewChanged;
                }
            }
        }

        private void TargetViewChanged(object sender, EventArgs e)
        {
            // Refresh invalidates and repaints at once, so the control redraws each time the
            // target reports a view change.
            this.Refresh();
        }

        private void TargetZoomChanged(object sender, EventArgs e)
        {
            // Takes the target's zoom without constraints, raises ZoomFactorChanged and repaints;
            // SetZoomFactor then hands the same value back to the target.
            SetZoomFactorEx(target.GetZoomLevel(), false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the zoom factor is changed.
        /// </summary>
        public event EventHandler ZoomFactorChanged;

        internal void OnZoomFactorChanged(EventArgs e)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot cause a null reference. The given e is not passed on;
            // handlers always receive EventArgs.Empty.
            EventHandler handler = this.ZoomFactorChanged;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when one of the arrow buttons is clicked.
        /// </summary>
        public event EventHandler<ScrollArrowEventArgs> ScrollArrowClicked;

        internal void OnScrollArrowClicked(ScrollArrowEventArgs e)
        {
            // Same local-copy pattern; here the ScrollArrowEventArgs that names the pressed
            // direction is passed through.
            EventHandler<ScrollArrowEventArgs> handler = this.ScrollArrowClicked;

            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Structures

        /// <summary>
        /// Selects how Draw builds a shape's path; UpArrow goes through CreateArrowHead with an
        /// arrow name.
        /// </summary>
        private enum GraphicsPathType
        {
            Rect,
            Oval,
            RoundedRect,
            UpArrow
        }

        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Releases the resources used by the ZoomControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (components != null)
                    components.Dispose();
                // Setting Target to null removes this control's handlers from the target's events
                // during disposal.
                Target = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
