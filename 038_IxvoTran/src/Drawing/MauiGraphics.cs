using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Skia;
using IxvoTran.Common;
using SkiaSharp;
namespace IxvoTran.Drawing
{
    /// <summary>
    /// Wrapper of IPlatformCanvas.
    /// </summary>
    public class MauiGraphics : IGraphics, IDisposable
    {
        private ICanvas canvas;

        private bool isBrowser = RuntimeInformation.IsOSPlatform(OSPlatform.Create("Browser"));

        /// <summary>
        /// Only the most recent value is applied to the canvas alpha; pushed values are not
        /// multiplied together.
        /// </summary>
        private Stack<double> opacityStack = new Stack<double>();
        
        // Ensure a "Save" is called before restoring to an inner state
        private int saveMethodCalled = 0;

        public MauiGraphics
        (
            ICanvas canvas
        )
        {
            // currentState mirrors the canvas transform so callers can read Transform and so
            // DpiToScale can measure the effective scale without querying the canvas.
            this.currentState = new MauiMatrix();
            this.stateStack = new Stack<MauiMatrix>();

            this.canvas = canvas;
        }

        public MauiGraphics
        (
            ICanvas canvas, 
            SkiaBitmapExportContextEx skiaBitmapExportContext
        ) 
            : this(canvas)
        {
            this.skiaBitmapExportContext = skiaBitmapExportContext;
        }

        public object Save()
        {
            this.canvas.SaveState();

            // A copy of the matrix is pushed because later transforms mutate currentState in
            // place; pushing the live object would make Restore return the already changed matrix.
            this.stateStack.Push((MauiMatrix)this.currentState.Clone());
            this.clipStateStack.Push(this.clipStateSaved);
            this.clipStateSaved = false;
            this.saveMethodCalled += 1;
            // The returned value is the new depth, e.g. the third nested Save returns 3, and
            // Restore(3) undoes that save and any made after it.
            return this.saveMethodCalled;
        }

        public void Restore(object state)
        {
            // The token is the save counter Save returned; every save at or above that depth is
            // unwound, so restoring an outer token also discards any inner saves still open.
            int count = (int)state;

            // Each pass pops both the canvas state and the mirrored matrix, keeping stateStack and
            // the canvas save depth equal; passing a token larger than the current count pops
            // nothing.
            while (count <= this.saveMethodCalled)
            {
                if (this.clipStateSaved)
                    this.canvas.RestoreState();
                this.canvas.RestoreState();
                this.currentState = this.stateStack.Pop();
                this.clipStateSaved = this.clipStateStack.Pop();
                this.saveMethodCalled -= 1;
            }
        }

        public Size GetImageSize(IImage image)
        {
            return new Size(image.Width, image.Height);
        }

        /// <summary>
        /// Alternate and any unrecognised mode map to even-odd; only Winding maps to non-zero.
        /// </summary>
        private WindingMode Convert(FillMode fillMode)
        {
            if (fillMode == FillMode.Alternate)
                return WindingMode.EvenOdd;
            
            if (fillMode == FillMode.Winding)
                return WindingMode.NonZero;

            return WindingMode.EvenOdd;
        }

        /// <summary>
        /// Sets a rectangular clipping region for this Graphics context.
        /// </summary>
        public void SetClip(IGraphicsPath path)
        {
            this.SaveClipState();
            MauiGraphicsPath mauiGraphicsPath = (MauiGraphicsPath)path;
            this.canvas.ClipPath(mauiGraphicsPath.MauiPath, this.Convert(mauiGraphicsPath.FillMode));
        }

        /// <summary>
        /// Sets a rectangular clipping region for this Graphics context.
        /// </summary>
        public void SetClip(Rect rect)
        {
            this.SaveClipState();
            this.canvas.ClipRectangle(rect);
        }

        /// <summary>
        /// Updates the current clipping configuration by performing a combination
        /// operation on the existing clip setting and the specified path.
        /// </summary>
        public void SetClip(IGraphicsPath path, CombineMode mode)
        {
            if (path == null)
                return;

            // Exclude subtracts only the bounding rectangle of the path, so a non-rectangular path
            // removes its whole bounds; every other mode intersects with the path itself.
            this.SaveClipState();
            if (mode == CombineMode.Exclude)
                this.canvas.SubtractFromClip(path.GetBounds());
            else
                this.SetClip(path);

            // Clip reports the last path passed here, whatever the mode; rectangle clips and
            // SetClip(path) without a mode do not update it.
            this.clip = path;
        }

        /// <summary>
        /// Updates the current clipping configuration by performing a combination
        /// operation on the existing clip setting and the specified rectangle.
        /// </summary>
        public void SetClip(Rect rect, CombineMode mode)
        {
            this.SaveClipState();
            if (mode == CombineMode.Exclude)
                this.canvas.SubtractFromClip(rect);
            else
                this.SetClip(rect);
        }

        // The canvas cannot widen a clip: before the first clip at each Save depth its state is
        // saved, and ResetClip (or Restore) restores it.
        private bool clipStateSaved;
        private Stack<bool> clipStateStack = new Stack<bool>();

        private void SaveClipState()
        {
            if (!this.clipStateSaved)
            {
                this.canvas.SaveState();
                this.clipStateSaved = true;
            }
        }

        /// <summary>
        /// Removes the clips set since the last Save. The restored canvas state holds the
        /// transform and opacity of when the first of them was set, so those are set again (the
        /// transform on the Skia export canvas, the only one that takes a whole matrix).
        /// </summary>
        public void ResetClip()
        {
            if (this.clipStateSaved)
            {
                this.canvas.RestoreState();
                this.clipStateSaved = false;
                this.GetBitmapExportCanvas()?.SetStateMatrix(this.currentState.GetMatrix3x2());
                this.canvas.Alpha = this.opacityStack.Count > 0 ? (float)this.opacityStack.Peek() : 1;
                this.canvas.Antialias = this.smoothingMode == SmoothingMode.AntiAlias;
            }
            this.clip = null;
        }

        private IGraphicsPath clip;

        public IGraphicsPath Clip
        {
            get { return this.clip; }
        }

