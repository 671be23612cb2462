/*
 * Draws an Svg model into a WPF DrawingContext and builds WPF gradient brushes from SVG gradient
 * elements. Draw creates a fresh MYV text helper and passes each visible element to DrawElement.
 * DrawElement wraps text, image or path drawing in an opacity push and pop. Path elements draw
 * their own geometry and then every GdiMarker already stored in element.Markers, all under the one
 * transform the caller passes in. Gradients are built in two steps: color stops are collected with
 * the element's fill opacity applied, then GradientUnits selects an absolute user-space brush or a
 * brush relative to the bounding box.
 */
using System;
using System.Globalization;
using System.Linq;
using IxvoTran.Svg;
using System.Windows.Media;
using System.Windows;

namespace A
{
    internal class SvgDrawingRenderer
    {  
        private Svg svg;
        /// <summary>
        /// Replaced at the start of every Draw call.
        /// </summary>
        private MYV textRenderer;
        public SvgDrawingRenderer(Svg svg)
        {
            this.svg = svg;
        }

        public void Draw(DrawingContext context, Matrix transform)
        {
            this.textRenderer = new MYV(this.svg);
            foreach (SvgElement element in this.svg.VisibleElements)
            {
                if (element.Visible)
                {
                    DrawElement(context, element, transform);
                }
            }
        }

        private void DrawElement(DrawingContext context, SvgElement element, Matrix transform)
        {
            // Opacity is pushed only when it is not exactly 1. The Pop at the end uses the same
            // test, so each push is matched.
            if (element.Opacity != 1)
            {
                context.PushOpacity(element.Opacity);
            }

            if (element is SvgText)
            {
                this.textRenderer.SQ(context, element, transform);
            }
            else if (element is SvgImage)
            {
                ((SvgImage)element).KK(context);
            }
            else if (element.Path != null)
            {
                // The element's path is cloned because DrawPath sets FillRule on the geometry it
                // receives; marker paths are passed as stored.
                PathGeometry path = element.Path.Clone();

                DrawPath(context, element, path, element.Pen, transform);

                foreach (GdiMarker marker in element.Markers)
                {
                    // Markers pass the SvgMarker as the element, so fill rule and brush come from
                    // the marker, while the pen is the GdiMarker's own.
                    DrawPath(context, marker.SvgMarker, marker.Path, marker.Pen, transform);
                }
            }

            if (element.Opacity != 1)
            {
                context.Pop();
            }
        }

        private void DrawPath(DrawingContext context, SvgElement element, PathGeometry path, Pen pen, Matrix transform)
        {
            // Nothing is drawn when there is neither a brush nor a pen; unfilled shapes still get
            // their stroke.
            if (path != null && (element.Brush != null || pen != null))
            {
                // Only the exact string 'evenodd' selects EvenOdd; any other value, including
                // null, gives Nonzero.
                if (element.FillRule == "evenodd")
                {
                    path.FillRule = FillRule.EvenOdd;
                }
                else
                {
                    path.FillRule = FillRule.Nonzero;
                }

                // The transform is pushed around the single draw call and popped in finally, which
                // restores the context's stack even when drawing throws. An OutOfMemoryException
                // from DrawGeometry skips only this shape.
                context.PushTransform(new MatrixTransform(transform));
                try
                {
                    context.DrawGeometry(element.Brush, pen, path);
                }
                catch (OutOfMemoryException)
                {
                }
                finally
                {
                    context.Pop();
                }
            }
        }

        /// <summary>
        /// Starts from the element's computed matrix and appends translations from the clone
        /// attributes x and y, parsed with the invariant culture. Appending applies the offset
        /// after the element's own transform: x = "10" and y = "5" shift the result by (10, 5). A
        /// non-numeric value makes double.Parse throw.
        /// </summary>
        public Matrix GetCloneTransform(SvgElement element)
        {
            Matrix transform = SvgTransformHandler.ComputeMatrix(element, true, false);

            Matrix offset = Matrix.Identity;
            if (element.CloneAttributes != null)
            {
                if (element.CloneAttributes.ContainsKey("x"))
                {
                    double x = double.Parse((string)element.CloneAttributes["x"], CultureInfo.InvariantCulture);
                    offset.Translate(x, 0);
                }
                if (element.CloneAttributes.ContainsKey("y"))
                {
                    double y = double.Parse((string)element.CloneAttributes["y"], CultureInfo.InvariantCulture);
                    offset.Translate(0, y);
                }
            }
            transform.Append(offset);
            return transform;
        }

