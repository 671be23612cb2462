/*
 * Captures one drawing operation (a stroked path, a filled path, brush-drawn text or an image in a
 * rectangle) and renders its fill as XML fragments. The main constructor clones the pen, brush,
 * path, font and transform it is given. It reads gradient data from the brush through
 * GraphicsExtensions.GetGradientStops and derives a single blended color. The Id comes from
 * whatever handler is attached to the static IdProviderChanged event at construction, so the
 * handler must be attached before shapes are built or Id stays 0. ToXml picks gradient or solid
 * fill markup, the static templates are composite format strings filled with string.Format, and
 * Dispose releases the image, path and transform.
 */
using System;

using System.Text;

using System.Globalization;

using Microsoft.Maui.Graphics;

using IxvoTran.Drawing;

using Color = Microsoft.Maui.Graphics.Color;

using Rect = Microsoft.Maui.Graphics.Rect;

using IImage = Microsoft.Maui.Graphics.IImage;

using Font = IxvoTran.Drawing.Font;

using Pen = IxvoTran.Drawing.Pen;

using Brush = IxvoTran.Drawing.Brush;

using StringFormat = IxvoTran.Drawing.StringFormat;

using GraphicsUnit = IxvoTran.Drawing.GraphicsUnit;



//Kind of drawing operation a captured shape comes from

internal enum ShapeSource

{

    /// <summary>
    /// Set by the pen-and-path constructor; only a pen, a path and its bounds are captured.
    /// </summary>
    PenPath = 0,

    /// <summary>
    /// Set by the brush-and-path constructor; the brush also supplies the fill color or gradient.
    /// </summary>
    BrushPath = 1,

    /// <summary>
    /// Set by the text constructor, which keeps text, font, format and the caller's bounds but no
    /// path.
    /// </summary>
    BrushText = 2,

    /// <summary>
    /// Set by the image constructor, the only one that passes an image and a bitmap unit other than
    /// Inch.
    /// </summary>
    ImageRect = 3

}



//Holds a single captured drawing operation and its fill settings

internal class ExportShape : IDisposable

{

    /// <summary>
    /// Signature of the handler raised once per constructed shape to hand out its Id.
    /// </summary>
    public delegate short IdProvider();



    #region fields

    private Pen m_pen;

    private Brush m_brush;

    private short m_id;

    private ShapeSource m_source;

    private IGraphicsPath m_path;

    private Font m_font;

    private IImage m_image;

    private bool m_disposed;

    /// <summary>
    /// Fourth gradient output of GetGradientStops, exposed unchanged as GradientStops.
    /// </summary>
    private double[] m_colorAngles;

    /// <summary>
    /// Gradient positions, exposed as GradientPositions; defaulted to {0, 1} when a gradient exists
    /// but none were returned.
    /// </summary>
    private double[] m_colorRatios;

    /// <summary>
    /// Colors returned by GetGradientStops, replaced by m_brushColorsEx when that is non-null; more
    /// than one entry makes HasGradient true.
    /// </summary>
    private Color[] m_brushColors;

    /// <summary>
    /// Single value returned through GetGradientStops, exposed as GradientAngle and written into
    /// the FillGradientAngle cell.
    /// </summary>
    private double m_colorRatio;

    private Color[] m_brushColorsEx;

    private Rect m_bounds = Rect.Zero;

    /// <summary>
    /// IdentityMatrix builds a new matrix on every read, so each shape starts with its own
    /// instance, replaced by a clone when a transform is passed.
    /// </summary>
    private IMatrix m_transform = IdentityMatrix;

    private string m_text = string.Empty;

    private StringFormat m_format = StringFormat.Default;

    private GraphicsUnit m_bmpUnit = GraphicsUnit.Inch;

    /// <summary>
    /// Stays Transparent when no brush is given, which still makes SolidXml emit fill cells, with
    /// FillPattern "0" when the alpha is 0.
    /// </summary>
    private Color m_brushColor = Colors.Transparent;

