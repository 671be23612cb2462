/*
 * Paints a check box control in four passes that Render runs in order: widget background, the box
 * with its tick, the caption text, and a focus cue. RenderBox and RenderText each do their own
 * layout. Both measure the text with the same width limit and compute the same total size, so the
 * box and its text line up without sharing any state. The text starts 2 pixels to the right of the
 * box. Every colour, the padding, the alignment and the flags come from the CheckBoxState passed
 * in. Each GDI brush, pen and StringFormat is created for a single pass and disposed at the end of
 * its using block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Defines a simple CheckBox renderer.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class CheckBoxRenderer
    {
        /// <summary>
        /// Renders the widget's background.
        /// </summary>
        /// <param name="graphics">Destination graphics object.</param>
        /// <param name="bounds">Widget bounds.</param>
        /// <param name="state">Widget state.</param>
        public void RenderBackground(Graphics graphics, System.Drawing.Rectangle bounds, CheckBoxState state)
        {
            // This fills the whole unpadded rectangle with the base BackgroundBrush, whatever
            // Enabled or the hover and pressed flags say. Only the box itself below picks a brush
            // that depends on the state.
            using (Brush background = state.BackgroundBrush.CreateGdiBrush(bounds))
            {
                graphics.FillRectangle(background, bounds);
            }
        }

        /// <summary>
        /// Renders the check box.
        /// </summary>
        /// <param name="graphics">Destination graphics object.</param>
        /// <param name="bounds">Widget bounds.</param>
        /// <param name="state">Widget state.</param>
        public void RenderBox(Graphics graphics, Rectangle bounds, CheckBoxState state)
        {
            // Apply padding
            bounds = state.ApplyPadding(bounds);

            // Clipping check
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                // Padding larger than the bounds leaves nothing to draw, so the method returns
                // before measuring.
                return;
            }

            // Measure text
            SizeF textSize = SizeF.Empty;
            
            if (!string.IsNullOrEmpty(state.Text))
            {
                using (StringFormat format = state.GetEffectiveTextFormat())
                {
                    // The text may use only the width left after the box and a 2-pixel gap.
                    // RenderText uses the same formula, so both passes wrap the text identically
                    // and agree on its size.
                    textSize = graphics.MeasureString(
                        state.Text,
                        state.Font,
                        bounds.Width - state.BoxSize - 2,
                        format);
                }
            }

            // Calculate layout
            int totalWidth = state.BoxSize;
            int totalHeight = state.BoxSize;
            
            // With no text, the layout is just the box square, so the box alone is aligned within
            // the padded bounds.
            if (!textSize.IsEmpty)
            {
                // Example: with BoxSize 13 and text measured at 40.3 x 15.2, totalWidth = 13 + 41
                // + 2 = 56 and totalHeight = max(13, 16) = 16.
                totalWidth += (int)Math.Ceiling(textSize.Width) + 2;
                totalHeight = Math.Max(totalHeight, (int)Math.Ceiling(textSize.Height));
            }
            
            // Align
            int x = bounds.X;
            int y = bounds.Y;
            Rectangle boxBounds;

            // This sets the vertical position of the box. Top rows centre the box on the content
            // line, which RenderText places at bounds.Top. Middle rows centre it in the bounds,
            // and bottom rows centre it on the last totalHeight pixels. Example: with totalHeight
            // 16 and BoxSize 13 at Top, y = Top + 8 - 6 = Top + 2.
            switch (state.ContentAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:                
                    y = bounds.Top + (totalHeight / 2 - state.BoxSize / 2);
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y = bounds.Y + bounds.Height / 2 - state.BoxSize / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = bounds.Bottom - (totalHeight / 2 + state.BoxSize / 2);
                    break;
            }

            // Here x is the start of the whole box, gap and text group. Example: MiddleCenter in a
            // 100-wide bounds at X 0 with totalWidth 56 gives x = 50 - 28 = 22, and RenderText
            // then starts the text at 22 + 15 = 37.
            switch (state.ContentAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    x = bounds.Left;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    x = bounds.X + bounds.Width / 2 - totalWidth / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = bounds.Right - totalWidth;
                    break;
            }
           
            // Draw the box
            boxBounds = new Rectangle(x, y, state.BoxSize, state.BoxSize);

            // The background and border brushes come from the state's effective-brush methods,
            // which choose by Enabled and by the hover and pressed flags.
            using (Brush background = state.GetEffectiveBackgroundBrush(boxBounds))
            {
                graphics.FillRectangle(background, boxBounds);
            }

            using (Brush border = state.GetEffectiveBorderBrush(boxBounds))
            {
                using (Pen pen = new Pen(border, state.BorderThickness))
                {
                    graphics.DrawRectangle(pen, boxBounds);
                }
            }

            // An unchecked box gets nothing beyond its background and border.
            if (state.CheckState == CheckState.Checked || state.CheckState == CheckState.Indeterminate)
            {
                using (Brush tick = state.GetEffectiveTickBrush(boxBounds))
                {
                    using (Pen pen = new Pen(tick, 2.0f))
                    {
                        Rectangle tickBounds = boxBounds;
                        // The tick is drawn 2 pixels inside the box on every side so it stays
                        // clear of the border.
                        tickBounds.Inflate(-2, -2);
                        if (state.CheckState == CheckState.Checked)
                        {
                            // Example: a 13-pixel box gives a 9-pixel inset. Then size1 = 4 - 1 =
                            // 3 and size2 = 9 - 3 = 6, so the first stroke drops 3 pixels and the
                            // second rises 6.
                            int size1 = tickBounds.Width / 2 - tickBounds.Width / 5;
                            int size2 = tickBounds.Width - size1;

                            // This smoothing mode stays set on the Graphics for the text and focus
                            // passes that follow.
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;

                            // The three points form a short stroke down and a longer stroke up.
                            // The -1 offsets are needed because Rectangle.Bottom is one past the
                            // last pixel row.
                            graphics.DrawLines(
                                pen,
                                new PointF[] {
                                    new PointF(tickBounds.Left, tickBounds.Bottom - size1 - 1),
                                    new PointF(tickBounds.Left + size1, tickBounds.Bottom - 1),
                                    new PointF(tickBounds.Right, tickBounds.Bottom - size2 - 1)
                                });
                        }
                        else
                        {
                            // For the indeterminate state, a filled square shifted and shrunk by
                            // one pixel keeps its right and bottom edges at the inset rectangle's
                            // edges.
                            tickBounds.X += 1;
                            tickBounds.Y += 1;
                            tickBounds.Width -= 1;
                            tickBounds.Height -= 1;
                            graphics.FillRectangle(tick, tickBounds);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Renders the widget's text.
        /// </summary>
        /// <param name="graphics">Destination graphics object.</param>
        /// <param name="bounds">Widget bounds.</param>
        /// <param name="state">Widget state.</param>
        /// <returns>Bounds of the widget.</returns>
        public Rectangle RenderText(Graphics graphics, Rectangle bounds, CheckBoxState state)
        {
            // Sanity check
            if (string.IsNullOrEmpty(state.Text))
            {
                // When there is no text, the unpadded bounds are returned, so RenderFocus draws
                // its cue around the whole widget.
                return bounds;
            }

            // Apply padding
            bounds = state.ApplyPadding(bounds);

            // Clipping check
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                // The padded bounds come back here, even with zero or negative size.
                return bounds;
            }

            // Measure text
            SizeF textSize = SizeF.Empty;

            if (!string.IsNullOrEmpty(state.Text))
            {
                using (StringFormat format = state.GetEffectiveTextFormat())
                {
                    textSize = graphics.MeasureString(
                        state.Text,
                        state.Font,
                        bounds.Width - state.BoxSize - 2,
                        format);
                }
            }

            // Sanity check
            if (textSize.IsEmpty)
            {
                // A zero measured size leaves nothing to draw. The padded bounds are returned for
                // the focus cue.
                return bounds;
            }

            // Calculate layout
            int totalWidth = state.BoxSize + 2 + (int)Math.Ceiling(textSize.Width);
            // The width and height follow RenderBox's totals exactly, so the alignment below
            // places the text in step with the box.
            int totalHeight = Math.Max(state.BoxSize, (int)Math.Ceiling(textSize.Height));

            // Align
            int x = bounds.X;
            int y = bounds.Y;
            Rectangle textBounds;

            // Top places the text at the top of the bounds, the same line RenderBox centres the
            // box on. Example: MiddleCenter with height 30 and totalHeight 16 gives y = 15 - 8 =
            // 7.
            switch (state.ContentAlign)
            {
                //top
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    y = bounds.Top;
                    break;
                //middle
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y = bounds.Y + bounds.Height / 2 - totalHeight / 2;
                    break;
                //bottom
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = bounds.Bottom - totalHeight;
                    break;
            }

            // Each case repeats RenderBox's x for the group and then skips the box width plus the
            // 2-pixel gap.
            switch (state.ContentAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    x = bounds.Left + state.BoxSize + 2;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    x = bounds.X + bounds.Width / 2 - totalWidth / 2 + state.BoxSize + 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = bounds.Right - totalWidth + state.BoxSize + 2;
                    break;
            }

            // Draw the text
            textBounds = new Rectangle(x, y, (int)Math.Ceiling(textSize.Width), (int)Math.Ceiling(textSize.Height));
            // The text rectangle is exactly the measured size. The brush is created for that
            // rectangle, and the rectangle is returned for the focus cue.
            using (Brush foreground = state.GetEffectiveForegroundBrush(textBounds))
            {
                // ContentAlign above positioned the text rectangle itself. TextAlign, through this
                // format, aligns the lines inside it.
                using (StringFormat format = state.GetEffectiveTextFormat())
                {
                    graphics.DrawString(state.Text, state.Font, foreground, textBounds, format);
                }
            }

            return textBounds;
        }

        /// <summary>
        /// Renders the widget's focus cue.
        /// </summary>
        /// <param name="graphics">Destination graphics object.</param>
        /// <param name="textBounds">Text bounds of the widget.</param>
        /// <param name="state">Widget state.</param>
        public void RenderFocus(Graphics graphics, Rectangle textBounds, CheckBoxState state)
        {
            // The cue is drawn only when the widget is focused and ShowFocus is also set.
            if (state.Focused)
            {
                if (state.ShowFocus)
                {           
                    FocusRectPainter.DrawHatchRectangle(graphics, textBounds, 0);
                }
            }
        }

        /// <summary>
        /// Renders the widget.
        /// </summary>
        /// <param name="graphics">Destination graphics object.</param>
        /// <param name="bounds">Widget bounds.</param>
        /// <param name="state">Widget state.</param>
        public void Render(Graphics graphics, Rectangle bounds, CheckBoxState state)
        {
            // Order matters here: the background goes first so the box and text paint over it.
            this.RenderBackground(graphics, bounds, state);
            this.RenderBox(graphics, bounds, state);
            // The rectangle RenderText returns decides where the focus cue goes, so RenderText
            // must run before RenderFocus.
            Rectangle textBounds = this.RenderText(graphics, bounds, state);
            this.RenderFocus(graphics, textBounds, state);
        }
    }
}
