using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Windows.Ink;
using System.Windows.Resources;
using IxvoTran.Common.Wpf;
using System.Windows.Markup;
using System.Windows.Interop;
using IxvoTran.Scripting;
#if !TRIAL
using IxvoTran.Licensing;
using System.Windows.Documents.Serialization;
#endif


namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Rendering options used when rendering the diagram to PDF or XPS.
    /// </summary>
    public class RenderOptions
    {
        DiagramNode autoAnchorsNode;
        bool enableShadows;
        bool enableImages;
        bool enableInterior;
        bool enableAnchors;
        bool enableBackground;
        bool enableBgImage;
        bool enableText;
        bool enableSpecialEffects;
        RenderTarget renderTarget;
        object targetView;
        double scale;
        double scrollX;
        double scrollY;

        /// <summary>
        /// Creates rendering options with default values.
        /// </summary>
        public RenderOptions()
        {
            renderTarget = RenderTarget.Display;
            enableShadows = true;
            enableImages = true;
            enableInterior = true;
            enableAnchors = false;
            enableBackground = true;
            enableBgImage = true;
            enableText = true;
            enableSpecialEffects = false;
            scale = 100;
            scrollX = 0;
            scrollY = 0;
            targetView = null;
        }

        /// <summary>
        /// Specifies the type of output being rendered to.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(RenderTarget), "Display")]
        [System.ComponentModel.Browsable(false)]
        public RenderTarget RenderTarget
        {
            get { return renderTarget; }
            set { renderTarget = value; }
        }

        /// <summary>
        /// Specifies the scaling applied when printing.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(double), "100")]
        [System.ComponentModel.Description("Specifies the scale of the printed diagram as percent of its on-screen representation.")]
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Specifies whether to render item shadows.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enables or disables printing the shadows of diagram items.")]
        public bool EnableShadows
        {
            get { return enableShadows; }
            set { enableShadows = value; }
        }

        /// <summary>
        /// Specifies whether to render node images.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enables or disables printing the images assigned to diagram nodes.")]
        public bool EnableImages
        {
            get { return enableImages; }
            set { enableImages = value; }
        }

        /// <summary>
        /// Specifies whether to render item interiors.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enables or disables filling the interior of nodes when printing.")]
        public bool EnableInterior
        {
            get { return enableInterior; }
            set { enableInterior = value; }
        }

        /// <summary>
        /// Specifies whether to display node anchor points.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Enables or disables printing the anchor points of nodes.")]
        public bool EnableAnchors
        {
            get { return enableAnchors; }
            set { enableAnchors = value; }
        }

        /// <summary>
        /// Specifies whether to fill printed pages with BackColor.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Enables or disables filling the printed pages with the diagram's BackColor.")]
        public bool EnableBackground
        {
            get { return enableBackground; }
            set { enableBackground = value; }
        }

        /// <summary>
        /// Specifies whether to render the background image.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Enables or disables printing the diagram background image.")]
        public bool EnableBackgroundImage
        {
            get { return enableBgImage; }
            set { enableBgImage = value; }
        }

        /// <summary>
        /// Specifies whether to render item text.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Enables or disables printing the text assigned to diagram items.")]
        public bool EnableText
        {
            get { return enableText; }
            set { enableText = value; }
        }

        /// <summary>
        /// Specifies whether to render attached specials effects such as emboss.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Enables or disables special effects, such as emboss.")]
        public bool EnableEffects
        {
            get { return enableSpecialEffects; }
            set { enableSpecialEffects = value; }
        }

        /// <summary>
        /// Specifies the horizontal scroll position.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(double), "0")]
        [System.ComponentModel.Category("Layout")]
        public double ScrollX
        {
            get { return scrollX; }
            set { scrollX = value; }
        }

        /// <summary>
        /// Specifies the vertical scroll position.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(double), "0")]
        [System.ComponentModel.Category("Layout")]
        public double ScrollY
        {
            get { return scrollY; }
            set { scrollY = value; }
        }

        /// <summary>
        /// Gets the view for which settings are initialized.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object TargetView
        {
            get { return targetView; }
            set { targetView = value; }
        }

        internal DiagramNode AutoAnchorsNode
        {
            get { return autoAnchorsNode; }
            set { autoAnchorsNode = value; }
        }
    }

    /// <summary>
    /// Defines a round rectangle outline.
    /// </summary>
    public class RoundRectangleTemplate : ElementTemplate
    {
        double x;
        double y;
        double width;
        double height;
        double radius;

        internal const int TypeCode = 53;
        internal const string RoundRectangleName = "round-rectangle";

        /// <summary>Creates a new round rectangle template.</summary>
        public RoundRectangleTemplate()
        {
        }

        /// <summary>Creates a new round rectangle template.</summary>
        public RoundRectangleTemplate(double x, double y, double w, double h, double r)
        {
            this.x = x;
            this.y = y;
            width = w;
            height = h;
            radius = r;
        }

        internal override void __n8b9794607bbcacfe485db95b(XmlElement parent, XmlPersistContext context)
        {
            base.__n8b9794607bbcacfe485db95b(parent, context);

            parent.SetAttribute(ResourceStrings.GetString(53847), Converter.FromSingle(x));
            parent.SetAttribute(ResourceStrings.GetString(53849), Converter.FromSingle(y));
            parent.SetAttribute(ResourceStrings.GetString(53855), Converter.FromSingle(width));
            parent.SetAttribute(ResourceStrings.GetString(53853), Converter.FromSingle(height));
            parent.SetAttribute(ResourceStrings.GetString(53827), Converter.FromSingle(radius));
        }

        internal override void __n54f6c2c8befae0d0c8ac7725(XmlElement parent, XmlPersistContext context)
        {
            base.__n54f6c2c8befae0d0c8ac7725(parent, context);

            x = Converter.ToSingle(parent.GetAttribute(ResourceStrings.GetString(53825)));
            y = Converter.ToSingle(parent.GetAttribute(ResourceStrings.GetString(53876)));
            width = Converter.ToSingle(parent.GetAttribute(ResourceStrings.GetString(53862)));
            height = Converter.ToSingle(parent.GetAttribute(ResourceStrings.GetString(53871)));
            radius = Converter.ToSingle(parent.GetAttribute(ResourceStrings.GetString(53869)));
        }

        /// <summary>Creates a copy of this template.</summary>
        public override Object Clone()
        {
            return new RoundRectangleTemplate(x, y, width, height, radius)
            {
                Color = Color,
                DashStyle = DashStyle,
                Width = Width,
            };
        }

        /// <summary>Queries the shape of the item using this template.</summary>
        internal override Double[] ComputeGeometry(System.Windows.Rect bounds, double angle)
        {
            double[] arr = new double[5];
            FillGeometry(bounds, arr, angle);
            return arr;
        }

        internal override void FillGeometry(Rect bounds, double[] arr3, double angle)
        {
            Point pt = new Point(x, y);

            double w = width;
            double h = height;

            pt = InternalUtils.RotatePoint(pt, angle);

            if (angle == 90)
            {
                pt.X -= height;
            }
            else if (angle == 180)
            {
                pt.X -= width;
                pt.Y -= height;
            }
            else if (angle == 270)
            {
                pt.Y -= width;
            }

            // normalize the width/height
            if (angle == 90 || angle == 270)
            {
                w = height;
                h = width;
            }

            // now unpack the shape coordinates over the item bounding rectangle.
            arr3[0] = bounds.X + pt.X * bounds.Width / 100;
            arr3[1] = bounds.Y + pt.Y * bounds.Height / 100;
            arr3[2] = w * bounds.Width / 100;
            arr3[3] = h * bounds.Height / 100;
            arr3[4] = radius;

        }

        internal override void UpdatePath(PathFigure figure, double[] shapeArr)
        {
            Utilities.AddRoundRect(figure, shapeArr[0], shapeArr[1], shapeArr[2], shapeArr[3], shapeArr[4], false);
        }

        internal override void UpdatePath(PathFigure figure, Size size)
        {
            Rect rcBounds = Utilities.PercentToRect(new Rect(x, y, width, height), size);
            Utilities.AddRoundRect(figure, rcBounds, radius, false);
        }

        /// <summary>Adds the outline of this template, mapped into an area, to a path figure.</summary>
        public override void UpdatePath(PathFigure figure, Rect mapTo)
        {
            Rect rcBounds = Utilities.PercentToRect(new Rect(x, y, width, height), mapTo);
            Utilities.AddRoundRect(figure, rcBounds, radius, false);
        }

        internal override Point StartPoint
        {
            get { return new Point(x + radius, y); }
        }

        internal override Point EndPoint
        {
            get { return new Point(); } // the shape is closed
        }

        internal override Boolean CanJoinDecorationPath
        {
            get { return false; }
        }

        internal override Point GetStartPoint(Size hostSize)
        {
            double l = Math.Min(2 * radius, Math.Min(hostSize.Width, hostSize.Height)) / 2;
            Point ptStart = InternalUtils.SizePtFromPercent(new Point(x, y), hostSize);
            ptStart.X += l;
            return ptStart;
        }

        /// <summary>Maps the value of StartPoint from percent to concrete coordinates.</summary>
        public override Point GetStartPoint(Rect mapTo)
        {
            double l = Math.Min(2 * radius, Math.Min(mapTo.Width, mapTo.Height)) / 2;
            Point ptStart = InternalUtils.RectPtFromPercent(new Point(x, y), mapTo);
            ptStart.X += l;
            return ptStart;
        }

        internal override bool __nbc07fdc0d074166add6118ab()
        {
            if (x < 0 || y < 0 || x + width > 100 || y + height > 100)
                return true;

            return false;
        }

        internal override Boolean HitTest(Point pt, double[] arr, double hitdetec)
        {
            Rect rc = new Rect(arr[0], arr[1], arr[2], arr[3]);
            return Utilities.PointInRect(pt, rc);
        }

        /// <summary>Determines whether the current object is different from the specified one.</summary>
        public override bool SameAs(ElementTemplate obj)
        {
            if (!(obj is RoundRectangleTemplate))
            {
                return false;
            }
            RoundRectangleTemplate other = (RoundRectangleTemplate)obj;
            return (((Math.Abs(this.x - other.x) < 0.0001) && (Math.Abs(this.y - other.y) < 0.0001)) && (((Math.Abs(this.width - other.width) < 0.0001) && (Math.Abs(this.height - other.height) < 0.0001)) && (Math.Abs(this.radius - other.radius) < 0.0001)));
        }

        internal override void Draw(DrawingContext dc, Pen pen)
        {
            Pen p2 = this.GetElementPen(pen);
            var g = DrawingHelpers.CreatePathGeometryWithFillRule(FillRule.Nonzero);
            var newFigure = new PathFigure();
            Utilities.AddRoundRect(newFigure, Bounds, radius, true);
            g.Figures.Add(newFigure);
            DrawingHelpers.DrawGeometryOutline(dc, p2, g);
        }

        /// <summary>Gets the bounding rectangle of the outline, in percent.</summary>
        public Rect Bounds
        {
            get { return new Rect(x, y, width, height); }
        }

        /// <summary>Gets or sets the radius of the corners.</summary>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        internal override string XmlName
        {
            get
            {
                return ResourceStrings.GetString(53888);
            }
        }
    }
}
