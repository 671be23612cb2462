/*
 * Draws a round pan pad above a vertical zoom slider with plus and minus buttons, optional tick
 * marks and a zoom label, and turns mouse presses on those parts into zoom and scroll changes. The
 * layout properties recompute every hit area from Width, Height and Padding, and OnPaint,
 * OnMouseDown and OnMouseMove all use them, so drawing and hit-testing stay aligned. Zoom changes
 * go through SetZoomFactor, which can clamp and snap the value and then pushes it to the attached
 * IZoomTarget; callers then raise ZoomFactorChanged and repaint. The pan arrows call the target's
 * scroll setters and raise ScrollArrowClicked, and the control listens to the target's events so
 * zoom changes made elsewhere move the slider back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
    /// <summary>
    /// ZoomControl lets users zoom and pan a target <see cref="IxvoTran.Diagramming.WinForms.DiagramView">DiagramView</see> interactively.
    /// </summary>
    [ToolboxBitmap(typeof(ZoomControl), "ZoomControl")]    
    [DefaultProperty("Target")]
    [Description("ZoomControl lets users zoom and pan a target DiagramView interactively.")]
    public class ZoomControl : UserControl
    {
        /// <summary>
        /// Pressed-state flags. dragZoom is set while the thumb is held and makes OnMouseMove
        /// recompute the zoom from the pointer. dragMax and dragMin mark the plus and minus buttons
        /// as held; they only change how those buttons are painted and stop cursor updates.
        /// OnMouseUp clears all of them.
        /// </summary>
        bool dragZoom = false;
        bool dragMax = false;
        bool dragMin = false;
        /// <summary>
        /// Set while the matching pan arrow is held down; OnPaint reads them to fill that half of
        /// the disk with a gradient toward activeColor.
        /// </summary>
        bool clickLeft = false;
        bool clickTop = false;
        bool clickRight = false;
        bool clickBottom = false;

        /// <summary>
        /// Appearance state read on every paint. fill starts as the shared system white brush,
        /// while labelFill is a brush this control creates itself.
        /// </summary>
        Brush fill;
        Color activeColor;
        Color borderColor;
        Color innerColor;
        Color shadowColor;
        /// <summary>
        /// ticks selects on which sides of the slider tick marks are drawn. target receives zoom
        /// and scroll changes, and its events drive repaints and zoom sync.
        /// </summary>
        TickPosition ticks;
        IZoomTarget target;
        Brush labelFill;

        /// <summary>
        /// Zoom range and current value. The MinZoomFactor and MaxZoomFactor setters keep max at
        /// least 1 above min, which keeps the divisions by (max - min) in ThumbRect and the mouse
        /// handlers away from zero. The label formats zoomFactor / 100, so 150 is passed on as 1.5.
        /// </summary>
        private float minZoomFactor = 0;
        private float maxZoomFactor = 200;
        private float zoomFactor = 100;
        private float zoomStep = 10;
        private float scrollStep = 10;
        /// <summary>
        /// snapToZoomStep makes constrained zoom values round to min plus a whole number of
        /// zoomSteps. cornerRadius is used as the size of the corner arc box in
        /// CreateRoundRectangle.
        /// </summary>
        private bool snapToZoomStep = true;
        private bool showLabel = true;
        private int cornerRadius = 2;

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:ZoomControl"/> class.
    /// </summary>
        public ZoomControl()
        {
            this.InitializeComponent();
            // With double buffering and all painting in WM_PAINT, the copied parent and sibling
            // images and the control's own drawing reach the screen in one buffered pass.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // This style must be set before BackColor is assigned Color.Transparent, because
            // WinForms rejects a transparent BackColor otherwise. OnPaint checks for this exact
            // color before it copies the parent's pixels.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            // Every hit rectangle and drawn part is offset by Padding.Left and Padding.Top, and
            // the slider's height also subtracts Padding.Bottom.
            this.Padding = new Padding(5);

            minZoomFactor = 0;
            maxZoomFactor = 200;
            zoomFactor = 100;
            zoomStep = 10;

            snapToZoomStep = true;
            showLabel = true;

            scrollStep = 10;

            cornerRadius = 2;

            // A system brush shared by the whole process. Paint code fills with it and never
            // disposes it.
            fill = Brushes.White;
            activeColor = Color.SkyBlue;
            borderColor = Color.FromArgb(255, 77, 83, 94);
            labelFill = new SolidBrush(Color.FromArgb(255, 77, 83, 94));
            innerColor = Color.FromArgb(255, 91, 91, 91);
            shadowColor = Color.FromArgb(150, 0, 0, 0);

            this.Invalidate();
        }
        
        /// <summary>
        /// Maps a zoom value to the 17 by 9 thumb box on the track, with max at the top and min at
        /// the bottom. Example with Padding 5, Height 300, label shown, range 0 to 200: the space
        /// is 157, the travel is 148, zoom 100 gives factor 0.5, offset 74, and top 95 + 74 = 169.
        /// Zoom 0 gives top 243, so the thumb's bottom meets the track end at 252. OnPaint also
        /// uses it to place the tick marks.
        /// </summary>
        private Rectangle ThumbRect(float value)
        {
            // Uses the same height as the track: what lies below Padding.Top + 90, minus
            // Padding.Bottom, 20 px for the minus button and, with the label, 23 more (a 5 px gap
            // plus the 18 px label). It never drops below 9, the thumb's height.
            double verticalSpace = showLabel ? Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20 + 23)) : Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20));
            double height = verticalSpace - 9;
            // Example: value 150 in a range of 0 to 200 gives 0.75. Values set outside the range
            // give factors below 0 or above 1.
            double factor = (value - minZoomFactor) / (maxZoomFactor - minZoomFactor);
            double offset = height - height * factor;
            // Math.Max(0, offset) pins a value above max to the top of the track. A value below
            // min gives an offset larger than the travel.
            int top = this.Padding.Top + 90 + (int)Math.Max(0, offset);

            // Centers the 17 px part on the control, but never left of Padding.Left + 17. That is
            // where a 17 px part centered under the 50 px disk sits when the disk is pinned at
            // Padding.Left (Padding.Left + 25 - 8).
            int left = Math.Max(this.Width / 2 - 8, this.Padding.Left + 17);
            return new Rectangle(left, top, 17, 9);
        }

        /// <summary>
        /// Plus button. Its top is at Padding.Top + 73, so its 17 px height ends exactly where the
        /// track starts, at Padding.Top + 90.
        /// </summary>
        private Rectangle plus
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 8, this.Padding.Left + 17);
                int top = this.Padding.Top + 73;
                return new Rectangle(new Point(left, top), new Size(17, 17));
            }
        }

        /// <summary>
        /// Minus button. It starts at the track's bottom, so it moves down as the control grows and
        /// up when the label is shown.
        /// </summary>
        private Rectangle minus
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 8, this.Padding.Left + 17);
                int top = this.track.Y + this.track.Height;
                return new Rectangle(new Point(left, top), new Size(17, 17));
            }
        }

        /// <summary>
        /// The drawn 3 px slider line. Its left edge sits one pixel left of the disk's center line
        /// (Padding.Left + 24 when the control is narrow). Its height follows the same formula as
        /// ThumbRect, so the thumb travels exactly over it.
        /// </summary>
        private Rectangle track
        {
            get
            {
                int top = this.Padding.Top + 90;
                int height = showLabel ? Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20 + 23)) : Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20));
                int left = Math.Max(this.Width / 2 - 1, this.Padding.Left + 24);

                return new Rectangle(left, top, 3, height);
            }
        }

        /// <summary>
        /// The full-width (17 px) clickable column over the slider. It is wider than the drawn 3 px
        /// track so that clicks beside the line still jump the zoom. It takes the track's top and
        /// height, so like the track it leaves out the label height and ends where the track ends.
        /// </summary>
        private Rectangle thumb
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 8, this.Padding.Left + 17);

                return new Rectangle(left, this.track.Y, 17, this.track.Height);
            }
        }

        /// <summary>
        /// Box of the left-pointing pan arrow. It is 6 by 12 px, centered vertically on the disk's
        /// center at Padding.Top + 25, and its left edge is shifted 15 px left of the centered
        /// position.
        /// </summary>
        private Rectangle scrollCenter
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 3, this.Padding.Left + 22) - 15;
                int top = Math.Max(this.Padding.Top + 25 - 6, this.Padding.Top);
                int width = 6;
                int height = 12;

                return new Rectangle(left, top, width, height);
            }
        }

        /// <summary>
        /// Box of the upward pan arrow. It is 12 by 6 px, centered horizontally on the disk, and
        /// its top is 15 px above Padding.Top + 22.
        /// </summary>
        private Rectangle scrollTop
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 6, this.Padding.Left + 19);
                int top = Math.Max(this.Padding.Top + 25 - 3, this.Padding.Top) - 15;
                int width = 12;
                int height = 6;

                return new Rectangle(left, top, width, height);
            }
        }

        /// <summary>
        /// Box of the right-pointing pan arrow, which mirrors scrollCenter 15 px to the right.
        /// </summary>
        private Rectangle scrollRight
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 3, this.Padding.Left + 22) + 15;
                int top = Math.Max(this.Padding.Top + 25 - 6, this.Padding.Top);
                int width = 6;
                int height = 12;

                return new Rectangle(left, top, width, height);
            }
        }

        /// <summary>
        /// Box of the downward pan arrow, which mirrors scrollTop 15 px downward.
        /// </summary>
        private Rectangle scrollBottom
        {
            get
            {
                int left = Math.Max(this.Width / 2 - 6, this.Padding.Left + 19);
                int top = Math.Max(this.Padding.Top + 25 - 3, this.Padding.Top) + 15;
                int width = 12;
                int height = 6;

                return new Rectangle(left, top, width, height);
            }
        }

        /// <summary>
        /// Inclusive on all four edges, unlike Rectangle.Contains, so a 17 px wide rectangle
        /// accepts 18 columns. Neighbouring parts that share an edge, such as plus and the track,
        /// both match there, so the order of checks in the mouse handlers decides which one wins.
        /// </summary>
        private bool IsInRect(Point point, Rectangle rect)
        {
            return (point.X >= rect.X 
                && point.X <= rect.X + rect.Width 
                && point.Y >= rect.Y 
                && point.Y <= rect.Y + rect.Height);
        }

        /// <summary>
        /// Tests the parts in a fixed priority order: thumb, plus, minus, track column, then the
        /// four arrows. Only the first match acts. A press outside all of them changes nothing but
        /// still repaints.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The thumb is tested before the track column it lies in, so pressing on it starts a
            // drag instead of a jump.
            if (this.IsInRect(e.Location, this.ThumbRect(this.ZoomFactor)))
            {
                this.dragZoom = true;
                // Capturing the mouse keeps move and up messages coming to this control while the
                // pointer is dragged outside it, so OnMouseUp always gets to clear the flags.
                this.Capture = true;
            }
            else if (this.IsInRect(e.Location, this.plus))
            {
                // One step up through the constrained path. With snapping on, 127 + 10 = 137 snaps
                // to 140.
                this.SetZoomFactorAndUpdate(this.ZoomFactor + this.zoomStep, true);
                this.dragMax = true;
                this.Capture = true;
            }
            else if (this.IsInRect(e.Location, this.minus))
            {
                this.SetZoomFactorAndUpdate(this.ZoomFactor - this.zoomStep, true);
                this.dragMin = true;
                this.Capture = true;   
            }
            else if (this.IsInRect(e.Location, this.thumb))
            {
                // A press on the track column away from the thumb jumps the zoom there. Example
                // with Padding 5, Height 300 and the label shown: top 95, height 157, clickable
                // height 148. e.Y 172 gives 172 - 3 - 95 = 74, factor 0.5, dx = 200 - 100 = 100,
                // and zoom 0 + 100 = 100.
                double top = this.Padding.Top + 90;
                double height = showLabel ? Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20 + 23)) : Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20));

                double clickableHeight = height - 9;
                // A press above the track gives 0 and so max. Points past the track end give
                // factors above 1 and a negative dx, which SetZoomFactor then clamps to min.
                double clickableY = Math.Min(top + clickableHeight, Math.Max(0, e.Y - 3 - top));
                double factor = clickableY / clickableHeight;
                // Cast to int, so the fraction is dropped before snapping, for example 57.9
                // becomes 57 and then snaps to 60.
                double dx = (int)((this.maxZoomFactor - this.minZoomFactor) - (this.maxZoomFactor - this.minZoomFactor) * factor);
                
                this.SetZoomFactorAndUpdate(this.minZoomFactor + (int)dx, true);
            }
            else if (this.IsInRect(e.Location, this.scrollCenter))
            {
                this.clickLeft = true;
                this.Capture = true;

                // Scrolls the target left by ScrollStep. The event below is raised even when no
                // target is attached.
                if (this.Target != null)
                    this.Target.SetScrollX(this.Target.GetScrollX() - this.ScrollStep);
                
                this.OnScrollArrowClick(new ScrollArrowEventArgs(ScrollDirection.Left));
            }
            else if (this.IsInRect(e.Location, this.scrollTop))
            {
                this.clickTop = true;
                this.Capture = true;

                if (this.Target != null)
                    this.Target.SetScrollY(this.Target.GetScrollY() - this.ScrollStep);

                this.OnScrollArrowClick(new ScrollArrowEventArgs(ScrollDirection.Top));
            }
            else if (this.IsInRect(e.Location, this.scrollRight))
            {
                this.clickRight = true;
                this.Capture = true;

                if (this.Target != null)
                    this.Target.SetScrollX(this.Target.GetScrollX() + this.ScrollStep);

                this.OnScrollArrowClick(new ScrollArrowEventArgs(ScrollDirection.Right));
            }
            else if (this.IsInRect(e.Location, this.scrollBottom))
            {
                this.clickBottom = true;
                this.Capture = true;


                if (this.Target != null)
                    this.Target.SetScrollY(this.Target.GetScrollY() + this.ScrollStep);

                this.OnScrollArrowClick(new ScrollArrowEventArgs(ScrollDirection.Bottom));
            }

            // Repaints so the pressed part shows its gradient at once.
            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Dragging uses the same pointer-to-zoom mapping as a track click, so the thumb
            // follows the pointer in snapped steps.
            if (this.dragZoom)
            {
                double top = this.Padding.Top + 90;
                double height = showLabel ? Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20 + 23)) : Math.Max(9, this.Height - (this.Padding.Top + this.Padding.Bottom + 90 + 20));

                double clickableHeight = height - 9;
                double clickableY = Math.Min(top + clickableHeight, Math.Max(0, e.Y - 3 - top));
                double factor = clickableY / clickableHeight;
                double dx = (int)((this.maxZoomFactor - this.minZoomFactor) - (this.maxZoomFactor - this.minZoomFactor) * factor);

                this.SetZoomFactorAndUpdate(this.minZoomFactor + (int)dx, true);
            }
            else if (this.dragMax || this.dragMin)
            {
                // While plus or minus is held down, the cursor is left as it is.
                return;
            }
            else if (this.IsInRect(e.Location, this.ThumbRect(this.ZoomFactor)))
            {
                // The thumb shows a vertical resize cursor. The other clickable parts show a hand,
                // and everything else shows the arrow.
                this.Cursor = Cursors.SizeNS;
            }
            else if (this.IsInRect(e.Location, this.plus))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.minus))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.thumb))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.scrollCenter))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.scrollTop))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.scrollRight))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (this.IsInRect(e.Location, this.scrollBottom))
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Clears every pressed flag whichever button went up, so no part stays drawn as
            // pressed.
            this.dragZoom = false;
            this.dragMax = false;
            this.dragMin = false;
            this.clickLeft = false;
            this.clickTop = false;
            this.clickRight = false;
            this.clickBottom = false;
            this.Capture = false;

            this.Invalidate();
        }

        /// <summary>
        /// Paints in layers: an emulated transparent background, then the disk, track, plus button,
        /// thumb and minus button, the pressed-half gradients and arrow chevrons, optional ticks
        /// and the label. Every rectangle comes from the same layout properties the mouse handlers
        /// use.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // WinForms transparency alone shows only the parent, so the parent and any overlapping
            // siblings behind this control are copied in by hand.
            if (this.Parent != null && this.BackColor == Color.Transparent)
            {
                float tx = -this.Left;
                float ty = -this.Top;

                // Moves the origin by -Left, -Top so that the parent, painted in its own client
                // coordinates, lines up under this control.
                e.Graphics.TranslateTransform(tx, ty);

                using (PaintEventArgs pe = new PaintEventArgs(e.Graphics, e.ClipRectangle))
                {
                    // Paints the parent's background and content onto this control's Graphics. The
                    // translation is undone afterwards, before the siblings are drawn.
                    this.InvokePaintBackground(this.Parent, pe);
                    this.InvokePaint(this.Parent, pe);
                }

                e.Graphics.TranslateTransform(-tx, -ty);

                // In a WinForms control collection, a higher index lies further back in z-order.
                // The loop walks from the rearmost sibling up to the one just behind this control,
                // so nearer siblings are drawn over farther ones.
                int z = this.Parent.Controls.GetChildIndex(this);
                Rectangle thisRect = new Rectangle(
                    this.Left, this.Top, this.Width, this.Height);

                for (int i = this.Parent.Controls.Count - 1; i > z; i--)
                {
                    Control d = this.Parent.Controls[i];

                    // Skips siblings that are hidden, have no area, or don't overlap this control
                    // in the parent's coordinates.
                    if (!d.Visible || d.Width == 0 || d.Height == 0
                        || !thisRect.IntersectsWith(
                        new Rectangle(d.Left, d.Top, d.Width, d.Height)))
                        continue;

                    // The bitmap is as large as this control's bottom-right corner in parent
                    // coordinates. The sibling renders into it from its own top-left corner.
                    using (Bitmap b = new Bitmap(
                        this.Width + this.Left,
                        this.Height + this.Top, e.Graphics))
                    {
                        // target.IsDrawing is true only while the sibling renders into the bitmap,
                        // and is reset right after.
                        if (target != null)
                            target.IsDrawing = true;

                        d.DrawToBitmap(b,
                            new Rectangle(0, 0, this.Width + this.Left,
                                this.Height + this.Top));

                        if (target != null)
                            target.IsDrawing = false;

                        // The sibling's position relative to this control, used to place the
                        // captured image.
                        tx = d.Left - this.Left;
                        ty = d.Top - this.Top;
                                            
                        e.Graphics.TranslateTransform(tx, ty);
                        e.Graphics.DrawImageUnscaled(b, new Point(0, 0));
                        e.Graphics.TranslateTransform(-tx, -ty);
                    }
                }
            }

            Graphics g = e.Graphics;
            // Antialiasing smooths the disk, the rounded buttons and the chevrons.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Pens are created on each paint and disposed at the end of OnPaint.
            Pen borderBrush = new Pen(this.borderColor, 1);
            Pen innerPen = new Pen(this.innerColor, 1);
            Pen thickInnerPen = new Pen(this.innerColor, 3);

            GraphicsPath rr = null;
            int top, left, width, height;

            // A 50 px disk centered horizontally, never left of Padding.Left. The pan halves and
            // arrows below are placed around its center at Padding.Top + 25.
            left = System.Math.Max(this.Width / 2 - 25, this.Padding.Left);
            top  = this.Padding.Top;
            width = 50;
            height = 50;
            // Each part first goes through DrawObject with the key for its outline, and is then
            // filled and outlined here.
            this.DrawObject(g, new Rectangle(left, top, width, height), A.Get("AllObjects2"));
            g.FillEllipse(this.fill, new Rectangle(left, top, width, height));
            g.DrawEllipse(borderBrush, new Rectangle(left, top, width, height));

            this.DrawObject(g, this.track, A.Get("AllObjects7"));
            g.FillRectangle(this.fill, this.track);
            g.DrawRectangle(borderBrush, this.track);

            this.DrawObject(g, this.plus, A.Get("AllObjects16"));
            rr = this.CreateRoundRectangle(this.plus);
            // A held button gets a diagonal gradient from white to activeColor over its 17 px box;
            // otherwise it gets the plain fill.
            if (this.dragMax)
            {
                LinearGradientBrush activeBrush = new LinearGradientBrush(this.plus.Location, new Point(this.plus.X + 17, this.plus.Y + 17), Color.White, this.activeColor);
                g.FillPath(activeBrush, rr);
                activeBrush.Dispose();
            }
            else
                g.FillPath(this.fill, rr);

            g.DrawPath(borderBrush, rr);
            rr.Dispose();
            // The plus sign is two thin rectangles crossing at (8, 8) inside the 17 px button.
            // DrawRectangle with a width or height of 1 covers 2 pixels.
            g.DrawRectangle(innerPen, new Rectangle(new Point(this.plus.X + 8, this.plus.Y + 5), new Size(1, 7)));
            g.DrawRectangle(innerPen, new Rectangle(new Point(this.plus.X + 5, this.plus.Y + 8), new Size(7, 1)));         

            // From here on, this local hides the thumb property inside OnPaint.
            Rectangle thumb = this.ThumbRect(this.ZoomFactor);
            this.DrawObject(g, thumb, A.Get("AllObjects16"));
            rr = this.CreateRoundRectangle(thumb);
            if (this.dragZoom)
            {
                LinearGradientBrush activeBrush = new LinearGradientBrush(thumb.Location, new Point(thumb.X + 17, thumb.Y + 17), Color.White, this.activeColor);
                g.FillPath(activeBrush, rr);
                activeBrush.Dispose();
            }
            else
                g.FillPath(this.fill, rr);

            g.DrawPath(borderBrush, rr);
            rr.Dispose();
            // One horizontal bar at the thumb's vertical middle (Y + 4 of 9) serves as its grip.
            g.DrawRectangle(innerPen, new Rectangle(new Point(thumb.X + 5, thumb.Y + 4), new Size(7, 1)));

            this.DrawObject(g, this.minus, A.Get("AllObjects16"));
            rr = this.CreateRoundRectangle(this.minus);
            if (this.dragMin)
            {
                LinearGradientBrush activeBrush = new LinearGradientBrush(this.minus.Location, new Point(this.minus.X + 17, this.minus.Y + 17), Color.White, this.activeColor);
                g.FillPath(activeBrush, rr);
                activeBrush.Dispose();
            }
            else
                g.FillPath(this.fill, rr);

            g.DrawPath(borderBrush, rr);
            rr.Dispose();
            // The minus sign is the plus sign's horizontal bar only.
            g.DrawRectangle(innerPen, new Rectangle(new Point(this.minus.X + 5, this.minus.Y + 8), new Size(7, 1)));

            // Four halves of the disk: left, top, right and bottom. A half is painted only while
            // its arrow is held, as a gradient from transparent at the outer edge to activeColor
            // at the disk's center; otherwise its brush is fully transparent.
            for (int i = 0; i < 4; i++)
            {
                string s = "";
                Brush buttonBrush = null;

                if (i == 0)
                {
                    left = System.Math.Max(this.Width / 2 - 25, this.Padding.Left);
                    top = this.Padding.Top;
                    width = 25;
                    height = 50;
                    s = A.Get("AllObjects25");
                    if (this.clickLeft)
                        buttonBrush = new LinearGradientBrush(new Point(left - 1, top + height / 2), new Point(left + width + 1, top + height / 2), Color.Transparent, this.activeColor);
                    else
                        buttonBrush = new SolidBrush(Color.Transparent);
                }

                if (i == 1)
                {
                    left = System.Math.Max(this.Width / 2 - 25, this.Padding.Left);
                    top = this.Padding.Top ;
                    width = 50;
                    height = 25;
                    s = A.Get("AllObjects26");
                    if (this.clickTop)
                        buttonBrush = new LinearGradientBrush(new Point(left + width / 2, top - 1), new Point(left + width / 2, top + height + 1), Color.Transparent, this.activeColor);
                    else
                        buttonBrush = new SolidBrush(Color.Transparent);
                }

                if (i == 2)
                {
                    // The right half starts at the control's horizontal center instead of 25 px
                    // left of it.
                    left = System.Math.Max(this.Width / 2, this.Padding.Left);
                    top = this.Padding.Top;
                    width = 25;
                    height = 50;
                    s = A.Get("AllObjects27");
                    if (this.clickRight)
                        buttonBrush = new LinearGradientBrush(new Point(left + width + 1, top + height / 2), new Point(left - 1, top + height / 2), Color.Transparent, this.activeColor);
                    else
                        buttonBrush = new SolidBrush(Color.Transparent);
                }

                if (i == 3)
                {
                    left = System.Math.Max(this.Width / 2 - 25, this.Padding.Left);
                    top = this.Padding.Top + 25;
                    width = 50;
                    height = 25;
                    s = A.Get("AllObjects28");
                    if (this.clickBottom)
                        buttonBrush = new LinearGradientBrush(new Point(left + width / 2, top + height + 1), new Point(left + width / 2, top - 1), Color.Transparent, this.activeColor);
                    else
                        buttonBrush = new SolidBrush(Color.Transparent);
                }

                // Each key selects the CreateTriangle branch whose tip lands on the middle of the
                // inner edge of its half, which is the disk's center, so the four triangles meet
                // there.
                GraphicsPath path = this.CreateTriangle(new Rectangle(left, top, width, height), s);
                g.FillPath(buttonBrush, path);
                // The brush and path are disposed on every pass because a new one is made for each
                // half.
                buttonBrush.Dispose();
                path.Dispose();
            }

            // Draws each pan arrow as a 3 px chevron inside its hit box, pointing away from the
            // disk's center.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    left = this.scrollCenter.X;
                    top = this.scrollCenter.Y;
                    width = this.scrollCenter.Width;
                    height = this.scrollCenter.Height;

                    // Right, left and right again, which forms a left-pointing chevron.
                    g.DrawLines(thickInnerPen, new Point[] 
                        { 
                            new Point(left + width, top), 
                            new Point(left, top + height / 2),
                            new Point(left + width, top + height)
                        });
                }

                if (i == 1)
                {
                    left = this.scrollTop.X;
                    top = this.scrollTop.Y;
                    width = this.scrollTop.Width;
                    height = this.scrollTop.Height;

                    g.DrawLines(thickInnerPen, new Point[] 
                        { 
                            new Point(left, top + height), 
                            new Point(left + width / 2, top),
                            new Point(left + width, top + height)
                        });
                }

                if (i == 2)
                {
                    left = this.scrollRight.X;
                    top = this.scrollRight.Y;
                    width = this.scrollRight.Width;
                    height = this.scrollRight.Height;

                    g.DrawLines(thickInnerPen, new Point[] 
                        { 
                            new Point(left, top), 
                            new Point(left + width, top + height / 2),
                            new Point(left, top + height)
                        });
                }

                if (i == 3)
                {
                    left = this.scrollBottom.X;
                    top = this.scrollBottom.Y;
                    width = this.scrollBottom.Width;
                    height = this.scrollBottom.Height;

                    g.DrawLines(thickInnerPen, new Point[] 
                        { 
                            new Point(left, top), 
                            new Point(left + width / 2, top + height),
                            new Point(left + width, top)
                        });
                }
            }

            // Ticks mark each zoom step across the full range.
            if (this.ticks != TickPosition.None)
            {
                // Example: a range of 0 to 200 with step 10 gives 20, so 21 ticks at 0, 10, ...,
                // 200. A step that doesn't divide the range evenly leaves no tick at max.
                int tickcount = (int)((double)(this.maxZoomFactor - this.minZoomFactor) / this.zoomStep);

                for (int i = 0; i <= tickcount; i++)
                {
                    Point ticklocation;

                    if (this.ticks == IxvoTran.Diagramming.WinForms.TickPosition.Left || this.ticks == IxvoTran.Diagramming.WinForms.TickPosition.Both)
                    {
                        // Each tick is placed from ThumbRect's position for that value, at the
                        // thumb's middle row (Y + 4) and 5 px left of it. The right-side tick sits
                        // 19 px right of that position, 2 px past the 17 px thumb.
                        ticklocation = this.ThumbRect(this.minZoomFactor + i * this.zoomStep).Location;
                        ticklocation.Y += 4;
                        ticklocation.X -= 5;

                        g.DrawRectangle(innerPen, new Rectangle(ticklocation, new Size(2, 1)));
                    }

                    if (this.ticks == TickPosition.Right || this.ticks == TickPosition.Both)
                    {
                        ticklocation = this.ThumbRect(this.minZoomFactor + i * this.zoomStep).Location;
                        ticklocation.Y += 4;
                        ticklocation.X += 19;

                        g.DrawRectangle(innerPen, new Rectangle(ticklocation, new Size(2, 1)));
                    }
                }
            }

            // The label is drawn in an 18 px row spanning the full width, 5 px below the minus
            // button. Its text is centered both ways.
            if (this.showLabel)
            {
                Rectangle r = new Rectangle(0, this.minus.Bottom + 5, this.Width, 18);
                StringFormat sf = new StringFormat();
            
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
            
                // The font family name and the number format come from A.Get keys. The font and
                // family are disposed right after drawing.
                using (FontFamily labelFamily = new FontFamily(A.Get("AllObjects40")))
                using (Font labelFont = new Font(labelFamily, 8))
                    g.DrawString((this.zoomFactor / 100d).ToString(A.Get("AllObjects39")), labelFont, this.labelFill, r, sf);
                sf.Dispose();
            }

            // Releases the pens made at the start of OnPaint.
            borderBrush.Dispose();
            innerPen.Dispose();
            thickInnerPen.Dispose();

        }

        /// <summary>
        /// Passes an empty style, so a triangle key given here matches no CreateTriangle branch and
        /// yields an empty path.
        /// </summary>
        private void DrawObject(Graphics g, Rectangle rect, string what)
        {
            this.DrawObject(g, rect, what, "");
        }

        /// <summary>
        /// Builds the outline by comparing what against the same keys the paint code passes, then
        /// draws CreateShadow's image at the rect's top-left corner. style is only read by the
        /// triangle branch.
        /// </summary>
        private void DrawObject(Graphics g, Rectangle rect, string what, string style)
        {
            SolidBrush shadowBrush = new SolidBrush(this.shadowColor);
            GraphicsPath gp = null;

            if (what == A.Get("AllObjects7"))
                gp = this.CreateRectangle(rect);

            if (what == A.Get("AllObjects2"))
                gp = this.CreateEllipse(rect);

            if (what == A.Get("AllObjects16"))
                gp = this.CreateRoundRectangle(rect);

            if (what == A.Get("AllObjects18"))
                gp = this.CreateTriangle(rect, style);

            // The shadow image is created anew on each call, so the path, brush and image are all
            // disposed here.
            Image b = this.CreateShadow(gp, 1, shadowBrush);
            g.DrawImage(b, new Point(rect.X, rect.Y));
            shadowBrush.Dispose();
            gp.Dispose();
            b.Dispose();
        }

        private GraphicsPath CreateRectangle(Rectangle rect)
        {
            GraphicsPath s = new GraphicsPath();
            s.AddRectangle(rect);
            return s;
        }

        private GraphicsPath CreateEllipse(Rectangle rect)
        {
            GraphicsPath s = new GraphicsPath();
            s.AddEllipse(rect);
            return s;
        }

        /// <summary>
        /// Builds a rounded rectangle whose corners are quarter arcs in square boxes of side
        /// arcSize. With the default cornerRadius of 2, each arc sits in a 2 by 2 px box at its
        /// corner.
        /// </summary>
        private GraphicsPath CreateRoundRectangle(Rectangle rect)
        {
            int x = rect.X;
            int y = rect.Y;
            int width = rect.Width;
            int height = rect.Height;

            // Capped at the rectangle's height. A value of 0 gives a plain rectangle.
            int arcSize = Math.Min(this.cornerRadius, rect.Height);

            GraphicsPath rr = new GraphicsPath();

            if (arcSize == 0)
            {
                rr.AddRectangle(rect);
            }
            else
            {
                // Goes clockwise from the top-left corner: arc, top edge, top-right arc, right
                // edge, and so on. Each straight line starts and ends half an arc box in from the
                // corner.
                rr.AddArc(new Rectangle(x, y, arcSize, arcSize), -180, 90);
                rr.AddLine(new Point(x + arcSize / 2, y), new Point(x + width - arcSize / 2, y));

                rr.AddArc(new Rectangle(x + width - arcSize, y, arcSize, arcSize), -90, 90);
                rr.AddLine(new Point(x + width, y + arcSize / 2), new Point(x + width, y + height - arcSize / 2));

                rr.AddArc(new Rectangle(x + width - arcSize, y + height - arcSize, arcSize, arcSize), 0, 90);
                rr.AddLine(new Point(x + arcSize / 2, y + height), new Point(x + width - arcSize / 2, y + height));

                rr.AddArc(new Rectangle(x, y + height - arcSize, arcSize, arcSize), 90, 90);
                rr.AddLine(new Point(x, y + arcSize / 2), new Point(x, y + height - arcSize / 2));
            }

            return rr;
        }

        /// <summary>
        /// Builds a closed triangle from three lines. The four branches put the tip at the right
        /// middle, bottom middle, left middle or top middle of rect, in that order. A style
        /// matching none of them gives an empty path.
        /// </summary>
        private GraphicsPath CreateTriangle(Rectangle rect, string style)
        {
            int x = rect.X;
            int y = rect.Y;
            int width = rect.Width;
            int height = rect.Height;

            GraphicsPath gp = new GraphicsPath();

            if (style == A.Get("AllObjects25"))
            {
                gp.AddLine(new Point(x, y), new Point(x + width, y + height / 2));
                gp.AddLine(new Point(x + width, y + height / 2), new Point(x, y + height));
                gp.AddLine(new Point(x, y + height), new Point(x, y));
            }

            if (style == A.Get("AllObjects26"))
            {
                gp.AddLine(new Point(x, y), new Point(x + width, y));
                gp.AddLine(new Point(x + width, y), new Point(x + width / 2, y + height));
                gp.AddLine(new Point(x + width / 2, y + height), new Point(x, y));
            }

            if (style == A.Get("AllObjects27"))
            {
                gp.AddLine(new Point(x + width, y), new Point(x, y + height / 2));
                gp.AddLine(new Point(x, y + height / 2), new Point(x + width, y + height));
                gp.AddLine(new Point(x + width, y + height), new Point(x + width, y));
            }

            if (style == A.Get("AllObjects28"))
            {
                gp.AddLine(new Point(x, y + height), new Point(x + width / 2, y));
                gp.AddLine(new Point(x + width / 2, y), new Point(x + width, y + height));
                gp.AddLine(new Point(x + width, y + height), new Point(x, y + height));
            }

            return gp;
        }

        private Bitmap CreateShadow(GraphicsPath path, int offset, Brush fill)
        {
            return new Bitmap(1, 1);
        }

        private Brush TranslateBrush(Brush brush, int alpha)
        {
            SolidBrush b = (brush as SolidBrush);
            SolidBrush retval = new SolidBrush(Color.FromArgb(alpha, b.Color.R, b.Color.G, b.Color.B));
            return retval;
        }

        /// <summary>
        /// Sets the zoom and always passes the result to the target, even when it hasn't changed.
        /// Without constraints the value is stored as given, even outside min and max. With
        /// constraints it is clamped, and snapped first if snapping is on. It raises no event and
        /// doesn't repaint; SetZoomFactorAndUpdate does both.
        /// </summary>
        public void SetZoomFactor(float value, bool applyConstraints)
        {
            if (!applyConstraints)
            {
                this.zoomFactor = value;
            }
            else if (this.SnapToZoomStep && value > this.minZoomFactor && value < this.maxZoomFactor)
            {
                // Snapping counts steps from min and rounds with Math.Round's default to-even
                // rule. With min 0 and step 10, 127 becomes 130 and 125 becomes 120, since 12.5
                // rounds to 12. Values at or beyond a bound skip snapping and are only clamped.
                float zoom = this.minZoomFactor + (float)(Math.Round((double)((value - this.minZoomFactor) / this.zoomStep)) * this.zoomStep);
                this.zoomFactor = Math.Min(this.maxZoomFactor, Math.Max(this.minZoomFactor, zoom));
            }
            else
            {
                // Example with a range of 0 to 200: 250 becomes 200 and -5 becomes 0.
                this.zoomFactor = Math.Min(this.maxZoomFactor, Math.Max(this.minZoomFactor, value));
            }

            // This is how the control drives the view. target_ZoomLevelChanged also comes back
            // through here, so the target receives its own level again.
            if (this.target != null)
                this.target.SetZoomLevel(this.zoomFactor);
        }

        /// <summary>
        /// Used by all user input and the ZoomFactor setter. It raises ZoomFactorChanged and
        /// repaints on every call, even when the value hasn't changed.
        /// </summary>
        private void SetZoomFactorAndUpdate(float value, bool applyConstraints)
        {
            this.SetZoomFactor(value, applyConstraints);
            this.OnZoomFactorChanged();
            this.Invalidate();
        }

        [
        DefaultValue(0f), Category("Behavior"),
        Description("The minimum zoom level allowed to set through this control.")
        ]
        public float MinZoomFactor
        {
            get { return this.minZoomFactor; }
            set
            {
                // Keeps min at least 1 below max: with max 200, setting 250 stores 199. The
                // current zoom is then clamped and snapped into the new range and sent to the
                // target, but ZoomFactorChanged is not raised.
                this.minZoomFactor = System.Math.Min(this.maxZoomFactor - 1, value);
                this.SetZoomFactor(this.zoomFactor, true);
                this.Invalidate();
            }
        }

        [
        DefaultValue(200f), 
        Category("Behavior"), 
        Description("The maximum zoom level allowed to set through this control.")
        ]
        public float MaxZoomFactor
        {
            get { return this.maxZoomFactor; }
            set
            {
                // Keeps max at least 1 above min: with min 0, setting -5 stores 1. The current
                // zoom is then pulled into range and sent to the target, without raising
                // ZoomFactorChanged.
                this.maxZoomFactor = System.Math.Max(this.minZoomFactor + 1, value);
                this.SetZoomFactor(this.zoomFactor, true);
                this.Invalidate();
            }
        }

        [
        DefaultValue(100f), 
        Category("Behavior"), 
        Description("Specifies the current zoom level.")
        ]
        public float ZoomFactor
        {
            get { return this.zoomFactor; }
            set
            {
                // Unconstrained, so code can set values outside min and max or between steps. The
                // thumb then pins to the top for values above max. The event is raised and the
                // target is updated.
                this.SetZoomFactorAndUpdate(value, false);
            }
        }

        [
        DefaultValue(10f),
        Category("Behavior"),
        Description("Specifies the amount by which to change zoom level when + and - buttons are clicked.")
        ]
        public float ZoomStep
        {
            get { return this.zoomStep; }
            set
            {
                // Changes the plus and minus increment, the tick spacing and future snapping. The
                // current zoom is not snapped again.
                this.zoomStep = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(10f),
        Category("Behavior"),
        Description("Specifies the scroll offset added when users click the pan arrows.")
        ]
        public float ScrollStep
        {
            get { return this.scrollStep; }
            set
            {
                // The distance added to or taken from the target's scroll position on each press
                // of a pan arrow.
                this.scrollStep = value;
                this.Invalidate();
            }
        }

        [
        Category("Appearance"), 
        Description("Specifies the brush used to fill the ZoomControl elements.")
        ]
        public Brush Fill
        {
            get { return this.fill; }
            set
            {
                this.fill = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(typeof(Color), "SkyBlue"), 
        Category("Appearance"),
        Description("Specifies the color used to render depressed buttons.")
        ]
        public Color ActiveColor
        {
            get { return this.activeColor; }
            set
            {
                this.activeColor = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(typeof(Color), "0x4D535E"), 
        Category("Appearance"), 
        Description("Specifies the color of ZoomControl elements' borders.")]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                this.borderColor = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(typeof(Color), "0x5B5B5B"), 
        Category("Appearance"), 
        Description("Specifies the color of plus, minus and arrow icons.")
        ]
        public Color InnerColor
        {
            get { return this.innerColor; }
            set
            {
                this.innerColor = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(typeof(Color), "0x96000000"), 
        Category("Appearance"),
        Description("Specifies the shadow color.")
        ]
        public Color ShadowColor
        {
            get { return this.shadowColor; }
            set
            {
                this.shadowColor = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(2), 
        Category("Appearance"), 
        Description("Specifies the corner radius of rounded child elements.")
        ]
        public int CornerRadius
        {
            get { return this.cornerRadius; }
            set
            {
                // Used as the corner arc box size of the buttons and thumb; CreateRoundRectangle
                // caps it at the part's height.
                this.cornerRadius = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(true), 
        Category("Behavior"),
        Description("Specifies whether the trackbar should snap to ZoomStep values when dragged.")
        ]
        public bool SnapToZoomStep
        {
            get { return this.snapToZoomStep; }
            set
            {
                this.snapToZoomStep = value;
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public TickPosition TickPosition
        {
            get { return this.ticks; }
            set 
            { 
                this.ticks = value;
                this.Invalidate();
            }
        }

        [
        DefaultValue(true), 
        Category("Behavior"),
        Description("Gets or sets a value indicating whether the label that shows the current zoom level should be visible.")
        ]
        public bool ShowLabel
        {
            get { return this.showLabel; }
            set
            {
                // Showing or hiding the label also changes the track height by 23 px, so the minus
                // button, thumb positions and ticks all move.
                this.showLabel = value;
                this.Invalidate();
            }
        }

        [
        Category("Appearance"),
        Description("Gets or sets the brush of the the label that shows the current zoom level.")
        ]
        public Brush LabelFill
        {
            get { return this.labelFill; }
            set { this.labelFill = value; this.Invalidate(); }
        }

        /// <summary>
        /// Attaching a target subscribes to its zoom and view events. The new target's zoom level
        /// is not read until it raises ZoomLevelChanged or this control sets a zoom.
        /// </summary>
        public IZoomTarget Target
        {
            get { return this.target; }
            set 
            {
                // Unsubscribes from the previous target first, so it stops calling into this
                // control.
                if (this.target != null)
                {
                    target.ZoomLevelChanged -= target_ZoomLevelChanged;
                    target.ViewChanged -= target_ViewChanged;
                }

                this.target = value;

                if (this.target != null)
                {
                    target.ZoomLevelChanged += target_ZoomLevelChanged;
                    target.ViewChanged += target_ViewChanged;
                }
            }
        }

        /// <summary>
        /// Repaints synchronously when the target reports a view change. With a transparent
        /// BackColor, OnPaint copies the parent and overlapping siblings again.
        /// </summary>
        void target_ViewChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Copies the target's level unconstrained, then raises ZoomFactorChanged and repaints.
        /// SetZoomFactor hands the value back to the target.
        /// </summary>
        void target_ZoomLevelChanged(object sender, EventArgs e)
        {
            this.SetZoomFactorAndUpdate(this.target.GetZoomLevel(), false);
        }
        
        /// <summary>
        /// Raises ZoomFactorChanged with empty args if anyone has subscribed.
        /// </summary>
        internal void OnZoomFactorChanged()
        {
            if (this.ZoomFactorChanged != null)
                this.ZoomFactorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards the pressed arrow's direction to ScrollArrowClicked subscribers, whether or not
        /// a target is attached.
        /// </summary>
        internal void OnScrollArrowClick(ScrollArrowEventArgs e)
        {
            if (this.ScrollArrowClicked != null)
                this.ScrollArrowClicked(this, e);
        }

        public event EventHandler ZoomFactorChanged;
        public event EventHandler<ScrollArrowEventArgs> ScrollArrowClicked;

        /// <summary>
        /// Disposes the components container, and sets Target to null so its setter unsubscribes
        /// from the target's events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            if (disposing)
                this.Target = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container and sets font-based auto-scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
