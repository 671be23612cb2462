/*
 * Draws an image inside a rectangle through the IGraphics abstraction, using layout flags and an
 * opacity. The public overloads either fix opacity at 255 or take an alpha. Rectangle callers get
 * centering offsets rounded to whole pixels, while RectangleF callers keep fractions. The private
 * DrawImage works out a destination size, with optional aspect-preserving scaling, and an offset
 * from the alignment flags. It then draws once or tiles the rectangle, with alpha applied through
 * a color matrix.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using IxvoTran.Drawing;

internal sealed class ImageRenderer
{
	private ImageRenderer()
	{
	}

	public static int FullOpacity = 255;

	public static void DrawImage(IGraphics graph, Image image, Rectangle rect, ImageLayout alignment)
	{
		DrawImageWithOpacity(graph, image, rect, alignment, FullOpacity);
	}

	public static void DrawImage(IGraphics graph, Image image, RectangleF rect, ImageLayout alignment)
	{
		DrawImageWithOpacity(graph, image, rect, alignment, FullOpacity);
	}

	public static void DrawImageWithOpacity(IGraphics graph, Image image, Rectangle rect, ImageLayout alignment, int alpha)
	{
		RectangleF rectf = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
		DrawImage(graph, image, rectf, alignment, alpha, true);
	}

	public static void DrawImageWithOpacity(IGraphics graph, Image image, RectangleF rect, ImageLayout alignment, int alpha)
	{
		DrawImage(graph, image, rect, alignment, alpha, false);
	}

	private static void DrawImage(IGraphics graph, Image image, RectangleF rect,
		ImageLayout alignment, int alpha, bool useInts)
	{
		// Nothing is drawn for an empty rectangle, a missing image or graphics, a None layout, or
		// an alpha that clamps to 0.
		if (rect.Width == 0 || rect.Height == 0)
			return;
		if (image == null ||
			graph == null ||
			alignment == ImageLayout.None)
			return;

		if (alpha < 0)
			alpha = 0;
		if (alpha > 255)
			alpha = 255;

		if (alpha == 0)
			return;

		ColorMatrix matrx = new ColorMatrix();
		// Matrix33 scales the alpha channel, so alpha 128 gives about half opacity.
		matrx.Matrix33 = ((float)alpha) / 255f;

		float dleft = 0;
		float dtop = 0;

		float dwidth = 0;
		float dheight = 0;

		dwidth = image.Width;
		dheight = image.Height;

		float orgwidth = dwidth;
		float orgheight = dheight;

		if (orgwidth == 0 || orgheight == 0)
			return;

		// Scale fits the image inside rect while keeping its proportions. A relatively wider rect
		// fills the height; otherwise the width is filled. A 100x50 image in a 200x200 rect has
		// ratios 1 and 2, so it is drawn 200x100.
		if ((alignment & ImageLayout.Scale) > 0)
		{
			float rectwidth = rect.Width;
			float rectheight = rect.Height;

			float rectreldim = rectwidth / rectheight;
			float orgreldim = orgwidth / orgheight;

			if (rectreldim == 0 || orgreldim == 0)
				return;

			if (rectreldim > orgreldim)
			{
				dwidth = (orgreldim * rectheight);
				dheight = rectheight;
				dtop = 0;
			}
			else
			{
				dwidth = rectwidth;
				dheight = (rectwidth / orgreldim);
				dleft = 0;
			}
		}

		// horizontal alignment
		if ((alignment & ImageLayout.Left) > 0)
		{
			dleft = 0;
			if ((alignment & ImageLayout.Right) > 0)
				dwidth = rect.Width;
		}
		else if ((alignment & ImageLayout.Right) > 0)
		{
			dleft = rect.Width - dwidth;
		}

		// Without Top or Bottom, the image is centered vertically. A 100-high image in a 200-high
		// rect gets dtop 50.
		if ((alignment & ImageLayout.Top) == 0 &&
			(alignment & ImageLayout.Bottom) == 0)
		{
			dtop = (rect.Height - dheight) / 2;
			if (useInts)
				dtop = (float)Math.Round(dtop);
		}

		// vertical alignment
		if ((alignment & ImageLayout.Top) > 0)
		{
			dtop = 0;
			if ((alignment & ImageLayout.Bottom)>0)
				dheight = rect.Height;
		}
		else if ((alignment & ImageLayout.Bottom) > 0)
		{
			dtop = rect.Height - dheight;
		}

		if ((alignment & ImageLayout.Left) == 0 &&
			(alignment & ImageLayout.Right) == 0)
		{
			dleft = (rect.Width - dwidth) / 2;
			if (useInts)
				dleft = (float)Math.Round(dleft);
		}

		using (ImageAttributes imgattr = new ImageAttributes())
		{
		imgattr.SetColorMatrix(matrx);
		// Tiling steps the start point back one tile at a time until it is at or before rect's
		// origin, so the tile grid stays anchored on the aligned position.
		if ((alignment & ImageLayout.Repeat) > 0)
		{
			float cx = rect.X+dleft;
			float cy = rect.Y+dtop;

			while (cx > rect.X) cx -= dwidth;
			while (cy > rect.Y) cy -= dheight;

            for (float x = cx; x < rect.Right; x += dwidth)
            {
                for (float y = cy; y < rect.Bottom; y += dheight)
                {
                    // Float positions and sizes are truncated to int for each tile.
                    Rectangle rc = new Rectangle((int)x, (int)y, (int)dwidth, (int)dheight);
			        graph.DrawImage(image, rc, 0,0, image.Width, image.Height, GraphicsUnit.Pixel, imgattr);
                }
            }
		}
		else
		{
			Rectangle rc = new Rectangle((int)(rect.X + dleft), (int)(rect.Y + dtop), (int)(dwidth), (int)(dheight));
			graph.DrawImage(image, rc,0,0, image.Width, image.Height, GraphicsUnit.Pixel, imgattr);
		}
		}
	}
}