    #endregion



    /// <summary>
    /// Static, so one handler serves every shape; with several handlers attached, the delegate call
    /// returns the last handler's value.
    /// </summary>
    public static event IdProvider IdProviderChanged;



    /// <summary>
    /// Not cached: each get calls GraphicsFactory.CreateMatrix, so callers never share one matrix.
    /// </summary>
    internal static IMatrix IdentityMatrix

    {

        get { return GraphicsFactory.CreateMatrix(); }

    }



    #region constructors

    /// <summary>
    /// All other constructors chain here; every null check skips its assignment, leaving the field
    /// defaults above in place.
    /// </summary>
    public ExportShape(ShapeSource op, Pen pen, Brush brush,
        IGraphicsPath path, Rect bounds,
        string text, Font font, IImage image,
        IMatrix transformMatrix,
        StringFormat format,
        GraphicsUnit bmpUnit)

    {

        this.m_source = op;

        // A clone is stored instead of the caller's pen.
        if (!GraphicsExtensions.IsNull(pen))

            m_pen = pen.Clone();



        if (!GraphicsExtensions.IsNull(brush))

        {

            m_brush = brush.Clone();

            // Returns the color array and fills the angle, extended colors, positions and the
            // array exposed as GradientStops through out parameters, all in one call.
            m_brushColors = GraphicsExtensions.GetGradientStops(brush, out m_colorRatio, out m_brushColorsEx, out m_colorRatios, out m_colorAngles);

            // A non-null extended array takes precedence over the plain one for both HasGradient
            // and GradientXml.
            if (!GraphicsExtensions.IsNull(m_brushColorsEx))

                m_brushColors = m_brushColorsEx;



            // GradientXml iterates GradientPositions, so the number of stops written follows this
            // array. With three colors and no returned positions, only the first two colors are
            // emitted, at 0 and 1.
            if (HasGradient && GraphicsExtensions.IsNull(m_colorRatios))

                m_colorRatios = new double[] {0, 1};

            // Blends the first and last colors into the solid color used by SolidXml; a one-color
            // array passes the same element twice.
            m_brushColor = GraphicsExtensions.BlendColors(m_brushColors[0], m_brushColors[m_brushColors.Length - 1]);



        }

        // The pen and brush path constructors pass path.GetBounds() here, so they need a non-null
        // path.
        this.m_bounds = bounds;

        if (!GraphicsExtensions.IsNull(transformMatrix))

            this.m_transform = transformMatrix.Clone();

        if (!GraphicsExtensions.IsNull(path))

            this.m_path = path.Clone();

        // Stored without a null check; HasText treats null and empty alike.
        this.m_text = text;

        // Kept by reference, not cloned, yet Dispose releases it, so the shape owns the image it
        // is given.
        this.m_image = image;

        // The 'as' cast leaves m_font null if Clone returns something other than Font, which makes
        // HasFont false.
        if (!GraphicsExtensions.IsNull(font))

            m_font = font.Clone() as Font;

        // The handler is invoked once per shape at construction; attaching it later does not
        // change the Id of shapes already built.
        if (!GraphicsExtensions.IsNull(IdProviderChanged))

            this.m_id = IdProviderChanged();

        this.m_format = format;

        this.m_bmpUnit = bmpUnit;

    }



    //this constructor is used for operations involving only pen and path

    public ExportShape(Pen pen, IGraphicsPath path, IMatrix transformMatrix)

        : this(ShapeSource.PenPath,

        pen, null, path, path.GetBounds(),

        string.Empty, null, null, transformMatrix, StringFormat.Default, GraphicsUnit.Inch)

    {

    }



    //this constructor is used for operations involving only brush and path

    public ExportShape(Brush brush, IGraphicsPath path, IMatrix transformMatrix)

