using System;
using System.Drawing;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
#if !MAUI && !XAMARIN
    /// <summary>
    /// Represents a structure that specifies the size and location of a rectangle using floating-point coordinates.
    /// </summary>
    public struct RectD
    {
        public RectD(double x, double y, double width, double height)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public RectD(Rectangle rect)
            : this()
        {
            X = rect.X;
            Y = rect.Y;
            Width = rect.Width;
            Height = rect.Height;
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}, {2}, {3}]", X, Y, Width, Height);
        }

        /// <summary>
        /// Gets or sets the horizontal coordinate of the top-left corner of the rectangle.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the vertical coordinate of the top-left corner of the rectangle.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public double Height { get; set; }

        public double Left
        {
            // Left, Right, Top and Bottom normalize negative sizes; for X 10 and Width -4, Left is
            // 6 and Right is 10.
            get { return Math.Min(X, X + Width); }
        }

        public double Right
        {
            get { return Math.Max(X, X + Width); }
        }

        public double Top
        {
            get { return Math.Min(Y, Y + Height); }
        }

        public double Bottom
        {
            get { return Math.Max(Y, Y + Height); }
        }

        public PointD Location
        {
            get { return new PointD(X, Y); }
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }

        /// <summary>
        /// Determines if this rectangle intersects with rect.
        /// </summary>
        /// <param name="other">The rectangle to test.</param>
        /// <returns>This method returns true if there is any intersection, otherwise false.</returns>
        public bool Intersects(RectD other)
        {
            // Edges that only touch count as no intersection because the comparisons include
            // equality.
            if (Right <= other.Left)
                return false;
            if (Left >= other.Right)
                return false;
            if (Bottom <= other.Top)
                return false;
            if (Top >= other.Bottom)
                return false;
            return true;
        }
    }
#endif

    /// <summary>
    /// Holds the drawing surface, component, theme and clip area used while rendering.
    /// </summary>
    public class RenderContext
    {
        /// <summary>
        /// Initializes a new <i>RenderContext</i> instance.
        /// </summary>
        /// <param name="clipRect">The clip rectangle in root coordinates.</param>
        /// <param name="theme">The theme that provides default appearance.</param>
        public RenderContext(RectD clipRect, Theme theme)
        {
            ClipRect = clipRect;
            Theme = theme;
        }

        /// <summary>
        /// Gets or sets the graphics surface to draw on.
        /// </summary>
        public IGraphics Graphics
        {
            get { return graphics; }
            set { graphics = value; }
        }

        /// <summary>
        /// Gets or sets the component being rendered.
        /// </summary>
        public Component Component
        {
            get { return component; }
            set { component = value; }
        }

        /// <summary>
        /// Gets the horizontal axis used by the specified renderer.
        /// </summary>
        public Axis GetXAxis(Renderer2D series)
        {
            if (series.XAxis != null)
                return series.XAxis;
            return GetXAxis();
        }

        /// <summary>
        /// Gets the vertical axis used by the specified renderer.
        /// </summary>
        public Axis GetYAxis(Renderer2D series)
        {
            if (series.YAxis != null)
                return series.YAxis;
            return GetYAxis();
        }

        /// <summary>
        /// Gets the horizontal axis of the current component.
        /// </summary>
        public Axis GetXAxis()
        {
            Plot2D plot = Component as Plot2D;
            if (plot != null && plot.XAxis != null)
                return plot.XAxis;
            // Lookup order is the plot's own axis, then the context's virtual axis, then a private
            // default that is never null.
            if (XAxis != null)
                return XAxis;
            return defaultXAxis;
        }

        /// <summary>
        /// Gets the vertical axis of the current component.
        /// </summary>
        public Axis GetYAxis()
        {
            Plot2D plot = Component as Plot2D;
            if (plot != null && plot.YAxis != null)
                return plot.YAxis;
            if (YAxis != null)
                return YAxis;
            return defaultYAxis;
        }

        /// <summary>
        /// Gets the horizontal axis provided by the context.
        /// </summary>
        public virtual Axis XAxis
        {
            // Returns null here; derived contexts can override this to supply an axis.
            get { return null; }
        }

        /// <summary>
        /// Gets the vertical axis provided by the context.
        /// </summary>
        public virtual Axis YAxis
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the theme used for rendering.
        /// </summary>
        public Theme Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        /// <summary>
        /// Gets the clip rectangle relative to the specified component.
        /// </summary>
        public RectD GetClipRect(Component relativeTo)
        {
            RectD rect = ClipRect;
            // Only the location is converted to the component's coordinates; the width and height
            // are kept as they are.
            rect.Location = relativeTo.RootToLocal(rect.Location);
            return rect;
        }

        private RectD ClipRect
        {
            get { return clipRect; }
            set { clipRect = value; }
        }

        /// <summary>
        /// Gets the clip rectangle relative to the specified component, in single precision.
        /// </summary>
        public RectangleF GetClipRectF(Component relativeTo)
        {
            RectD rect = ClipRect;
            rect.Location = relativeTo.RootToLocal(rect.Location);
            return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        /// <summary>
        /// Gets the theme text style that corresponds to the specified hint.
        /// </summary>
        public virtual TextStyle TextStyle(TextStyleHint hint)
        {
            if (hint == TextStyleHint.Title)
                return Theme.TitleStyle;
            if (hint == TextStyleHint.Subtitle)
                return Theme.SubtitleStyle;
            if (hint == TextStyleHint.AxisLabels)
                return Theme.AxisLabelsStyle;
            if (hint == TextStyleHint.AxisTitle)
                return Theme.AxisTitleStyle;
            if (hint == TextStyleHint.DataLabels)
                return Theme.DataLabelsStyle;
            if (hint == TextStyleHint.Widget)
                return Theme.WidgetStyle;
            if (hint == TextStyleHint.LegendTitle)
                return Theme.LegendTitleStyle;
            // Any hint without a matching theme style returns null.
            return null;
        }

        internal virtual Point3D[] RectToPoints3D(RectangleF rect, double minZ, double maxZ)
        {
            // Flips the y axis: y is measured up from the component's bottom, so the rectangle's
            // bottom becomes the minimum y.
            double height = Component.ActualHeight;
            return new Point3D[]
            {
                new Point3D(rect.Left, height - rect.Bottom, minZ),
                new Point3D(rect.Right, height - rect.Top, maxZ)
            };
        }

#if MAUI || XAMARIN
        internal Pen CreateHighlightPen()
        {
            return ((Plot)Component).CreateHighlightPen(this);
        }
#else
#if MAUI || XAMARIN
        internal Pen CreateHighlightPen()
        {
            return ((Plot)Component).CreateHighlightPen(this);
        }
#else
        internal System.Drawing.Pen CreateHighlightPen()
        {
            // Assumes the component is a Plot; the cast throws for any other component.
            return ((Plot)Component).CreateHighlightPen(this).CreateGdiPen((IGraphics)null);
        }
#endif
#endif

        /// <summary>
        /// Gets whether tooltips are drawn.
        /// </summary>
        public bool DrawTooltip
        {
            get { return drawTooltip; }
        }

        private IGraphics graphics;
        private Component component;
        private Theme theme;
        private RectD clipRect;
        internal bool drawTooltip;
        private Axis defaultXAxis = new Axis();
        private Axis defaultYAxis = new Axis();
    }
}
