using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using RectF = System.Drawing.RectangleF;

/// <summary>
/// One point of a flattened path, paired with its path-type byte, plus a flag that path walkers set
/// once the point has been consumed.
/// </summary>
internal class PathSegment {
    private bool processed;
    internal readonly byte Flags;
    internal readonly PointF Point = PointF.Empty;

    internal PathSegment(byte typeNp, PointF pointP) {
        Flags = typeNp;
        Point = pointP;
    }

    /// <summary>
    /// A start point is recognised only by a type byte of exactly zero, so a start byte carrying
    /// any other bits does not count as a start.
    /// </summary>
    internal bool IsStart { get { return Flags == 0; } }

    /// <summary>
    /// A Bezier point has both low bits set (value 3). That value also passes the IsLine test, so
    /// callers must check IsBezier before IsLine.
    /// </summary>
    internal bool IsBezier { get { return (Flags & 3) == 3; } }

    internal bool IsLine { get { return (Flags & 1) == 1; } }

    /// <summary>
    /// The high bit (128) marks the point that closes a subpath. It can be set together with the
    /// line or Bezier bits.
    /// </summary>
    internal bool IsEnd { get { return (Flags & 128) == 128; } }

    internal bool Processed { get { return processed; } }

    /// <summary>
    /// One-way flag with no reset, so a segment is walked at most once per instance.
    /// </summary>
    internal void MarkProcessed() {
        processed = true;
    }
}

/// <summary>
/// Orders primitives by kind first, then by the marker taken at construction. Primitives of the
/// same kind therefore keep the order in which they were registered.
/// </summary>
internal class PrimitiveComparer : IComparer<DrawingPrimitive> {
    public int Compare(DrawingPrimitive itemP, DrawingPrimitive item2P) {
        if (itemP.PrimitiveType != item2P.PrimitiveType)
            return itemP.PrimitiveType.CompareTo(item2P.PrimitiveType);

        // Primitives built with no registration handler all have marker zero, so among them the
        // order depends on the sort algorithm.
        return itemP.MarkerIndex.CompareTo(item2P.MarkerIndex);
    }
}

/// <summary>
/// Represents an element of a vector scene.
/// </summary>
internal class DrawingPrimitive : IDisposable {
    /// <summary>
    /// Delegate used by <see cref="DrawingPrimitive"/> class to compute a marker to distinct <see cref="DrawingPrimitive"/> objects.
    /// </summary>
    /// <returns>Marker index for <see cref="DrawingPrimitive"/> object</returns>
    public delegate Int16 MarkerIndexProvider();

    // non-public members
    private RectF boundingBox = RectF.Empty;
    /// <summary>
    /// The getter returns a new Matrix on each call, so this default is never shared between
    /// instances. Dispose can therefore free it without affecting other primitives.
    /// </summary>
    private Matrix worldMatrix = IdentityMatrix;
    private string text = string.Empty;
    private StringFormat stringFormat = StringFormat.GenericDefault;
    private GraphicsUnit graphicsUnit = GraphicsUnit.Inch;
    private Color brushColor = Color.Empty;

    // members
    private Int16 contourIndex;
    private Pen pen;
    private Brush brush;
    private PrimitiveKind primitiveType;
    private GraphicsPath path;
    private Font font;
    private Image image;
    private bool isDisposed;
    private ImageAttributes attributes;

    // private members
    private float[] gradientFactors;
    private float[] gradientPositions;
    private Color[] blendColors;
    private float gradientAngle;
    private Color[] gradientColors;

    #region props
    /// <summary>
    /// Gets the constant matrix used to denote an identity transformation applied to <see cref="DrawingPrimitive"/> rendering.
    /// </summary>
    internal static Matrix IdentityMatrix { get { return new Matrix(1, 0, 0, 1, 0, 0); } }
    #endregion

