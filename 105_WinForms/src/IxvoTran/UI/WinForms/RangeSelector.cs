/*
 * Implements a horizontal range selector. It maps the values Minimum..Maximum onto the pixel width
 * between two step buttons, highlights the selection from SelectionStart to SelectionEnd, and
 * projects that selection onto a strip below it as tall as the buttons. The user can drag the
 * selection by either edge handle or by its body, or shift it by Step with the buttons. These
 * interactive paths clamp the values and raise ValueChanged; the public setters only adjust
 * related values and repaint. ComputeSelectionRect is the value-to-pixel mapping shared by
 * painting and hit-testing. UpdateButtons must run after every size change, because that mapping
 * reads the current button widths. Right-to-left layout mirrors the mapping and swaps which handle
 * and button act on which end.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using IxvoTran.Geometry;
using IxvoTran.Drawing;
using IxvoTran.Common;

using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Implements the WinForms RangeSelector control of IxvoTran.UI.WinForms.dll.
	/// </summary>
	public class RangeSelector : Control
	{
        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">EventArgs with event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // The null check skips the call when there are no subscribers. Only mouse dragging and
            // the step buttons call this; the property setters never raise ValueChanged.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Raised to allow custom-drawing of the selector's background.
        /// </summary>
        /// <param name="e">DrawEventArgs with event data.</param>
        protected virtual void OnDrawBackground(DrawEventArgs e)
        {
            // OnPaint calls this first, before any of its own drawing. That way a handler's
            // background sits under the selection, strip and handles.
            if (DrawBackground != null)
                DrawBackground(this, e);
        }

        /// <summary>
        /// Raised on every mouse-move step of a drag and after every button step, even when
        /// clamping left the values unchanged.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the selection has changed interactively.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// The DrawEventArgs carries the paint Graphics and the track rectangle: the area between
        /// the buttons above the strip.
        /// </summary>
        [Category("Appearance")]
        [Description("Raised to allow custom-drawing of the selector's background.")]
        public event EventHandler<DrawEventArgs> DrawBackground;

        /// <summary>
        /// Initializes a new RangeSelector instance.
        /// </summary>
        public RangeSelector()
		{
            // AllPaintingInWmPaint, DoubleBuffer and UserPaint let OnPaint draw everything into an
            // off-screen buffer without flicker. ResizeRedraw repaints the whole control on
            // resize, because every rectangle depends on Width and Height.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);

            // The initial range 0..100 with selection 0..10 matches the DefaultValue attributes on
            // the properties. The fields are set directly, so none of the property setters'
            // cross-adjustments run here.
            _minimum = 0;
            _maximum = 100;
            _selectionStart = 0;
            _selectionEnd = 10;
            _minimumSelectionLength = 5;
            _step = 1;
            // Defaults the buttons to the system horizontal scroll bar height.
            // ShouldSerializeButtonSize and ResetButtonSize compare against the same value.
            _buttonSize = SystemInformation.HorizontalScrollBarHeight;

            // Both buttons must exist before the button brush properties are assigned below,
            // because those setters forward each brush to _buttonLeft and _buttonRight.
            _buttonLeft = new Button();
            // The buttons are kept out of the tab order. Draw hands arrow painting to
            // ButtonLeftDraw, and Down triggers the step.
            _buttonLeft.TabStop = false;
            _buttonLeft.Visible = true;
            _buttonLeft.FocusOnClick = false;
            _buttonLeft.Location = new Point(0, 0);
            _buttonLeft.CustomDraw = CustomDraw.Extra3;
            _buttonLeft.Draw += ButtonLeftDraw;
            _buttonLeft.Down += ButtonLeftDown;
            Controls.Add(_buttonLeft);

            // No location is given here. UpdateButtons places this button against the right edge
            // once the control has a size.
            _buttonRight = new Button();
            _buttonRight.TabStop = false;
            _buttonRight.Visible = true;
            _buttonRight.FocusOnClick = false;
            _buttonRight.CustomDraw = CustomDraw.Extra3;
            _buttonRight.Draw += ButtonRightDraw;
            _buttonRight.Down += ButtonRightDown;
            Controls.Add(_buttonRight);

            // The brush fields are assigned directly, with no Refresh, since the control is not
            // shown yet. The values match what the Reset methods restore.
            BackColor = Color.White;
            _borderBrush = new SolidBrush(SystemColors.ControlDark);
            _selectionBrush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
            _projectionBrush = new SolidBrush(Color.FromArgb(50, Color.Black));
            _scrollBgBrush = new SolidBrush(SystemColors.Control);

            // The button brushes go through their properties, so each value is also copied to both
            // buttons. The fields start null, so the equality check in each setter lets the value
            // through.
            ButtonBorderThickness = 0;
            ButtonBorderBrush = new SolidBrush(Color.Transparent);
            ButtonBorderBrushOver = new SolidBrush(Color.Transparent);
            ButtonBorderBrushDown = new SolidBrush(Color.Transparent);
            ButtonBorderBrushDisabled = new SolidBrush(Color.Transparent);

            ButtonBackgroundBrush = new SolidBrush(Color.FromArgb(235, 235, 235));
            ButtonBackgroundBrushOver = new SolidBrush(Color.FromArgb(205, 205, 205));
            ButtonBackgroundBrushDown = new SolidBrush(Color.FromArgb(96, 96, 96));
            ButtonBackgroundBrushDisabled = new SolidBrush(Color.FromArgb(235, 235, 235));
        }

        /// <summary>
        /// Lower end of the value range. The constructor sets it to 0.
        /// </summary>
        double _minimum;
        /// <summary>
        /// Gets or sets the minimum of the control range.
        /// </summary>
        public double Minimum
        {
            get { return _minimum; }
            // Keeps Maximum >= Minimum and moves the selection up to the new minimum with its
            // length kept. Only after that is the end clipped to Maximum. Example: selection
            // 5..15, Minimum set to 10 gives 10..20; if Maximum is 18, the end is then clipped and
            // the selection becomes 10..18. Repaints with Invalidate and raises no event.
            set {
                _minimum = value;
                if (_maximum < _minimum)
                    _maximum = _minimum;
                double sellen = _selectionEnd - _selectionStart;
                if (_selectionStart < _minimum)
                {
                    _selectionStart = _minimum;
                    _selectionEnd = _selectionStart + sellen;
                }
                if (_selectionEnd > _maximum)
                    _selectionEnd = _maximum;
                Invalidate();
            }
        }

        /// <summary>
        /// Upper end of the value range. The constructor sets it to 100.
        /// </summary>
        double _maximum;
        /// <summary>
        /// Gets or sets the maximum of the control range.
        /// </summary>
        [Category("Data")]
        [Description("The maximum of the control range.")]
        [DefaultValue(100d)]
        public double Maximum
        {
            get { return _maximum; }
            set
            {
                // Pulls Minimum down if needed, then clamps both selection ends into the range.
                // Last, it collapses the start onto the end if clamping crossed them. Example:
                // range 0..100, selection 50..60, Maximum = 40 gives selection 40..40.
                _maximum = value;
                if (_minimum > _maximum)
                    _minimum = _maximum;
                if (_selectionStart < _minimum)
                    _selectionStart = _minimum;
                if (_selectionEnd > _maximum)
                    _selectionEnd = _maximum;
                if (_selectionStart > _selectionEnd)
                    _selectionStart = _selectionEnd;
                Invalidate();
            }
        }

        /// <summary>
        /// Start of the selected range, in range units rather than pixels.
        /// </summary>
        double _selectionStart;
        /// <summary>
        /// Gets or sets start of the selected range.
        /// </summary>
        [Category("Data")]
        [Description("The start of the selected range.")]
        [DefaultValue(0d)]
        public double SelectionStart
        {
            get { return _selectionStart; }
            set
            {
                // The range is widened to fit the selection instead of the selection being clamped
                // to the range. Example: range 0..100, SelectionStart = -10 makes Minimum -10. A
                // start past the end drags the end along, so SelectionEnd >= SelectionStart still
                // holds.
                _selectionStart = value;
                if (_selectionEnd < _selectionStart)
                    _selectionEnd = _selectionStart;
                if (_minimum > _selectionStart)
                    _minimum = _selectionStart;
                if (_maximum < _selectionEnd)
                    _maximum = _selectionEnd;
                Invalidate();
            }
        }

        /// <summary>
        /// End of the selected range, in range units rather than pixels.
        /// </summary>
        double _selectionEnd;
        /// <summary>
        /// Gets or sets end of the selected range.
        /// </summary>
        [Category("Data")]
        [Description("The end of the selected range.")]
        [DefaultValue(10d)]
        public double SelectionEnd
        {
            get { return _selectionEnd; }
            set
            {
                // Mirrors the SelectionStart setter. An end below the start pulls the start down,
                // and Minimum/Maximum widen to contain the selection. Neither setter enforces
                // MinimumSelectionLength; only the drag code and the MinimumSelectionLength setter
                // apply it.
                _selectionEnd = value;
                if (_selectionStart > _selectionEnd)
                    _selectionStart = _selectionEnd;
                if (_minimum > _selectionStart)
                    _minimum = _selectionStart;
                if (_maximum < _selectionEnd)
                    _maximum = _selectionEnd;
                Invalidate();
            }
        }

        /// <summary>
        /// Smallest length the thumb drags may shrink the selection to. The constructor sets it to
        /// 5.
        /// </summary>
        double _minimumSelectionLength;
        /// <summary>
        /// Gets or sets the minimum size of the selected range.
        /// </summary>
        [Category("Data")]
        [Description("Gets or sets the minimum size of the selected range.")]
        [DefaultValue(5d)]
        public double MinimumSelectionLength
        {
            get { return _minimumSelectionLength; }
            set
            {
                // Grows a too-short selection, first by moving its end. If that passes Maximum,
                // the selection is shifted left instead. If even that passes Minimum, the
                // selection fills the whole range and the stored length shrinks to fit. Example:
                // range 85..100, selection 90..92, length 20: the end becomes 110 and is clipped
                // to 100, the start becomes 80 and is raised to 85, and the stored length becomes
                // 15.
                _minimumSelectionLength = value;
                if (_selectionEnd < _selectionStart + _minimumSelectionLength)
                {
                    _selectionEnd = _selectionStart + _minimumSelectionLength;
                    if (_selectionEnd > _maximum)
                    {
                        _selectionEnd = _maximum;
                        _selectionStart = _selectionEnd - _minimumSelectionLength;
                        if (_selectionStart < _minimum)
                        {
                            _selectionStart = _minimum;
                            _minimumSelectionLength= _maximum - _minimum;
                        }
                    }
                }
                Invalidate();
            }
        }

        double _step;
        /// <summary>
        /// Gets or sets the step to scroll with when using the buttons.
        /// </summary>
        [Category("Data")]
        [Description("The step to scroll with when using the buttons.")]
        [DefaultValue(1d)]
        public double Step
        {
            // The amount StepDec and StepIn move the selection per button press. The setter does
            // no checking and causes no repaint.
            get { return _step; }
            set { _step = value; }
        }
        
        /// <summary>
        /// Height of both buttons and of the scroll strip, and the normal width of each button.
        /// </summary>
        int _buttonSize;
        /// <summary>
        /// Gets or sets the size of the buttons
        /// </summary>
        [Category("Layout")]
        [Description("The size of the buttons")]
        public int ButtonSize
        {
            get { return _buttonSize; }
            set
            {
                // Zero, negative and unchanged values are ignored. Any other value re-runs the
                // button layout, which also repaints.
                if (value <= 0)
                    return;
                if (_buttonSize == value)
                    return;
                _buttonSize = value;
                UpdateButtons();
            }
        }
        /// <summary>
        /// Designer serialization hook found by name: the value is written only when it differs
        /// from the system scroll bar height.
        /// </summary>
        private bool ShouldSerializeButtonSize()
        {
            return _buttonSize != SystemInformation.HorizontalScrollBarHeight;
        }
        private void ResetButtonSize()
        {
            ButtonSize = SystemInformation.HorizontalScrollBarHeight;
        }

        /// <summary>
        /// Hides Control.Width so a set through this property also relays out the buttons. Sizes
        /// set through the base class still reach UpdateButtons via OnResize.
        /// </summary>
        public int Width
        {
            get { return base.Width; }
            set { base.Width = value; UpdateButtons(); }
        }

        public int Height
        {
            get { return base.Height; }
            set { base.Height = value; UpdateButtons(); }
        }

        bool IsRightToLeft
        {
            // Only an explicit RightToLeft.Yes mirrors the layout. ComputeSelectionRect, the mouse
            // handlers and the button handlers all consult this.
            get { return RightToLeft == RightToLeft.Yes; }
        }

        /// <summary>
        /// Overridden only so the designer hooks below can treat white, the constructor's value, as
        /// the default.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        private bool ShouldSerializeBackColor()
        {
            // object.Equals on Color compares the stored color, so named and ARGB-built whites may
            // not count as equal.
            return !object.Equals(BackColor, Color.White);
        }

        private void ResetBackColor()
        {
            BackColor = Color.White;
        }

        /// <summary>
        /// Brush for the top border line and the selection edge lines drawn in OnPaint.
        /// </summary>
        Brush _borderBrush;
        /// <summary>
        /// Gets or sets the border of the selector.
        /// </summary>
        [Category("Appearance")]
        [Description("The border of the selector.")]
        public Brush BorderBrush
        {
            get { return _borderBrush; }
            set {
                // Assigning the same instance does nothing. Otherwise Refresh repaints at once,
                // whereas the data setters only Invalidate.
                if (_borderBrush == value)
                    return;
                _borderBrush = value;
                Refresh();
            }
        }
        private bool ShouldSerializeBorderBrush()
        {
            // Builds a fresh default brush for comparison. The result depends on how the Brush
            // type implements Equals.
            return !object.Equals(_borderBrush, new SolidBrush(SystemColors.ControlDark));
        }

        private void ResetBorderBrush()
        {
            BorderBrush = new SolidBrush(SystemColors.ControlDark);
        }

        /// <summary>
        /// Fills the selection rectangle above the strip. The default is the system highlight color
        /// at alpha 100, so the background shows through.
        /// </summary>
        Brush _selectionBrush;
        /// <summary>
        /// Gets or sets the brush used to fill the selection.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the selection.")]
        public Brush SelectionBrush
        {
            get { return _selectionBrush; }
            set
            {
                if (_selectionBrush == value)
                    return;
                _selectionBrush = value;
                Refresh();
            }
        }

        /// <summary>
        /// Same designer pattern as for BorderBrush, with the translucent highlight default.
        /// </summary>
        private bool ShouldSerializeSelectionBrush()
        {
            return !object.Equals(_selectionBrush, new SolidBrush(Color.FromArgb(100, SystemColors.Highlight)));
        }

        private void ResetSelectionBrush()
        {
            SelectionBrush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
        }

        /// <summary>
        /// Fills the part of the strip under the selection, so the selection also shows below the
        /// track.
        /// </summary>
        Brush _projectionBrush;
        /// <summary>
        /// Gets or sets the brush used to fill the selection projection.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the selection projection.")]
        public Brush ProjectionBrush
        {
            get { return _projectionBrush; }
            set
            {
                if (_projectionBrush == value)
                    return;
                _projectionBrush = value;
                Refresh();
            }
        }

        /// <summary>
        /// The default is black at alpha 50.
        /// </summary>
        private bool ShouldSerializeProjectionBrush()
        {
            return !object.Equals(ProjectionBrush, new SolidBrush(Color.FromArgb(50, Color.Black)));
        }

        private void ResetProjectionBrush()
        {
            ProjectionBrush = new SolidBrush(Color.FromArgb(50, Color.Black));
        }

        /// <summary>
        /// Fills the strip between the two buttons, under the projection.
        /// </summary>
        Brush _scrollBgBrush;
        /// <summary>
        /// Gets or sets the brush used to fill the scroll background.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the scroll background.")]
        public Brush ScrollBackgroundBrush
        {
            get { return _scrollBgBrush; }
            set
            {
                if (_scrollBgBrush == value)
                    return;
                _scrollBgBrush = value;
                Refresh();
            }
        }

        /// <summary>
        /// The default is the system control color.
        /// </summary>
        private bool ShouldSerializeScrollBackgroundBrush()
        {
            return !object.Equals(ScrollBackgroundBrush, new SolidBrush(SystemColors.Control));
        }

        private void ResetScrollBackgroundBrush()
        {
            ScrollBackgroundBrush = new SolidBrush(SystemColors.Control);
        }

        /// <summary>
        /// Draws a handle: a filled box with a border and two vertical grip lines, one pixel either
        /// side of the centre, spanning two thirds of the box height. It uses system colors, not
        /// the configurable brushes.
        /// </summary>
        private void DrawSelector(Graphics graph, Rectangle r)
        {
            graph.FillRectangle(SystemBrushes.Control, r);
            graph.DrawRectangle(SystemPens.ControlDark, r);
            graph.DrawLine(SystemPens.ControlDark,
                r.X + r.Width / 2 - 1, r.Y + r.Height / 2 - r.Height / 3,
                r.X + r.Width / 2 - 1, r.Y + r.Height / 2 + r.Height / 3);
            graph.DrawLine(SystemPens.ControlDark,
                r.X + r.Width / 2 + 1, r.Y + r.Height / 2 - r.Height / 3,
                r.X + r.Width / 2 + 1, r.Y + r.Height / 2 + r.Height / 3);
        }

        private void UpdateButtons()
        {
            // btnSize is the left button's square size and btnSize2 the right one's. They differ
            // only when the control is too narrow for two full buttons.
            int btnSize = _buttonSize;
            int btnSize2 = _buttonSize;

            Rectangle r = ClientRectangle;

            // Narrow case: each button gets half the width, and the right one takes the odd pixel.
            // Example: ButtonSize 17, width 31 gives 15 and 16; width 30 gives 15 and 15. The
            // vertical position still uses the full _buttonSize, so shrunken buttons sit higher
            // than the bottom edge.
            if (btnSize2 > r.Width / 2)
            {
                btnSize = r.Width / 2;
                btnSize2 = r.Width - btnSize;
            }

            _buttonLeft.Location = new Point(0, r.Bottom - _buttonSize);
            _buttonLeft.Size = new Size(btnSize, btnSize);

            _buttonRight.Location = new Point(r.Right - btnSize2, r.Bottom - _buttonSize);
            _buttonRight.Size = new Size(btnSize2, btnSize2);

            // Refresh, not Invalidate. The new button widths feed ComputeSelectionRect at once.
            Refresh();
        }

        /// <summary>
        /// Maps the selection from range units to pixels. It returns Rectangle.Empty when the range
        /// is zero wide, avoiding a division by zero.
        /// </summary>
        private Rectangle ComputeSelectionRect()
        {
            if (_maximum == _minimum)
                return Rectangle.Empty;

            // The track width is the control width minus both buttons. Casting to int truncates.
            // Example: width 217, buttons 17 each gives a 183 px track; selection 0..10 of 0..100
            // gives lo 0 and len 18 (from 18.3).
            int lo = (int)(((_selectionStart - _minimum) / (_maximum - _minimum)) * (Width - (_buttonLeft.Width + _buttonRight.Width)));
            int len = (int)(((_selectionEnd - _selectionStart) / (_maximum - _minimum)) * (Width - (_buttonLeft.Width + _buttonRight.Width)));

            // Right-to-left measures from the inner edge of the right button, with one extra pixel
            // taken off. The example above then gives X = 217 - 17 - 18 - 1 = 181. Left-to-right
            // gives X = 17. The height always stops above the strip.
            if (IsRightToLeft)
                return new Rectangle(Width - _buttonRight.Width - (lo + len)-1, 0, len, Height - _buttonSize);
            else
                return new Rectangle(_buttonLeft.Width + lo, 0, len, Height - _buttonSize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint order: custom background, selection fill, strip, projection, edge lines, then
            // handles. Later layers cover earlier ones.
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // The graphics state is saved here and restored at the end, so changes made by
            // DrawBackground handlers do not leak to later painting.
            GraphicsState state = g.Save();

            Rectangle selRect = ComputeSelectionRect();
            Rectangle bgRect = new Rectangle(_buttonLeft.Width, 0, Width - (_buttonLeft.Width + _buttonRight.Width), Height - _buttonSize);

            OnDrawBackground(new DrawEventArgs(g, bgRect));

            // CreateGdiBrush makes a GDI+ brush for the given rectangle. Each one is disposed by
            // its using block after a single fill.
            using (System.Drawing.Brush br = _selectionBrush.CreateGdiBrush(selRect))
            {
                g.FillRectangle(br, selRect);
            }

            Rectangle scrRect = new Rectangle(_buttonLeft.Width, Height - _buttonSize, Width - (_buttonRight.Width + _buttonLeft.Width), _buttonSize);

            using (System.Drawing.Brush br = _scrollBgBrush.CreateGdiBrush(scrRect))
            {
                g.FillRectangle(br, scrRect);
            }

            // The projection takes the strip's vertical extent and the selection's horizontal
            // extent. It is one pixel wider, so it also reaches under the right edge line.
            Rectangle projRect = scrRect;
            projRect.X = selRect.X;
            projRect.Width = selRect.Width + 1;
            using (System.Drawing.Brush br = _projectionBrush.CreateGdiBrush(projRect))
            {
                g.FillRectangle(br, projRect);
            }

            // A pen width of 0 draws one-pixel lines in GDI+. The lines are the top border and the
            // two selection edges; the top border spans the full width, above the buttons.
            using (System.Drawing.Brush bb = _borderBrush.CreateGdiBrush(RectangleF.Empty))
            using (Pen p = new Pen(bb, 0))
            {
                g.DrawLine(p, 0, 0, Width, 0);
                g.DrawLine(p, selRect.Left, selRect.Top, selRect.Left, selRect.Bottom);
                g.DrawLine(p, selRect.Right, selRect.Top, selRect.Right, selRect.Bottom);
            }

            // Each handle is 10 px wide and centred on a selection edge. Its height is half the
            // selection height, centred vertically. The 5 px half width is the same margin
            // OnMouseDown and OnMouseMove inflate by for hit-testing.
            int scrsz = selRect.Height / 2;
            Rectangle leftHandle = new Rectangle(selRect.Left - 5, selRect.Height / 2 - scrsz / 2, 10, scrsz);
            DrawSelector(g, leftHandle);
            Rectangle rightHandle = new Rectangle(selRect.Right - 5, selRect.Height / 2 - scrsz / 2, 10, scrsz);
            DrawSelector(g, rightHandle);

            g.Restore(state);
        }

        /// <summary>
        /// What the current mouse drag changes. None means no drag is in progress.
        /// </summary>
        enum DragPart
        {
            None,
            StartThumb,
            EndThumb,
            SelectedRange
        }

        /// <summary>
        /// Drag state set in OnMouseDown: the press point plus the selection start and end at that
        /// moment. OnMouseMove always measures from these snapshots, so rounding does not build up
        /// across moves.
        /// </summary>
        DragPart _curAction;
        Point _sp;
        double _os;
        double _oe;

        protected override void OnResize(EventArgs e)
        {
            // Keeps the button layout in step with the size however the size was set.
            base.OnResize(e);
            UpdateButtons();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The hit area is the selection plus 5 px on each side, which covers the overhanging
            // handles. A press outside it does nothing and starts no drag.
            Rectangle selRect = ComputeSelectionRect();
            selRect.Inflate(5, 0);

            if (selRect.Contains(e.X, e.Y))
            {
                // The start zone is the first 10 px of the inflated area and the end zone the last
                // 10 px. If the selection is under 10 px wide the zones overlap, and the start
                // zone is tested first, so it wins.
                Rectangle start = selRect;
                start.Width = 10;
                Rectangle end = selRect;
                end.X = end.Right - 10;
                end.Width = 10;
                
                if (start.Contains(e.X, e.Y))
                {
                    // In right-to-left layout the leftmost edge on screen is the end of the range,
                    // so the thumb roles are swapped.
                    _curAction = IsRightToLeft ? DragPart.EndThumb : DragPart.StartThumb;
                }
                else if (end.Contains(e.X, e.Y))
                {
                    _curAction = IsRightToLeft ? DragPart.StartThumb : DragPart.EndThumb;
                }
                else
                {
                    _curAction = DragPart.SelectedRange;
                }
                _sp = new Point(e.X, e.Y);
                _os = _selectionStart;
                _oe = _selectionEnd;

                // Mouse capture keeps move and up events coming while the pointer is outside the
                // control, until OnMouseUp releases it.
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_curAction != DragPart.None)
            {
                // Pixel width of the track. A track of zero width or less, when the buttons fill
                // the control, disables dragging, which also avoids dividing by zero.
                int sar = Width - (_buttonRight.Width + _buttonLeft.Width);
                if (sar > 0)
                {
                    // Converts the horizontal movement since the press into range units. Example:
                    // range 0..100 over a 183 px track gives about 0.546 per pixel, so moving 10
                    // px shifts the value by about 5.46. The sign is flipped for right-to-left.
                    int delta = e.X - _sp.X;
                    double unit = (_maximum - _minimum) / sar;
                    double steps = delta * unit;
                    if (IsRightToLeft)
                        steps = -steps;

                    switch (_curAction)
                    {
                        case DragPart.StartThumb:
                            {
                                // The start is clamped at Minimum and kept at least
                                // MinimumSelectionLength below the current end. Example: end 10,
                                // length 5 means the start can go no higher than 5.
                                double ns = _os + steps;
                                if (ns < _minimum)
                                    ns = _minimum;
                                if (ns > _selectionEnd - _minimumSelectionLength)
                                    ns = _selectionEnd - _minimumSelectionLength;
                                _selectionStart = ns;
                            }
                            break;
                        case DragPart.EndThumb:
                            {
                                // Mirrors the start case. The end is clamped at Maximum and kept
                                // at least MinimumSelectionLength above the current start.
                                double ne = _oe + steps;
                                if (ne > _maximum)
                                    ne = _maximum;
                                if (ne < _selectionStart + _minimumSelectionLength)
                                    ne = _selectionStart + _minimumSelectionLength;
                                _selectionEnd = ne;
                            }
                            break;
                        case DragPart.SelectedRange:
                            {
                                // Both ends move together and the length is kept. Maximum is
                                // applied before Minimum, so if the selection is longer than the
                                // range, the Minimum clamp wins.
                                double len = _selectionEnd - _selectionStart;
                                double ns = _os + steps;
                                double ne = _oe + steps;

                                if (ne > _maximum)
                                {
                                    ne = _maximum;
                                    ns = ne - len;
                                }
                                if (ns < _minimum)
                                {
                                    ns = _minimum;
                                    ne = ns + len;
                                }

                                _selectionStart = ns;
                                _selectionEnd = ne;
                            }
                            break;
                    }
                    // Repaints and raises ValueChanged on every move event of a drag, whether or
                    // not clamping changed anything.
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
            else
            {
                // Not dragging: the cursor shows what a press would do. The middle of the
                // selection, shrunk 10 px from each side of the inflated area, gets SizeAll for
                // moving; the edge zones get SizeWE for resizing. Outside the area the cursor is
                // reset.
                Rectangle selRect = ComputeSelectionRect();
                selRect.Inflate(5, 0);

                if (selRect.Contains(e.X, e.Y))
                {
                    selRect.Inflate(-10, 0);
                    if (selRect.Contains(e.X, e.Y))
                        Cursor = Cursors.SizeAll;
                        else
                        Cursor = Cursors.SizeWE;
                }
                else
                {
                    ResetCursor();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends the drag and releases the capture taken in OnMouseDown. An up event with no
            // drag in progress changes nothing.
            if (_curAction != DragPart.None)
            {
                _curAction = DragPart.None;
                Capture = false;
            }
        }

        /// <summary>
        /// Paints a left-pointing triangle arrow centred in the button bounds, filled and outlined
        /// with the button's foreground brush.
        /// </summary>
        private void ButtonLeftDraw(object sender, ButtonDrawEventArgs e)
        {
            Button btn = sender as Button;
            Rectangle r = e.Bounds;
            // The arrow's half height is about a quarter of the smaller side. Example: 17x17
            // bounds give 8 - 4 = 4, so the arrow box is 4 wide and 8 tall, at bounds X+5 and Y+4.
            int ts = Math.Min(r.Width, r.Height) / 2 - (Math.Min(r.Width, r.Height) / 4);

            r = new Rectangle(r.X + (r.Width / 2) - (ts / 2)-1, r.Y + (r.Height / 2) - ts,
                ts, ts * 2);
            // If the gap above is at least the gap below, the box moves up one pixel. In the
            // example the gaps are 4 and 5, so it stays put.
            if (r.Top - e.Bounds.Top >= e.Bounds.Bottom - r.Bottom)
                r.Offset(0, -1);

            // Tip at the middle of the box's left side, base along its right side.
            PointF[] pts = { new PointF(r.X, r.Y + (r.Height / 2.0f)),
                             new PointF(r.X + r.Width, r.Y),
                             new PointF(r.X + r.Width, r.Y + r.Height) };

            // The outline drawn over the fill with a zero-width pen gives the small triangle crisp
            // edges.
            using (System.Drawing.Brush br = btn.GetForegroundBrush())
            {
                e.Graphics.FillPolygon(br, pts);

                using (Pen p = new Pen(br, 0))
                {
                    e.Graphics.DrawPolygon(p, pts);
                }
            }
        }

        /// <summary>
        /// Same sizing as ButtonLeftDraw, with the tip on the right side and the base on the left.
        /// </summary>
        private void ButtonRightDraw(object sender, ButtonDrawEventArgs e)
        {
            Button btn = sender as Button;
            Rectangle r = e.Bounds;
            int ts = Math.Min(r.Width, r.Height) / 2 - (Math.Min(r.Width, r.Height) / 4);

            r = new Rectangle(r.X + (r.Width / 2) - (ts / 2)-1, r.Y + (r.Height / 2) - ts,
                ts, ts * 2);
            if (r.Top - e.Bounds.Top >= e.Bounds.Bottom - r.Bottom)
                r.Offset(0, -1);

            PointF[] pts = { new PointF(r.X + r.Width, r.Y + (r.Height / 2.0f)),
                            new PointF(r.X, r.Y),
                             new PointF(r.X, r.Y+r.Height) };

            using (System.Drawing.Brush br = btn.GetForegroundBrush())
            {
                e.Graphics.FillPolygon(br, pts);

                using (Pen p = new Pen(br, 0))
                {
                    e.Graphics.DrawPolygon(p, pts);
                }
            }
        }

        /// <summary>
        /// In right-to-left layout the left button advances the selection and the right button
        /// moves it back, so each arrow follows the on-screen direction.
        /// </summary>
        private void ButtonLeftDown(object sender, EventArgs e)
        {
            if (IsRightToLeft)
                StepIn();
            else
                StepDec();
        }

        private void ButtonRightDown(object sender, EventArgs e)
        {
            if (IsRightToLeft)
                StepDec();
            else
                StepIn();
        }

        /// <summary>
        /// Moves the selection toward Minimum by Step, keeping its length. The start is clipped at
        /// Minimum, and the end moves by the same actual amount. Example: selection 3..13, step 5
        /// gives start 0 (not -2), a delta of -3 and end 10. The start is set first, so the end
        /// setter sees the new start.
        /// </summary>
        private void StepDec()
        {
            double start = _selectionStart - _step;
            if (start < _minimum)
                start = _minimum;
            double len = start - _selectionStart;

            SelectionStart = start;
            SelectionEnd += len;

            // Raised even when the selection was already at Minimum and nothing moved.
            OnValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Moves the selection toward Maximum by Step, clipping the end at Maximum. Example:
        /// selection 88..98, step 5 gives end 100, a delta of 2 and start 90. The start is adjusted
        /// through the field, without the SelectionStart setter's range widening.
        /// </summary>
        private void StepIn()
        {
            double end = _selectionEnd + _step;
            if (end > _maximum)
                end = _maximum;
            double len = end - _selectionEnd;

            SelectionEnd = end;
            _selectionStart += len;

            OnValueChanged(EventArgs.Empty);
        }

        int _buttonBorderThickness;
        /// <summary>
        /// Gets or sets the border thickness of the selector buttons.
        /// </summary>
        [Category("Appearance")]
        [Description("The border thickness of the selector buttons.")]
        [DefaultValue(0)]
        public int ButtonBorderThickness
        {
            get { return _buttonBorderThickness; }
            // Forwards the thickness to both buttons. Equal values return early with no repaint.
            set { 
                if (_buttonBorderThickness == value)
                    return;
                _buttonBorderThickness = value;
                _buttonRight.BorderThickness = value;
                _buttonLeft.BorderThickness = value;
                Refresh();
            }
        }

        /// <summary>
        /// The button brush properties below all share one setter pattern. Null and the same
        /// instance are ignored; any other value is stored, copied to both buttons and repainted.
        /// </summary>
        Brush _buttonBorderBrush;
        /// <summary>
        /// Gets or sets the brush with which to paint the border of the buttons.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to paint the border of selector buttons.")]
        public Brush ButtonBorderBrush
        {
            get { return _buttonBorderBrush; }
            set
            {
                // A null value is rejected, so the stored brush never becomes null after the
                // constructor has run.
                if (_buttonBorderBrush == value)
                    return;
                if (value == null)
                    return;
                _buttonBorderBrush = value;
                _buttonRight.BorderBrush = value;
                _buttonLeft.BorderBrush = value;
                Refresh();
            }
        }

        /// <summary>
        /// Designer hook: the default for every button border brush is transparent.
        /// </summary>
        private bool ShouldSerializeButtonBorderBrush()
        {
            return !object.Equals(ButtonBorderBrush, new SolidBrush(Color.Transparent));
        }

        private void ResetButtonBorderBrush()
        {
            ButtonBorderBrush = new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Border brush while the pointer is over a button. The button uses it; this control only
        /// stores and forwards it.
        /// </summary>
        Brush _buttonBorderBrushOver;
        /// <summary>
        /// Gets or sets the brush with which to paint the border of the buttons when
        /// the mouse is over them.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to paint the border of selector buttons when they are pointed with the mouse.")]
        public Brush ButtonBorderBrushOver
        {
            get { return _buttonBorderBrushOver; }
            set
            {
                if (_buttonBorderBrushOver == value)
                    return;
                if (value == null)
                    return;
                _buttonBorderBrushOver = value;
                _buttonRight.BorderBrushOver = value;
                _buttonLeft.BorderBrushOver = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBorderBrushOver()
        {
            return !object.Equals(ButtonBorderBrushOver, new SolidBrush(Color.Transparent));
        }

        private void ResetButtonBorderBrushOver()
        {
            ButtonBorderBrushOver = new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Border brush while a button is pressed.
        /// </summary>
        Brush _buttonBorderBrushDown;
        /// <summary>
        /// Gets or sets the brush with which to paint the border of the button when
        /// it's pressed.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to paint the border of selector buttons when they are pressed.")]
        public Brush ButtonBorderBrushDown
        {
            get { return _buttonBorderBrushDown; }
            set
            {
                if (_buttonBorderBrushDown == value)
                    return;
                if (value == null)
                    return;
                _buttonBorderBrushDown = value;
                _buttonRight.BorderBrushDown = value;
                _buttonLeft.BorderBrushDown = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBorderBrushDown()
        {
            return !object.Equals(ButtonBorderBrushDown, new SolidBrush(Color.Transparent));
        }

        private void ResetButtonBorderBrushDown()
        {
            ButtonBorderBrushDown = new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Border brush while the selector is disabled.
        /// </summary>
        Brush _buttonBorderBrushDisabled;
        /// <summary>
        /// Gets or sets the brush with which to paint the border of the button when
        /// the selector is disabled.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to paint the border of selector buttons when the selector is disabled.")]
        public Brush ButtonBorderBrushDisabled
        {
            get { return _buttonBorderBrushDisabled; }
            set
            {
                if (_buttonBorderBrushDisabled == value)
                    return;
                if (value == null)
                    return;
                _buttonBorderBrushDisabled = value;
                _buttonRight.BorderBrushDisabled = value;
                _buttonLeft.BorderBrushDisabled = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBorderBrushDisabled()
        {
            return !object.Equals(ButtonBorderBrushDisabled, new SolidBrush(Color.Transparent));
        }

        private void ResetButtonBorderBrushDisabled()
        {
            ButtonBorderBrushDisabled = new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Fill for the buttons in their normal state. The default is light grey, 235.
        /// </summary>
        Brush _buttonBackgroundBrush;
        /// <summary>
        /// Gets or sets the brush used to fill the selector buttons when they 
        /// are in normal state.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the selector buttons when they are in normal state.")]
        public Brush ButtonBackgroundBrush
        {
            get { return _buttonBackgroundBrush; }
            set
            {
                if (_buttonBackgroundBrush == value)
                    return;
                if (value == null)
                    return;
                _buttonBackgroundBrush = value;
                _buttonRight.BackgroundBrush = value;
                _buttonLeft.BackgroundBrush = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBackgroundBrush()
        {
            return !object.Equals(ButtonBackgroundBrush, new SolidBrush(Color.FromArgb(235, 235, 235)));
        }

        private void ResetButtonBackgroundBrush()
        {
            ButtonBackgroundBrush = new SolidBrush(Color.FromArgb(235, 235, 235));
        }

        /// <summary>
        /// Fill while the pointer is over a button. The default is 205 grey.
        /// </summary>
        Brush _buttonBackgroundBrushOver;
        /// <summary>
        /// Gets or sets the brush used to fill the selector buttons when they
        /// are pointed with the mouse.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the selector buttons when they are pointed with the mouse.")]
        public Brush ButtonBackgroundBrushOver
        {
            get { return _buttonBackgroundBrushOver; }
            set
            {
                if (_buttonBackgroundBrushOver == value)
                    return;
                if (value == null)
                    return;
                _buttonBackgroundBrushOver = value;
                _buttonRight.BackgroundBrushOver = value;
                _buttonLeft.BackgroundBrushOver = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBackgroundBrushOver()
        {
            return !object.Equals(ButtonBackgroundBrushOver, new SolidBrush(Color.FromArgb(205, 205, 205)));
        }

        private void ResetButtonBackgroundBrushOver()
        {
            ButtonBackgroundBrushOver = new SolidBrush(Color.FromArgb(205, 205, 205));
        }

        /// <summary>
        /// Fill while a button is pressed. The default is dark grey, 96.
        /// </summary>
        Brush _buttonBackgroundBrushDown;
        /// <summary>
        /// Gets or sets the brush used to fill the selector buttons when they
        /// are pressed.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the selector buttons when they are pressed.")]
        public Brush ButtonBackgroundBrushDown
        {
            get { return _buttonBackgroundBrushDown; }
            set
            {
                if (_buttonBackgroundBrushDown == value)
                    return;
                if (value == null)
                    return;
                _buttonBackgroundBrushDown = value;
                _buttonRight.BackgroundBrushDown = value;
                _buttonLeft.BackgroundBrushDown = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBackgroundBrushDown()
        {
            return !object.Equals(ButtonBackgroundBrushDown, new SolidBrush(Color.FromArgb(96, 96, 96)));
        }

        private void ResetButtonBackgroundBrushDown()
        {
            ButtonBackgroundBrushDown = new SolidBrush(Color.FromArgb(96, 96, 96));
        }

        /// <summary>
        /// Fill while the selector is disabled. The default is the same light grey as the normal
        /// state.
        /// </summary>
        Brush _buttonBackgroundBrushDisabled;
        /// <summary>
        /// Gets or sets the brush used to fill selector buttons when the
        /// selector is disabled.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill selector buttons when the selector is disabled.")]
        public Brush ButtonBackgroundBrushDisabled
        {
            get { return _buttonBackgroundBrushDisabled; }
            set
            {
                if (_buttonBackgroundBrushDisabled == value)
                    return;
                if (value == null)
                    return;
                _buttonBackgroundBrushDisabled = value;
                _buttonRight.BackgroundBrushDisabled = value;
                _buttonLeft.BackgroundBrushDisabled = value;
                Refresh();
            }
        }

        private bool ShouldSerializeButtonBackgroundBrushDisabled()
        {
            return !object.Equals(ButtonBackgroundBrushDisabled, new SolidBrush(Color.FromArgb(235, 235, 235)));
        }

        private void ResetButtonBackgroundBrushDisabled()
        {
            ButtonBackgroundBrushDisabled = new SolidBrush(Color.FromArgb(235, 235, 235));
        }

        /// <summary>
        /// The two step buttons, created in the constructor and added to Controls. UpdateButtons
        /// places them at the bottom corners, and their widths define where the track begins and
        /// ends.
        /// </summary>
        private Button _buttonLeft;
        private Button _buttonRight;
    }
}