        : this(ShapeSource.BrushPath,

        null, brush, path, path.GetBounds(),

        string.Empty, null, null, transformMatrix, StringFormat.Default, GraphicsUnit.Inch)

    {

    }



    //this constructor is used for operations drawing text with a brush

    public ExportShape(Brush brush,

        Rect bounds, string text,
        Font font, IMatrix transformMatrix, StringFormat format)

        : this(ShapeSource.BrushText,

        null, brush, null, bounds,

        text, font, null, transformMatrix, format, GraphicsUnit.Inch)

    {

    }



    /// <summary>
    /// Image constructor: no pen, brush, path or text, so Color stays Transparent and HasGradient
    /// is false.
    /// </summary>
    public ExportShape(Rect bounds, IImage image,
        IMatrix transformMatrix, GraphicsUnit bmpUnit)

        : this(ShapeSource.ImageRect,

                    null, null, null, bounds,

                    string.Empty, null, image, transformMatrix, StringFormat.Default, bmpUnit)

    {

    }

    #endregion



    #region properties

    public short Id

    {

        get { return this.m_id; }

    }



    public ShapeSource Source

    {

        get { return this.m_source; }

    }



    public IGraphicsPath Path

    {

        get { return this.m_path; }

    }



    public Rect Bounds

    {

        get { return this.m_bounds; }

    }



    public IMatrix Transform

    {

        get { return this.m_transform; }

    }



    public string Text

    {

        get { return this.m_text; }

    }



    public Pen Pen

    {

        get { return m_pen; }

    }



    public Brush Brush

    {

        get { return m_brush; }

    }



    public Font Font

    {

        get { return m_font; }

    }



    public IImage Image

    {

        get { return m_image; }

    }



    public GraphicsUnit Unit

    {

        get { return m_bmpUnit; }

    }



    public StringFormat Format

    {

        get { return m_format; }

    }



    /// <summary>
    /// Null when no brush was given, or when the brush returns none and has at most one color.
    /// </summary>
    public double[] GradientPositions

    {

        get { return m_colorRatios; }

    }



    public double[] GradientStops

    {

        get { return m_colorAngles; }

    }



    public Color[] GradientColors

    {

        get { return m_brushColors; }

    }



    public Color Color

    {

        get { return m_brushColor; }

    }



    public double GradientAngle

    {

        get { return m_colorRatio; }

    }



    /// <summary>
    /// Requires at least two colors; one color or a null array falls back to solid fill in ToXml.
    /// </summary>
    public bool HasGradient

    {

        get { return !GraphicsExtensions.IsNull(m_brushColors) && m_brushColors.Length > 1; }

    }



    public bool HasPen

    {

        get { return !GraphicsExtensions.IsNull(Pen); }

    }



    public bool HasBrush

    {

        get { return !GraphicsExtensions.IsNull(Brush); }

    }



    public bool HasText

    {

        get { return !string.IsNullOrEmpty(Text); }

    }



    public bool HasImage

    {

        get { return !GraphicsExtensions.IsNull(Image); }

    }



    public bool HasPath

    {

        get { return !GraphicsExtensions.IsNull(Path); }

    }



    public bool HasFont

    {

        get { return !GraphicsExtensions.IsNull(Font); }

    }



    public bool HasTransform

    {

        get { return !GraphicsExtensions.IsNull(Transform); }

    }

    #endregion



    #region fill xml

    /// <summary>
    /// Gradient markup when HasGradient, otherwise SolidXml, which can return an empty string.
    /// </summary>
    public string ToXml()

    {

        if (!HasGradient)

            return SolidXml();

        return GradientXml();

    }



    /// <summary>
    /// Builds one GradientStopXml row per position, numbered from 1, then wraps them in
    /// GradientFillXml. GradientColors must have at least as many entries as GradientPositions.
    /// </summary>
    public string GradientXml()

