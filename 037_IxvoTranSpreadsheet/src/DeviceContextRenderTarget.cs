/*
 * Draws spreadsheet elements onto a native device context through two views of the same handle: a
 * GDI+ Graphics and a DeviceContext. Most drawing goes straight to the DeviceContext, while brush
 * fills go through Graphics. Save, Restore and SetClip therefore act on both, so their state stays
 * in step. Save returns a pair of the two states, and Restore must receive that pair unchanged.
 * Dispose releases the DeviceContext first, then the Graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides 2D device context surface for rendering spreadsheet elements.
    /// </summary>
    internal class DeviceContextRenderTarget : IRenderTarget
    {
        /// <summary>
        /// Constructs render target.
        /// </summary>
        public DeviceContextRenderTarget(IntPtr hdc)
        {
            // Both wrappers are built over the same hdc. The second constructor chains here and
            // then overrides AdjustLines, which otherwise stays true.
            this.graphics = Graphics.FromHdc(hdc);
            this.dc = new DeviceContext(hdc);
            this.AdjustLines = true;
        }

        /// <summary>
        /// Constructs render target.
        /// </summary>
        public DeviceContextRenderTarget(IntPtr hdc, bool adjustLines)
            : this(hdc)
        {
            this.AdjustLines = adjustLines;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Each wrapper is released once and then set to null, so a second Dispose call does
            // nothing.
            if (dc != null)
            {
                dc.Dispose();
                dc = null;
            }

            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
        }

        /// <inheritdoc/>
        public object Save()
        {
            GraphicsState gs = graphics.Save();
            object dcgs = dc.Save();
            return new Pair<GraphicsState, object>(gs, dcgs);
        }

        /// <inheritdoc/>
        public void Restore(object saveState)
        {
            // The cast throws InvalidCastException unless saveState is the pair that Save on this
            // class returned.
            Pair<GraphicsState, object> saved = (Pair<GraphicsState, object>)saveState;
            graphics.Restore(saved.First);
            dc.Restore(saved.Second);
        }

        /// <inheritdoc/>
        public void SetClip(Rectangle rect, CombineMode mode)
        {
            // Clipping both surfaces keeps GDI+ brush fills and DeviceContext drawing inside the
            // same rectangle.
            graphics.SetClip(rect, mode);
            dc.SetClip(rect, mode);
        }

        /// <inheritdoc/>
        public void FillRectangle(Color color, Rectangle rect)
        {
            dc.FillRectangle(rect, color);
        }

        /// <inheritdoc/>
        public void FillRectangle(Brush brush, Rectangle rect)
        {
            // The DeviceContext state is captured before the GDI+ fill and restored after it, so
            // the fill sits between the DeviceContext's own save and restore.
            object gsave = dc.Save();
            graphics.FillRectangle(brush, rect);
            dc.Restore(gsave);
        }

        /// <inheritdoc/>
        public void FillPolygon(Color color, Point[] points)
        {
            dc.FillPolygon(points, color);
        }

        /// <inheritdoc/>
        public void DrawLine(float x1, float y1, float x2, float y2, Color color, int size, DashStyle style)
        {
            // Coordinates are rounded up to whole pixels before the integer call. For example, 2.3
            // becomes 3, where a plain cast would give 2.
            x1 = (float)Math.Ceiling(x1);
            x2 = (float)Math.Ceiling(x2);
            y1 = (float)Math.Ceiling(y1);
            y2 = (float)Math.Ceiling(y2);
            dc.DrawLine((int)x1, (int)y1, (int)x2, (int)y2, color, size, style);
        }

        /// <inheritdoc/>
        public void DrawString(string s, string fontName, float fontSize, FontStyle fontStyle, Color color, Rectangle rect,
            HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect)
        {
            dc.DrawString(s, fontName, fontSize, fontStyle, color, rect, halign, valign, wrapText, clipRect);
        }

        /// <inheritdoc/>
        public void DrawFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, Color color,
            Rectangle rect, HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect)
        {
            dc.DrawFormattedText(s, fontName, fontSize, fontStyle, color, rect, halign, valign, wrapText, clipRect);
        }

        /// <inheritdoc/>
        public void DrawRectangle(Rectangle rect, Color color, int size, DashStyle style)
        {
            dc.DrawRectangle(rect, color, size, style);
        }

        /// <inheritdoc/>
        public void DrawRectangle(int left, int top, int right, int bottom, Color color, int size, DashStyle style)
        {
            dc.DrawRectangle(left, top, right, bottom, color, size, style);
        }

        /// <inheritdoc/>
        public void DrawImage(Image image, int x, int y)
        {
            dc.DrawImage(image, x, y);
        }

        /// <inheritdoc/>
        public void DrawImage(Image image, Rectangle rect)
        {
            dc.DrawImage(image, rect);
        }

        /// <inheritdoc/>
        public bool AdjustLines { get; }

        /// <summary>
        /// Gets <see cref="System.Drawing.Graphics"/> surface.
        /// </summary>
        public Graphics Graphics => graphics;

        /// <summary>
        /// Gets the <see cref="DeviceContext"/> object.
        /// </summary>
        public DeviceContext DeviceContext => dc;

        /// <summary>
        /// Used by Save, Restore, SetClip and the brush fill; it is null after Dispose.
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// Receives every drawing call except the brush fill; it is null after Dispose.
        /// </summary>
        private DeviceContext dc;
    }
}