    #region events
    /// <summary>
    /// Subscribed by external world to compute a marker for <see cref="DrawingPrimitive"/> elements. For details, refer to <see cref="DrawingPrimitive.MarkerIndexProvider"/>.
    /// </summary>
    public static event MarkerIndexProvider OnPrimitiveRegistration;
    #endregion
    #region init
    /// <summary>
    /// Initializes <see cref="DrawingPrimitive"/> object with primitive type, pen, brush, path, bounding rectangle, text, font and image parameters.
    /// </summary>
    /// <param name="primitiveTypeP">Vector primitive type</param>
    /// <param name="penP">Pen stroke that was used to draw vector element. Initialized as cloned object.</param>
    /// <param name="brushP">Brush that was used to fill the vector element. Initialized as cloned object.</param>
    /// <param name="pathP">Graphical path geometry of the vector element. Initialized as cloned object.</param>
    /// <param name="boxP">Bounding rectangle of the element.</param>
    /// <param name="textP">Text string to draw within the element</param>
    /// <param name="fontP">Font for text rendering. Initialized as cloned object.</param>
    /// <param name="imageP">Element's bitmap image. Initialized as cloned object.</param>
    /// <param name="worldMatrixP">Transformation matrix that will be applied to element's rendering.</param>
    /// <param name="formatP">Format structure used to render <see cref="DrawingPrimitive.Text"/></param>
    /// <param name="unitP">Measurement units of element's bounding rectangle.</param>
    /// <param name="attributesP">Special image attributes<see cref="ImageAttributes"/>></param>
    public DrawingPrimitive(PrimitiveKind primitiveTypeP, Pen penP, Brush brushP, GraphicsPath pathP, RectF boxP, string textP, Font fontP, Image imageP, Matrix worldMatrixP, StringFormat formatP, GraphicsUnit unitP, ImageAttributes attributesP) {
        // Every reference argument is cloned, so the primitive owns its GDI+ objects and Dispose
        // frees only those copies, never the caller's.
        primitiveType = primitiveTypeP;
        if (!GdiExtensions.IsNull(penP)) pen = penP.Clone() as Pen;
        if (!GdiExtensions.IsNull(brushP)) {
            brush = brushP.Clone() as Brush;
            // Blend colours, when the brush has them, replace the plain gradient colours. The
            // positions and factors stay as GetGradientColors returned them.
            gradientColors = GdiExtensions.GetGradientColors(brushP, out gradientAngle, out blendColors, out gradientPositions, out gradientFactors);
            if (!GdiExtensions.IsNull(blendColors))
                gradientColors = blendColors;

            // A gradient without explicit positions gets endpoints 0 and 1. BuildGradientStyle
            // then emits one stop per position. For example, two colours give stops at 0 and 1.
            if (HasGradient && GdiExtensions.IsNull(gradientPositions))
                gradientPositions = new[] { 0f, 1f };

            // The solid fallback colour is a blend of the first and last colours. With a single
            // colour it is blended with itself.
            brushColor = GdiExtensions.BlendColors(gradientColors[0], gradientColors[gradientColors.Length - 1]);
        }

        boundingBox = boxP;
        // A null matrix leaves the default identity in place, so Transform is non-null after
        // construction.
        if (!GdiExtensions.IsNull(worldMatrixP)) worldMatrix = worldMatrixP.Clone();
        if (!GdiExtensions.IsNull(pathP)) path = pathP.Clone() as GraphicsPath;
        text = textP;
        if (!GdiExtensions.IsNull(fontP)) font = fontP.Clone() as Font;
        if (!GdiExtensions.IsNull(imageP)) image = imageP.Clone() as Image;
        // The marker is drawn once, at construction. With several subscribers on the event, only
        // the last handler's return value is kept.
        if (!GdiExtensions.IsNull(OnPrimitiveRegistration)) contourIndex = OnPrimitiveRegistration();
        // The format is stored by reference, not cloned, so Dispose leaves it alone.
        stringFormat = formatP;
        graphicsUnit = unitP;
        if (!GdiExtensions.IsNull(attributesP)) attributes = attributesP.Clone() as ImageAttributes;
    }

    /// <summary>
    /// Initializes <see cref="DrawingPrimitive"/> object with pen, path and transformation matrix parameters.
    /// </summary>
    /// <param name="penP">Pen stroke that was used to draw vector element. Initialized as cloned object.</param>
    /// <param name="pathP">Graphical path geometry of the vector element. Initialized as cloned object.</param>
    /// <param name="worldMatrixP">Transformation matrix that will be applied to element's rendering.</param>
    public DrawingPrimitive(Pen penP, GraphicsPath pathP, Matrix worldMatrixP)
        : this(PrimitiveKind.Line, penP, null, pathP, pathP.GetBounds(), string.Empty, null, null, worldMatrixP, StringFormat.GenericDefault, GraphicsUnit.Inch, null) {
    }

    /// <summary>
    /// Initializes <see cref="DrawingPrimitive"/> object with brush, path and transformation matrix parameters.
    /// </summary>
    /// <param name="brushP">Brush that was used to fill the vector element. Initialized as cloned object.</param>
    /// <param name="pathP">Graphical path geometry of the vector element. Initialized as cloned object.</param>
    /// <param name="worldMatrixP">Transformation matrix that will be applied to element's rendering.</param>
    public DrawingPrimitive(Brush brushP, GraphicsPath pathP, Matrix worldMatrixP)
        : this(PrimitiveKind.FillPath, null, brushP, pathP, pathP.GetBounds(), string.Empty, null, null, worldMatrixP, StringFormat.GenericDefault, GraphicsUnit.Inch, null) {
    }