    {

        StringBuilder sb = new StringBuilder();

        int row = 0;

        for (int i = 0; i < GradientPositions.Length; i++)

        {

            // Transparency is 1 minus alpha; a stop with alpha 0.25 at position 0.5 becomes row 1
            // with transparency 0.75 and position 0.50000000.
            sb.AppendFormat(CultureInfo.InvariantCulture, GradientStopXml,

                ++row,

                GraphicsExtensions.ColorToHex(GradientColors[i]),

                1d - GradientColors[i].Alpha,

                GradientPositions[i]);

        }

        // {0} receives the stop rows and {1} the gradient angle, formatted with the invariant
        // culture so decimals use a dot.
        return string.Format(CultureInfo.InvariantCulture, GradientFillXml, sb.ToString(), GradientAngle);

    }



    /// <summary>
    /// Fills FillCellsXml with hex color, transparency and pattern; alpha 1 gives transparency 0
    /// and pattern "1", alpha 0 gives transparency 1 and pattern "0".
    /// </summary>
    public string SolidXml()

    {

        if (!GraphicsExtensions.IsNull(Color))

        {

            return string.Format(CultureInfo.InvariantCulture, FillCellsXml,

                GraphicsExtensions.ColorToHex(Color),

                1d - Color.Alpha,

                Color.Alpha == 0f ? "0" : "1");

        }

        return string.Empty;

    }

    #endregion



    #region Dispose



    /// <summary>
    /// The m_disposed flag makes repeated calls no-ops; with fDispose false only the flag is set.
    /// The pen, brush and font clones are not released here.
    /// </summary>
    protected virtual void Dispose(bool fDispose)

    {

        if (!m_disposed)

        {

            if (fDispose)

            {

                if (HasImage)

                    ((IDisposable)m_image).Dispose();



                if (HasPath)

                    this.m_path.Dispose();



                if (HasTransform)

                    ((IDisposable)this.m_transform).Dispose();



            }

            m_disposed = true;

        }

    }



    public void Dispose()

    {

        this.Dispose(true);

    }

    #endregion



    #region xml templates

    /// <summary>
    /// {0} row index, {1} row type, {2} and {3} X and Y written to both the formula and the value
    /// with eight decimals.
    /// </summary>
    internal static readonly string PointRowXml = "<Row IX=\"{0}\" T=\"{1}\">\r\n            <Cell F = \"{2:0.00000000}\" V=\"{2:0.00000000}\" N=\"X\"/>\r\n            <Cell F = \"{3:0.00000000}\" V=\"{3:0.00000000}\" N=\"Y\"/>\r\n            </Row>";

    /// <summary>
    /// {0} index, {1} type, {3} and {4} X and Y, {5} cell A, {2} cell E; cells B, C and D are fixed
    /// at 1.
    /// </summary>
    internal static readonly string NurbsRowXml = "<Row IX=\"{0}\" T=\"{1}\">\r\n            <Cell F = \"{3:0.00000000}\" V=\"{3:0.00000000}\" N=\"X\"/>\r\n            <Cell F = \"{4:0.00000000}\" V=\"{4:0.00000000}\" N=\"Y\"/>\r\n            <Cell F = \"{5}\" V = \"{5}\" N=\"A\"/>\r\n            <Cell F = \"1\" V = \"1\" N=\"B\"/>\r\n            <Cell F = \"1\" V = \"1\" N=\"C\"/>\r\n            <Cell F = \"1\" V = \"1\" N=\"D\"/>\r\n            <Cell F = \"{2}\" V=\"{2}\" N=\"E\" U=\"NURBS\"/>\r\n            </Row>";

