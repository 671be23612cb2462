using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Borderless, half-transparent black window kept out of the taskbar; callers size and position it.
/// </summary>
internal class OverlayForm : Form
{
    private System.ComponentModel.IContainer components;

    public OverlayForm() => InitializeComponent();
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.Black;
        ClientSize = new Size(284, 262);
        FormBorderStyle = FormBorderStyle.None;
        Name = ResourceStrings.ael(21888);
        Opacity = 0.5D;
        ShowInTaskbar = false;
        Text = ResourceStrings.ael(21888);
        ResumeLayout(false);
    }
}

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Represents a button that can be drawn in a title bar.
    /// </summary>
    public class TitleBarButton
    {
        /// <summary>
        /// Occurs when the title bar button is clicked.
        /// </summary>
        public event EventHandler<TitleBarButtonEventArgs> OnClick;

        /// <summary>
        /// Occurs when the title bar button is drawn.
        /// </summary>
        public event DrawEventHandler Draw;

        /// <summary>
        /// Gets or sets the brush with which to fill the button.
        /// </summary>
        public Brush ButtonBrush { get; set; }

        /// <summary>
        /// Gets or sets the pen with which to draw the button border.
        /// </summary>
        public Pen ButtonPen { get; set; }

        /// <summary>
        /// Gets or sets an image to draw on the button.
        /// </summary>
        public Image ButtonImage { get; set; }

        /// <summary>
        /// Gets or sets the width of the button.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the button.
        /// </summary>
        public int Height { get; set; }

        public TitleBarButton()
        {
            Width = Height = 16;
            ButtonImage = null;
            ButtonPen = new Pen(Color.Black, 2f);
            ButtonBrush = new SolidBrush(Color.Black);
        }

        /// <summary>
        /// The image is shared with the original, the pen is copied, and the clone keeps its own
        /// default black brush.
        /// </summary>
        internal TitleBarButton Clone()
        {
            TitleBarButton clone = new TitleBarButton
            {
                Width = this.Width,
                Height = this.Height,
                ButtonImage = this.ButtonImage,
                ButtonPen = this.ButtonPen != null ? this.ButtonPen.Clone() as Pen : null
            };
            // Copying the delegates gives the clone the same handlers, so Equals treats it as
            // equal to the original.
            clone.Draw = this.Draw;
            clone.OnClick = this.OnClick;
            return clone;
        }

        internal void PaintButton(Control control, Graphics graphics, Rectangle bounds)
        {
            if (this.ButtonImage != null)
            {
                GraphicsUnit unit = GraphicsUnit.Pixel;
                RectangleF imageBounds = this.ButtonImage.GetBounds(ref unit);
                // Only images larger than 16 pixels in either direction are scaled; smaller ones
                // are drawn as they are and stretched to bounds.
                if (imageBounds.Width > 16f || imageBounds.Height > 16f)
                {
                    // The scaled bitmap replaces ButtonImage, so later paints skip the resize
                    // because the stored image is now 16 by 16.
                    this.ButtonImage = this.ResizeImage(this.ButtonImage, new RectangleF(0, 0, 16, 16));
                }
                graphics.DrawImage(this.ButtonImage, bounds);
            }
            else
            {
                // Without an image, painting depends entirely on the Draw handler; a button with
                // neither an image nor a handler paints nothing.
                this.Draw?.Invoke(this, new DrawEventArgs(control, graphics, bounds));
            }

        }

        internal void RaiseClick(TitleBarButtonEventArgs e)
        {
            if (this.OnClick != null)
            {
                this.OnClick(this, e);
            }
        }

        /// <summary>
        /// Fits the image inside target keeping its aspect ratio and centres it, leaving
        /// transparent bands on the shorter side.
        /// </summary>
        private Image ResizeImage(Image image, RectangleF target)
        {
            RectangleF source = new RectangleF(0, 0, image.Width, image.Height);
            Bitmap result = new Bitmap((int)target.Width, (int)target.Height);
            result.MakeTransparent();
            Graphics graphics = Graphics.FromImage(result);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            using (SolidBrush transparentBrush = new SolidBrush(Color.Transparent))
            {
                graphics.FillRectangle(transparentBrush, target);
            }
            // A wide or square image fills the width. For example, 32x16 gets scale 0.5, height 8,
            // and 4 pixels above and below.
            if (((float)image.Width / (float)image.Height) >= 1)
            {
                float scale = target.Width / source.Width;
                float scaledHeight = source.Height * scale;
                float verticalSpace = target.Height - scaledHeight;
                graphics.DrawImage(image, 0, verticalSpace / 2, target.Width, scaledHeight);
            }
            else
            {
                // A tall image fills the height. For example, 20x40 gets scale 0.4, width 8, and 4
                // pixels left and right.
                float scale = target.Height / source.Height;
                float scaledWidth = source.Width * scale;
                float horizontalSpace = target.Width - scaledWidth;
                graphics.DrawImage(image, horizontalSpace / 2, 0, scaledWidth, target.Height);
            }
            graphics.Dispose();
            return result;
        }

        /// <summary>
        /// Equality looks only at the Draw and OnClick handlers; size, image, pen and brush are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            TitleBarButton other = obj as TitleBarButton;
            if (other == null)
            {
                return false;
            }
            return other.Draw == this.Draw && other.OnClick == this.OnClick;
        }
        
        /// <summary>
        /// Combines the same two handlers that Equals compares, so equal buttons hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked((352033288 * -1521134295 + (this.Draw == null ? 0 : this.Draw.GetHashCode())) * -1521134295 + (this.OnClick == null ? 0 : this.OnClick.GetHashCode()));
        }
    }

    /// <summary>
    /// Provides information for the <see cref="TitleBarButton.OnClick"/> event.
    /// </summary>
    public class TitleBarButtonEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Gets or sets the control on which the title bar is drawn.
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// Gets or sets the bounds of the button that has been clicked.
        /// </summary>
        public Rectangle ButtonBounds { get; set; }
        
        /// <summary>
        /// Copies button, click count, position and wheel delta from the original mouse event.
        /// </summary>
        internal TitleBarButtonEventArgs(Control parentControl, Rectangle buttonBounds, MouseEventArgs mouseArgs)
            : base(mouseArgs.Button, mouseArgs.Clicks, mouseArgs.X, mouseArgs.Y, mouseArgs.Delta)
        {
            this.ParentControl = parentControl;
            this.ButtonBounds = buttonBounds;
        }
    }
}