    /// <summary>
    /// Initializes <see cref="DrawingPrimitive"/> object with brush, bounding box, text, font, transformation and string format parameters.
    /// </summary>
    /// <param name="brushP">Brush that was used to fill the vector element. Initialized as cloned object.</param>
    /// <param name="boxP">Bounding rectangle of the element.</param>
    /// <param name="textP">Text string to draw within the element</param>
    /// <param name="fontP">Font for text rendering. Initialized as cloned object.</param>
    /// <param name="worldMatrixP">Transformation matrix that will be applied to element's rendering.</param>
    /// <param name="formatP">Format structure used to render <see cref="DrawingPrimitive.Text"/></param>
    public DrawingPrimitive(Brush brushP, RectF boxP, string textP, Font fontP, Matrix worldMatrixP, StringFormat formatP)
        : this(PrimitiveKind.DrawString, null, brushP, null, boxP, textP, fontP, null, worldMatrixP, formatP, GraphicsUnit.Inch, null) {
    }

    /// <summary>
    /// Initializes <see cref="DrawingPrimitive"/> object with bounding box, bitmap image, transformation matrix, units and image attribute parameters. 
    /// </summary>
    /// <param name="boxP">Bounding rectangle of the element.</param>
    /// <param name="imageP">Element's bitmap image. Initialized as cloned object.</param>
    /// <param name="worldMatrixP">Transformation matrix that will be applied to element's rendering.</param>
    /// <param name="unitP">Measurement units of element's bounding rectangle.</param>
    /// <param name="attributesP">Special image attributes<see cref="ImageAttributes"/>></param>
    public DrawingPrimitive(RectF boxP, Image imageP, Matrix worldMatrixP, GraphicsUnit unitP, ImageAttributes attributesP)
        : this(PrimitiveKind.DrawImage, null, null, null, boxP, string.Empty, null, imageP, worldMatrixP, StringFormat.GenericDefault, unitP, attributesP) {
    }
    #endregion

    #region obj
    /// <summary>
    /// Returns a string containing all non-empty properties of <see cref="DrawingPrimitive"/> object.
    /// </summary>
    public override string ToString() {
        // The template takes seven slots in this order: kind, bounds, text, matrix, path, fill
        // colour, marker. Optional parts become empty strings when absent.
        String msg = String.Format(Strings.Lookup(7477),
            PrimitiveType,
            Bounds,
            HasText ? Strings.Lookup(7453) + Text : string.Empty,
            HasMatrix && !Transform.IsIdentity ? Strings.Lookup(7429) + GdiExtensions.JoinToString(Transform.Elements) : string.Empty,
            HasPath ? Strings.Lookup(7436) + GdiExtensions.JoinToString(gPath.PathTypes) + Strings.Lookup(7433) + GdiExtensions.JoinToString(gPath.PathPoints) : string.Empty,
            HasFill ? GdiExtensions.GetBrushColor(Brush).ToString() : string.Empty,
            MarkerIndex);
        return msg;
    }
    #endregion

    #region prp
    /// <summary>
    /// Gets the bounding rectangle of <see cref="DrawingPrimitive"/> element.
    /// </summary>
    public RectF Bounds { get { return boundingBox; } }

    /// <summary>
    /// Gets element's primitive type.
    /// </summary>
    public PrimitiveKind PrimitiveType { get { return primitiveType; } }

    /// <summary>
    /// Gets graphical path object associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public GraphicsPath gPath { get { return path; } }

    /// <summary>
    /// Gets transformation matrix applied to individual element's rendering.
    /// </summary>
    public Matrix Transform { get { return worldMatrix; } }

    /// <summary>
    /// Gets text string associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public string Text { get { return text; } }

    /// <summary>
    /// Gets pen associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public Pen Pen { get { return pen; } }

    /// <summary>
    /// Gets brush associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public Brush Brush { get { return brush; } }

    /// <summary>
    /// Gets font associated with <see cref="DrawingPrimitive"/> rendering in its bounding box.
    /// </summary>
    public Font TextFont { get { return font; } }

    /// <summary>
    /// Gets image associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public Image Image { get { return image; } }

    /// <summary>
    /// Gets unit of measurement of the bounding rectangle.
    /// </summary>
    public GraphicsUnit srcUnit { get { return graphicsUnit; } }

    /// <summary>
    /// Gets image attributes associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public ImageAttributes imageAttr { get { return attributes; } }

    /// <summary>
    /// Gets text formatting structure associated with <see cref="DrawingPrimitive"/>.
    /// </summary>
    public StringFormat Format { get { return stringFormat; } }

    /// <summary>
    /// Gets marker position of the element. Enables PrimitiveComparer class to sort a list of DrawingPrimitive objects.
    /// </summary>
    public Int16 MarkerIndex { get { return contourIndex; } }

    #endregion

    #region sml