        /// <summary>
        /// Resets the world transformation matrix.
        /// </summary>
        public void ResetTransform()
        {
            // ResetState clears all canvas state, not only the transform, so fill, stroke and font
            // settings must be configured again after this call.
            this.canvas.ResetState();

            // The mirrored matrix is reset together with the canvas so both start from identity.
            this.currentState = new MauiMatrix();
        }

        /// <summary>
        /// Applies a translation to the current transformation state.
        /// This occurs before any previously applied transformations.
        /// </summary>
        public void TranslateTransform(double dx, double dy)
        {
            this.canvas.Translate((float)dx, (float)dy);

            this.currentState.Translate(dx, dy);
        }

        /// <summary>
        /// Applies a rotation factor to the current transformation state.
        /// This occurs before any previously applied transformations.
        /// </summary>
        public void RotateTransform(double angle)
        {
            this.canvas.Rotate((float)angle);

            this.currentState.RotateAt(angle);
        }

        /// <summary>
        /// Applies a scaling factor to the current transformation state.
        /// This occurs before any previously applied transformations.
        /// </summary>
        public void ScaleTransform(double sx, double sy)
        {
            this.canvas.Scale((float)sx, (float)sy);

            this.currentState.Scale(sx, sy);
        }

        /// <summary>
        /// Multiplies the world transformation matrix of this Graphics and
        /// another specified Matrix object.
        /// </summary>
        public void MultiplyTransform(IMatrix m, MatrixOrder order)
        {
            // Arbitrary matrices can only be set on the Skia export canvas; on any other canvas
            // this call and SetTransform change neither the canvas nor currentState.
            var bitmapExportCanvas = this.GetBitmapExportCanvas();
            if (bitmapExportCanvas != null)
            {
                this.currentState.Multiply(m, order);

                // The whole accumulated matrix is written rather than the increment, so
                // currentState must already hold the combined result.
                bitmapExportCanvas.SetStateMatrix(this.currentState.GetMatrix3x2());
            }
        }

        /// <summary>
        /// Sets the world transformation matrix of this Graphics context.
        /// </summary>
        public void SetTransform(IMatrix m)
        {
            var bitmapExportCanvas = this.GetBitmapExportCanvas();
            if (bitmapExportCanvas != null)
            {
                // The cast requires a MauiMatrix; the instance is stored as is, so later
                // transforms on this context also change the caller's matrix object.
                this.currentState = (MauiMatrix)m;
                bitmapExportCanvas.SetStateMatrix(this.currentState.GetMatrix3x2());
            }
        }

        private SkiaCanvasEx GetBitmapExportCanvas()
        {
            // A scaling wrapper hides the Skia canvas, so its parent is checked first; null is
            // returned when neither is a SkiaCanvasEx.
            ScalingCanvas scalingCanvas = this.canvas as ScalingCanvas;
            if (scalingCanvas != null)
                return scalingCanvas.ParentCanvas as SkiaCanvasEx;

            return this.canvas as SkiaCanvasEx;
        }

        private Microsoft.Maui.Graphics.Font Convert(global::IxvoTran.Drawing.Font font)
        {
            string fontName;

            // This family name is replaced by the file name of its font asset; all other names are
            // passed through as given.
            if (font.Name == "Open Sans")
                fontName = "OpenSans-Regular.ttf";
            else
                fontName = font.Name;

            FontStyleType fontStyleType = FontStyleType.Normal;
            if (font.Italic)
                fontStyleType = FontStyleType.Italic;

            // Bold maps to weight 700 and regular to 400; no other weights are produced.
            return new Microsoft.Maui.Graphics.Font(fontName, font.Bold? 700: 400, fontStyleType);
        }

        private Size Convert(SizeF size)
        {
            return new Size(size.Width, size.Height);
        }

        /// <summary>
        /// Calculates the size of the area a string will take when it is measured or rendered.
        /// </summary>
        public Size MeasureString(string text, global::IxvoTran.Drawing.Font font)
        {
            // 32767 serves as an effectively unbounded width and height, so lines wrap only at
            // explicit breaks.
            return this.MeasureString(text, font, 32767, StringFormat.Default);
        }

        /// <summary>
        /// Calculates the size of the area a string will take when it is measured or rendered.
        /// </summary>

        public Size MeasureString(string text, global::IxvoTran.Drawing.Font font, double maxWidth, StringFormat format)
        {
            int charactersFitted;
            int linesFilled;

            return this.MeasureString(text, font, new Size(maxWidth, 32767), format, out charactersFitted, out linesFilled);
        }

        /// <summary>
        /// Calculates the size of the area a string will take when it is measured or rendered.
        /// </summary>
        public Size MeasureString(
            string text,
            global::IxvoTran.Drawing.Font font,
            Size layoutArea,
            StringFormat stringFormat,
            out int charactersFitted,
            out int linesFilled)
        {
            charactersFitted = 0;
            linesFilled = 0;

            // Return empty size if there is no text to measure
            if (string.IsNullOrEmpty(text)) return new Size(0, 0);

            if (font == null) throw new System.ArgumentNullException("font");

            RectF layoutRect = new RectF(0, 0, (float)layoutArea.Width, (float)layoutArea.Height);
            var fontSize = this.ConfigureFont(font);

            var bitmapExportCanvas = this.GetBitmapExportCanvas();
            // Measurement needs the Skia font paint; without a Skia export canvas the result is
            // always zero size and zero counts.
            SKPaint paint = bitmapExportCanvas?.GetCanvasFontPaint();
            if (paint == null)
                return new Size(0, 0);

            var textAttributes = new StandardTextAttributes()
            {
                FontSize = fontSize,
                Font = this.Convert(font),
                HorizontalAlignment = this.GetHorizontalAlignment(stringFormat),
                VerticalAlignment = this.GetVerticalAlignment(stringFormat),
            };

            int lineCount = 0;
            int characterCount = 0;
            double stringWidth = 0;
            double stringHeight = 0;

            // The callback runs once per laid-out line; width is the widest line and height is one
            // font spacing per line, so three lines at spacing 16 measure 48 high.
            var layoutLine = new LayoutLineEx(
                (location, attributes, line, _, _, _, lineWidth) =>
                {
                    lineCount++;
                    characterCount += line.Length;
                    stringWidth = Math.Max(stringWidth, lineWidth);
                    stringHeight += paint.FontSpacing;
                });

            // Lines that fall outside the layout height are clipped and not counted, so
            // linesFilled and charactersFitted cover only what fits.
            using (var textRenderer = new WordWrapLine(text, layoutRect, textAttributes, layoutLine, TextFlow.ClipBounds, paint))
            {
                textRenderer.Initialize();
            }

            linesFilled = lineCount;
            charactersFitted = characterCount;
            // A small padding of 3 device units is added, expressed in logical units; with
            // UnitScale 2 this adds 1.5.
            stringWidth += 3.0 / UnitScale;

            return new Size(stringWidth, stringHeight);
        }
        
