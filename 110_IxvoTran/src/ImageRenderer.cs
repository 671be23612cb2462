/*
 * Draws an image inside a rectangle according to an alignment flag set, with a uniform opacity
 * between 0 (nothing drawn) and 255 (fully opaque). The four public overloads all feed
 * DrawImageAlign, which computes a draw size and offset. The integer-rectangle overloads round
 * centred offsets to whole pixels, while the float overloads do not. The image is either drawn
 * once or repeated across the whole rectangle. DrawImage and DrawImageF use the shared
 * DefaultOpacity field.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using IxvoTran.Drawing;

internal sealed class ImageRenderer
{
    /// <summary>
    /// Private, so the type is reached only through its static members.
    /// </summary>
    private ImageRenderer()
    {
    }

    /// <summary>
    /// Draws an image fit inside a rectangle with specified alignment.
    /// </summary>
    public static void DrawImage(
        IxvoTran.Drawing.IGraphics g, Image image, Rectangle bounds, IxvoTran.Drawing.ImageAlignment align)
    {
        DrawImageWithOpacity(
            g, image, bounds, align, DefaultOpacity);
    }

    /// <summary>
    /// Draws an image fit inside a rectangle with specified alignment.
    /// </summary>
    public static void DrawImageF(
        IxvoTran.Drawing.IGraphics g, Image image, RectangleF bounds, IxvoTran.Drawing.ImageAlignment align)
    {
        DrawImageWithOpacityF(
            g, image, bounds, align, DefaultOpacity);
    }

    /// <summary>
    /// Draws an image fit inside a rectangle with specified alignment.
    /// </summary>
    public static void DrawImageWithOpacity(
        IxvoTran.Drawing.IGraphics g, Image image, Rectangle bounds, IxvoTran.Drawing.ImageAlignment align, int trans)
    {
        // FromLTRB yields a Rectangle that converts implicitly to RectangleF, so the integer
        // bounds go through the same float layout code.
        RectangleF rect = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        // Passing true rounds centred offsets, keeping integer-placed images on whole pixels.
        DrawImageAlign(g, image, rect, align, trans, true);
    }

    /// <summary>
    /// Draws an image fit inside a rectangle with specified alignment.
    /// </summary>
    public static void DrawImageWithOpacityF(
        IxvoTran.Drawing.IGraphics g, Image image, RectangleF bounds, IxvoTran.Drawing.ImageAlignment align, int trans)
    {
        // No snapping here, so a centred offset such as 7.5 is kept fractional until the final int
        // cast.
        DrawImageAlign(
            g, image, bounds, align, trans, false);
    }

    private static void DrawImageAlign(
        IxvoTran.Drawing.IGraphics g,
        Image image, RectangleF bounds, IxvoTran.Drawing.ImageAlignment align,
        int trans, bool snap)
    {
        // Degenerate bounds would also make the aspect ratio below divide by zero.
        if (bounds.Width == 0 || bounds.Height == 0)
            return;

        if (image == null || g == null || align == IxvoTran.Drawing.ImageAlignment.Unspecified)
            return;

        // Out-of-range opacity is clamped rather than rejected, so 300 draws fully opaque and -5
        // draws nothing.
        if (trans < 0)
            trans = 0;
        if (trans > 255)
            trans = 255;

        if (trans == 0)
            return;

        //COLOR MATRIX
        System.Drawing.Imaging.ColorMatrix	colorMatrix = new System.Drawing.Imaging.ColorMatrix();
        // ColorMatrix starts as the identity, so only alpha is scaled; for example, trans 128
        // gives a factor of about 0.502.
        colorMatrix.Matrix33 = (float)trans / 255f;

        using (System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes())
        {
	   imageAttributes.SetColorMatrix(colorMatrix);

        float imageLeft = 0;
        float imageTop = 0;
        float imageDrawWidth = 0;
        float imageDrawHeight = 0;

        float maxImageWidth = 0;
        float maxImageHeight = 0;

        // Without HintExpandToFit, the image keeps its natural pixel size and may overflow the
        // bounds; centring then gives a negative offset.
        maxImageWidth = image.Width;
        maxImageHeight = image.Height;

        imageDrawWidth = maxImageWidth;
        imageDrawHeight = maxImageHeight;

        if ((maxImageWidth == 0) || (maxImageHeight == 0))
            return;

        // Scales the image to fit entirely inside the bounds while keeping its aspect ratio.
        if ((align & IxvoTran.Drawing.ImageAlignment.HintExpandToFit) != 0)
        {
            float w = bounds.Width;
            float h = bounds.Height;

            float boundsAspect = w / h;
            float imageAspect = maxImageWidth / maxImageHeight;

            if ((boundsAspect == 0) || (imageAspect == 0))
                return;

            // Bounds 200x100 (aspect 2) and an image 50x50 (aspect 1) take this branch: height
            // fills to 100 and width becomes 1*100 = 100. Otherwise the width fills and the height
            // follows from the aspect ratio.
            if (boundsAspect > imageAspect)
            {
                imageDrawWidth = imageAspect * h;
                imageDrawHeight = h;
                imageTop = 0;
            }
            else
            {
                imageDrawWidth = w;
                imageDrawHeight = w / imageAspect;
                imageLeft = 0;
            }
        }

        // Setting both Left and Right stretches the width to the bounds; Right alone pins the
        // image to the right edge.
        if ((align & IxvoTran.Drawing.ImageAlignment.Left) != 0)
        {
            imageLeft = 0;
            if ((align & IxvoTran.Drawing.ImageAlignment.Right) != 0)
                imageDrawWidth = bounds.Width;
        }
        else if ((align & IxvoTran.Drawing.ImageAlignment.Right) != 0)
            imageLeft = bounds.Width - imageDrawWidth;

        // With neither Top nor Bottom, the image is centred vertically; for example, bounds height
        // 25 and image height 10 give 7.5, which snapping rounds to 8.
        if ((align & (IxvoTran.Drawing.ImageAlignment.Top | IxvoTran.Drawing.ImageAlignment.Bottom)) == 0)
        {
            imageTop = (bounds.Height - imageDrawHeight) / 2;
            if (snap)
                imageTop = (float)Math.Round(imageTop);
        }

        if ((align & IxvoTran.Drawing.ImageAlignment.Top) != 0)
        {
            imageTop = 0;
            if ((align & IxvoTran.Drawing.ImageAlignment.Bottom) != 0)
                imageDrawHeight = bounds.Height;
        }
        else if ((align & IxvoTran.Drawing.ImageAlignment.Bottom) != 0)
            imageTop = bounds.Height - imageDrawHeight;

        // With neither Left nor Right, the image is centred horizontally, mirroring the vertical
        // case above.
        if ((align & (IxvoTran.Drawing.ImageAlignment.Left | IxvoTran.Drawing.ImageAlignment.Right)) == 0)
        {
            imageLeft = (bounds.Width - imageDrawWidth) / 2;
            if (snap)
                imageLeft = (float)Math.Round(imageLeft);
        }

        // Tiling starts from the aligned position and steps back whole tiles until it reaches the
        // top-left corner. Every tile is then drawn until the right and bottom edges are passed,
        // so partial tiles overhang the bounds. Tile positions and sizes are truncated to int.
        if ((align & IxvoTran.Drawing.ImageAlignment.HintTile) != 0)
        {
            // draw a tiled background image
            float dx = bounds.X + imageLeft;
            float dy = bounds.Y + imageTop;

            // rewind to the top-left corner of the clip rect
            while (dx > bounds.X)
                dx -= imageDrawWidth;
            while (dy > bounds.Y)
                dy -= imageDrawHeight;

            // tile the clip rect using the background image
            for (float left = dx; left < bounds.Right; left += imageDrawWidth)
                for (float top = dy; top < bounds.Bottom; top += imageDrawHeight)
                    g.DrawImage(image, new Rectangle((int)left, (int)top, (int)imageDrawWidth, (int)imageDrawHeight), 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
        }
        else
        {
            // draw the image
            Rectangle qq = new Rectangle(
                (int)(bounds.X + imageLeft), (int)(bounds.Y + imageTop), (int)imageDrawWidth, (int)imageDrawHeight);
            // Source coordinates cover the whole image in pixels, and imageAttributes applies the
            // opacity.
            g.DrawImage(
                image, qq, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
        }
        }
    }

    /// <summary>
    /// Mutable and shared by every caller, so changing it affects all later DrawImage and
    /// DrawImageF calls.
    /// </summary>
    public static int DefaultOpacity = 255;
}
