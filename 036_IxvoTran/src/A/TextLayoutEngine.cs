/*
 * Turns SVG text elements into WPF glyph geometry in two passes. LayoutText measures and places
 * each span and stores its geometry, size, bounds and decorations on the span object; DrawText
 * later draws what was stored. The running pen position, the summed DX/DY offsets, the last line
 * offset, the last path point and the last non-identity transform live in fields and carry over
 * from one element to the next. Elements must therefore be laid out in order with one engine
 * instance. Spans on a path are handed to SvgHelper.LU, which returns the point where the next
 * span continues, while other spans are built here with FormattedText. Nested text elements are
 * handled by recursion in both passes, and a list of processed elements stops an element from
 * being laid out twice by the same instance.
 */
namespace A {
    using System;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Svg;
    using System.Collections;
    using System.IO;

    using System.Windows.Shapes;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    using System.Windows.Media.Media3D;
    using System.Windows.Resources;
    using System.Globalization;
    using System.Windows.Media.Animation;

    internal class TextLayoutEngine {
        /// <summary>
        /// Last point reached on a text path. It starts at NaN, can be seeded from the path start,
        /// and is then replaced by whatever SvgHelper.LU returns for each path span.
        /// </summary>
        Point pathPoint;
        /// <summary>
        /// Running pen position shared by all spans and elements. Each plain span moves it right by
        /// its measured width, and each element either restarts it from X/Y or moves it up by
        /// lineOffset.
        /// </summary>
        Point position;
        /// <summary>
        /// Sums of every DX and DY seen by this instance, never reset. If two elements each have a
        /// DX of 5, the second is laid out with offsetX 10.
        /// </summary>
        double offsetX;
        double offsetY;
        /// <summary>
        /// Vertical step for the current element: its own text height, or its container's height
        /// minus its own.
        /// </summary>
        double lineOffset;
        /// <summary>
        /// Elements already laid out, checked with ArrayList.Contains before any work is done.
        /// </summary>
        ArrayList processed;
        /// <summary>
        /// Last non-identity element transform; an element whose own transform is identity reuses
        /// the one left by an earlier element.
        /// </summary>
        System.Windows.Media.Matrix transform;

        public TextLayoutEngine(Svg document) {
            this.processed = new ArrayList();
            pathPoint = new Point(double.NaN, double.NaN);
            position = new Point(double.NaN, double.NaN);
            transform = new System.Windows.Media.Matrix();
            offsetX = 0; offsetY = 0;
        }

