using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Draws labels in a chart
    /// </summary>
    public class TextRenderer : IDisposable
    {
        /// <summary>
        /// Creates a new instance of the TextRenderer class associated with the specified graphics object.
        /// </summary>
        /// <param name="context">The graphics surface on which to draw.</param>
        /// <param name="font">Specifies the format of the data to be displayed.</param>
        /// <param name="textBrush">Specifies the color and style of the text.</param>
        public TextRenderer(RenderContext context, Font font, Brush textBrush)
        {
            this.context = context;
            this.font = font;
            this.textBrush = textBrush;
        }

        /// <summary>
        /// Creates a new instance of the TextRenderer class 
        /// associated with the specified graphics object,
        /// background brush and border pen.
        /// </summary>
        /// <param name="context">The graphics surface on which to draw.</param>
        /// <param name="font">Specifies the format of the data to be displayed.</param>
        /// <param name="textBrush">Specifies the color and style of the text.</param>
        /// <param name="background">Brush used to draw the background of the text string.</param>
        /// <param name="borderPen">Pen used to draw the border of the text string.</param>
        public TextRenderer(RenderContext context, Font font, Brush textBrush,
            Brush background, Pen borderPen)
            : this(context, font, textBrush)
        {
            this.background = background;
            this.borderPen = borderPen;
        }

        /// <summary>
        /// Specifies the font used to draw the labels.
        /// </summary>
        /// <remarks>As any GDI+ object the font must be disposed.</remarks>
        public Font LabelFont
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Specifies the brush used to draw the labels.
        /// </summary>
        /// <remarks>As any GDI+ object the brush must be disposed.</remarks>
        public Brush TextBrush
        {
            get { return textBrush; }
            set { textBrush = value; }
        }

        /// <exclude/>
        /// <summary>
        /// A string format used to sprecify how the text will be aligned.
        /// </summary>
        static StringFormat LabelCenterFormat =
            new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        /// <exclude/>
        /// <summary>
        /// A string format used to sprecify how the text will be aligned.
        /// </summary>
        static StringFormat LabelRightFormat =
            new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };

        /// <exclude/>
        /// <summary>
        /// A string format used to sprecify how the text will be aligned.
        /// </summary>
        static StringFormat LabelLeftFormat =
            new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// Draws text on a series' specified location with the specified
        /// text printing attributes, inside the default graphics area.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="point">PointF where the text will be drawn.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        public void DrawLabelAtPoint(Series series, int index, PointF point, LabelKinds labelKind)
            => DrawLabel(series, index, point, labelKind, LabelCenterFormat);

        /// <exclude/>
        /// <summary>
        /// Draws text on a series' specified location with the specified text printing attributes, 
        /// inside the default graphics area, with the specified string format.
        /// </summary>
        /// <param name="series">Series to which the value belongs.</param>
        /// <param name="index">The zero based index of the value that will be displayed.</param>
        /// <param name="point">The point where to draw the text.</param>
        /// <param name="labelKind">Specifies what will be display - key, value or cumulative.</param>
        /// <param name="format">StringFormat which will be used for the drawing.</param>
        internal void DrawLabel(Series series, int index, PointF point,
            LabelKinds labelKind, StringFormat format)
        {
            // SupportedLabels is a flag set, so any overlap with labelKind is enough to draw; a
            // kind the series does not support draws nothing.
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                // A null or empty label draws neither text nor background, so no empty padded box
                // appears.
                if (!string.IsNullOrEmpty(name))
                {
                    if (background != null || borderPen != null)
                    {
                        // The box is measured with the same format passed to DrawString, so its
                        // alignment around the point matches the text.
                        RectangleF labelBounds = MeasureStringAbs(context.Graphics, name, point, format);
                        DrawBackgound(labelBounds);
                    }

                    // The text is drawn after the background so the fill does not cover it.
                    context.Graphics.DrawString(name, font, textBrush, point, format);
                }
            }
        }

        /// <summary>
        /// Draws a rectangle and fills it with the background brush, if specified.
        /// Boders are drawn with the border pen, if set.
        /// </summary>
        /// <param name="bounds">Boundaries of the rectangle to be drawn.</param>
        void DrawBackgound(RectangleF bounds)
        {
            // The fill comes before the border so the border stays visible on top of it.
            if (background != null)
                context.Graphics.FillRectangle(background, bounds);

            if (borderPen != null)
                context.Graphics.DrawRectangle(borderPen, bounds);
        }

        /// <summary>
        /// Draws text, within distanceFromCenter distance from center. The angle, 
        /// specified with the angleHoriz parameter determines the position. 
        /// It is measured in degrees, clockwise from positive X axis. 
        /// </summary>
        /// <param name="text">The text that is drawn.</param>
        /// <param name="center">PointF, around which the text will be drawn.</param>
        /// <param name="distanceFromCenter">Distance from the center of the text in pixels.</param>
        /// <param name="angleHoriz">
        /// Determines the position around the point for various cases, as follows:
        /// <list type="bullet">
        /// <item>0:  position to the right of the center point, aligned vertically</item>
        /// <item>45: position to the right, below the center point</item>
        /// <item>90: position bellow the center point, aligned horisontaly</item>
        /// <item>135: position left, bellow the center point</item>
        /// <item>180: position to the left, vertically aligned</item>
        /// <item>225: position to the left, above the center point</item>
        /// <item>270: position above the center point, horisontaly aligned</item>
        /// <item>315: position to the right, above the center point</item>
        /// <item>360:  position to the right of the center point, aligned vertically</item>
        /// <item>Range from 0 to 360</item>
        /// </list>
        /// </param>
        internal void DrawRadialLabel(string text, PointF center,
            float distanceFromCenter, float angleHoriz)
        {
            // A new format is built per call because the alignments below depend on the angle;
            // changing one of the shared static formats would affect every other label.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // To use angles greater than full period
            double tAngle = angleHoriz % 360;

            // To adapt angles which are lesser than zero (-90) ->> (270)
            if (tAngle < 0)
                tAngle = tAngle + 360;

            double radianAngle = Math.PI * tAngle / 180;
            double dCos = Math.Cos(radianAngle);
            double dSin = Math.Sin(radianAngle);

            // The 0.05 dead zone keeps labels at roughly 0, 90, 180 or 270 degrees centred on that
            // axis. For example, at 88 degrees cos is about 0.035, so the text stays horizontally
            // centred instead of jumping to one side.
            if (dCos > 0.05)
                format.Alignment = StringAlignment.Near; // On the right side
            else if (dCos < -0.05)
                format.Alignment = StringAlignment.Far; // On the left side
            else
                format.Alignment = StringAlignment.Center; // Above or below point

            // GDI+ y grows downward, so a positive sine places the anchor below the centre and
            // Near alignment lets the text hang down from it. At 270 degrees sine is -1, so the
            // text sits above the anchor.
            if (dSin > 0.05)
                format.LineAlignment = StringAlignment.Near; // Below point
            else if (dSin < -0.05)
                format.LineAlignment = StringAlignment.Far; // Above point
            else
                format.LineAlignment = StringAlignment.Center; // Left or right side of the point

            // The anchor point lies on the circle of radius distanceFromCenter. With a centre of
            // (100,100), a radius of 20 and an angle of 90 it is (100,120).
            double x = center.X + distanceFromCenter * dCos;
            double y = center.Y + distanceFromCenter * dSin;

            if (background != null || borderPen != null)
            {
                RectangleF labelBounds = MeasureStringAbs(context.Graphics, text, new PointF((float)x, (float)y), format);
                DrawBackgound(labelBounds);
            }

            context.Graphics.DrawString(text, font, textBrush, (float)x, (float)y, format);
        }

        /// <summary>
        /// Draws text on a series' specified location with the specified
        /// text printing attributes, inside the default graphics area.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="point">PointF where the text will be drawn.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        public void DrawRightFromPoint(Series series, int index, PointF point, LabelKinds labelKind)
        {
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                if (!string.IsNullOrEmpty(name))
                {
                    if (background != null || borderPen != null)
                    {
                        RectangleF labelBounds = MeasureStringAbs(context.Graphics, name, point, LabelLeftFormat);
                        DrawBackgound(labelBounds);
                    }

                    context.Graphics.DrawString(name, font, textBrush, point, LabelLeftFormat);
                }
            }
        }

        /// <summary>
        /// Draws text on a series' specified location with the specified
        /// text printing attributes, inside the default graphics area.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="point">PointF where the text will be drawn.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        public void DrawLeftFromPoint(Series series, int index, PointF point, LabelKinds labelKind)
        {
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                if (!string.IsNullOrEmpty(name))
                {
                    if (background != null || borderPen != null)
                    {
                        RectangleF labelBounds = MeasureStringAbs(context.Graphics, name, point, LabelRightFormat);
                        DrawBackgound(labelBounds);
                    }

                    context.Graphics.DrawString(name, font, textBrush, point, LabelRightFormat);
                }
            }
        }

        /// <summary>
        /// Draws text from the specified series aligned to the specific rectangle 
        /// with the specified text printing attributes. Text is rotated at
        /// 90 deg initially so that it's read starting from the bottom. 
        /// </summary>
        /// <param name="text">The text that will be drawn.</param>
        /// <param name="bounds">Rectangle in which the text will be drawn to.</param>
        /// <param name="textBrush">Text brush</param>
        /// <param name="alignment">Drawing alignment.</param>
        /// <param name="lineAlignment">Drawing  vertical alignment.</param>
        public void DrawRotatedLabelInRect(string text, RectangleF bounds, Brush textBrush, 
            StringAlignment alignment, StringAlignment lineAlignment)
        {
            if (!string.IsNullOrEmpty(text))
            {
                IxvoTran.Drawing.IGraphics g = context.Graphics;

                PointF pivot = ChartGeometry.GetCenter(bounds);

                // The graphics state is saved before the transform changes so that Restore returns
                // later drawing to the caller's transform.
                GraphicsState s = g.Save();

                StringFormat format = new StringFormat();
                format.Alignment = alignment;
                format.LineAlignment = lineAlignment;

#if XAMARIN
                Matrix r = IxvoTran.Drawing.GraphicsFactory.CreateMatrix();
#else
                Matrix r = new Matrix();
#endif
                // A -90 degree rotation about the rectangle centre makes the text read from bottom
                // to top while the label stays over the same area.
                r.RotateAt(-90, pivot);

                // Appending the current transform applies the rotation first, in local
                // coordinates, and then any existing page or zoom transform.
                var current = g.Transform;
                r.Multiply(current, MatrixOrder.Append);
                current.Dispose();

#if MAUI || XAMARIN
                g.SetTransform(r);
#else
                g.Transform = r;
#endif

                int pad = 5;
                // The bounds are rotated by +90 degrees, the opposite of the drawing rotation, so
                // that after the -90 transform the layout rectangle covers the original bounds. A
                // 100x20 rectangle becomes 20x100 about the same centre.
                RectangleF orig = ChartGeometry.RotateRectangleBounds(bounds, pivot, 90);
                // The 5 px inset keeps near- or far-aligned text off the rectangle edge, and the
                // width shrinks so the text cannot spill past it. Centred text keeps the full
                // rectangle.
                if (alignment == StringAlignment.Near)
                {
                    orig.X += pad;
                    orig.Width -= pad;
                }
                else if (alignment == StringAlignment.Far)
                {
                    orig.Width -= pad;
                }

                if (background != null || borderPen != null)
                {
                    // The background is measured inside the rotated layout rectangle while the
                    // rotation is active, so the box turns with the text.
                    RectangleF labelBounds = MeasureStringRel(g, text, orig, format);
                    DrawBackgound(labelBounds);
                }

                g.DrawString(text, font, textBrush, orig, format);

                g.Restore(s);
                format.Dispose();
                r.Dispose();
            }
        }

        RectangleF MeasureStringRel(IxvoTran.Drawing.IGraphics g, string text, RectangleF rect, StringFormat format)
        {
            // The measurement is limited to the layout rectangle size so that wrapped text gives
            // the same height that DrawString will use.
            SizeF bounds = g.MeasureString(text, font, rect.Size, format);
            RectangleF labelBounds = new RectangleF(0, 0, bounds.Width, bounds.Height);

            StringAlignment alignmentX = format.Alignment;
            StringAlignment alignmentY = format.LineAlignment;
            int pad = 5;

            // These placements mirror how DrawString aligns text inside a rectangle. For example,
            // centred text 10 px high in a 40 px rectangle starting at y=0 gets a box starting at
            // y=15.
            switch (alignmentY)
            {
                case StringAlignment.Near: labelBounds.Y = rect.Y; break;
                case StringAlignment.Center: labelBounds.Y = rect.Y + rect.Height / 2 - bounds.Height / 2; break;
                case StringAlignment.Far: labelBounds.Y = rect.Bottom - bounds.Height; break;
            }
            switch (alignmentX)
            {
                case StringAlignment.Near: labelBounds.X = rect.X; break;
                case StringAlignment.Center: labelBounds.X = rect.X + rect.Width / 2 - bounds.Width / 2; break;
                case StringAlignment.Far: labelBounds.X = rect.Right - bounds.Width; break;
            }

            // Inflate grows the box by 5 px on every side. A 30x10 measured size becomes a 40x20
            // box.
            labelBounds.Inflate(pad, pad);
            return labelBounds;
        }

        RectangleF MeasureStringAbs(IxvoTran.Drawing.IGraphics g, string text, PointF point, StringFormat format)
        {
            // When measuring from a point there is no layout limit, so the text is measured on a
            // single unconstrained line.
            SizeF bounds = g.MeasureString(text, font, point, format);
            RectangleF labelBounds = new RectangleF(0, 0, bounds.Width, bounds.Height);

            StringAlignment alignmentX = format.Alignment;
            StringAlignment alignmentY = format.LineAlignment;
            int pad = 5;

            // With a point anchor, DrawString places the text relative to that point according to
            // the alignment: Near starts at the point, Center straddles it, and Far ends at it.
            // The box is computed the same way.
            switch (alignmentY)
            {
                case StringAlignment.Near: labelBounds.Y = point.Y; break;
                case StringAlignment.Center: labelBounds.Y = point.Y - bounds.Height / 2; break;
                case StringAlignment.Far: labelBounds.Y = point.Y - bounds.Height; break;
            }
            switch (alignmentX)
            {
                case StringAlignment.Near: labelBounds.X = point.X; break;
                case StringAlignment.Center: labelBounds.X = point.X - bounds.Width / 2; break;
                case StringAlignment.Far: labelBounds.X = point.X - bounds.Width; break;
            }

            labelBounds.Inflate(pad, pad);
            return labelBounds;
        }

        RectangleF MeasureStringCentered(IxvoTran.Drawing.IGraphics g, string text, PointF point, StringFormat format)
        {
            SizeF bounds = g.MeasureString(text, font, point, format);
            // The box is always centred on the point, whatever the format alignment.
            // DrawRotatedText passes a centre/centre format, so the box and text match.
            RectangleF labelBounds = new RectangleF(
                point.X - bounds.Width / 2, point.Y - bounds.Height / 2,
                bounds.Width, bounds.Height);

            int pad = 5;
            labelBounds.Inflate(pad, pad);
            return labelBounds;
        }

        /// <summary>
        /// Draws text from the specified series aligned to the specific rectangle 
        /// with the specified text printing attributes.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="bounds">Rectangle in which the text will be drawn to.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        public void DrawRotatedLabelInRect(Series series, int index, RectangleF bounds, LabelKinds labelKind)
        {
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                // No empty check is made here because the overload this calls already skips null
                // or empty text.
                DrawRotatedLabelInRect(name, bounds, textBrush, StringAlignment.Near, StringAlignment.Center);
            }
        }

        /// <exclude/>
        /// <summary>
        /// Draws text from the specified series aligned to the specific rectangle 
        /// with the specified text printing attributes and alignment.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="bounds">Rectangle in which the text will be drawn to.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <param name="alignment">Default alignment of the text.</param>
        /// <param name="lineAlignment">Default vertical alignment of the text.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        internal void DrawRotatedLabelAligned(Series series, int index,
            RectangleF bounds, LabelKinds labelKind,
            StringAlignment alignment, StringAlignment lineAlignment)
        {
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                DrawRotatedLabelInRect(name, bounds, textBrush, alignment, lineAlignment);
            }
        }

        /// <summary>
        /// Draws text from the specified series aligned to the specific rectangle 
        /// with the specified text printing attributes.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="bounds">Rectangle in which the text will be drawn to.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        public void DrawLabelInRect(Series series, int index, RectangleF bounds, LabelKinds labelKind)
        {
            DrawLabelInRectAligned(series, index, bounds, labelKind, 
                StringAlignment.Near, StringAlignment.Center);
        }

        /// <exclude/>
        /// <summary>
        /// Draws text from the specified series aligned to the specific rectangle 
        /// with the specified text printing attributes and alignment.
        /// </summary>
        /// <param name="series">Series, whose index and values will be printed.</param>
        /// <param name="index">Index of the point being labeled.</param>
        /// <param name="bounds">Rectangle in which the text will be drawn to.</param>
        /// <param name="labelKind">Text printing attributes.</param>
        /// <param name="alignment">Default alignment of the label.</param>
        /// <param name="lineAlignment">Default vertical alignment of the text.</param>
        /// <remarks>This method draws nothing if the specified label kind is not
        /// within series supported types.</remarks>
        internal void DrawLabelInRectAligned(Series series, int index, RectangleF bounds, 
            LabelKinds labelKind, StringAlignment alignment, StringAlignment lineAlignment)
        {
            if ((series.SupportedLabels & labelKind) != 0)
            {
                string name = series.GetLabel(index, labelKind);
                // bounds is a struct passed by value, so the padding adjustments below do not
                // change the caller's rectangle.
                StringFormat flags = new StringFormat();
                flags.Alignment = alignment;
                flags.LineAlignment = lineAlignment;

                int pad = 5;
                if (alignment == StringAlignment.Near)
                {
                    bounds.X += pad;
                    bounds.Width -= pad;
                }
                else if (alignment == StringAlignment.Far)
                {
                    bounds.Width -= pad;
                }

                if (!string.IsNullOrEmpty(name) && (background != null || borderPen != null))
                {
                    RectangleF labelBounds = MeasureStringRel(context.Graphics, name, bounds, flags);
                    DrawBackgound(labelBounds);
                }

                // Unlike the point-based draws, a null or empty name is not filtered out of
                // DrawString here; only the background step skips it.
                context.Graphics.DrawString(name, font, textBrush, bounds, flags);
            }
        }

        // Measures axis label
        internal SizeF MeasureRotatedText(string label, double angle)
        {
            SizeF sz = context.Graphics.MeasureString(label, font);
            RectangleF r = new RectangleF(new PointF(0, 0), sz);
            // This returns the axis-aligned size of the rotated box. A 40x10 label at 90 degrees
            // gives 10x40.
            r = ChartGeometry.RotateRectangleBounds(r, new PointF(0, 0), (float)angle);
            return r.Size;
        }

        // Draws axis label
        internal void DrawRotatedText(string text, PointF pos, double angle)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var graph = context.Graphics;

                GraphicsState s = graph.Save();

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

