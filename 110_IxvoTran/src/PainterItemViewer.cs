/*
 * Draws an item header. It builds a RenderInfo around a header fill brush, paints the fill and
 * border between three ApplyItemEffects stages, and then disposes the brush, pen and path the
 * RenderInfo holds. It then places an optional image at the leading edge, vertically centred, and
 * draws the header text in the space left, letting a custom-draw handler replace the text. When
 * default rendering is disabled, no effects, fill, border, image or text are drawn.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed class PainterItemViewer : IItemViewer
{
    /// <summary>
    /// Pixel gap between the header edge and the image, and between the image and the text.
    /// </summary>
    private const int imageMargin = 2;

    private Painter painter;

    public PainterItemViewer(Painter painter)
    {
        this.painter = painter;
    }

    public void Draw(ItemDrawContext context)
    {
        Calendar calendar = context.Calendar;
        Style style = context.Style;
        System.Drawing.Rectangle bounds = context.Bounds;
        IxvoTran.Drawing.IGraphics g = context.Graphics;

        bool enableDefaultRendering = calendar.ItemSettings.EnableDefaultRendering == State.Enabled;

        RenderInfo drawContext = new RenderInfo();
        drawContext.selected = false;
        drawContext.graphics = g;
        drawContext.outerBounds = bounds;
        drawContext.innerBounds = bounds;
        drawContext.fillColor = style.HeaderBorderBottomColor;
        // The brush is created here for this call and disposed below, even when default rendering
        // is disabled.
        drawContext.fillBrushValue = painter.GetHeaderFillBrush(bounds, style, context.FillBrush);
        drawContext.borderPen = null;
        drawContext.cachedPath = null;
        drawContext.enabled = enableDefaultRendering;

        // The three ApplyItemEffects calls bracket the fill and the border so a handler can draw
        // before the fill, between fill and border, and after the border.
        if (enableDefaultRendering)
        {
            calendar.ApplyItemEffects(context.Item, drawContext, ItemDrawStage.Presenter);

            painter.FillHeader(bounds, drawContext.fillBrushValue);

            calendar.ApplyItemEffects(context.Item, drawContext, ItemDrawStage.Background);

            painter.DrawHeaderBorder(bounds, style);

            calendar.ApplyItemEffects(context.Item, drawContext, ItemDrawStage.Contents);
        }

        // Disposes whatever the RenderInfo holds at this point, including any brush, pen or path a
        // handler stored in it during ApplyItemEffects.
        if (drawContext.fillBrushValue != null) drawContext.fillBrushValue.Dispose();
        if (drawContext.borderPen != null) drawContext.borderPen.Dispose();
        if (drawContext.cachedPath != null) drawContext.cachedPath.Dispose();


        // The style's own image takes priority. Otherwise ImageIndex selects from the calendar's
        // ImageList, but only when it is within the list's range.
        System.Drawing.Image image = style.Image;
        IxvoTran.Drawing.ImageAlignment imageAlignment = style.ImageAlignment;
        if (image == null && 
            calendar.ImageList != null &&
            style.ImageIndex >= 0 &&
            style.ImageIndex < calendar.ImageList.Images.Count)
        {
            image = calendar.ImageList.Images[style.ImageIndex];
        }

        if (image != null)
        {
            if (!calendar.IsRightToLeft)
            {
                // Left-to-right: the image sits one margin in from the left and is vertically
                // centred, so a 16 px image in a 20 px header starts 2 px below the top.
                System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(
                    bounds.Left + imageMargin,
                    bounds.Top + bounds.Height / 2 - image.Height / 2,
                    image.Width,
                    image.Height);

                if (imageBounds.Width > image.Width)
                    imageBounds.Width = image.Width;

                // In a header narrower than the image, the image is cut to the header width.
                if (imageBounds.Width > bounds.Width)
                    imageBounds.Width = bounds.Width;

                if (enableDefaultRendering)
                    ImageRenderer.DrawImage(g, image, imageBounds, imageAlignment);

                // The text area starts after the image and one margin, so with a 16 px image the
                // text bounds move right by 18 and shrink by 18.
                bounds.X += imageBounds.Width + imageMargin;
                bounds.Width -= imageBounds.Width + imageMargin;
            }
            else
            {
                // Right-to-left: the image is aligned one margin in from the right edge. Only the
                // width shrinks, so the text keeps its left edge.
                System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(
                    bounds.Right - image.Width - imageMargin,
                    bounds.Top + bounds.Height / 2 - image.Height / 2,
                    image.Width,
                    image.Height);

                if (imageBounds.Width > image.Width)
                    imageBounds.Width = image.Width;

                if (imageBounds.Width > bounds.Width)
                    imageBounds.Width = bounds.Width;

                if (enableDefaultRendering)
                    ImageRenderer.DrawImage(g, image, imageBounds, imageAlignment);

                bounds.Width -= imageBounds.Width + imageMargin;
            }
        }

        if (enableDefaultRendering)
        {
            // In design mode a fixed resource string is drawn instead of the item's text.
            if (calendar.IsDesignMode)
            {
                painter.DrawHeaderText(StringResources.GetString(10988), bounds, context.Style);
            }
            else
            {
                string text = context.Item.HeaderText;

                bool drawDefaultText = true;
                // When item header text is among the calendar's custom-draw elements, OnCustomDraw
                // gets the first chance; if it returns true, the default text is not drawn.
                if ((calendar.CustomDraw & CustomDrawElements.ItemHeaderText) != 0)
                {
                    if (calendar.OnCustomDraw(CustomDrawElements.ItemHeaderText, style, bounds, text, g, context.Item))
                        drawDefaultText = false;
                }

                if (drawDefaultText)
                    painter.DrawHeaderText(context.Item.HeaderText, bounds, context.Style);
            }
        }
    }
}