    /// <summary>
    /// Row type is fixed to RelCubBezTo; {1} to {6} fill X, Y, A, B, C and D in that order.
    /// </summary>
    internal static readonly string CurveRowXml = "<Row IX=\"{0}\" T=\"RelCubBezTo\">\r\n            <Cell F = \"{1:0.00000000}\" V=\"{1:0.00000000}\" N=\"X\"/>\r\n            <Cell F = \"{2:0.00000000}\" V=\"{2:0.00000000}\" N=\"Y\"/>\r\n            <Cell F = \"{3:0.00000000}\" V=\"{3:0.00000000}\" N=\"A\"/>\r\n            <Cell F = \"{4:0.00000000}\" V=\"{4:0.00000000}\" N=\"B\"/>\r\n            <Cell F = \"{5:0.00000000}\" V=\"{5:0.00000000}\" N=\"C\"/>\r\n            <Cell F = \"{6:0.00000000}\" V=\"{6:0.00000000}\" N=\"D\"/>\r\n            </Row>";

    /// <summary>
    /// Text shape: {0} id, {2} namespace, {16} index and display level, {7}/{8} pin, {3}/{4} size,
    /// {5}/{6} local pin, {12} font, {10} color, {11} size, {14} style, {15} scale, {9} text. {1}
    /// is not referenced. {13} is followed by a closing Section tag, so its fragment must open one,
    /// as ParagraphXml does.
    /// </summary>
    internal static readonly string ShapeXml = "<Shape ID=\"{0}\" Master=\"2\" Type=\"Shape\" Name=\"Rectangle\" NameU=\"Rectangle\" LineStyle =\"2\" FillStyle=\"2\" TextStyle=\"2\" xmlns=\"{2}\" IX=\"{16}\">\r\n\t\t\t\t  <Cell N=\"PinX\" V=\"{7:0.00000000}\" F=\"{7:0.00000000}\" />\r\n                  <Cell N=\"PinY\" V=\"{8:0.00000000}\" F=\"{8:0.00000000}\" />\r\n\t\t\t\t  <Cell N=\"Width\" V=\"{3:0.00000000}\" F=\"{3:0.00000000}\" />\r\n\t\t\t\t  <Cell N=\"Height\" V=\"{4:0.00000000}\" F=\"{4:0.00000000}\" />\r\n\t\t\t\t  <Cell N=\"LocPinX\" V=\"{5:0.00000000}\" F=\"{5:0.00000000}\" />\r\n\t\t\t\t  <Cell N=\"LocPinY\" V=\"{6:0.00000000}\" F=\"{6:0.00000000}\" />\r\n                  <Cell V=\"0.01388888888888889\" N=\"LeftMargin\" U=\"PT\"/>\r\n                  <Cell V=\"0.01388888888888889\" N=\"TopMargin\" U=\"PT\"/>\r\n                  <Cell V=\"0.01388888888888889\" N=\"BottomMargin\" U=\"PT\"/>\r\n                  <Cell V=\"0.01388888888888889\" N=\"RightMargin\" U=\"PT\"/>\r\n                  <Cell N=\"ResizeMode\" V=\"0\"/>\r\n                  <Cell V=\"1\" N=\"NoFill\"/>\r\n                  <Cell V=\"0\" N=\"LinePattern\"/>\r\n                  <Cell V=\"0\" N=\"FillPattern\"/>\r\n                  <Cell V=\"{16}\" N=\"DisplayLevel\"/>\r\n                  <Section N=\"Character\">\r\n                    <Row IX = \"0\" >\r\n                    <Cell V = \"{12}\" N=\"Font\"/>\r\n                    <Cell V=\"{10}\" N=\"Color\"/>\r\n                    <Cell V=\"{11:0.00000000}\" F=\"{11:0.00000000}\" U=\"PT\" N=\"Size\"/>\r\n                    <Cell V = \"{12}\" N=\"ComplexScriptFont\"/>\r\n                    <Cell V=\"{14}\" N=\"Style\"/>\r\n                    <Cell V=\"{15:0.0000}\" N=\"FontScale\"/>\r\n                    </Row>\r\n                  </Section>\r\n                 {13}\r\n                  </Section>\r\n                  <Text>{9}</Text>\r\n                  </Shape>";