        /// <summary>
        /// Lays out one text element and, through recursion, its nested text elements. Results are
        /// written into each span (Size, Indent, Position, Bounds, Paths, DecorBack, DecorFront)
        /// rather than drawn. The cast throws InvalidCastException for elements that are not
        /// SvgText.
        /// </summary>
        internal void LayoutText(DrawingContext context, SvgElement element) {   
           
                SvgText svgText = (SvgText)element;
                // An element already laid out by this instance, for example as a nested child,
                // returns at once so its spans do not collect a second copy of their geometry.
                if (processed.Contains(svgText)) {
                    return;
                }

                // With no spans nothing is measured, and the offsets, position and transform stay
                // as they were.
                if (svgText.SpanElements.Count==0) {
                    return;
                }

                // The offsets are added before any span is placed, so this element's own DX/DY
                // already applies to its first span.
                offsetX += svgText.DX;
                offsetY += svgText.DY;

                FormattedText formattedText = new FormattedText(svgText.GetText(),
                        System.Globalization.CultureInfo.CurrentCulture,
                        System.Windows.FlowDirection.LeftToRight,
                        new Typeface(svgText.FontFamily.Source),
                        svgText.FontSize,
                        svgText.Brush);
                // Example: a container text 20 units high around an inner element 14 high gives
                // lineOffset 6; a top-level element uses its own height.
                if (svgText.TextContainer == null) {
                    lineOffset = formattedText.Height;
                }
                else{
                    SvgText textContainer = svgText.TextContainer;
                    FormattedText textHeightContainer = new FormattedText(textContainer.GetText(),
                            System.Globalization.CultureInfo.CurrentCulture,
                            System.Windows.FlowDirection.LeftToRight,
                            new Typeface(textContainer.FontFamily.Source),
                            textContainer.FontSize,
                            textContainer.Brush);
                    lineOffset = textHeightContainer.Height - formattedText.Height;
                }

                // If either positioning attribute is present, the pen restarts at (X, Y -
                // Font.FontSize). Otherwise it moves up by lineOffset from where the previous span
                // ended, and a NaN position stays NaN.
                if (svgText.Attributes[KSI.I(24)] != null || svgText.Attributes[KSI.I(27)] != null) {
                    position = new Point(svgText.X, svgText.Y - svgText.Font.FontSize);
                } else {
                    position = new Point(position.X, position.Y-lineOffset);
                }
                // The first figure's start point is taken only when the MFI.U check on pathPoint
                // passes; otherwise the point returned for the previous path span is kept, so
                // consecutive spans continue along the path.
                if (svgText.Path != null && MFI.U(pathPoint))

                    // Need to calculate flattened path geometry
                    pathPoint = svgText.Path.GetFlattenedPathGeometry().Figures[0].StartPoint;

                // Combines inherited and own commands. An element with no transform commands gets
                // identity and keeps the previous element's transform.
                Matrix elementTransform = TransformParser.GetTransform((SvgElement)svgText,true,false);
                if (!elementTransform.IsIdentity) {
                    transform = elementTransform;
                    
                }

                // Marked before the children are visited, so a recursion that comes back to this
                // element stops at the check above.
                processed.Add(svgText);

                // Children are handled in order: AFI spans are measured and placed, nested SvgText
                // elements recurse with the same shared state, and anything else is ignored.
                foreach (object child in svgText.SpanElements) {

                    if (child is AFI) {
                        AFI span = (AFI)child;
                      

                        String text = span.Text;
                        FormattedText spanText = new FormattedText(text,
                            System.Globalization.CultureInfo.CurrentCulture,
                            System.Windows.FlowDirection.LeftToRight,
                            new Typeface(svgText.FontFamily.Source),
                            svgText.FontSize,
                            svgText.Brush);

                        // Measured with the parent element's font, size and brush. Size is kept
                        // from the first layout when already set, but this local size drives the
                        // position advance below.
                        Size size = new Size(spanText.Width, spanText.Height);
                       

                        if (!span.SizeIsSet) {
                            span.Size = size;
                        }

                        PathGeometry pathGeometry = new PathGeometry();
                        double textIndent = 0;

                        bool widthSp = false;
                        bool widthDX = false;
                        // An empty span text measures an empty string. The measured first letter is not
                        // used, because the indent is always reset to 0 below.
                        FormattedText indentFirstLetter = new FormattedText(text.Substring(0, Math.Min(1, text.Length)),
                            System.Globalization.CultureInfo.CurrentCulture,
                            System.Windows.FlowDirection.LeftToRight,
                            new Typeface(svgText.FontFamily.Source),
                            svgText.FontSize,
                            svgText.Brush);
                        textIndent = 0;

                        // Indent is written only once, so later layouts keep the first value
                        // stored here.
                        if (!span.IndentIsSet) {
                            span.Indent = textIndent;

                        }
                        
                        

                        // The choice below only sets which way the indent is applied; with
                        // textIndent 0, both branches leave point equal to position.
                        Point point = position;
                        SvgText textPrevious = SvgHelper.NU(svgText);
                        // widthDX is chosen in four cases: the element is Multiplied; the first
                        // positioning attribute is set and this is the first span; the element is
                        // its container's first child; or SvgHelper.NU returns a different element
                        // whose first child is this one. Otherwise widthSp is chosen.
                        if (svgText.Multiplied || (svgText.Attributes[KSI.I(24)] != null && child == svgText.SpanElements[0] || (svgText.TextContainer != null && svgText.TextContainer.SpanElements[0] == (object)svgText || textPrevious != svgText && textPrevious.SpanElements[0] == (object)svgText))) {
                            widthDX = true;
                        }
                        else{
                            widthSp = true;
                        
                        }
                        
                        
                        // Text equal to KSI.I(149) clears widthDX. If widthDX had been chosen,
                        // neither branch below runs and point stays at position.
                        if (text == KSI.I(149)) {
                            widthDX = false;
                        
                        }
                        if (widthDX) {
                            point = new Point(position.X - textIndent, position.Y);
                        }
                        if (widthSp) {
                            point = new Point(position.X + textIndent, position.Y);
                        }

                        // Path spans skip the plain branch entirely: no Position, decoration or
                        // pen advance is computed for them here.
                        if (svgText.Path != null) {
                            // KSI.I(144) is put before the text only when pathPoint no longer
                            // equals the start of the first flattened figure.
                            if (pathPoint != svgText.Path.GetFlattenedPathGeometry().Figures[0].StartPoint) {
                                text = KSI.I(144) + text;
                            }

                            // The returned point becomes pathPoint for the next path span; the
                            // vertical offset passed is offsetY minus lineOffset.
                            pathPoint = SvgHelper.LU(context, text, span, svgText.Font, svgText.Pen, svgText.Brush, svgText.Rotate, svgText.Path, pathPoint, offsetX, offsetY - lineOffset);

                        }
                        else {
                            // Position is fixed at the first layout, and the geometry and
                            // decorations below use span.Position, not the freshly computed point.
                            if (!span.PositionIsSet) {
                                span.Position = new Point(point.X, point.Y);
                            }
                            SvgTextDecoration decorEverything = null;
                            Point posDecor = new Point(double.NaN, double.NaN);
                            Point posDecor1 = new Point(double.NaN, double.NaN);

                           
                           
                            if (svgText.Decoration != null) {

                                decorEverything = svgText.Decoration;
                                // Both decoration anchors add the offsets and Indent. posDecor
                                // sits one font size below Position and posDecor1 half a font size
                                // below. Example: Position (10, 50), FontSize 20 and zero offsets
                                // give (10, 70) and (10, 60).
                                posDecor = new Point(span.Position.X + offsetX + span.Indent, span.Position.Y+svgText.FontSize + offsetY);
                                posDecor1 = new Point(span.Position.X + offsetX + span.Indent, span.Position.Y+svgText.FontSize/2 + offsetY);
                            }

                            if (decorEverything != null) {
                                if (decorEverything.TextDecoration == KSI.I(2822)) {

                                    PathGeometry pathGeometryUnderline = new PathGeometry();
                                    // The bar is FontSize * 0.05 thick, so a 20-unit font gives a
                                    // 1-unit bar. It spans the stored Size width plus Indent and
                                    // is kept as DecorBack, which DrawText paints before the
                                    // glyphs.
                                    pathGeometryUnderline.AddGeometry(new RectangleGeometry(new Rect(posDecor, new Size(span.Size.Width + span.Indent, (svgText.FontSize * 0.05f)))));

                                    span.DecorBack = pathGeometryUnderline.Clone();
                                }
                                

                            }





                            // Rebuilt from text, which in this branch is the span text unchanged,
                            // so the geometry matches the measured size.
                            spanText = new FormattedText(text,   System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(svgText.FontFamily.Source), svgText.FontSize, svgText.Brush);

                             // Glyph geometry starts at Position plus the accumulated offsets.
                             Geometry geometry = spanText.BuildGeometry(new Point(span.Position.X + offsetX, span.Position.Y + offsetY));
                                pathGeometry.AddGeometry(geometry);
                                // Matrix is a value type, so spanTransform is a copy and the
                                // prepend below leaves the shared field unchanged.
                                System.Windows.Media.Matrix spanTransform = transform;
                                Matrix rotation = new Matrix();
                                rotation.RotateAtPrepend(svgText.Rotate, span.Position.X + offsetX, span.Position.Y + svgText.FontSize + offsetY);
                                // The rotation pivots one font size below the glyph origin and is
                                // prepended, so glyphs are rotated first and the element transform
                                // is applied after.
                                spanTransform.Prepend(rotation);
                                pathGeometry.Transform = new MatrixTransform(spanTransform);
                                pathGeometry = pathGeometry.GetFlattenedPathGeometry();
                                Rect Bounds1 = pathGeometry.Bounds;
                                // span.Bounds grows by union on every layout, and DrawText uses
                                // its width for anchoring.
                                if (span.Bounds.IsEmpty) {
                                    span.Bounds = Bounds1;
                                }
                                else {
                                    span.Bounds = Rect.Union(span.Bounds, Bounds1);
                                }

                                // Each layout appends another path to span.Paths. The pen then
                                // moves right by the measured width, so a span at X 10 with width
                                // 30 leaves the next span starting at X 40.
                                int pathIndex = span.Paths.Add(pathGeometry.Clone());
                                //final update of position
                                position = new Point(point.X + size.Width, point.Y);


                            if (decorEverything != null) {
                                if (decorEverything.TextDecoration == KSI.I(2841)) {

                                    PathGeometry pathGeometryOverlined = new PathGeometry();
                                    // Unlike the back bar, this one uses the width measured in
                                    // this call rather than span.Size. It is stored as DecorFront
                                    // and drawn after the glyphs.
                                    pathGeometryOverlined.AddGeometry(new RectangleGeometry(new Rect(posDecor1, new Size(size.Width + span.Indent, (svgText.FontSize * 0.05f)))));

                                    span.DecorFront = pathGeometryOverlined.Clone();
                                }

                            }
                        }

                    }

                    // Recursion happens after the spans before it, so a nested element continues
                    // from the position and offsets they left.
                    if (child is SvgText) {
                        LayoutText(context, (SvgElement)child);
                    }







                }




        }

