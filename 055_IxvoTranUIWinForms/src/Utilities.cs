using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Places and draws a key's image in the key's box by an ImageAlign (ported from the image
    /// placement of 081's Picture).
    /// </summary>
    internal static class Utilities
    {
        /// <summary>Gets where content of the given size goes in a box.</summary>
        public static RectangleF AlignRect(SizeF size, RectangleF box, ImageAlign align)
        {
            float x = box.X, y = box.Y, w = size.Width, h = size.Height;
            switch (align)
            {
                case ImageAlign.Stretch:
                case ImageAlign.Tile:
                    return box;
                case ImageAlign.Fit:
                case ImageAlign.FitLeft:
                case ImageAlign.FitTop:
                case ImageAlign.FitRight:
                case ImageAlign.FitBottom:
                    if (w <= 0 || h <= 0)
                        return box;
                    float scale = Math.Min(box.Width / w, box.Height / h);
                    w *= scale;
                    h *= scale;
                    x = align == ImageAlign.FitLeft ? box.X : align == ImageAlign.FitRight ? box.Right - w : box.X + (box.Width - w) / 2;
                    y = align == ImageAlign.FitTop ? box.Y : align == ImageAlign.FitBottom ? box.Bottom - h : box.Y + (box.Height - h) / 2;
                    return new RectangleF(x, y, w, h);
            }

            // The image keeps its size: a left/right/top/bottom name puts it at that side,
            // otherwise it is centred on that axis.
            string name = align.ToString();
            if (name.EndsWith("Left"))
                x = box.X;
            else if (name.EndsWith("Right"))
                x = box.Right - w;
            else
                x = box.X + (box.Width - w) / 2;
            if (name.StartsWith("Top"))
                y = box.Y;
            else if (name.StartsWith("Bottom"))
                y = box.Bottom - h;
            else
                y = box.Y + (box.Height - h) / 2;
            return new RectangleF(x, y, w, h);
        }

        /// <summary>Draws an image in a box by an ImageAlign; Tile repeats it over the box.</summary>
        public static void DrawImage(IGraphics graphics, Image image, Rectangle box, ImageAlign align)
        {
            if (align == ImageAlign.Tile)
            {
                for (int x = box.X; x < box.Right; x += image.Width)
                    for (int y = box.Y; y < box.Bottom; y += image.Height)
                        graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
                return;
            }
            graphics.DrawImage(image, AlignRect(image.Size, box, align));
        }
    }
}
