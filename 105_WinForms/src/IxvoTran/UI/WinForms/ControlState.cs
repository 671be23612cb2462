using IxvoTran.Drawing;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Encapsulates common control state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ControlState
    {
        /// <summary>
        /// Gets or sets the widget is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the background when the widget is enabled.
        /// </summary>
        public IxvoTran.Drawing.Brush BackgroundBrush { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the background when the widget is disabled.
        /// </summary>
        public IxvoTran.Drawing.Brush BackgroundBrushDisabled { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the foreground when the widget is enabled.
        /// </summary>
        public IxvoTran.Drawing.Brush ForegroundBrush { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the foreground when the widget is disabled.
        /// </summary>
        public IxvoTran.Drawing.Brush ForegroundBrushDisabled { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the border when the widget is enabled.
        /// </summary>
        public IxvoTran.Drawing.Brush BorderBrush { get; set; }

        /// <summary>
        /// Gets or sets the brush to use to draw the border when the widget is disabled.
        /// </summary>
        public IxvoTran.Drawing.Brush BorderBrushDisabled { get; set; }

        /// <summary>
        /// Gets or sets the widget's border thickness.
        /// </summary>
        public int BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets the widget's text alignment.
        /// </summary>
        public ContentAlignment TextAlign { get; set; }

        /// <summary>
        /// Gets or sets the widget's padding.
        /// </summary>
        public System.Windows.Forms.Padding Padding { get; set; }

        /// <summary>
        /// Gets or sets the widget's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the widget's font.
        /// </summary>
        public System.Drawing.Font Font { get; set; }

        /// <summary>
        /// Gets the background brush taking the widget's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the widget.</param>
        /// <returns>Background brush value.</returns>
        public virtual System.Drawing.Brush GetEffectiveBackgroundBrush(System.Drawing.Rectangle bounds)
        {
            // Determine brush
            if (!this.Enabled)
            {
                // A disabled widget always takes the disabled brush here. Subclasses check their
                // own states first and then fall back to this method.
                return this.BackgroundBrushDisabled.CreateGdiBrush(bounds);
            }
            
            // Each call creates a GDI brush for the given bounds, and the caller disposes it, as
            // the renderer does with using blocks.
            return this.BackgroundBrush.CreateGdiBrush(bounds);
            
        }

        /// <summary>
        /// Gets the border brush taking the widget's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the widget.</param>
        /// <returns>Border brush value.</returns>
        public virtual System.Drawing.Brush GetEffectiveBorderBrush(System.Drawing.Rectangle bounds)
        {
            // Determine brush
            if (!this.Enabled)
            {
                // Only Enabled decides the brush at this level, as for the background.
                return this.BorderBrushDisabled.CreateGdiBrush(bounds);              
            }
            
            return this.BorderBrush.CreateGdiBrush(bounds);            
        }

        /// <summary>
        /// Gets the foreground brush taking the widget's current state into account.
        /// </summary>
        /// <param name="bounds">Bounds of the widget.</param>
        /// <returns>Foreground brush value.</returns>
        public virtual System.Drawing.Brush GetEffectiveForegroundBrush(System.Drawing.Rectangle bounds)
        {
            // Determine brush
            if (!this.Enabled)
            {
                return this.ForegroundBrushDisabled.CreateGdiBrush(bounds);              
            }
            
            return this.ForegroundBrush.CreateGdiBrush(bounds);                       
        }

        /// <summary>
        /// Gets the widget's 'effective' string format, taking the widget's text alignment into account.
        /// </summary>
        /// <returns>Widget's string format.</returns>
        public StringFormat GetEffectiveTextFormat()
        {
            // The format starts centred on both axes, and each check below changes only the axis
            // that TextAlign names, so MiddleCenter stays Center/Center.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // Setup forrmat
            if (this.TextAlign == ContentAlignment.TopLeft ||
                this.TextAlign == ContentAlignment.MiddleLeft ||
                this.TextAlign == ContentAlignment.BottomLeft)
            {
                // Left column: TopLeft gives Near horizontally, and the top-row check below makes
                // it Near vertically too.
                format.Alignment = StringAlignment.Near;
            }

            if (this.TextAlign == ContentAlignment.TopRight ||
                this.TextAlign == ContentAlignment.MiddleRight ||
                this.TextAlign == ContentAlignment.BottomRight)
            {
                format.Alignment = StringAlignment.Far;
            }

            // Row checks set LineAlignment independently of the column checks. Example:
            // BottomRight gives Far on both axes.
            if (this.TextAlign == ContentAlignment.BottomLeft ||
                this.TextAlign == ContentAlignment.BottomCenter ||
                this.TextAlign == ContentAlignment.BottomRight)
            {
                format.LineAlignment = StringAlignment.Far;
            }

            if (this.TextAlign == ContentAlignment.TopLeft ||
                this.TextAlign == ContentAlignment.TopCenter ||
                this.TextAlign == ContentAlignment.TopRight)
            {
                format.LineAlignment = StringAlignment.Near;
            }

            // A new StringFormat is returned each time; the caller owns it and must dispose it.
            return format;            
        }

        /// <summary>
        /// Applies the padding to the input rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to apply padding to.</param>
        /// <returns>Rectangle with padding applied to it.</returns>
        public System.Drawing.Rectangle ApplyPadding(System.Drawing.Rectangle rect)
        {
            // Rectangle is a struct, so only this copy changes and the caller's rectangle stays as
            // it was.
            rect.X += this.Padding.Left;
            rect.Width -= this.Padding.Left + this.Padding.Right;
            rect.Y += this.Padding.Top;
            // Large padding can make Width or Height zero or negative, and callers test for that.
            // Example: 100 x 20 with padding 4 on every side gives a 92 x 12 rectangle moved 4
            // right and 4 down.
            rect.Height -= this.Padding.Top + this.Padding.Bottom;

            return rect;
            
        }
    }
}