        /// <summary>
        /// Draws geometry produced by LayoutText. The anchor translation for a span is applied to a
        /// copy of the matrix, so it carries neither into later spans, nested calls nor back to the
        /// caller.
        /// </summary>
        internal void DrawText(DrawingContext context, SvgElement element, Matrix matrix) {
            // As in LayoutText, the cast throws InvalidCastException for elements that are not
            // SvgText.
            SvgText svgText = (SvgText)element;
                      

                foreach (Object obj in svgText.SpanElements) {
                    if (obj is AFI) {
                        AFI span = (AFI)obj;
                        // Path spans are drawn as stored, without the anchor shift and without
                        // pushing the matrix.
                        if (svgText.Path != null) {

                            foreach (PathGeometry geometry in span.Paths) {
                                if (geometry.Figures.Count > 0) {
                                    context.DrawGeometry(svgText.Brush, svgText.Pen, geometry);
                                }
                            }
                        }
                        else {

                            // Text Aligning
                            double dx = svgText.X;
                            // Only this span's own Bounds width is used. Example: a width of 80 at
                            // MIDDLE gives dx = X - 40, so the push below shifts the span 40 units
                            // left. END shifts it 80, and any other anchor shifts it 0.
                            if (svgText.TextAnchor == TextAnchorType.MIDDLE) {
                                dx -= span.Bounds.Width / 2;
                            }
                            else if (svgText.TextAnchor == TextAnchorType.END) {
                                dx -= span.Bounds.Width;
                            }

                            Matrix spanMatrix = matrix;
                            // Matrix.Translate appends, so the shift is applied after the caller's
                            // matrix, in its output coordinates.
                            spanMatrix.Translate(dx - svgText.X, 0);
                            context.PushTransform(new MatrixTransform(spanMatrix));


                            // Drawing order is back decoration, then glyphs, then front
                            // decoration, so the back bar lies underneath the text.
                            if (svgText.Decoration != null) {
                                if (span.DecorBack != null) {
                                    context.DrawGeometry(svgText.Decoration.Brush, svgText.Decoration.Pen, span.DecorBack);
                                }
                            }


                            foreach (PathGeometry geometry in span.Paths) {
                                if (geometry.Figures.Count > 0) {
                                    context.DrawGeometry(svgText.Brush, svgText.Pen, geometry);
                                }
                            }


                            if (svgText.Decoration != null) {
                                if (span.DecorFront != null) {
                                    context.DrawGeometry(svgText.Decoration.Brush, svgText.Decoration.Pen, span.DecorFront);
                                }
                            }

                            // Matches the PushTransform above, leaving the context stack as it was
                            // for the next span.
                            context.Pop();
                        }

                        
                    }

                    if (obj is SvgText) {
                        // Nested elements are drawn with the caller's matrix, not with any span
                        // shift.
                        DrawText(context, (SvgElement)obj, matrix);
                    }
                }
            





        }
    }
}
