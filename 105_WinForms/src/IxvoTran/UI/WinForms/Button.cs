/*
 * A button that paints its own background, border, image, text and focus frame, and calls OnDown
 * repeatedly while the left button is held. With CustomDraw.Full, painting goes entirely to
 * OnDraw. Otherwise the layers are drawn in order, and OnDraw is called at the Extra1, Extra2 or
 * Extra3 stage. A 50 ms timer starts on a left press, skips its first five ticks and then calls
 * OnDown on every tick. Leaving the control while pressed stops it, and re-entering restarts it.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using IxvoTran.UI.WinForms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// This component is a lightweight Microsoft Windows Forms button.
    /// </summary>
    public class Button : ButtonBase
    {
        private Image image;
        private ContentAlignment imageAlign;
        private Timer repeatClickTimer;
        /// <summary>
        /// Ticks still to skip before repeating. It is set to 5 on a left press, so the first
        /// OnDown arrives on roughly the sixth tick, about 300 ms.
        /// </summary>
        private int repeatClicks;
        /// <summary>
        /// The inset of the focus hatch from the client edge. FocusPadding sets it and rejects
        /// negative values.
        /// </summary>
        private int focusMargin;

        /// <summary>
        /// Initializes button with default properties.
        /// </summary>
        public Button()
        {
            image = null;
            imageAlign = ContentAlignment.MiddleCenter;
            focusMargin = 3;

            repeatClickTimer = new Timer();
            repeatClickTimer.Enabled = false;
            repeatClickTimer.Interval = 50;
            repeatClickTimer.Tick += new EventHandler(repeatClickTimer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Nulling the timer after disposal keeps a second Dispose call from touching it.
                if (repeatClickTimer != null)
                {
                    repeatClickTimer.Enabled = false;
                    repeatClickTimer.Dispose();
                    repeatClickTimer = null;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.CustomDraw == CustomDraw.Full)
            {
                OnDraw(new ButtonDrawEventArgs(State, e.Graphics, ClientRectangle));
                return;
            }

            Rectangle rect = ClientRectangle;

            using (Brush b = GetBackgroundBrush())
                e.Graphics.FillRectangle(b, rect);

            // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the right
            // and bottom border lines inside the client area.
            rect.Width -= 1;
            rect.Height -= 1;

            using (Brush b = GetBorderBrush())
            using (Pen p = new Pen(b, BorderThickness))
                e.Graphics.DrawRectangle(p, rect);

            // Image and text go into an area inset 3 pixels inside the border.
            rect.Inflate(-3, -3);

            // The Extra stages receive the full ClientRectangle, not the inset content area.
            if (this.CustomDraw == CustomDraw.Extra1)
                OnDraw(new ButtonDrawEventArgs(State, e.Graphics, ClientRectangle));

            // draw image
            if (image != null)
            {
                ImageRenderer.DrawImage(new IxvoTran.Drawing.GdiGraphics(e.Graphics),
                    image, rect, MapImageAlign(imageAlign));
            }

            if (this.CustomDraw == CustomDraw.Extra2)
                OnDraw(new ButtonDrawEventArgs(State, e.Graphics, ClientRectangle));


            // draw text
            using (Brush b = GetForegroundBrush())
            {
                RectangleF rectf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                using (StringFormat sf = ButtonBase.GetStringFormat(TextAlign))
                    e.Graphics.DrawString(Text, Font, b, rectf, sf);
            }

            if (this.CustomDraw == CustomDraw.Extra3)
                OnDraw(new ButtonDrawEventArgs(State, e.Graphics, ClientRectangle));

            if(Focused && ShowFocus)
                FocusRectPainter.DrawHatchRectangle(e.Graphics, ClientRectangle, focusMargin);

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                repeatClicks = 5;

                repeatClickTimer.Start();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                repeatClickTimer.Stop();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // This restarts only while State still reports Pressed. repeatClicks is not reset, so
            // any remaining initial delay carries over.
            if ((State & ButtonStates.Pressed) > 0)
            {
                repeatClickTimer.Start();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if ((State & ButtonStates.Pressed) > 0)
            {
                repeatClickTimer.Stop();
            }
        }

        /// <summary>
        /// The initial ticks are swallowed one by one. After that, every tick calls OnDown until
        /// the timer stops.
        /// </summary>
        void repeatClickTimer_Tick(object sender, EventArgs e)
        {
            if (repeatClicks > 0)
            {
                repeatClicks -= 1;
                return;
            }

            this.OnDown(EventArgs.Empty);
        }

        /// <summary>
        /// Converts a ContentAlignment into ImageLayout flags. Left and right columns set Left or
        /// Right, and top and bottom rows set Top or Bottom. Middle rows and center columns add no
        /// flag. BottomLeft becomes Left plus Bottom, and MiddleCenter yields no flags at all.
        /// </summary>
        private static ImageLayout MapImageAlign(ContentAlignment align)
        {
            ImageLayout result = 0;
            if ((align == ContentAlignment.MiddleLeft) ||
                (align == ContentAlignment.TopLeft) || (align == ContentAlignment.BottomLeft))
                result = result | ImageLayout.Left;
            if ((align == ContentAlignment.MiddleRight) ||
                (align == ContentAlignment.TopRight) || (align == ContentAlignment.BottomRight))
                result = result | ImageLayout.Right;
            if ((align == ContentAlignment.BottomLeft) ||
                (align == ContentAlignment.BottomCenter) || (align == ContentAlignment.BottomRight))
                result = result | ImageLayout.Bottom;
            if ((align == ContentAlignment.TopCenter) ||
                (align == ContentAlignment.TopLeft) || (align == ContentAlignment.TopRight))
                result = result | ImageLayout.Top;
            return result;
        }

        /// <summary>
        /// The image that is displayed on a button control.
        /// </summary>
        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("The image that is displayed on a button control.")]
        public Image Image
        {
            get { return image; }
            set
            {
                // Assigning the same image skips the repaint.
                if (image == value)
                    return;

                image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The alignment of the image in the button control.
        /// </summary>
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        [Category("Appearance")]
        [Description("The alignment of the image in the button control.")]
        public ContentAlignment ImageAlign
        {
            get { return imageAlign; }
            set
            {
                if (imageAlign == value)
                    return;

                imageAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The offset of the focus frame relative to the control border.
        /// </summary>
        [DefaultValue(3)]
        [Category("Appearance")]
        [Description("The offset of the focus frame relative to the control border.")]
        public int FocusPadding
        {
            get { return focusMargin; }
            set
            {
                // Negative values are ignored without error, and only a real change triggers a
                // repaint.
                if (value < 0)
                    return;

                if (focusMargin == value)
                    return;

                focusMargin = value;
                Invalidate();
            }
        }
    }
}
