using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
using PathGradientBrush = System.Drawing.Drawing2D.PathGradientBrush;
using LinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;
using SolidBrush = System.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;
#endif

namespace IxvoTran.Charting
{
    /// <summary>
    /// Renders heatmaps either as a grid of colored cells or as color gradients around the data points.
    /// </summary>
    public class HeatmapRenderer : Renderer2D
    {
        double? defaultRadius;
        double maxIntensity = 100;
        ColorBlend colors;
        ImageAttributes imageAttributes;
        bool disposed;
        Bitmap bitmap;
        double fadeRange = 0.22;
        double opacity = 1.0;
        HeatmapLayout heatmapLayout = HeatmapLayout.Grid;
        HeatmapInterpolation interpolation;
        int gridColumns = 40;
        int gridRows = 30;
        bool showGridLines = false;
        Color gridLineColor = Color.LightGray;

        /// <summary>
        /// Initializes a new instance of the HeatmapRenderer class.
        /// </summary>
        /// <param name="series">The series for which this heatmap should be rendered.</param>
        public HeatmapRenderer(ObservableCollection<Series> series)
            : base(series)
        {
            // Every series must supply at least x, y and intensity (dimensions 0 to 2); a series
            // with fewer throws here, before any drawing is attempted.
            foreach (var s in series)
            {
                if (s.Dimensions < 3)
                    throw new ArgumentException(Res.GetString("ErrHeatmapSeriesDimensions"));
            }

            // Default palette is blue at zero intensity, yellow at half and red at full. Positions
            // must run from 0 to 1 and match the number of colors.
            colors = new ColorBlend(3);
            colors.Colors = new Color[]
            {
                Color.Blue,
                Color.Yellow,
                Color.Red
            };

            colors.Positions = new float[]
            {
                0.0f,
                0.5f,
                1.0f
            };
        }

        /// <summary>
        /// Maps each visible point to pixel space and passes its radius, also in pixels, to the
        /// callback. It does nothing when the component is not a Plot or has zero width or height.
        /// </summary>
        void CalculatePoints(RenderContext context, PointCallback callback)
        {
            Plot plot = context.Component as Plot;
            if (plot == null)
                return;

            int w = (int)plot.ActualWidth,
                h = (int)plot.ActualHeight;
            if (w == 0 || h == 0)
                return;

            Axis xAxis = context.GetXAxis(this),
                 yAxis = context.GetYAxis(this);

            double xd = xAxis.EffectiveMaxValue - xAxis.EffectiveMinValue,
                   yd = yAxis.EffectiveMaxValue - yAxis.EffectiveMinValue;

            // With no DefaultRadius the radius is a tenth of the axis span. For example, an x
            // range of 0 to 200 gives a radius of 20 data units.
            double defaultRadiusX = this.defaultRadius.HasValue ? this.defaultRadius.GetValueOrDefault() : (xd / 10);
            double defaultRadiusY = this.defaultRadius.HasValue ? this.defaultRadius.GetValueOrDefault() : (yd / 10);
            // Converts the radius to pixels by mapping min plus radius. The result is a pixel
            // length only if min maps to pixel 0. The Y radius also uses MapValueToPixelX, so it
            // is measured along the axis and is not flipped.
            defaultRadiusX = xAxis.MapValueToPixelX(xAxis.EffectiveMinValue + defaultRadiusX, w);
            defaultRadiusY = yAxis.MapValueToPixelX(yAxis.EffectiveMinValue + defaultRadiusY, h);

            this.EnumVisiblePoints(context, (series, index, point) =>
            {
                double radiusX = defaultRadiusX;
                double radiusY = defaultRadiusY;
                // A fourth dimension overrides the default radius for each point. The same value
                // is used for both axes and each is scaled by its own axis length.
                if (Series[series].Dimensions > 3)
                {
                    radiusX = xAxis.MapValueToPixelX(xAxis.EffectiveMinValue + Series[series].GetValue(index, 3), w);
                    radiusY = yAxis.MapValueToPixelX(yAxis.EffectiveMinValue + Series[series].GetValue(index, 3), h);
                }

                callback(series, index, point, radiusX, radiusY);
            });
        }

