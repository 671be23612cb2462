using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Text;

namespace IxvoTran.Reporting
{
  /// <summary>
  /// Provides methods for rendering shapes, borders and text in a reports.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]	
  public static class Painter
  {
    /// <summary>
    /// Fills the context area specified with the specified brush.
    /// </summary>
    /// <param name="brush">The brush that will be used to fill the rectangle.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to be filled.</param>
    public static void FillBackground(IxvoTran.Drawing.Brush brush, Graphics graphics, Rectangle bounds)
    {
      Painter.FillBackground(brush, new GdiGraphics(graphics), bounds);
    }

    /// <summary>
    /// Fills the context area specified with the specified brush.
    /// </summary>
    /// <param name="brush">The brush that will be used to fill the rectangle.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to be filled.</param>
    public static void FillBackground(IxvoTran.Drawing.Brush brush, Graphics graphics, RectangleF bounds)
    {
      Painter.FillBackground(brush, new GdiGraphics(graphics), bounds);
    }

    /// <summary>
    /// Fills the context area specified with the specified brush.
    /// </summary>
    /// <param name="brush">The brush that will be used to fill the rectangle.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to be filled.</param>
    public static void FillBackground(IxvoTran.Drawing.Brush brush, IGraphics graphics, Rectangle bounds)
    {
      Painter.FillBackground(brush, graphics, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
    }

    /// <summary>
    /// Fills the context area specified with the specified brush.
    /// </summary>
    /// <param name="brush">The brush that will be used to fill the rectangle.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to be filled.</param>
    public static void FillBackground(IxvoTran.Drawing.Brush brush, IGraphics graphics, RectangleF bounds)
    {
      if (brush == null)
        return;

      System.Drawing.Brush gdiBrush = brush.CreateGdiBrush(bounds);
      graphics.FillRectangle(gdiBrush, bounds);
      gdiBrush.Dispose();
    }

    /// <summary>
    /// Draws a border around an area.
    /// </summary>
    /// <param name="border">The border to draw.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to draw the border for.</param>
    public static void DrawBorder(Border border, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
    {
      Painter.DrawBorder(border, new IxvoTran.Drawing.GdiGraphics(graphics), bounds);
    }

    /// <summary>
    /// Draws a border around an area.
    /// </summary>
    /// <param name="border">The border to draw.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to draw the border for.</param>
    public static void DrawBorder(Border border, System.Drawing.Graphics graphics, System.Drawing.RectangleF bounds)
    {
      Painter.DrawBorder(border, new IxvoTran.Drawing.GdiGraphics(graphics), bounds);
    }

    /// <summary>
    /// Draws a border around an area.
    /// </summary>
    /// <param name="border">The border to draw.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to draw the border for.</param>
    public static void DrawBorder(Border border, IxvoTran.Drawing.IGraphics graphics, System.Drawing.Rectangle bounds)
    {
      Painter.DrawBorder(border, graphics, new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
    }

    /// <summary>
    /// Draws a border around an area.
    /// </summary>
    /// <param name="border">The border to draw.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="bounds">The area to draw the border for.</param>
    public static void DrawBorder(Border border, IxvoTran.Drawing.IGraphics graphics, System.Drawing.RectangleF bounds)
    {
      if(border == null )
        return;

      if (border.IsEmpty)
        return;

      System.Reflection.MethodInfo m = graphics.GetType().GetMethod("DrawBorder", 
        new System.Type[]{ typeof(Border), typeof(System.Drawing.RectangleF)});

      if(m != null)
      {
        m.Invoke(graphics, new object[]{border, bounds});
        return;
      }

      float xOffsetLeft = 0.0f;
      float xOffsetLeftExt = 0.0f;

      if (border.LeftVisible)
      {
        xOffsetLeft = border.LeftWidth / 2.0f;
        xOffsetLeftExt = border.LeftWidth / 2.0f;

		    if(border.LeftAlignment == System.Drawing.Drawing2D.PenAlignment.Inset)
		    {
          xOffsetLeft = 0;
          xOffsetLeftExt = border.LeftWidth;
        }
		    else
          if(border.LeftAlignment == System.Drawing.Drawing2D.PenAlignment.Outset)
		    {
          xOffsetLeft = border.LeftWidth;
          xOffsetLeftExt = 0;
        }
      }

      float yOffsetTop = 0.0f;
      float yOffsetTopExt = 0.0f;

      if (border.TopVisible)
      {
        yOffsetTop = border.TopWidth / 2.0f;
        yOffsetTopExt = border.TopWidth / 2.0f;

		    if(border.TopAlignment == System.Drawing.Drawing2D.PenAlignment.Inset)
		    {
          yOffsetTop = 0;
          yOffsetTopExt = border.TopWidth;
        }
		    else
          if(border.TopAlignment == System.Drawing.Drawing2D.PenAlignment.Outset)
		    {
          yOffsetTop = border.TopWidth;
          yOffsetTopExt = 0;
        }
      }

      float xOffsetRight = 0.0f;
      float xOffsetRightExt = 0.0f;

      if (border.RightVisible)
      {
        xOffsetRight = border.RightWidth / 2.0f;
        xOffsetRightExt = border.RightWidth / 2.0f;

		    if(border.RightAlignment == System.Drawing.Drawing2D.PenAlignment.Inset)
		    {
          xOffsetRight = 0;
          xOffsetRightExt = border.RightWidth;
        }
		    else
          if(border.RightAlignment == System.Drawing.Drawing2D.PenAlignment.Outset)
		    {
          xOffsetRight = border.RightWidth;
          xOffsetRightExt = 0;
        }
      }

      float yOffsetBottom = 0.0f;
      float yOffsetBottomExt = 0.0f;

      if (border.BottomVisible)
      {
        yOffsetBottom = border.BottomWidth / 2.0f;
        yOffsetBottomExt = border.BottomWidth / 2.0f;

		    if(border.BottomAlignment == System.Drawing.Drawing2D.PenAlignment.Inset)
		    {
          yOffsetBottom = 0;
          yOffsetBottomExt = border.BottomWidth;
        }
		    else
          if(border.BottomAlignment == System.Drawing.Drawing2D.PenAlignment.Outset)
		    {
          yOffsetBottom = border.BottomWidth;
          yOffsetBottomExt = 0;
        }
      }

      if (border.LeftVisible)
      {
        Region oldClip = null;
        Region lineClip = null;
        GraphicsPath path = null;

		    if(border.LeftWidth > 0.0f)
        {
          path = new GraphicsPath();
          path.AddPolygon(new PointF[]
            {
              new PointF(bounds.Left - xOffsetLeftExt, bounds.Top - yOffsetTopExt),
              new PointF(bounds.Left + xOffsetLeft, bounds.Top + yOffsetTop),
              new PointF(bounds.Left + xOffsetLeft, bounds.Bottom - yOffsetBottom),
              new PointF(bounds.Left - xOffsetLeftExt, bounds.Bottom + yOffsetBottomExt)
            });

          oldClip = graphics.Clip;
          lineClip = new Region(path);

          if (oldClip != null)
            lineClip.Intersect(oldClip);

          graphics.Clip = lineClip;
        }

        using (System.Drawing.Pen pen = Utilities.NewPen(border.LeftColor, 2f * border.LeftWidth, graphics))
        {
          pen.DashStyle = border.LeftDashStyle;

          graphics.DrawLine(pen,
            bounds.Left, bounds.Top - yOffsetTopExt,
            bounds.Left, bounds.Bottom + yOffsetBottomExt);
        }

        if (lineClip != null)
        {
          graphics.Clip = oldClip;
          lineClip.Dispose();
          path.Dispose();
        }
      }

      if (border.TopVisible)
      {
        Region oldClip = null;
        Region lineClip = null;
        GraphicsPath path = null;

        if (border.TopWidth > 0.0f)
        {
          path = new GraphicsPath();
          path.AddPolygon(new PointF[]
            {
              new PointF(bounds.Left - xOffsetLeftExt, bounds.Top - yOffsetTopExt),
              new PointF(bounds.Right + xOffsetRightExt, bounds.Top - yOffsetTopExt),
              new PointF(bounds.Right - xOffsetRight, bounds.Top + yOffsetTop),
              new PointF(bounds.Left + xOffsetLeft, bounds.Top + yOffsetTop)
            });

          oldClip = graphics.Clip;
          lineClip = new Region(path);

          if (oldClip != null)
            lineClip.Intersect(oldClip);

          graphics.Clip = lineClip;
        }

        using (System.Drawing.Pen pen = Utilities.NewPen(border.TopColor, 2f * border.TopWidth, graphics))
        {
          pen.DashStyle = border.TopDashStyle;

          graphics.DrawLine(pen,
            bounds.Left - xOffsetLeftExt, bounds.Top,
            bounds.Right + xOffsetRightExt, bounds.Top);
        }

        if (lineClip != null)
        {
          graphics.Clip = oldClip;
          lineClip.Dispose();
          path.Dispose();
        }
      }

      if (border.RightVisible)
      {
        Region oldClip = null;
        Region lineClip = null;
        GraphicsPath path = null;

        if (border.RightWidth > 0.0f)
        {
          path = new GraphicsPath();
          path.AddPolygon(new PointF[]
            {
                new PointF(bounds.Right - xOffsetRight, bounds.Top + yOffsetTop),
                new PointF(bounds.Right + xOffsetRightExt, bounds.Top - yOffsetTopExt),
                new PointF(bounds.Right + xOffsetRightExt, bounds.Bottom + yOffsetBottomExt),
                new PointF(bounds.Right - xOffsetRight, bounds.Bottom - yOffsetBottom)
              });

          oldClip = graphics.Clip;
          lineClip = new Region(path);

          if (oldClip != null)
            lineClip.Intersect(oldClip);

          graphics.Clip = lineClip;
        }

        using (System.Drawing.Pen pen = Utilities.NewPen(border.RightColor, 2f * border.RightWidth, graphics))
        {
          pen.DashStyle = border.RightDashStyle;

          graphics.DrawLine(pen,
            bounds.Right, bounds.Top - yOffsetTopExt,
            bounds.Right, bounds.Bottom + yOffsetBottomExt);
        }

        if (lineClip != null)
        {
          graphics.Clip = oldClip;
          lineClip.Dispose();
          path.Dispose();
        }
      }

      if (border.BottomVisible)
      {
        Region oldClip = null;
        Region lineClip = null;
        GraphicsPath path = null;

        if (border.BottomWidth > 0.0f)
        {
          path = new GraphicsPath();
          path.AddPolygon(new PointF[]
            {
              new PointF(bounds.Left + xOffsetLeft, bounds.Bottom - yOffsetBottom),
              new PointF(bounds.Right - xOffsetRight, bounds.Bottom - yOffsetBottom),
              new PointF(bounds.Right + xOffsetRightExt, bounds.Bottom + yOffsetBottomExt),
              new PointF(bounds.Left - xOffsetLeftExt, bounds.Bottom + yOffsetBottomExt)
            });

          oldClip = graphics.Clip;
          lineClip = new Region(path);

          if (oldClip != null)
            lineClip.Intersect(oldClip);

          graphics.Clip = lineClip;
        }

        using (System.Drawing.Pen pen = Utilities.NewPen(border.BottomColor, 2f * border.BottomWidth, graphics))
        {
          pen.DashStyle = border.BottomDashStyle;

          graphics.DrawLine(pen,
            bounds.Left - xOffsetLeftExt, bounds.Bottom,
            bounds.Right + xOffsetRightExt, bounds.Bottom);
        }

        if (lineClip != null)
        {
          graphics.Clip = oldClip;
          lineClip.Dispose();
          path.Dispose();
        }
      }
    }

    /// <summary>
    /// Renders a paragraph of text.
    /// </summary>
    /// <param name="text">The paragraph of text to render.</param>
    /// <param name="graphics">The drawing surface.</param>
    /// <param name="font">The font to draw the text with.</param>
    /// <param name="bounds">The area to clip the text to.</param>
    /// <param name="format">The format options.</param>
    /// <param name="color">The color of the text.</param>
    /// <exclude/>
    public static void DrawText(Text.Text text, IGraphics graphics, Font font, RectangleF bounds, StringFormat format, System.Drawing.Color color)
    {
      System.Reflection.MethodInfo m = graphics.GetType()
        .GetMethod("DrawText", new System.Type[]{ typeof(IxvoTran.Text.Text), typeof(Font),
            typeof(RectangleF), typeof(StringAlignment), typeof(StringAlignment), typeof(System.Drawing.Color) });

      if(m != null)
      {
        m.Invoke(graphics, new object[]{text, font, bounds, format.Alignment, format.LineAlignment, color});
        return;
      }

      LayoutOptions options = new LayoutOptions();
      options.FirstLineAlwaysFits = true;
      options.Alignment = format.Alignment;
      options.LineAlignment = format.LineAlignment;
      options.NoWrap = (format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;

      IxvoTran.Text.Layout layout = new IxvoTran.Text.Layout();
      layout.LayoutInRectangle(text, bounds, options, graphics, font);

      System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(color);
      System.Drawing.Region oldClip = null;
      if (layout.NeedsClip)
      {
        oldClip = graphics.Clip;
        graphics.SetClip(bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
      }

      try
      {
        #region Render
        layout.Draw(0,0, (segment, segmentBounds, hint) =>
        {
          hint.Graphics.DrawString(
            segment, 
            hint.Font, 
            hint.Brush, 
            segmentBounds.X, 
            segmentBounds.Y, 
            System.Drawing.StringFormat.GenericTypographic);
        },
        new DrawTextHint(graphics, font, textBrush, format, false));
        #endregion
      }
      finally
      {
        if (layout.NeedsClip)
          graphics.Clip = oldClip;
      }

      if (text.Words.Count > 0)
      {
        Word word = text.Words[0];
        
        if(word.Width > bounds.Width && text.Height <= bounds.Height)
        {
          Font wordFont = word.CreateFont(font);
          string ellipsis = "...";
          SizeF ellipsisSize = graphics.MeasureString(ellipsis, wordFont);

          int validLen = word.Value.Length - 1;
          for (int i = 0; i < word.Value.Length; i++)
          {
            float x = word.GetWidth(0, i);
            if (x + ellipsisSize.Width + word.Offset.Width * 2 > bounds.Width)
            {
              validLen = i - 1;
              break;
            }
          }

          if (validLen > 0)
          {
            string truncatedText = string.Format("{0}{1}", word.Value.Substring(0, validLen), ellipsis);
            graphics.DrawString(truncatedText, wordFont, textBrush, bounds, format);
          }

          word.DisposeFont(wordFont);
        }
      }

      textBrush.Dispose();
    }

  }
}