        /// <summary>
        /// Measures the character ranges set on the format (<see
        /// cref="StringFormat.SetMeasurableCharacterRanges"/>) as laid out on one line from the
        /// top left of the rectangle. A range outside the text measures empty, as does every
        /// range when there is no Skia export canvas to measure with.
        /// </summary>
        public RectF[] MeasureCharacterRanges(string text, global::IxvoTran.Drawing.Font font, Rect layoutRect, StringFormat format)
        {
            CharacterRange[] ranges = format.GetMeasurableCharacterRanges();
            RectF[] result = new RectF[ranges.Length];

            this.ConfigureFont(font);
            SKPaint paint = this.GetBitmapExportCanvas()?.GetCanvasFontPaint();
            if (paint == null)
                return result;

            for (int i = 0; i < ranges.Length; i++)
            {
                CharacterRange range = ranges[i];
                if (range.First < 0 || range.Length <= 0 || range.First + range.Length > text.Length)
                    continue;
                float x = paint.MeasureText(text.Substring(0, range.First));
                float width = paint.MeasureText(text.Substring(range.First, range.Length));
                result[i] = new RectF((float)layoutRect.X + x, (float)layoutRect.Y, width, paint.FontSpacing);
            }
            return result;
        }

        /// <summary>
        /// Retrieves the height of the given font in logical units.
        /// The height depends on the resolution of the respective graphics context.
        /// </summary>
        public double GetFontHeight(global::IxvoTran.Drawing.Font font)
        {
            // The returned value is the font size converted to drawing units, not a measured line
            // spacing.
            float fontSize = this.ConfigureFont(font);
            
            return fontSize;
        }

        /// <summary>
        /// Places a hyperlink for the next drawing operation. The hyperlink
        /// will be up to first call of the method EndHyperLink.
        /// </summary>
        public void BeginHyperLink(string hyperlink, string target)
        {
            // Not currently supported
        }

        /// <summary>
        /// Ends the current hyperlink.
        /// </summary>
        public void EndHyperLink()
        {
            // Not currently supported
        }

        private void ConfigureFill(Brush brush, Microsoft.Maui.Graphics.Rect bounds)
        {
            if (brush is SolidBrush solidBrush)
            {
                // Clearing the fill paint first keeps a previous gradient or image paint from
                // overriding the solid color.
                this.canvas.SetFillPaint(null, bounds);

                this.canvas.FillColor = solidBrush.Color;
                return;
            }

            if (brush is LinearGradientBrush linearBrush)
            {
                LinearGradientPaint linearGradientPaint = new LinearGradientPaint(
                    linearBrush.GetGradientStops(),
                    linearBrush.StartPoint,
                    linearBrush.EndPoint
                );
                RectF boundsF = bounds.GetRectF();
                this.canvas.SetFillPaint(linearGradientPaint, boundsF);
            }


            if (brush is PathGradientBrush pathBrush)
            {
                List<PaintGradientStop> stops = new List<PaintGradientStop>();
                for (int i = 0; i < pathBrush.Colors.Length; ++i)
                {
                    stops.Add(
                        new PaintGradientStop(
                            (float)pathBrush.Positions[i],
                            pathBrush.Colors[i]
                        )
                    );
                }

                // Only the first and last colors reach the radial paint; the stops built above are
                // not applied. Interpolation colors are placed from the boundary (0) to the
                // center (1), and the radial paint from its center (0) outwards.
                RadialGradientPaint radialGradientPaint = new RadialGradientPaint();
                radialGradientPaint.StartColor = pathBrush.Colors.First();
                radialGradientPaint.EndColor = pathBrush.Colors.Last();
                if (pathBrush.InterpolationColors != null)
                    radialGradientPaint.GradientStops = pathBrush.InterpolationColors.Colors
                        .Select((color, i) => new PaintGradientStop(1 - pathBrush.InterpolationColors.Positions[i], color))
                        .Reverse()
                        .ToArray();
                RectF boundsF = bounds.GetRectF();
                this.canvas.SetFillPaint(radialGradientPaint, boundsF);
            }

            if (brush is TextureBrush textureBrush)
            {
                ImagePaint imagePaint = new ImagePaint();
                imagePaint.Image = textureBrush.Image;
                RectF boundsF = bounds.GetRectF();
                this.canvas.SetFillPaint(imagePaint, boundsF);
            }

            if (brush is HatchBrush hatchBrush)
            {
                PatternPaint paint = hatchBrush.PatternPaint();
                // Hatch patterns are passed with empty bounds; their size does not follow the
                // filled shape.
                this.canvas.SetFillPaint(paint, RectF.Zero);
            }
        }

        /// <summary>
        /// Fills an interior of a rectangle with a Brush.
        /// </summary>
        public void FillRectangle(Brush brush, double x, double y, double width, double height)
        {
            this.FillRectangle(brush, new Rect(x, y, width, height));
        }

        /// <summary>
        /// Fills an interior of a rectangle with a Brush.
        /// </summary>
        public void FillRectangle(Brush brush, Rect rect)
        {
            ConfigureFill(brush, rect);

            // compensate DPI for hatch
            if (brush is HatchBrush)
            {
                var scale = DpiToScale();
                if (scale != 1.0)
                {
                    var mat = new MauiMatrix();
                    mat.Scale(scale, scale);
                    // The rectangle is scaled up by the same factor that ScaleTransform below
                    // removes, so it lands in the same place; scale 2 turns (10,10,5,5) into
                    // (20,20,10,10) drawn at 1/2.
                    var rect2 = mat.TransformRect(rect);
                    var state = Save();
                    ScaleTransform(1/scale, 1/scale);
                    canvas.FillRectangle(rect2);
                    Restore(state);
                    return;
                }
            }

            canvas.FillRectangle(rect);
        }