        /// <summary>
        /// Pads every auto-ranged axis end by the largest radius, so circles at the data edge are
        /// not clipped. Ends the user set explicitly are left as they are.
        /// </summary>
        internal override protected void MeasureDataRange(RenderContext context)
        {
            base.MeasureDataRange(context);
            // Find max radius among all series
            double maxRadius = this.defaultRadius.GetValueOrDefault(1.0);
            foreach (Series series in this.Series)
            {
                if (series.Dimensions >= 4)
                {
                    for (int i = 0; i < series.Size; i++)
                        maxRadius = Math.Max(series.GetValue(i, 3), maxRadius);
                }
            }

            Axis xAxis = context.GetXAxis(this),
                 yAxis = context.GetYAxis(this);

            if (!xAxis.MinValue.HasValue)
                xAxis.MeasuredMinValue -= maxRadius;

            if (!xAxis.MaxValue.HasValue)
                xAxis.MeasuredMaxValue += maxRadius;

            if (!yAxis.MinValue.HasValue)
                yAxis.MeasuredMinValue -= maxRadius;

            if (!yAxis.MaxValue.HasValue)
                yAxis.MeasuredMaxValue += maxRadius;
        }

        internal override protected void Draw(RenderContext context)
        {
            Plot plot = context.Component as Plot;
            if (plot == null)
                return;

            int w = (int)plot.ActualWidth,
                h = (int)plot.ActualHeight;
            if (w == 0 || h == 0)
                return;

            if (heatmapLayout == HeatmapLayout.Grid)
            {
                // Draw grid cells
                DrawGridCells(context, w, h);
            }
            else
            {
                // Gradient mode works in two passes. First it paints grayscale darkness onto a
                // white bitmap. Then it draws that bitmap through a color remap table, so darker
                // pixels become hotter colors.
                Bitmap bmp = GetBitmap(w, h);

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Clearing to white matters: pure white (255) maps to transparent in the remap
                    // table, so areas with no points stay invisible.
                    g.Clear(Color.White);

                    CalculatePoints(context, (series, index, point, radiusX, radiusY) =>
                    {
                        Double intensity = Series[series].GetValue(index, 2);

                        // Black alpha grows with intensity, and overlapping points add up to a
                        // darker result. Intensity 50 with MaxIntensity 100 gives alpha 127. A
                        // negative intensity gives a negative value, which this check does not
                        // clamp.
                        int opacity = (int)(255.0 * intensity / this.MaxIntensity);
                        if (opacity > 255)
                            opacity = 255;

                        // The gradient position where full darkness begins. Intensity 75 of 100
                        // gives 0.25, so the solid black core covers most of the radius. Intensity
                        // 0 gives 1, so the black is reached only at the rim.
                        double threshold = (this.maxIntensity - intensity) / this.maxIntensity;
                        if (threshold < 0)
                            threshold = 0;
                        if (threshold > 1)
                            threshold = 1;

                        // A polygon with 6-degree steps, 61 vertices with the first repeated at
                        // 360, approximates the ellipse for the path gradient brush.
                        PointF[] polygon = CalculateEllipse(point, radiusX, radiusY, 6);
                        using (PathGradientBrush gpgb = CalculatePathGradientBrush(polygon))
                        {
                            ColorBlend blend = new ColorBlend(3);
                            blend.Positions = new float[]
                            {
                                0.0f,
                                (float)threshold,
                                1.0f
                            };
                            // For a path gradient, position 0 is the boundary and 1 is the center.
                            // The color therefore fades from transparent at the edge to black
                            // toward the middle.
                            blend.Colors = new Color[]
                            {
                                Color.FromArgb(0, 255, 255, 255),
                                Color.FromArgb(opacity, 0, 0, 0),
                                Color.FromArgb(opacity, 0, 0, 0)
                            };

                            gpgb.InterpolationColors = blend;
                            g.FillPolygon(gpgb, polygon);
                        }
                    });
                }

                // The remap table turns each gray level into a palette color with fading alpha.
                // The table is cached until Colors or Opacity changes.
                context.Graphics.DrawImage(bmp, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel, GetImageAttributes());
            }