        public RadialGradientBrush CreateRadialGradientBrush(SvgElement element, SvgRadialGradient gradient)
        {
            // This brush only collects the stops; its GradientStops are then assigned to the brush
            // that is returned.
            LinearGradientBrush stopsBrush = new LinearGradientBrush();
            double opacity = element.FillOpacity;

            // GradientColors and GradientOffsets are read with the same index, so the offsets
            // array must be at least as long as the colors array. Fill opacity scales each alpha,
            // and the byte cast truncates: 0.5 on alpha 255 gives 127.
            if (opacity != 1)
            {
                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    Color color = gradient.GradientColors[i];
                    Color faded = Color.FromArgb((byte)(opacity * gradient.GradientColors[i].A), color.R, color.G, color.B);
                    stopsBrush.GradientStops.Add(new GradientStop(faded, gradient.GradientOffsets[i]));
                }
            }
            else
            {
                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    stopsBrush.GradientStops.Add(new GradientStop(gradient.GradientColors[i], gradient.GradientOffsets[i]));
                }
            }

            if (gradient.GradientUnits == "userSpaceOnUse")
            {
                return CreateUserSpaceRadialBrush(gradient, stopsBrush, element);
            }

            return CreateBoundingBoxRadialBrush(gradient, stopsBrush, element);
        }

        /// <summary>
        /// Only 'reflect' and 'repeat' are recognized; anything else, including null, yields Pad.
        /// </summary>
        private static GradientSpreadMethod GetSpreadMethod(string spreadMethod)
        {
            if (spreadMethod == "reflect")
            {
                return GradientSpreadMethod.Reflect;
            }
            else if (spreadMethod == "repeat")
            {
                return GradientSpreadMethod.Repeat;
            }

            return GradientSpreadMethod.Pad;
        }

        /// <summary>
        /// In user space the gradient's own matrix comes first and the element's matrix is appended
        /// after it, with coordinates taken as absolute.
        /// </summary>
        public RadialGradientBrush CreateUserSpaceRadialBrush(SvgRadialGradient gradient, LinearGradientBrush stopsBrush, SvgElement element)
        {
            Matrix elementTransform = SvgTransformHandler.ComputeMatrix(element, true, false);
            Matrix transform = SvgTransformHandler.ComputeMatrix(gradient, true, false);
            transform.Append(elementTransform);

            RadialGradientBrush brush = new RadialGradientBrush();
            brush.MappingMode = BrushMappingMode.Absolute;
            brush.SpreadMethod = GetSpreadMethod(gradient.SpreadMethod);

            double cx = gradient.CX;

            double cy = gradient.CY;
            double r = gradient.R;

            // Percentages are resolved against the Svg's overall Width and Height rather than the
            // element's: cx of 50 percent with a width of 200 gives 100. A percent radius
            // therefore gives separate X and Y radii.
            if (gradient.IsCxPercent())
            {
                cx = (double)cx * this.svg.Width / 100;
            }

            if (gradient.IsCyPercent())
            {
                cy = (double)cy * this.svg.Height / 100;
            }

            if (gradient.IsRPercent())
            {
                brush.RadiusX = (double)r * this.svg.Width / 100;
                brush.RadiusY = (double)r * this.svg.Height / 100;
            }
            else
            {
                brush.RadiusX = (double)r;
                brush.RadiusY = (double)r;
            }

            // Origin and center are set to the same point, so the gradient's focus sits at its
            // center.
            brush.GradientOrigin = new System.Windows.Point(cx, cy);
            brush.Center = new System.Windows.Point(cx, cy);
            brush.GradientStops = stopsBrush.GradientStops;
            brush.Transform = new MatrixTransform(transform);
            return brush;
        }

        /// <summary>
        /// Relative to the bounding box, percentages become fractions (50 percent gives 0.5) and
        /// plain values are used unchanged. Only the gradient's matrix is applied, because WPF maps
        /// relative coordinates onto the filled element's bounds.
        /// </summary>
        public RadialGradientBrush CreateBoundingBoxRadialBrush(SvgRadialGradient gradient, LinearGradientBrush stopsBrush, SvgElement element)
        {
            Matrix transform = SvgTransformHandler.ComputeMatrix(gradient, true, false);
            RadialGradientBrush brush = new RadialGradientBrush();
            brush.MappingMode =
                BrushMappingMode.RelativeToBoundingBox;
            brush.SpreadMethod =
                GetSpreadMethod(gradient.SpreadMethod);

            double cx = gradient.CX;

            double cy = gradient.CY;
            double r = gradient.R;

            if (gradient.IsCxPercent())
            {
                cx = (double)cx / 100;
            }

            if (gradient.IsCyPercent())
            {
                cy = (double)cy / 100;
            }

            if (gradient.IsRPercent())
            {
                brush.RadiusX = (double)r / 100;
                brush.RadiusY = (double)r / 100;
            }
            else
            {
                brush.RadiusX = (double)r;
                brush.RadiusY = (double)r;
            }

            brush.GradientOrigin = new System.Windows.Point(cx, cy);
            brush.Center = new System.Windows.Point(cx, cy);
            brush.GradientStops = stopsBrush.GradientStops;
            brush.Transform = new MatrixTransform(transform);

            return brush;
        }

        public LinearGradientBrush CreateLinearGradientBrush(SvgElement element, SvgLinearGradient gradient)
        {
            LinearGradientBrush stopsBrush = new LinearGradientBrush();
            // Stops are built exactly as in CreateRadialGradientBrush, with fill opacity scaling
            // each alpha.
            double opacity = element.FillOpacity;

            if (opacity != 1)
            {
                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    stopsBrush.GradientStops.Add(new GradientStop(Color.FromArgb((byte)(opacity * gradient.GradientColors[i].A), gradient.GradientColors[i].R, gradient.GradientColors[i].G, gradient.GradientColors[i].B), gradient.GradientOffsets[i]));
                }
            }
            else
            {
                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    stopsBrush.GradientStops.Add(new GradientStop(gradient.GradientColors[i], gradient.GradientOffsets[i]));
                }
            }

            if (gradient.GradientUnits == "userSpaceOnUse")
            {
                return CreateUserSpaceLinearBrush(gradient, stopsBrush, element);
            }
            return CreateBoundingBoxLinearBrush(gradient, stopsBrush, element);
        }

        /// <summary>
        /// With RelativeToBoundingBox, X1, Y1, X2 and Y2 are read by WPF as fractions of the box,
        /// so 0 to 1 spans it.
        /// </summary>
        public LinearGradientBrush CreateBoundingBoxLinearBrush(SvgLinearGradient gradient, LinearGradientBrush stopsBrush, SvgElement element)
        {
            Matrix transform =
                SvgTransformHandler.ComputeMatrix(gradient, true, false);

            return new LinearGradientBrush
            {
                SpreadMethod =
                    GetSpreadMethod(gradient.SpreadMethod),
                MappingMode =
                                   BrushMappingMode.RelativeToBoundingBox,
                StartPoint =
                                   new System.Windows.Point(gradient.X1, gradient.Y1),
                EndPoint =
                                   new System.Windows.Point(gradient.X2, gradient.Y2),
                GradientStops =
                                   stopsBrush.GradientStops,
                Transform =
                                   new MatrixTransform(transform)
            };
        }

        /// <summary>
        /// The gradient's matrix is followed by the element's matrix, and the end points are
        /// absolute coordinates.
        /// </summary>
        public LinearGradientBrush CreateUserSpaceLinearBrush(SvgLinearGradient gradient, LinearGradientBrush stopsBrush, SvgElement element)
        {
            Matrix elementTransform = SvgTransformHandler.ComputeMatrix(element, true, false);
            Matrix transform = SvgTransformHandler.ComputeMatrix(gradient, true, false);
            transform.Append(elementTransform);

            return new LinearGradientBrush
            {
                SpreadMethod = GetSpreadMethod(gradient.SpreadMethod),
                MappingMode = BrushMappingMode.Absolute,
                StartPoint = new System.Windows.Point(gradient.X1,
                    gradient.Y1),
                EndPoint = new System.Windows.Point(gradient.X2,
                    gradient.Y2),
                GradientStops = stopsBrush.GradientStops,
                Transform =
                    new MatrixTransform(transform)
            };
        }

        public Brush CreatePatternBrush(SvgElement element, SvgPattern pattern)
        {
            // PatternUnits selects the user-space or bounding-box variant in the same way as
            // GradientUnits does for gradients.
            if (pattern.PatternUnits == "userSpaceOnUse")
            {
                return CreateUserSpacePatternBrush(pattern, element);
            }
            return CreateBoundingBoxPatternBrush(pattern, element);
        }

        public Brush CreateUserSpacePatternBrush(SvgPattern pattern, SvgElement element)
        {
            return new SolidColorBrush(Colors.Transparent);
        }

        public Brush CreateBoundingBoxPatternBrush(SvgPattern pattern, SvgElement element)
        {
            return new SolidColorBrush(Colors.Transparent);
        }

    }
}