        /// <summary>
        /// Fills the interior of a polygon with a Brush.
        /// </summary>
        public void FillPolygon(Brush brush, IList<Point> points)
        {
            MauiGraphicsPath path = new MauiGraphicsPath();
            path.AddPolygon(points);

            this.ConfigureFill(brush, path.GetBounds());
            this.canvas.FillPath(path.MauiPath);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified
        /// by a coordinate pair, a width, and a height.
        /// </summary>
        public void FillEllipse(Brush brush, double x, double y, double width, double height)
        {
            this.FillEllipse(brush, new Rect(x, y, width, height));
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified
        /// by a coordinate pair, a width, and a height.
        /// </summary>
        public void FillEllipse(Brush brush, Rect rect)
        {
            this.ConfigureFill(brush, rect);
            this.canvas.FillEllipse(rect);
        }

        /// <summary>
        /// Fills the interior of a GraphicsPath object with a Brush.
        /// </summary>
        public void FillPath(Brush brush, IGraphicsPath path)
        {
            MauiGraphicsPath mauiPath = (MauiGraphicsPath)path;

            this.ConfigureFill(brush, mauiPath.GetBounds());
            this.canvas.FillPath(mauiPath.MauiPath, this.Convert(mauiPath.FillMode));
        }


        /// <summary>
        /// Returns the length of a unit x vector after the current transform, e.g. 2 when scaled by
        /// 2; rotation does not change it and non-uniform scaling uses only the x axis.
        /// </summary>
        private double DpiToScale()
        {
            IList<Point> pts = new Point[] { new Point(0, 0), new Point(1, 0) };
            this.currentState.TransformPoints(pts);

            return Utilities.Distance(pts[0], pts[1]);
        }

        /// <summary>
        /// Configures the platform drawing utility to use the specified properties when drawing lines.
        /// </summary>
        private void ConfigurePen(Pen pen)
        {
            double width = pen.Width;
            // Width 0 means a hairline: the stroke is set to one device pixel, e.g. 0.5 logical
            // units at scale 2.
            if (width == 0)
                width = 1f / this.DpiToScale();

            this.canvas.StrokeSize = (float)width;

            SolidBrush solidBrush = pen.Brush as SolidBrush;
            if (solidBrush != null)
                this.canvas.StrokeColor = solidBrush.Color;
            else
                this.canvas.StrokeColor = pen.Color;

            // Miter limit and line join are not set for PDF output, so that output keeps whatever
            // values the canvas already has.
            if (this.GraphicsType != GraphicsType.PDF)
            {
                this.canvas.MiterLimit = (float)pen.MiterLimit;

                switch (pen.LineJoin)
                {
                    case LineJoin.Miter:
                        this.canvas.StrokeLineJoin = Microsoft.Maui.Graphics.LineJoin.Miter;
                        break;
                    case LineJoin.Bevel:
                        this.canvas.StrokeLineJoin = Microsoft.Maui.Graphics.LineJoin.Bevel;
                        break;
                    case LineJoin.Round:
                        this.canvas.StrokeLineJoin = Microsoft.Maui.Graphics.LineJoin.Round;
                        break;
                    default:
                        this.canvas.StrokeLineJoin = Microsoft.Maui.Graphics.LineJoin.Miter;
                        break;
                }
            }

            // Dash lengths are fixed canvas values and do not follow the pen width; unknown styles
            // leave the previous pattern in place.
            switch (pen.DashStyle)
            {
                case DashStyle.Solid:
                    this.canvas.StrokeDashPattern = null;
                    break;
                case DashStyle.Dash:
                    this.canvas.StrokeDashPattern = new float[] { 5f, 5f };
                    break;
                case DashStyle.Dot:
                    this.canvas.StrokeDashPattern = new float[] { 1f, 4f };
                    break;
                case DashStyle.DashDot:
                    this.canvas.StrokeDashPattern = new float[] { 5f, 4f, 1f, 4f };
                    break;
                case DashStyle.DashDotDot:
                    this.canvas.StrokeDashPattern = new float[] { 5f, 4f, 1f, 4f, 1f, 4f };
                    break;
                case DashStyle.Custom:
                    if (pen.DashPattern != null)
                        this.canvas.StrokeDashPattern = pen.DashPattern
                            .Select(p => (float)p)
                            .ToArray();
                    else
                        this.canvas.StrokeDashPattern = null;
                    break;
            }

            // The offset is given in pen widths, as the dash lengths are.
            this.canvas.StrokeDashOffset = (float)(pen.DashOffset * Math.Max(width, 1));

            // Only the start cap is applied, and it serves as the cap for both line ends.
            this.canvas.StrokeLineCap = pen.StartCap;
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        public void DrawRectangle(Pen pen, double x, double y, double width, double height)
        {
            this.DrawRectangle(pen, new Rect(x, y, width, height));
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        public void DrawRectangle(Pen pen, Rect rect)
        {
            this.ConfigurePen(pen);

            this.canvas.DrawRectangle(rect);
        }

        /// <summary>
        /// Draws a specified polyline.
        /// </summary>
        public void DrawPolygon(Pen pen, IList<Point> points)
        {
            this.ConfigurePen(pen);

            MauiGraphicsPath path = new MauiGraphicsPath();
            path.AddPolygon(points);

            this.canvas.DrawPath(path.MauiPath);
        }

        /// <summary>
        /// Draws a line connecting two points.
        /// </summary>
        public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
        {
            this.DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
        }

        /// <summary>
        /// Draws a line connecting two points.
        /// </summary>
        public void DrawLine(Pen pen, Point p1, Point p2)
        {
            this.ConfigurePen(pen);

            this.canvas.DrawLine(p1.GetPointF(), p2.GetPointF());
        }

        /// <summary>
        /// Draws a sequence of connected lines defined by an array of Point structures.
        /// </summary>
        public void DrawLines(Pen pen, IList<Point> points)
        {
            // Fewer than two points cannot form a segment, so nothing is drawn and the pen is not
            // configured.
            if (points.Count < 2)
                return;
            
            this.ConfigurePen(pen);

            MauiGraphicsPath path = new MauiGraphicsPath();
            path.AddLines(points);

            this.canvas.DrawPath(path.MauiPath);
        }
        

        /// <summary>
        /// Draws the outline of an ellipse.
        /// </summary>
        public void DrawEllipse(Pen pen, double x, double y, double width, double height)
        {
            this.DrawEllipse(pen, new Rect(x, y, width, height));
        }

        /// <summary>
        /// Draws the outline of an ellipse.
        /// </summary>
        public void DrawEllipse(Pen pen, Rect rect)
        {
            this.ConfigurePen(pen);
            this.canvas.DrawEllipse(rect);
        }


        /// <summary>
        /// Draws a Bezier spline defined by four ordered pairs which represent
        /// the start point, end point, and two control points.
        /// </summary>
        public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4)
        {
            this.ConfigurePen(pen);

            MauiGraphicsPath path = new MauiGraphicsPath();
            path.AddBezier(p1, p2, p3, p4);

            this.canvas.DrawPath(path.MauiPath);
        }

        /// <summary>
        /// Draws a sequence of Bezier curve segments defined by an array of points.
        /// </summary>
        public void DrawBeziers(Pen pen, IList<Point> points)
        {
            this.ConfigurePen(pen);

            MauiGraphicsPath path = new MauiGraphicsPath();
            path.AddBeziers(points);

            this.canvas.DrawPath(path.MauiPath);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse.
        /// </summary>
        public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.ConfigurePen(pen);

            // A full 360 sweep would have identical start and end angles and draw nothing, so the
            // end stops just short of a full turn.
            if (sweepAngle == 360)
                this.canvas.DrawArc(
                    (float)x, (float)y, (float)width, (float)height,
                    -(float)startAngle, -(float)(startAngle + 359.999), true, false);
            else
                this.canvas.DrawArc(new Rect(x, y, width, height),
                    -(float)startAngle, -(float)(sweepAngle + startAngle), (sweepAngle >= 0), false);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse.
        /// </summary>
        public void DrawArc(Pen pen, Rect rect, double startAngle, double sweepAngle)
        {
            this.ConfigurePen(pen);

            if (sweepAngle == 360)
                this.canvas.DrawArc(rect, -(float)startAngle, -(float)(startAngle + 359.999), true, false);
            else
                this.canvas.DrawArc(rect, -(float)startAngle, -(float)(sweepAngle + startAngle), (sweepAngle >= 0), false);
        }

        /// <summary>
        /// Draws a filled ellipse centered at a given point.
        /// </summary>
        public void DrawPoint(SolidBrush brush, double x, double y, double size)
        {
            // The point is centered on (x, y), so a size of 4 fills the ellipse from x-2 to x+2.
            this.FillEllipse(brush, x - (size / 2.0), y - (size / 2.0), size, size);
        }

        /// <summary>
        /// Draws a GraphicsPath object.
        /// </summary>
        public void DrawPath(Pen pen, IGraphicsPath path)
        {
            this.ConfigurePen(pen);

            MauiGraphicsPath mauiPath = (MauiGraphicsPath)path;
            this.canvas.DrawPath(mauiPath.MauiPath);
        }
        
        private float ConfigureFont(global::IxvoTran.Drawing.Font font)
        {
            this.canvas.Font = this.Convert(font);

            // Pixel-unit fonts are used unchanged; other units are converted by the ratio of
            // pixels to that unit per inch and, unless exporting through Skia, divided by
            // UnitScale.
            double fontToPixel = 1;
            if (font.Unit != GraphicsUnit.Pixel)
            {
                double pixelsPerInch = Utilities.UnitsPerInch(GraphicsUnit.Pixel);

                double unitPerInch = Utilities.UnitsPerInch(font.Unit);

                fontToPixel = pixelsPerInch / unitPerInch;
                if (!RenderingOptions.RenderingWithSkiaBitmapExport)
                {
                    fontToPixel /= this.UnitScale;
                }
            }

            float fontSize = (float)(font.Size * fontToPixel);

            this.canvas.FontSize = fontSize;

            // The typeface must be registered on the Skia canvas before the font paint is read, or
            // measurement and layout would use another face.
            FontManager.Apply(GetBitmapExportCanvas(), font.Name);
            return fontSize;
        }

        private void ConfigureFontColor(Brush brush)
        {
            SolidBrush solidBrush = brush as SolidBrush;
            if (solidBrush != null)
            {
                this.canvas.FontColor = solidBrush.Color;
                return;
            }

            LinearGradientBrush linearBrush = brush as LinearGradientBrush;
            if (linearBrush != null)
            {
                // Gradients cannot color text here, so their first color is used; other brush
                // types leave the previous font color.
                this.canvas.FontColor = linearBrush.Colors[0];
            }

            PathGradientBrush pathGrBrush = brush as PathGradientBrush;
            if (pathGrBrush != null)
            {
                this.canvas.FontColor = pathGrBrush.Colors[0];
            }
        }
        
        /// <summary>
        /// Draws a specified text string at a specified location with a specified Brush and Font.
        /// </summary>
        public void DrawString(string text, global::IxvoTran.Drawing.Font font, Brush brush, double x, double y)
        {

            this.DrawString(text, font, brush, new Point(x, y), null);
        }

        /// <summary>
        /// Draws a specified text string at a specified location with a specified Brush and Font.
        /// </summary>
        public void DrawString(
            string text,
            global::IxvoTran.Drawing.Font font,
            Brush brush,
            Point location,
            StringFormat format)
        {
            if (string.IsNullOrEmpty(text))
                return;

            this.ConfigureFont(font);
            this.ConfigureFontColor(brush);

            if (format == null)
            {
                format = new StringFormat();
                format.ClipText = false;
            }
            else
            {
                // The caller's format is copied so the disabled wrap and clip flags do not leak
                // back to it.
                format = new StringFormat(format);
                format.WrapText = false;
                format.ClipText = false;
            }

            // Width is padded by 1000 so a single line is never cut by the layout rectangle;
            // alignment offsets below use this padded width, so centered text moves by half of it
            // as well.
            Size textSize = this.MeasureString(text, font);
            textSize.Width += 1000;

            // A minimum height of 5 keeps the layout rectangle from being empty when measurement
            // returns zero.
            textSize.Height = Math.Max(textSize.Height, 5);

            if (format.Alignment == StringAlignment.Center)
                location.X -= textSize.Width / 2;
            else if (format.Alignment == StringAlignment.Far)
                location.X -= textSize.Width;

            if (format.LineAlignment == StringAlignment.Center)
                location.Y -= textSize.Height / 2;
            else if (format.LineAlignment == StringAlignment.Far)
                location.Y -= textSize.Height;

            this.DrawString(text, font, brush, new Rect(location, textSize), format);
        }

        /// <summary>
        /// Draws a specified text string at a specified location with a specified Brush and Font.
        /// </summary>
        public void DrawString(string text, global::IxvoTran.Drawing.Font font, Brush brush, Rect rect)
        {
            this.DrawString(text, font, brush, rect, StringFormat.Default);
        }

        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects
        /// using the formatting attributes of the specified StringFormat.
        /// </summary>
        public void DrawString(string text, global::IxvoTran.Drawing.Font font, Brush brush, Rect rect, StringFormat format)
        {
            if (RenderingOptions.RenderingWithSkiaBitmapExport)
            { // to maintain accurate font representation
                // Text is laid out at device size and the transform scaled down, so glyph sizes
                // round at the output resolution; the rectangle is scaled up by UnitScale to
                // match.
                var state = Save();
                rect.X *= UnitScale;
                rect.Y *= UnitScale;
                rect.Width *= UnitScale;
                rect.Height *= UnitScale;
                ScaleTransform(1 / UnitScale, 1 / UnitScale);
                MauiDraw(text, font, brush, rect, format);
                Restore(state);
            }
            else
                MauiDraw(text, font, brush, rect, format);
        }
        
        private HorizontalAlignment GetHorizontalAlignment(StringFormat format)
        {
            HorizontalAlignment hAlign = HorizontalAlignment.Left;
            switch (format.Alignment)
            {
                case StringAlignment.Near:
                    hAlign = HorizontalAlignment.Left;
                    break;
                case StringAlignment.Center:
                    hAlign = HorizontalAlignment.Center;
                    break;
                case StringAlignment.Far:
                    hAlign = HorizontalAlignment.Right;
                    break;
            }

            return hAlign;
        }

        private VerticalAlignment GetVerticalAlignment(StringFormat format)
        {
            VerticalAlignment vAlign = VerticalAlignment.Top;

            switch (format.LineAlignment)
            {
                case StringAlignment.Near:
                    vAlign = VerticalAlignment.Top;
                    break;
                case StringAlignment.Center:
                    vAlign = VerticalAlignment.Center;
                    break;
                case StringAlignment.Far:
                    vAlign = VerticalAlignment.Bottom;
                    break;
            }

            return vAlign;
        }
        
        private void MauiDraw(string text, global::IxvoTran.Drawing.Font font, Brush brush, Rect rect, StringFormat format)
        {
            var fontSize = ConfigureFont(font);
            this.ConfigureFontColor(brush);

            HorizontalAlignment hAlign = this.GetHorizontalAlignment(format);
            VerticalAlignment vAlign = this.GetVerticalAlignment(format);

            var bitmapExportCanvas = this.GetBitmapExportCanvas();
            // Without a Skia export canvas the platform's own string drawing is used, and the wrap
            // and clip flags are not applied.
            if (bitmapExportCanvas == null)
            {
                // text drawn with default DrawString in the canvas
                this.canvas.DrawString(text, rect, hAlign, vAlign);
                return;
            }

            // draw with our LayoutLines implementation, using the canvas font paint
            // to get the correct typeface
            SKPaint paint = bitmapExportCanvas.GetCanvasFontPaint();
            // Without a font paint nothing is drawn.
            if (paint == null)
                return;

            var textAttributes = new StandardTextAttributes()
            {
                FontSize = fontSize,
                Font = this.Convert(font),
                HorizontalAlignment = hAlign,
                VerticalAlignment = vAlign,
            };

            var layoutLine = new LayoutLineEx(
                (location, attributes, line, _, _, _, lineWidth) =>
                {
                    // A line wider than the rectangle ends with an ellipsis at the last character
                    // that fits, for every ellipsis trimming, and keeps its alignment.
                    if (format.Trimming >= StringTrimming.EllipsisCharacter && lineWidth > rect.Width)
                    {
                        line = TrimWithEllipsis(line, (float)rect.Width, paint);
                        float trimmed = lineWidth - paint.MeasureText(line);
                        if (hAlign == HorizontalAlignment.Center)
                            location.X += trimmed / 2;
                        else if (hAlign == HorizontalAlignment.Right)
                            location.X += trimmed;
                    }
                    bitmapExportCanvas.Canvas.DrawText(line, location.X, location.Y, paint);
                });
            // ClipText decides whether lines beyond the rectangle are dropped or still drawn.
            var textFlow = format.ClipText ? TextFlow.ClipBounds : TextFlow.OverflowBounds;
            using (var textRenderer = new WordWrapLine(text, (RectF)rect, textAttributes, layoutLine, textFlow, paint))
            {
                textRenderer.CanWrap = format.WrapText;
                textRenderer.Initialize();
            }
        }

        private static string TrimWithEllipsis(string line, float width, SKPaint paint)
        {
            const string ellipsis = "...";
            int length = line.Length;
            while (length > 0 && paint.MeasureText(line.Substring(0, length) + ellipsis) > width)
                length--;
            return line.Substring(0, length) + ellipsis;
        }

        /// <summary>
        /// Draws a sample string at a fixed location.
        /// </summary>
        public void TestDrawString()
        {
            this.canvas.Font = new Microsoft.Maui.Graphics.Font("serif", 400, FontStyleType.Normal);
            this.canvas.FontSize = 12;

            this.canvas.DrawString("check", 22, 22, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Draws an image at the specified location.
        /// </summary>
        public void DrawImage(IImage image, double x, double y)
        {
            this.canvas.DrawImage(image, (float)x, (float)y, image.Width, image.Height);
        }

        /// <summary>
        /// Draws an image at the specified location.
        /// </summary>
        public void DrawImage(IImage image, Rect rect)
        {
            this.canvas.DrawImage(image, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        /// <summary>
        /// Draws an image aligned in a rectangle at the specified location.
        /// </summary>
        public void DrawImage(IImage image, Rect rect, ImageAlign imageAlign, double rotationAngle, Point pivot)
        {
            var origRect = rect;

            double dx = 0.0,
                dy = 0.0;
            int tileX = 0,
                tileY = 0;
            int width = (int)image.Width;
            int height = (int)image.Height;

            // A size of -1 marks an image whose dimensions are unavailable, so nothing is drawn.
            if (width == -1 || height == -1)
                return;

            // Image pixel sizes are converted to logical units by UnitScale, e.g. 200 pixels at
            // UnitScale 2 take 100 units.
            double widthScale = width / this.UnitScale;
            double heightScale = height / this.UnitScale;

            double rectCenterX = rect.X + rect.Width / 2.0;
            double rectCenterY = rect.Y + rect.Height / 2.0;

            switch (imageAlign)
            {
                case ImageAlign.TopLeft:
                    dx = rect.Left;
                    dy = rect.Top;
                    break;

                case ImageAlign.BottomLeft:
                    dx = rect.Left;
                    dy = rect.Bottom - heightScale;
                    break;

                case ImageAlign.TopRight:
                    dx = rect.Right - widthScale;
                    dy = rect.Top;
                    break;

                case ImageAlign.BottomRight:
                    dx = rect.Right - widthScale;
                    dy = rect.Bottom - heightScale;
                    break;

                case ImageAlign.Center:
                    dx = rectCenterX - widthScale / 2.0;
                    dy = rectCenterY - heightScale / 2.0;
                    break;

                case ImageAlign.TopCenter:
                    dx = rectCenterX - widthScale / 2.0;
                    dy = rect.Top;
                    break;

                case ImageAlign.BottomCenter:
                    dx = rectCenterX - widthScale / 2.0;
                    dy = rect.Bottom - heightScale;
                    break;

                case ImageAlign.MiddleLeft:
                    dx = rect.Left;
                    dy = rectCenterY - heightScale / 2.0;
                    break;

                case ImageAlign.MiddleRight:
                    dx = rect.Right - widthScale;
                    dy = rectCenterY - heightScale / 2.0;
                    break;

                case ImageAlign.Fit:
                case ImageAlign.FitLeft:
                case ImageAlign.FitTop:
                case ImageAlign.FitRight:
                case ImageAlign.FitBottom:

                    double rectHeight = rect.Height;
                    double rectWidth = rect.Width;

                    // A zero-height rectangle skips fitting, so dx and dy stay 0 and the image is
                    // drawn at its natural size at the origin.
                    if (!DoubleUtils.IsZero(rectHeight))
                    {
                        double rectRatio = rectWidth / rectHeight;
                        double imageRatio = widthScale / heightScale;

                        // A wider rectangle than the image fills the height; for a 200x100 rect
                        // and a 100x100 image the image becomes 100x100 centered horizontally at
                        // x+50.
                        if (rectRatio > imageRatio)
                        {
                            // expand by width
                            heightScale = rectHeight;
                            widthScale = imageRatio * heightScale;

                            dy = rect.Top;
                            dx = rectCenterX - widthScale / 2.0;

                            if (imageAlign == ImageAlign.FitLeft)
                                dx = rect.Left;
                            else if (imageAlign == ImageAlign.FitRight)
                                dx = rect.Right - widthScale;
                        }
                        else
                        {
                            // expand by height
                            widthScale = rectWidth;

                            if (!DoubleUtils.IsZero(imageRatio))
                            {
                                heightScale = widthScale / imageRatio;
                                dx = rect.Left;
                                dy = rectCenterY - heightScale / 2.0;

                                if (imageAlign == ImageAlign.FitTop)
                                    dy = rect.Top;
                                else if (imageAlign == ImageAlign.FitBottom)
                                    dy = rect.Bottom - heightScale;
                            }
                        }
                    }

                    break;

                case ImageAlign.Stretch:
                    widthScale = rect.Width;
                    heightScale = rect.Height;
                    dx = rect.Left;
                    dy = rect.Top;
                    break;

                case ImageAlign.Tile:
                    dx = rect.Left;
                    dy = rect.Top;
                    // One extra tile per axis covers the partial remainder; tiles are not clipped,
                    // so the last row and column may overdraw past the rectangle.
                    tileX = (int)(rect.Width / widthScale) + 1;
                    tileY = (int)(rect.Height / heightScale) + 1;
                    break;
            }
            

            // The canvas state is saved directly, so the rotation and clip below are undone by
            // RestoreState while currentState keeps the rotation.
            this.canvas.SaveState();

            if (!DoubleUtils.IsZero(rotationAngle))
            {
                // Translating to the pivot and back makes the rotation turn around the pivot
                // instead of the origin.
                this.TranslateTransform(pivot.X, pivot.Y);
                this.RotateTransform(rotationAngle);
                this.TranslateTransform(-pivot.X, -pivot.Y);
            }

            if (imageAlign == ImageAlign.Tile)
            {
                for (int i = 0; i < tileX; i++)
                {
                    for (int j = 0; j < tileY; j++)
                    {
                        Rect dstRect = new Rect(
                            dx + i * widthScale, 
                            dy + j * heightScale,
                            widthScale, 
                            heightScale);
                        this.canvas.DrawImage(image, (float)dstRect.X, (float)dstRect.Y, (float)dstRect.Width, (float)dstRect.Height);
                    }
                }
            }
            else
            {
                Size size = this.GetImageSize(image);
                rect.X = 0;
                rect.Y = 0;

                rect.Size = size;

                if (imageAlign == ImageAlign.Fit)
                {
                    rect.Width = widthScale;
                    rect.Height = heightScale;
                }

                // The destination starts from the image size mapped through the device transform;
                // Stretch and Fit override it, other alignments keep that size.
                Rect dest = Utilities.DeviceToDoc(this, rect);

                if (imageAlign == ImageAlign.Stretch)
                    dest = origRect;

                if (imageAlign == ImageAlign.Fit)
                {
                    dest.Width = widthScale;
                    dest.Height = heightScale;
                }

                dest.X = 0 + dx;
                dest.Y = 0 + dy;

                // Clipping to the original rectangle cuts off parts of aligned images larger than
                // their box.
                this.canvas.ClipRectangle(origRect);

                // Size is rounded up to whole units so fractional sizes do not leave a gap at the
                // image edge.
                Size calcSize = new Size(Math.Ceiling(dest.Width), Math.Ceiling(dest.Height));
                dest.Size = calcSize;
                
                this.canvas.DrawImage(image,
                    (float)dest.X, (float)dest.Y, (float)dest.Width, (float)dest.Height);
            }

            this.canvas.RestoreState();
        }

        /// <summary>
        /// Draws a cardinal spline through a specified array of Point structures.
        /// </summary>
        public void DrawCurve(Pen pen, Point[] points)
        {
            CardinalSpline curve = new CardinalSpline(new List<Point>(points));
            curve.Draw(this, pen);
        }

        /// <summary>
        /// Gets or sets the logical resolution on the X axis.
        /// </summary>
        public double DpiX
        {
            get { return this.dpiX; }
            set { this.dpiX = value; }
        }

        /// <summary>
        /// Gets or sets the logical resolution on the Y axis.
        /// </summary>
        public double DpiY
        {
            get { return this.dpiY; }
            set { this.dpiY = value; }
        }

        /// <summary>
        /// Obsolete. No support for stroking pen with width equal to 0.
        /// </summary>
        public bool SupportsPenWidth0
        {
            get { return true; }
        }
        
        /// <summary>
        /// Gets the current world transformation matrix of the graphics context.
        /// </summary>
        public IMatrix Transform
        {
            get { return this.currentState; }
        }

        private MauiMatrix currentState;
        private Stack<MauiMatrix> stateStack;

        private double dpiX = 96, dpiY = 96;

        // Enables access to the raw SKElement to save the image
        private SkiaBitmapExportContextEx skiaBitmapExportContext;

        /// <summary>
        /// Gets or sets the unit of the page; kept for the caller, since this flavour scales the
        /// page through the transform and <see cref="UnitScale"/>.
        /// </summary>
        public GraphicsUnit PageUnit { get; set; } = GraphicsUnit.Pixel;

        /// <summary>
        /// Gets or sets the scale of the page; kept for the caller, as <see cref="PageUnit"/> is.
        /// </summary>
        public double PageScale { get; set; } = 1;

        /// <summary>
        /// Gets or sets whether the canvas antialiases (AntiAlias does); it starts as the canvas
        /// does, antialiased.
        /// </summary>
        public SmoothingMode SmoothingMode
        {
            get { return this.smoothingMode; }
            set
            {
                this.smoothingMode = value;
                this.canvas.Antialias = value == SmoothingMode.AntiAlias;
            }
        }
        private SmoothingMode smoothingMode = SmoothingMode.AntiAlias;

        public bool EnableAntialiasing
        {
            get { return this.enableAntialiasing; }
            set { this.enableAntialiasing = value; }
        }
        private bool enableAntialiasing;

        public IImage CreateImage(IGraphicsPath clip = null)
        {
            if (this.skiaBitmapExportContext == null)
                return null;

            // The bitmap is encoded to a stream and read back, so the returned image is a snapshot
            // of what was drawn so far.
            using var memoryOutputStream = new MemoryStream();
            this.skiaBitmapExportContext.WriteToStream(memoryOutputStream);
            memoryOutputStream.Seek(0, SeekOrigin.Begin);
            return SkiaImage.FromStream(memoryOutputStream);
        }

        public  IImage ClipImage(IImage sourceImage, Point[] clipPoly)
        {
            var clip = new MauiGraphicsPath();
            clip.AddPolygon(clipPoly);
            return this.ClipImage(sourceImage, clip);
        }

        public IImage ClipImage(IImage sourceImage, IGraphicsPath clip)
        {
            if (sourceImage == null)
                throw new NullReferenceException("sourceImage");

            if (clip != null)
            {
                // The clip stays in effect on this context after the method returns, and the
                // snapshot includes everything drawn before, not only the source image.
                this.SetClip(clip, CombineMode.Intersect);
                this.DrawImage(sourceImage, 0, 0);
                return this.CreateImage();
            }
            else
            {
                return sourceImage;
            }
        }

        /// <summary>
        /// Pushes a value for uniform opacity. The alpha values of pen and brush colors are multiplied
        /// by this value when rendering. You must call a matching PopOpacity to restore previous level.
        /// </summary>
        /// <param name="opacity">Opacity value in the range from 0 to 1.</param>
        public void PushOpacity(double opacity)
        {
            // The new value replaces the canvas alpha rather than multiplying the current one.
            this.canvas.Alpha = (float)opacity;
            this.opacityStack.Push(opacity);
        }

        /// <summary>
        /// Restors previous opacity value.
        /// </summary>
        public void PopOpacity()
        {
            // Popping more times than pushed throws because the stack is empty.
            this.opacityStack.Pop();
            if (this.opacityStack.Count == 0)
                this.canvas.Alpha = 1.0f;
            else
                this.canvas.Alpha = (float)this.opacityStack.Peek();
        }

        /// <summary>
        /// Only the export context is disposed; the canvas passed to the constructor is left to its
        /// owner.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.skiaBitmapExportContext != null)
            {
                this.skiaBitmapExportContext.Dispose();
                this.skiaBitmapExportContext = null;
            }
        }
        
        public GraphicsType GraphicsType { get; set; }

        /// <summary>
        /// Number of device units per logical unit; it scales fonts, image sizes and measurement
        /// padding.
        /// </summary>
        public double UnitScale { get; set; } = 1.0;
    }
}