            // Draw labels
            using (TextRenderer tr = CreateTextRenderer(context))
            {
                this.EnumVisiblePoints(context, (series, index, point) =>
                {
                    if (CanShowLabel(Series[series], LabelKinds.InnerLabel))
                        tr.DrawLabelAtPoint(Series[series], index, point, LabelKinds.InnerLabel);
                });
            }
        }

        /// <summary>
        /// Grid mode splits the visible data range into GridColumns by GridRows cells. Each cell is
        /// colored by the intensity sampled at its center. Counts below 1 are treated as 1. An
        /// empty or inverted axis range draws nothing.
        /// </summary>
        void DrawGridCells(RenderContext context, int w, int h)
        {
            Axis xAxis = context.GetXAxis(this),
                 yAxis = context.GetYAxis(this);

            double xMin = xAxis.EffectiveMinValue,
                   xMax = xAxis.EffectiveMaxValue,
                   yMin = yAxis.EffectiveMinValue,
                   yMax = yAxis.EffectiveMaxValue;

            double dataWidth = xMax - xMin;
            double dataHeight = yMax - yMin;

            if (dataWidth <= 0 || dataHeight <= 0)
                return;

            int cols = Math.Max(1, GridColumns);
            int rows = Math.Max(1, GridRows);
            double cellWidth = dataWidth / cols;
            double cellHeight = dataHeight / rows;

            IGraphics graphics = context.Graphics;
            // Every cell uses the same alpha from Opacity. Cell colors come from the palette only,
            // and the palette's own alpha is ignored.
            int alpha = Alpha;

            for (int col = 0; col < cols; col++)
            {
                for (int row = 0; row < rows; row++)
                {
                    // Calculate cell center in data coordinates
                    double cellXMin = xMin + col * cellWidth;
                    double cellXMax = xMin + (col + 1) * cellWidth;
                    double cellYMin = yMin + row * cellHeight;
                    double cellYMax = yMin + (row + 1) * cellHeight;

                    double centerX = cellXMin + cellWidth / 2;
                    double centerY = cellYMin + cellHeight / 2;

                    // Calculate intensity at cell center by interpolating from points
                    double intensity = CalculateIntensityAtPoint(centerX, centerY);
                    double normalizedIntensity = intensity / MaxIntensity;
                    if (normalizedIntensity < 0) normalizedIntensity = 0;
                    if (normalizedIntensity > 1) normalizedIntensity = 1;

                    // Get color from interpolation
                    Color cellColor = InterpolateColor(normalizedIntensity);
                    Color fillColor = Color.FromArgb(alpha, cellColor);

                    // Convert data coordinates to pixel coordinates
                    float pixelX = (float)xAxis.MapValueToPixelX(cellXMin, w);
                    float pixelXMax = (float)xAxis.MapValueToPixelX(cellXMax, w);
                    // Pixel Y grows downward, so the cell's upper data edge (cellYMax) gives the
                    // top pixel and a positive height.
                    float pixelYMin = (float)yAxis.MapValueToPixelY(cellYMax, h);  // Note: Y is inverted
                    float pixelYMax = (float)yAxis.MapValueToPixelY(cellYMin, h);

                    float cellLeft = pixelX;
                    float cellTop = pixelYMin;
                    float cellW = pixelXMax - pixelX;
                    float cellH = pixelYMax - pixelYMin;

                    using (SolidBrush brush = new SolidBrush(fillColor))
                    {
                        graphics.FillRectangle(brush, cellLeft, cellTop, cellW, cellH);
                    }

                    if (ShowGridLines)
                    {
                        using (Pen pen = new Pen(GridLineColor))
                        {
                            graphics.DrawRectangle(pen, cellLeft, cellTop, cellW, cellH);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Samples intensity at a data coordinate using the current Interpolation mode. It reads
        /// every series and point, not only the visible ones, and returns 0 when there are no
        /// series.
        /// </summary>
        double CalculateIntensityAtPoint(double x, double y)
        {
            if (Series == null || Series.Count == 0)
                return 0.0;

            if (interpolation == HeatmapInterpolation.Accumulative)
            {
                // Sum the contributions of all points within their radius
                double totalIntensity = 0;

                foreach (var series in Series)
                {
                    for (int i = 0; i < series.Size; ++i)
                    {
                        double px = series.GetValue(i, 0);
                        double py = series.GetValue(i, 1);
                        double intensity = series.GetValue(i, 2);
                        // When there is no fourth dimension and no DefaultRadius, this falls back
                        // to 10 data units. MeasureDataRange falls back to 1 in the same case. A
                        // zero or negative radius becomes tiny, so the point contributes nothing.
                        double radius = series.Dimensions > 3 ? series.GetValue(i, 3) : defaultRadius.GetValueOrDefault(10);
                        if (radius <= 0) radius = 0.001;

                        double dx = x - px;
                        double dy = y - py;
                        double dist = Math.Sqrt(dx * dx + dy * dy);

                        // Linear falloff: full intensity at the center, zero at the radius.
                        // Overlapping contributions are summed, and the caller clamps the total to
                        // MaxIntensity.
                        if (dist < radius)
                        {
                            // Point is within radius
                            // Use linear falloff based on distance
                            double falloff = 1.0 - (dist / radius);
                            totalIntensity += intensity * falloff;
                        }
                    }
                }

                return totalIntensity;
            }
            else if (interpolation == HeatmapInterpolation.InverseDistance)
            {
                // Inverse Distance Weighting (IDW) interpolation
                double totalWeight = 0;
                double weightedSum = 0;

                foreach (var series in Series)
                {
                    for (int i = 0; i < series.Size; ++i)
                    {
                        double px = series.GetValue(i, 0);
                        double py = series.GetValue(i, 1);
                        double intensity = series.GetValue(i, 2);

                        double dx = x - px;
                        double dy = y - py;
                        // This is the squared distance, so the weight is 1/d², which is inverse
                        // distance weighting with power 2.
                        double dist = dx * dx + dy * dy;

                        // Avoid division by zero
                        if (dist < 0.0001)
                        {
                            // A sample within 0.01 units of a point takes that point's intensity
                            // exactly. This prevents a huge or infinite weight.
                            return intensity;
                        }

                        double weight = 1.0 / dist;

                        totalWeight += weight;
                        weightedSum += weight * intensity;
                    }
                }

                return totalWeight > 0 ? (weightedSum / totalWeight) : 0;
            }
            else if (interpolation == HeatmapInterpolation.NearestNeighbor)
            {
                // Find the nearest neighbor point and use its intensity
                double minDist = Double.MaxValue;
                double nearestIntensity = 0;

                foreach (var series in Series)
                {
                    for (int i = 0; i < series.Size; ++i)
                    {
                        double px = series.GetValue(i, 0);
                        double py = series.GetValue(i, 1);
                        double intensity = series.GetValue(i, 2);

                        double dx = x - px;
                        double dy = y - py;
                        double dist = dx * dx + dy * dy;

                        // The strict less-than means that on equal distance the earliest point
                        // wins, in series order and then index order.
                        if (dist < minDist)
                        {
                            minDist = dist;
                            nearestIntensity = intensity;
                        }
                    }
                }

                return nearestIntensity;
            }

            return 0;
        }

        /// <summary>
        /// Linear RGB interpolation along the palette. Values at or outside 0 and 1 return the end
        /// colors. The palette's alpha is dropped, and the result is always opaque.
        /// </summary>
        Color InterpolateColor(double normalizedValue)
        {
            // Use the ColorBlend to interpolate colors
            if (colors == null || colors.Colors == null || colors.Colors.Length == 0)
                return Color.Transparent;

            if (normalizedValue <= 0)
                return colors.Colors[0];

            if (normalizedValue >= 1)
                return colors.Colors[colors.Colors.Length - 1];

            // Find which two colors to interpolate between
            int segmentIndex = 0;
            // When a value falls exactly on a shared stop, the earlier segment is chosen. If no
            // segment contains the value, segment 0 is used.
            for (int i = 0; i < colors.Colors.Length - 1; ++i)
            {
                if (normalizedValue >= colors.Positions[i] && normalizedValue <= colors.Positions[i + 1])
                {
                    segmentIndex = i;
                    break;
                }
            }

            // Interpolate between the two colors
            float segmentStart = colors.Positions[segmentIndex];
            float segmentEnd = colors.Positions[segmentIndex + 1];
            float segmentLength = segmentEnd - segmentStart;

            // A zero-length segment (two equal positions) returns its first color. This avoids
            // dividing by zero.
            if (segmentLength <= 0)
                return colors.Colors[segmentIndex];

            double t = (normalizedValue - segmentStart) / segmentLength;

            Color startColor = colors.Colors[segmentIndex];
            Color endColor = colors.Colors[segmentIndex + 1];

            int r = (int)(startColor.R + (endColor.R - startColor.R) * t);
            int g = (int)(startColor.G + (endColor.G - startColor.G) * t);
            int b = (int)(startColor.B + (endColor.B - startColor.B) * t);

            r = Math.Max(0, Math.Min(255, r));
            g = Math.Max(0, Math.Min(255, g));
            b = Math.Max(0, Math.Min(255, b));

            return Color.FromArgb(r, g, b);
        }

				PointF[] CalculateEllipse(PointF orig, double xradius, double yradius, double step)
				{
					List<PointF> list = new List<PointF>();
					for (double r = 0.0; r <= 360.0; r += step)
					{
						PointF p = new PointF((float)(orig.X + xradius * Math.Cos(r * Math.PI / 180.0)), (float)(orig.Y + yradius * Math.Sin(r * Math.PI / 180.0)));
						list.Add(p);
					}
					return list.ToArray();
				}

				PathGradientBrush CalculatePathGradientBrush(PointF[] points)
				{
					return new PathGradientBrush(points);
				}

        /// <summary>
        /// Determines whether the point has been hit.
        /// </summary>
        /// <param name="context">The rendered dataset.</param>
        /// <param name="location">The hit location.</param>
        /// <returns>
        /// The result of the test.
        /// </returns>
        public override HitResult HitTest(RenderContext context, PointD location)
        {
            HitResult hitResult = null;

            CalculatePoints(context, (series, index, point, radiusX, radiusY) =>
            {
                if (hitResult == null)
                {
                    // Hit area is a circle with radius radiusX, so a vertical radius that differs
                    // is ignored. Only the first point hit in enumeration order is reported.
                    float radius = (float)radiusX * 2;
                    RectangleF rect = new RectangleF(point.X - radius / 2, point.Y - radius / 2, radius, radius);
                    if (Utilities.PointInEllipse((PointF)location, rect))
                        hitResult = new HitResult(this, index, YData(series, index), Series[series]);
                }
            });

            return hitResult;
        }

        /// <summary>
        /// Determines the nearest element.
        /// </summary>
        /// <param name="context">The rendered dataset.</param>
        /// <param name="location">The target location.</param>
        /// <returns>
        /// The result of the test.
        /// </returns>
        public override HitResult NearestElement(RenderContext context, PointD location)
        {
            HitResult hitResult = null;
            PointF pt = new PointF((float)location.X, (float)location.Y);
            float distance = Single.MaxValue;

            CalculatePoints(context, (series, index, point, radiusX, radiusY) =>
            {
                float radius = (float)radiusX * 2;
                RectangleF rect = new RectangleF(point.X - radius / 2, point.Y - radius / 2, radius, radius);
                // Uses <= so that, among equally close points, the last one enumerated wins.
                float dist = DistanceToRoundShape(pt, rect, point, radius / 2);
                if (dist <= distance)
                {
                    distance = dist;
                    hitResult = new HitResult(this, index, YData(series, index), Series[series]);
                    hitResult.Distance = dist;
                }
            });

            return hitResult;
        }


        /// <summary>
        /// Draws a highlight for a data point from a series.
        /// </summary>
        /// <param name="context">The rendering context.</param>
        /// <param name="hitResult">The resulting hit test after a mouse move.</param>
        protected internal override void DrawHighlight(RenderContext context, HitResult hitResult)
        {
            base.DrawHighlight(context, hitResult);

            Series series = hitResult.Series;
            int index = hitResult.Index;

            if (series == null)
                return;

            bool moved = false;

            // Finds the point matching the hit series and index, then draws its outline and
            // tooltip once. The moved flag skips the rest of the enumeration.
            CalculatePoints(context, (pSeries, pIndex, point, radiusX, radiusY) =>
            {
                if (moved)
                    return;

                if (Series[pSeries] == series)
                {
                    if (pIndex == index)
                    {
                        moved = true;
                        float radius = (float)radiusX * 2;
                        if (ShowHighlight)
                        {
                            using (Pen p = context.CreateHighlightPen())
                            {
                                context.Graphics.DrawEllipse(p, point.X - radius / 2, point.Y - radius / 2, radius, radius);
                            }
                        }

                        if (CanShowLabel(Series[pSeries], LabelKinds.ToolTip) && ShowToolTips)
                        {
                            // Get tooltip string
                            string label = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);

                            // If not empty, setup a ToolTip with the text found
                            if (!string.IsNullOrEmpty(label))
                            {
                                PointD root = context.Component.LocalToRoot((PointD)point);
                                SetToolTip(label, root, context);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Reuses the cached bitmap while the plot size is unchanged. On a resize the old bitmap is
        /// disposed before a new one is made.
        /// </summary>
        Bitmap GetBitmap(int w, int h)
        {
            // Ensure bitmap is of proper size
            if (bitmap != null)
            {
                if (bitmap.Width == w && bitmap.Height == h)
                    return bitmap;
            }

            if (bitmap != null)
                bitmap.Dispose();

            bitmap = new Bitmap(w, h);

            return bitmap;
        }

        ImageAttributes GetImageAttributes()
        {
            if (imageAttributes != null)
                return imageAttributes;

            int alpha = Alpha;

            imageAttributes = new ImageAttributes();

            // Builds a 256-pixel palette strip. Pixel i supplies the color for gray level i in the
            // remap table.
            Rectangle r = new Rectangle(0, 0, 256, 1);
            using (Bitmap colorTable = new Bitmap(256, 1))
            {
                using (Graphics g = Graphics.FromImage(colorTable))
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(r, Color.White, Color.White, 180))
                    {
                        brush.WrapMode = WrapMode.TileFlipXY;

                        brush.InterpolationColors = colors;

                        g.FillRectangle(brush, r);
                        g.Flush();

                        ColorMap[] colorMap = new ColorMap[256];
                        for (int i = 0; i < 256; ++i)
                        {
                            ColorMap map = new ColorMap();
                            map.OldColor = Color.FromArgb(i, i, i);

                            Color color = colorTable.GetPixel(i, 0);

                            if (i == 255)
                            {
                                map.NewColor = Color.Transparent;
                            }
                            else
                            {
                                // The brightest fadeRange share of gray levels fades alpha
                                // linearly to 0. With fadeRange 0.22, levels above 198.9 fade out,
                                // and level 227 gets about alpha × 0.5. Level 255 is always fully
                                // transparent.
                                if (i > 255 * (1 - fadeRange))
                                {
                                    map.NewColor = Color.FromArgb((int)(alpha * (255 - i) / (255 * fadeRange)), (int)color.R, (int)color.G, (int)color.B);
                                }
                                else
                                {
                                    map.NewColor = Color.FromArgb(alpha, (int)color.R, (int)color.G, (int)color.B);
                                }
                            }

                            colorMap[i] = map;
                        }

                        imageAttributes.SetRemapTable(colorMap, ColorAdjustType.Bitmap);
                    }
                }
            }

            return imageAttributes;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only managed resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;



            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }

            if (imageAttributes != null)
            {
                imageAttributes.Dispose();
                imageAttributes = null;
            }

            disposed = true;
        }

        /// <summary>
        /// Gets or sets a value representing the radius of point with no radius specified in the data.
        /// </summary>
        public double? DefaultRadius
        {
            get { return defaultRadius; }
            set
            {
                // Setting the same value again is ignored and no change notification is raised.
                // The other setters below do the same.
                if (defaultRadius == value)
                    return;

                defaultRadius = value;
                OnPropertyChanged("DefaultRadius");
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the intensity.
        /// </summary>
        public double MaxIntensity
        {
            get { return maxIntensity; }
            set
            {
                if (maxIntensity == value)
                    return;

                maxIntensity = value;
                OnPropertyChanged("MaxIntensity");
            }
        }

        /// <summary>
        /// Gets or sets a ColorBlend instance used to control the heatmap colors.
        /// </summary>
        public ColorBlend Colors
        {
            get { return colors; }
            set
            {
                if (colors == value)
                    return;

                // Dropping the cached attributes makes the next gradient draw rebuild the remap
                // table with the new palette.
                if (imageAttributes != null)
                {
                    imageAttributes.Dispose();
                    imageAttributes = null;
                }

                colors = value;
                OnPropertyChanged("Colors");
            }
        }

        /// <summary>
        /// Gets or sets a value between 0.0 and 1.0 representing the transparency of heatmap.
        /// </summary>
        public double Opacity
        {
            get { return opacity; }
            set
            {
                if (opacity == value)
                    return;

                // Opacity is built into the remap table alpha, so that table must be rebuilt.
                if (imageAttributes != null)
                {
                    imageAttributes.Dispose();
                    imageAttributes = null;
                }

                opacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        /// <summary>
        /// Gets or sets the layout mode for heatmap visualization.
        /// </summary>
        public HeatmapLayout HeatmapLayout
        {
            get { return heatmapLayout; }
            set
            {
                if (heatmapLayout == value)
                    return;

                heatmapLayout = value;
                OnPropertyChanged("HeatmapLayout");
            }
        }

        /// <summary>
        /// Gets or sets the interpolation method for the heatmap grid.
        /// </summary>
        public HeatmapInterpolation Interpolation
        {
            get { return interpolation; }
            set
            {
                if (interpolation == value)
                    return;

                interpolation = value;
                OnPropertyChanged("Interpolation");
            }
        }

        /// <summary>
        /// Gets or sets the number of grid columns (cells horizontally).
        /// </summary>
        public int GridColumns
        {
            get { return gridColumns; }
            set
            {
                if (gridColumns == value)
                    return;

                gridColumns = value;
                OnPropertyChanged("GridColumns");
            }
        }

        /// <summary>
        /// Gets or sets the number of grid rows (cells vertically).
        /// </summary>
        public int GridRows
        {
            get { return gridRows; }
            set
            {
                if (gridRows == value)
                    return;

                gridRows = value;
                OnPropertyChanged("GridRows");
            }
        }

        /// <summary>
        /// Gets or sets whether to display grid lines.
        /// </summary>
        public bool ShowGridLines
        {
            get { return showGridLines; }
            set
            {
                if (showGridLines == value)
                    return;

                showGridLines = value;
                OnPropertyChanged("ShowGridLines");
            }
        }

        /// <summary>
        /// Gets or sets the grid line color.
        /// </summary>
        public Color GridLineColor
        {
            get { return gridLineColor; }
            set
            {
                if (gridLineColor == value)
                    return;

                gridLineColor = value;
                OnPropertyChanged("GridLineColor");
            }
        }

        /// <summary>
        /// Gets alpha.
        /// </summary>
        int Alpha
        {
            // Opacity above 1 or below 0 gives alpha outside 0 to 255. Color.FromArgb throws on
            // such values.
            get { return (int)(opacity * 255); }
        }

        delegate void PointCallback(int series, int index, PointF point, double radiusX, double radiusY);
    }
}