    /// <summary>
    /// A brush with more than one colour is written as a gradient. Otherwise the solid format is
    /// used.
    /// </summary>
    public string BuildStyle() {
        return HasGradient ? BuildGradientStyle() : BuildSolidStyle();
    }


    /// <summary>
    /// Stops are numbered from 1 upward, one per index present in both GradientPos and
    /// GradientColors. Each stop is read at the same index in both arrays.
    /// </summary>
    public string BuildGradientStyle() {
        StringBuilder gradBuilder = new StringBuilder();


        int nNewPos = 0;
        for (int i = 0; i < Math.Min(GradientPos.Length, GradientColors.Length); i++) {
            // The transparency column inverts alpha into the range 0 to 1. For example, A=255
            // gives 0, A=0 gives 1, and A=64 gives about 0.749.
            gradBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, GradientStopFormat, nNewPos = nNewPos + 1,
                GdiExtensions.ToHexRgb(GradientColors[i]),
                (255d - (float)(GradientColors[i].A)) / 255d,
                GradientPos[i]);
        }

        // Invariant culture keeps the decimal point as '.' whatever the current locale is.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, GradientFormat, gradBuilder.ToString(), GradientAngle);
    }

    public string BuildSolidStyle() {
        // An empty fill produces no style text at all.
        if (GdiExtensions.IsNull(BrushColor)) return string.Empty;

        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            SolidColorFormat,
            GdiExtensions.ToHexRgb(BrushColor),
            (double)(255d - (float)BrushColor.A) / 255d,
            BrushColor.A == 0 ? Strings.Lookup(7502) : Strings.Lookup(7488));
    }
    #endregion

    #region prp
    public float[] GradientPos { get { return gradientPositions; } }
    public float[] GradientFactors { get { return gradientFactors; } }
    public Color[] GradientColors { get { return gradientColors; } }
    public Color BrushColor { get { return brushColor; } }
    public float GradientAngle { get { return gradientAngle; } }
    /// <summary>
    /// Requires at least two colours. A single-colour result is treated as a solid fill.
    /// </summary>
    public bool HasGradient { get { return !GdiExtensions.IsNull(gradientColors) && gradientColors.Length > 1; } }
    public bool HasPen { get { return !GdiExtensions.IsNull(Pen); } }
    public bool HasFill { get { return !GdiExtensions.IsNull(Brush); } }
    public bool HasText { get { return !string.IsNullOrEmpty(Text); } }
    public bool HasImage { get { return !GdiExtensions.IsNull(Image); } }
    public bool HasPath { get { return !GdiExtensions.IsNull(gPath); } }
    public bool HasFont { get { return !GdiExtensions.IsNull(TextFont); } }
    public bool HasMatrix { get { return !GdiExtensions.IsNull(Transform); } }
    public bool HasImageAttr { get { return !GdiExtensions.IsNull(imageAttr); } }
    #endregion

    #region des
    /// <summary>
    /// Ensures that disposable properties get disposed.
    /// </summary>
    protected virtual void Dispose(bool disposingP) {
        // The guard makes repeated Dispose calls harmless.
        if (!isDisposed) {
            if (disposingP) {
                if (HasFill)
                    brush.Dispose();

                if (HasPen)
                    pen.Dispose();

                if (HasImage)
                    image.Dispose();

                if (HasPath)
                    path.Dispose();

                if (HasFont)
                    font.Dispose();

                // Transform is never null after construction, so the matrix is always disposed,
                // including the per-instance identity default.
                if (HasMatrix)
                    worldMatrix.Dispose();

                if (HasImageAttr)
                    attributes.Dispose();
            }

            isDisposed = true;
        }
    }

    /// <summary>
    /// Ensures that disposable properties get disposed.
    /// </summary>
    public void Dispose() {
        Dispose(true);
    }
    #endregion
    /// <summary>
    /// These strings are resolved once, when the type is first used. That triggers loading the
    /// whole string table at that point.
    /// </summary>
    internal static readonly string ResourceString1 = Strings.Lookup(6901);
    internal static readonly string ResourceString2 = Strings.Lookup(6723);
    internal static readonly string ResourceString3 = Strings.Lookup(6262);
    internal static readonly string ResourceString4 = Strings.Lookup(5808);
    internal static readonly string ResourceString5 = Strings.Lookup(4140);
    internal static readonly string ResourceString6 = Strings.Lookup(3862);
    internal static readonly string ResourceString7 = Strings.Lookup(2836);
    internal static readonly string ResourceString8 = Strings.Lookup(2145);
    internal static readonly string ResourceString9 = Strings.Lookup(2123);
    internal static readonly string SolidColorFormat = Strings.Lookup(1690);
    internal static readonly string ResourceString10 = Strings.Lookup(1252);
    internal static readonly string GradientStopFormat = Strings.Lookup(1511);
    internal static readonly string GradientFormat = Strings.Lookup(581);
}
