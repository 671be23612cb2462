/*
 * Builds the visual tree and per-style scale defaults for an oval gauge whose scale is an
 * OvalScale. GetContent takes the content from the base class and surrounds it with a background
 * panel and a foreground panel. It fills these with ellipses for the circular style, or with path
 * figures built from a resource string for the quadrant and semicircle styles.
 * GetObjectPropertyBaseDefaultValue answers default lookups by property name, choosing widths,
 * center and angles from the same style field. Because both methods read that field, the Style
 * setter calls OnDisplayStyleChanged whenever the value actually changes.
 */
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// The generic argument ties this gauge to OvalScale, so the angle and center defaults below
    /// are the ones that scale reads through its ambient fallbacks.
    /// </summary>
    public class OvalGauge : GenericGauge<OvalScale>
    {
        public OvalGauge()
        {
        }

        /// <summary>
        /// Starts from the base content, decorates the inherited background and foreground panels
        /// according to style, then returns a new CenterPanel holding all three.
        /// </summary>
        internal override VisualElement GetContent()
        {
            VisualElement visual = base.GetContent();

            // shapes
            Ellipse glassShape;

            // paths
            PathFigure shadowPath;
            PathFigure glassPath;
            PathFigure borderPath;

            // areas
            ArcArea arcHighlight1;
            ArcArea arcHighlight2;
            Ellipse glassHighlight1;
            Ellipse glassHighlight2;
            Ellipse glassShadow;

            // content is positioned relative to background and foreground
            this.foreground.RelativeCoordinates = this.background.RelativeCoordinates = true;
            this.background.IsHitTestVisible = false;
            this.foreground.IsHitTestVisible = false;

            // A style value not listed here leaves both panels without added children, and the
            // root is still built below.
            switch (style)
            {
                case OvalGaugeStyle.Circular:
                    // glass
                    glassShape = new Ellipse();
                    glassShape.Fill = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(255, 204, 204, 204));
                    glassShape.RelativeCoordinates = false;

                    // glass light
                    glassHighlight1 = new Ellipse();
                    // Draws a thin gray ring in the gradient between stops 0.1 and 0.18,
                    // transparent on both sides of the 0.14 peak.
                    glassHighlight1.Fill = Utils.RadialGradient(0.1f, Color.Transparent, 0.14f, Color.Gray, 0.18f, Color.Transparent);
                    glassHighlight1.RelativeCoordinates = true;
                    glassHighlight2 = new Ellipse();
                    glassHighlight2.Fill = Utils.RadialGradient(new PointF(1, 1), 0f, Color.Transparent, 0.8f, Color.White);
                    glassHighlight2.RelativeCoordinates = true;

                    // glass shadow
                    glassShadow = new Ellipse();
                    // Alpha falls from 153 at the center to 51 at stop 0.1 and reaches 0 at the
                    // edge, so the darkening is concentrated in the middle.
                    glassShadow.Fill = Utils.RadialGradient(0f, Color.FromArgb(153, Color.Black), 0.1f, Color.FromArgb(51, Color.Black), 1f, Color.FromArgb(0, Color.Black));
                    glassShadow.RelativeCoordinates = true;

                    // outer border
                    var outerBorder = new Ellipse();
                    // The outer border stroke is 0.015 wide and its margin of 0.0075 is exactly
                    // half of that width; RelativeStroke makes the width follow the relative
                    // scale.
                    outerBorder.Stroke = new IxvoTran.Drawing.Pen(Utils.LinearGradient(-45f, 0.3f, Color.Black,
                    0.5f, Color.White, 0.7f, Color.Black), 0.015f);
                    outerBorder.Margin = new Thickness(0.0075f);
                    outerBorder.RelativeCoordinates = true;
                    outerBorder.RelativeStroke = true;

                    // inner border
                    var innerBorder = new Ellipse();
                    // The inner border is thinner at 0.01 and inset by 0.03, the same margin the
                    // arc highlights use below.
                    innerBorder.Stroke = new IxvoTran.Drawing.Pen(Utils.LinearGradient(-45f, 0.3f, Color.Black,
                    0.5f, Color.White, 0.7f, Color.Black), 0.01f);
                    innerBorder.Margin = new Thickness(0.03f);
                    innerBorder.RelativeCoordinates = true;
                    innerBorder.RelativeStroke = true;

                    // add them all
                    this.background.Children.AddRange(new VisualElement[] {
                        glassShape,
                        glassHighlight1, glassHighlight2,
                        glassShadow,
                        outerBorder,
                        innerBorder });

                    // glass shadow
                    glassShadow = new Ellipse();
                    glassShadow.Fill = Utils.RadialGradient(0f, Color.FromArgb(153, Color.Black), 0.15f, Color.FromArgb(51, Color.Black), 1f, Color.Transparent);
                    glassShadow.RelativeCoordinates = true;

                    // highlight
                    arcHighlight1 = new ArcArea();
                    arcHighlight1.Fill = Utils.RadialGradient(new PointF(0.5f, 0.5f), 0f, Color.Transparent, 1f, Color.FromArgb(153, Color.White));
                    arcHighlight1.StartAngle = 160;
                    arcHighlight1.EndAngle = -20;
                    arcHighlight1.Margin = new Thickness(0.03f);

                    // highlight2
                    arcHighlight2 = new ArcArea();
                    arcHighlight2.Fill = Utils.RadialGradient(new PointF(0.5f, 0.5f), 0f, Color.Transparent, 1f, Color.FromArgb(32, Color.White));
                    arcHighlight2.StartAngle = 140;
                    arcHighlight2.EndAngle = -40;
                    arcHighlight2.Margin = new Thickness(0.03f);
                    arcHighlight2.RelativeCoordinates = true;

                    // add them all
                    this.foreground.Children.AddRange(new VisualElement[] {
                        glassShadow,
                        arcHighlight1, arcHighlight2 });
                    break;

                // All eight non-circular styles share one build; the only difference between them
                // is the path data string taken from Resources.
                case OvalGaugeStyle.QuadraticNE:
                case OvalGaugeStyle.QuadraticNW:
                case OvalGaugeStyle.QuadraticSE:
                case OvalGaugeStyle.QuadraticSW:
                case OvalGaugeStyle.SemicircleN:
                case OvalGaugeStyle.SemicircleE:
                case OvalGaugeStyle.SemicircleS:
                case OvalGaugeStyle.SemicircleW:
                    // The inner switch has a case for every style that reaches this branch, so
                    // pathData is always replaced before it is used.
                    string pathData = "";
                    switch (style)
                    {
                        case OvalGaugeStyle.QuadraticNE:
                            pathData = Resources.GUAGE_QUADRATIC_N_E;
                            break;
                        case OvalGaugeStyle.QuadraticNW:
                            pathData = Resources.GUAGE_QUADRATIC_N_W;
                            break;
                        case OvalGaugeStyle.QuadraticSE:
                            pathData = Resources.GUAGE_QUADRATIC_S_E;
                            break;
                        case OvalGaugeStyle.QuadraticSW:
                            pathData = Resources.GUAGE_QUADRATIC_S_W;
                            break;
                        case OvalGaugeStyle.SemicircleN:
                            pathData = Resources.GUAGE_SEMICIRCULAR_N;
                            break;
                        case OvalGaugeStyle.SemicircleE:
                            pathData = Resources.GUAGE_SEMICIRCULAR_E;
                            break;
                        case OvalGaugeStyle.SemicircleS:
                            pathData = Resources.GUAGE_SEMICIRCULAR_S;
                            break;
                        case OvalGaugeStyle.SemicircleW:
                            pathData = Resources.GUAGE_SEMICIRCULAR_W;
                            break;
                    }

                    // fill
                    shadowPath = new PathFigure(pathData);
                    shadowPath.Fill = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(204, 204, 204));

                    // shadow
                    var shadowFill = new PathFigure(pathData);
                    shadowFill.Fill = Utils.RadialGradient(new PointF(0.5f, 0.5f), 0f, Color.FromArgb(0, Color.Black), 1f, Color.White);

                    // border
                    glassPath = new PathFigure(pathData);
                    glassPath.Stroke = new IxvoTran.Drawing.Pen(Utils.LinearGradient(-45f, 0.3f, Color.Black,
                                                                              0.5f, Color.Silver, 0.7f, Color.Black), 0.015f);
                    glassPath.Margin = new Thickness(0.0075f);
                    glassPath.RelativeStroke = true;
                    borderPath = new PathFigure(pathData);
                    borderPath.Stroke = new IxvoTran.Drawing.Pen(Utils.LinearGradient(-45f, 0.3f, Color.Black,
                                                                               0.5f, Color.Silver, 0.7f, Color.Black), 0.01f);
                    borderPath.Margin = new Thickness(0.03f);
                    borderPath.RelativeStroke = true;

                    // add them all
                    this.background.Children.AddRange(new VisualElement[] { shadowPath, shadowFill, glassPath, borderPath });

                    // highlight
                    arcHighlight1 = new ArcArea();
                    arcHighlight1.Fill = Utils.RadialGradient(new PointF(0.5f, 0.5f), 0f, Color.Transparent, 1f, Color.FromArgb(153, Color.White));
                    arcHighlight1.StartAngle = 160;
                    arcHighlight1.EndAngle = -20;
                    arcHighlight1.Margin = new Thickness(0.03f);

                    // highlight2
                    arcHighlight2 = new ArcArea();
                    arcHighlight2.Fill = Utils.RadialGradient(new PointF(0.5f, 0.5f), 0f, Color.Transparent, 1f, Color.FromArgb(32, Color.White));
                    arcHighlight2.StartAngle = 140;
                    arcHighlight2.EndAngle = -40;
                    arcHighlight2.Margin = new Thickness(0.03f);

                    // add them all
                    this.foreground.Children.AddRange(new VisualElement[] { arcHighlight1, arcHighlight2 });
                    break;
            }

            // The children are listed as background, base content, foreground, which places the
            // gauge content between the two decoration panels.
            CenterPanel root = new CenterPanel();
            root.Children.AddRange(new VisualElement[] { background, visual, foreground });
            return root;
        }

        /// <summary>
        /// Returns a style-specific default for the named property. If the name is not listed, or
        /// the style matches no inner case, control breaks out of the switch and the base class
        /// answers.
        /// </summary>
        internal override object GetObjectPropertyBaseDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                // StartWidth and EndWidth share one default, so the scale band keeps a constant
                // width. The quadrant styles use 0.9, which is wider than the 0.5 used by the
                // others.
                case "StartWidth":
                case "EndWidth":
                    switch (style)
                    {
                        case OvalGaugeStyle.Circular: return 0.5f;
                        case OvalGaugeStyle.QuadraticNE:
                        case OvalGaugeStyle.QuadraticNW:
                        case OvalGaugeStyle.QuadraticSE:
                        case OvalGaugeStyle.QuadraticSW: return 0.9f;
                        case OvalGaugeStyle.SemicircleN:
                        case OvalGaugeStyle.SemicircleE:
                        case OvalGaugeStyle.SemicircleS:
                        case OvalGaugeStyle.SemicircleW: return 0.5f;
                    }
                    break;
                // With y growing downward, the quadrant centers sit near the corner opposite the
                // arc. For example, QuadraticNE puts the center at (0.1, 0.9), lower left, and its
                // arc runs from 270 (up) to 360 (right), so it opens toward the upper right.
                case "ScaleRelativeCenter":
                    switch (style)
                    {
                        case OvalGaugeStyle.Circular: return new PointF(0.5f, 0.5f);
                        case OvalGaugeStyle.QuadraticNE: return new PointF(0.1f, 0.9f);
                        case OvalGaugeStyle.QuadraticNW: return new PointF(0.9f, 0.9f);
                        case OvalGaugeStyle.QuadraticSE: return new PointF(0.1f, 0.1f);
                        case OvalGaugeStyle.QuadraticSW: return new PointF(0.9f, 0.1f);
                        case OvalGaugeStyle.SemicircleN: return new PointF(0.5f, 0.75f);
                        case OvalGaugeStyle.SemicircleE: return new PointF(0.25f, 0.5f);
                        case OvalGaugeStyle.SemicircleS: return new PointF(0.5f, 0.25f);
                        case OvalGaugeStyle.SemicircleW: return new PointF(0.75f, 0.5f);
                    }
                    break;
                // Angles are in degrees, turning clockwise on screen: 0 is right, 90 down, 180
                // left, 270 up. Circular starts at 120, lower left.
                case "StartAngle":
                    switch (style)
                    {
                        case OvalGaugeStyle.Circular: return 120f;
                        case OvalGaugeStyle.QuadraticNE: return 270f;
                        case OvalGaugeStyle.QuadraticNW: return 180f;
                        case OvalGaugeStyle.QuadraticSE: return 0f;
                        case OvalGaugeStyle.QuadraticSW: return 90f;
                        case OvalGaugeStyle.SemicircleN: return 180f;
                        case OvalGaugeStyle.SemicircleE: return 270f;
                        case OvalGaugeStyle.SemicircleS: return 0f;
                        case OvalGaugeStyle.SemicircleW: return 90f;
                    }
                    break;
                case "EndAngle":
                    switch (style)
                    {
                        // Circular ends at 420, which is 60 plus 360, giving a 300-degree sweep
                        // across the top to the lower right. SemicircleE runs from 270 to 450 (up,
                        // through right, to down), so its end also exceeds 360.
                        case OvalGaugeStyle.Circular: return 420f;
                        case OvalGaugeStyle.QuadraticNE: return 360f;
                        case OvalGaugeStyle.QuadraticNW: return 270f;
                        case OvalGaugeStyle.QuadraticSE: return 90f;
                        case OvalGaugeStyle.QuadraticSW: return 180f;
                        case OvalGaugeStyle.SemicircleN: return 360f;
                        case OvalGaugeStyle.SemicircleE: return 450f;
                        case OvalGaugeStyle.SemicircleS: return 180f;
                        case OvalGaugeStyle.SemicircleW: return 270f;
                    }
                    break;
                // Pointer defaults do not depend on style: every style gets a needle sized with
                // relative lengths 80 by 20.
                case "PointerShape":
                    return PointerShape.Needle;
                case "PointerWidth":
                    return new Length(80, LengthType.Relative);
                case "PointerHeight":
                    return new Length(20, LengthType.Relative);
            }
            return base.GetObjectPropertyBaseDefaultValue(propertyName);
        }

        OvalGaugeStyle style;
        public OvalGaugeStyle Style
        {
            get { return style; }
            set
            {
                // Setting the current value again returns before OnDisplayStyleChanged, so no
                // change is announced.
                if (style == value)
                    return;
                style = value;
                OnDisplayStyleChanged();
            }
        }

        /// <summary>
        /// A square default size suits the circular layout; the other styles receive the same 200
        /// by 200.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(200, 200); }
        }
    }
}