    /// <summary>
    /// Geometry shape whose position and size formulas refer to Sheet.{1}; {9} takes the geometry
    /// rows, {10} and {11} extra cell fragments such as line and fill cells, {12} index and display
    /// level.
    /// </summary>
    internal static readonly string FormulaShapeXml = "<Shape ID=\"{0}\" Master=\"2\" Type=\"Shape\" Name=\"Rectangle\" NameU=\"Rectangle\" LineStyle =\"2\" FillStyle=\"2\" TextStyle=\"2\" xmlns=\"{2}\" IX=\"{12}\">\r\n\t\t\t\t  <Cell N=\"PinX\" V=\"{7}\" F=\"Sheet.{1}!Width*0\" />\r\n                  <Cell N=\"PinY\" V=\"{8}\" F=\"Sheet.{1}!Height*0\" />\r\n\t\t\t\t  <Cell N=\"Width\" V=\"{3}\" F=\"Sheet.{1}!Width*1\" />\r\n\t\t\t\t  <Cell N=\"Height\" V=\"{4}\" F=\"Sheet.{1}!Height*1\" />\r\n\t\t\t\t  <Cell N=\"LocPinX\" V=\"{5}\" F=\"Width*0.0\" />\r\n\t\t\t\t  <Cell N=\"LocPinY\" V=\"{6}\" F=\"Height*0.0\" />\r\n\t\t\t\t  <Cell N=\"ResizeMode\" V=\"0\"/>\r\n                  <Cell V=\"{12}\" N=\"DisplayLevel\"/>\r\n                  {10}{11}\r\n                  <Section N=\"Connection\"/>\r\n                  <Section N=\"Geometry\" IX=\"0\">\r\n                    {9}\r\n                  </Section>\r\n                  </Shape>";

    /// <summary>
    /// {2} forms the relationship id rImg{2} and {11} adds attributes to the Rel element; {3} to
    /// {10} are value and factor pairs for image offset and size, {12} namespace, {13} index and
    /// display level.
    /// </summary>
    internal static readonly string ImageShapeXml = "<Shape ID=\"{0}\" Type=\"Foreign\" LineStyle=\"2\" FillStyle=\"2\" TextStyle=\"2\" xmlns=\"{12}\" IX=\"{13}\">\r\n\t\t\t\t  <Cell N=\"PinX\" V=\"0\" F=\"Sheet.{1}!Width*0\" />\r\n\t\t\t\t  <Cell N=\"PinY\" V=\"0\" F=\"Sheet.{1}!Height*0\" />\r\n\t\t\t\t  <Cell N=\"Width\" V=\"1\" F=\"Sheet.{1}!Width*1\" />\r\n\t\t\t\t  <Cell N=\"Height\" V=\"1\" F=\"Sheet.{1}!Height*1\" />\r\n\t\t\t\t  <Cell N=\"LocPinX\" V=\"0\" F=\"Width*0\" />\r\n\t\t\t\t  <Cell N=\"LocPinY\" V=\"0\" F=\"Height*0\" />\r\n\t\t\t\t  <Cell N=\"ResizeMode\" V=\"0\" />\r\n\t\t\t\t  <Cell N=\"ImgOffsetX\" V=\"{3}\" F=\"Width*{4}\" />\r\n\t\t\t\t  <Cell N=\"ImgOffsetY\" V=\"{5}\" F=\"Height*{6}\" />\r\n\t\t\t\t  <Cell N=\"ImgWidth\" V=\"{7}\" F=\"Width*{8}\" />\r\n\t\t\t\t  <Cell N=\"ImgHeight\" V=\"{9}\" F=\"Height*{10}\" />\r\n\t\t\t\t  <Cell N=\"VerticalAlign\" V=\"0\" />\r\n                  <Cell V=\"1\" N=\"NoFill\"/>\r\n                  <Cell V=\"0\" N=\"LinePattern\"/>\r\n                  <Cell V=\"0\" N=\"FillPattern\"/>\r\n                  <Cell V=\"{13}\" N=\"DisplayLevel\"/>\r\n\t\t\t\t  <ForeignData ForeignType=\"Bitmap\" CompressionType=\"PNG\">\r\n\t\t\t\t\t<Rel r:id=\"rImg{2}\" {11} />\r\n\t\t\t\t  </ForeignData>\r\n\t\t\t\t</Shape>";

