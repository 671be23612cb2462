using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Defines a simple ProgressBar renderer: background, the filled part from the left, the text
    /// (in the highlighted brush where it lies over the filled part) and the border.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProgressBarRenderer
    {
        /// <summary>
        /// Renders the whole widget.
        /// </summary>
        public void Render(Graphics graphics, Rectangle bounds, ProgressBarState state)
        {
            using (Brush background = state.GetEffectiveBackgroundBrush(bounds))
                graphics.FillRectangle(background, bounds);

            Rectangle inner = state.ApplyPadding(bounds);
            Rectangle filled = inner;
            filled.Width = (int)(inner.Width * state.PercentValue);
            if (filled.Width > 0 && filled.Height > 0)
            {
                using (Brush highlight = state.GetEffectiveHighlightBrush(filled))
                    graphics.FillRectangle(highlight, filled);
            }

            if (!string.IsNullOrEmpty(state.Text) && inner.Width > 0 && inner.Height > 0)
            {
                using (StringFormat format = state.GetEffectiveTextFormat())
                using (Brush text = state.GetEffectiveForegroundBrush(inner))
                {
                    graphics.DrawString(state.Text, state.Font, text, inner, format);
                    if (state.Enabled && filled.Width > 0 && state.ForegroundBrushHighlighted != null)
                    {
                        // The part of the text over the filled bar is drawn again in the
                        // highlighted brush.
                        Region clip = graphics.Clip;
                        graphics.SetClip(filled);
                        using (Brush highlighted = state.ForegroundBrushHighlighted.CreateGdiBrush(inner))
                            graphics.DrawString(state.Text, state.Font, highlighted, inner, format);
                        graphics.Clip = clip;
                    }
                }
            }

            if (state.BorderThickness > 0)
            {
                Rectangle border = bounds;
                border.Width -= 1;
                border.Height -= 1;
                using (Brush brush = state.GetEffectiveBorderBrush(bounds))
                using (Pen pen = new Pen(brush, state.BorderThickness))
                    graphics.DrawRectangle(pen, border);
            }
        }
    }
}