#if XAMARIN
                Matrix r = IxvoTran.Drawing.GraphicsFactory.CreateMatrix();
#else
                Matrix r = new Matrix();
#endif
                // The rotation pivots on pos, so the centred text turns in place around its
                // anchor.
                r.RotateAt((float)angle, pos);

                var current = graph.Transform;
                r.Multiply(current, MatrixOrder.Append);
                current.Dispose();

#if MAUI || XAMARIN
                graph.SetTransform(r);
#else
                graph.Transform = r;
#endif

                if (background != null || borderPen != null)
                {
                    // The centred box is drawn under the rotated transform, so the background
                    // rotates together with the text.
                    RectangleF labelBounds = MeasureStringCentered(graph, text, pos, format);
                    DrawBackgound(labelBounds);
                }

                graph.DrawString(text, font, textBrush, pos, format);

                graph.Restore(s);
                format.Dispose();
                r.Dispose();
            }
        }

        /// <summary>
        /// Frees resources allocated by the renderer.
        /// </summary>
        public void Dispose()
        {
            // The renderer disposes the font, brushes and pen it was given, so the caller must not
            // keep using them afterwards. Setting each to null makes a second Dispose call do
            // nothing.
#if !MAUI && !XAMARIN
            if (font != null)
            {
                font.Dispose();
                font = null;
            }
            if (textBrush != null)
            {
                textBrush.Dispose();
                textBrush = null;
            }
            if (background != null)
            {
                background.Dispose();
                background = null;
            }
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
#endif
        }

        private Font font;
        private Brush textBrush;
        private Brush background;
        private Pen borderPen;

        private RenderContext context;
    }
}