    /// <summary>
    /// Only {0} is a placeholder; coordinates are fixed at zero and the row carries Del="1".
    /// </summary>
    internal static readonly string MoveRowXml = "<Row IX=\"{0}\" T=\"MoveTo\" Del=\"1\">\r\n            <Cell V = \"0.00000000\" N=\"X\" F=\"0.00000000\"/>\r\n            <Cell V = \"0.00000000\" N=\"Y\" F=\"0.00000000\"/>\r\n            </Row>";

    internal static readonly string SizeCellXml = "<Cell V = \"{0:0.00000000}\" N=\"Size\"/>";

    /// <summary>
    /// {0} line color, {1} weight in inches, {2} line transparency.
    /// </summary>
    internal static readonly string LineCellsXml = "<Cell V = \"{0}\" N = \"LineColor\"/>\r\n                                                        <Cell V=\"1\" N=\"NoFill\"/>\r\n                                                        <Cell V=\"1\" N=\"LinePattern\"/>\r\n                                                        <Cell V=\"{1:0.00000000}\" N=\"LineWeight\" F=\"{1:0.00000000}\" U=\"IN\"/>\r\n                                                        <Cell V=\"{2:0.00000000}\" N=\"LineColorTrans \"/>";

    /// <summary>
    /// Argument order matches SolidXml: {0} hex color, {1} transparency written to both
    /// transparency cells, {2} fill pattern.
    /// </summary>
    internal static readonly string FillCellsXml = "<Cell V = \"{0}\" N=\"FillForegnd\"/>\r\n                                                          <Cell V=\"{2}\" N=\"FillPattern\"/>\r\n                                                          <Cell V=\"{1:0.00000000}\" N=\"FillForegndTrans\"/>\r\n                                                          <Cell V=\"{1:0.00000000}\" N=\"FillBkgndTrans\"/>\r\n                                                          <Cell V=\"0\" N=\"NoFill\"/>";

    /// <summary>
    /// Opens a Section without closing it; the closing tag after {13} in ShapeXml completes it.
    /// </summary>
    internal static readonly string ParagraphXml = "<Section N = \"Paragraph\">\r\n                                                        <Row IX = \"0\" >\r\n                                                        <Cell V = \"{0}\" N=\"HorzAlign\"/>\r\n                                                        </Row>";

    /// <summary>
    /// Argument order matches GradientXml: {0} row number, {1} hex color, {2} transparency, {3}
    /// position.
    /// </summary>
    internal static readonly string GradientStopXml = "<Row IX = \"{0}\">\r\n                                                                <Cell V=\"{1}\" N=\"GradientStopColor\"/>\r\n                                                                <Cell V=\"{2}\" N=\"GradientStopColorTrans\"/>\r\n                                                                <Cell V=\"{3:0.00000000}\" N=\"GradientStopPosition\"/>\r\n                                                                </Row>";

    /// <summary>
    /// {0} receives the concatenated stop rows inside the FillGradient section, {1} the angle.
    /// </summary>
    internal static readonly string GradientFillXml = "<Cell V = \"0\" N=\"FillGradientDir\"/>\r\n                                                                  <Cell V = \"{1}\" N=\"FillGradientAngle\"/>\r\n                                                                  <Cell V = \"1\" N=\"FillGradientEnabled\"/>\r\n                                                                  <Cell V = \"0\" N=\"UseGroupGradient\"/>\r\n                                                                  <Section N = \"FillGradient\">{0}</Section>";

    #endregion
}
