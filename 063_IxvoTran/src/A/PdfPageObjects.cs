/*
 * Builds the objects that make up one PDF page: the page itself, filled or stroked vector paths,
 * fill patterns, gradient shadings, raw operators and text runs. A PdfPage owns an ordered list of
 * child objects. Creating a path or text object also creates its helper objects (graphics state,
 * pattern, shading, function, font, link) and registers them on the same page through AddObject,
 * so they are queued ahead of the object that caused them. PdfPattern and PdfShading read back
 * through OV to the owning PdfPath for brush type, colours and gradient points, so that path must
 * have run InitObject and InitBrush before they are built. Margins, transforms, clip paths and
 * hyperlink settings are read from static members of GUQ rather than passed in.
 */
namespace A
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using IxvoTran.Pdf;

    /// <summary>
    /// A page object that owns the children written after it, plus per-page caches: fonts looked up
    /// by generated name and rendered hatch images looked up by brush key.
    /// </summary>
    internal class PdfPage : MYQ
    {
        /// <summary>
        /// The bounds passed to the constructor. Its width and height feed PageClipRegion and so
        /// limit every path and clipped text run on the page.
        /// </summary>
        public readonly RectangleF _layoutRect;
        public readonly RectangleF _cropRect;
        public Hashtable ImageHash;
        /// <summary>
        /// Maps the key from OOQ.CH to an already rendered hatch Image, so equal hatch brushes on
        /// one page share a single bitmap.
        /// </summary>
        public Hashtable HatchHash;
        public HYQ _fonts;
        public XYQ _objects;
        /// <summary>
        /// Starts as GUQ.IV but is replaced in the constructor by a clone, so changing this page's
        /// matrix leaves the shared one untouched.
        /// </summary>
        private Matrix pageTransform;

        public PdfPage(SYQ owner, RectangleF bounds) : base(PdfObjectTypeEnum.Page, owner)
        {
            this._layoutRect = new RectangleF();
            this._cropRect = new RectangleF();
            this.ImageHash = new Hashtable();
            this.HatchHash = new Hashtable();
            this._fonts = new HYQ();
            this.pageTransform = GUQ.IV;
            // The base constructor has already received owner; this check runs before the object
            // list, which needs this page, is created.
            if (owner == null)
            {
                throw new ArgumentNullException(EOQ.K(0x3EF4), EOQ.K(0x3F05));
            }
            this._objects = new XYQ(this);
            this._layoutRect = bounds;
            // The outer rectangle grows by the margins. For example, bounds 0,0,100,200 with every
            // margin set to 10 gives -10,-10,120,220. Left is shifted left and top is shifted
            // up.
            this._cropRect = new RectangleF(bounds.Left - GUQ.EV.MarginLeft, bounds.Top - GUQ.EV.MarginTop, bounds.Width + (GUQ.EV.MarginRight + GUQ.EV.MarginLeft), bounds.Height + (GUQ.EV.MarginTop + GUQ.EV.MarginBottom));
            GUQ.DN(this._layoutRect, GUQ.GV.Scale);
            this.PageTransform = GUQ.IV.Clone();
        }

        /// <summary>
        /// With no bounds given, the page uses GUQ.WV as its layout rectangle.
        /// </summary>
        public PdfPage(SYQ owner) : this(owner, GUQ.WV)
        {
        }

        /// <summary>
        /// Empties the image, hatch and font caches when the page is finalized.
        /// </summary>
        ~PdfPage()
        {
            this.ImageHash.Clear();
            this.HatchHash.Clear();
            this._fonts.Clear();
        }

        /// <summary>
        /// Places the image at location and sizes it from its pixel width and height, each
        /// converted by OOQ.YQ from pixels into the current page unit.
        /// </summary>
        public int AddImage(Image image, PointF location)
        {
            RectangleF bounds = RectangleF.FromLTRB(location.X, location.Y, location.X + ((float) OOQ.YQ((double) image.Width, GraphicsUnit.Pixel, GUQ.EV.PageUnit, GraphicsUnit.Millimeter)), location.Y + ((float) OOQ.YQ((double) image.Height, GraphicsUnit.Pixel, GUQ.EV.PageUnit, GraphicsUnit.Millimeter)));
            return this._objects.W(new WYQ(this, image, bounds));
        }

        public int AddImage(Image image, RectangleF bounds)
        {
            return this._objects.W(new WYQ(this, image, bounds));
        }

        public int AddObject(MYQ item)
        {
            return this._objects.W(item);
        }

        public int AddObject(PdfObjectTypeEnum type)
        {
            return this._objects.W(new MYQ(type, this));
        }

        /// <summary>
        /// Same as AddObject(path, brush) but marks the PdfPath as DirectltyFromPath and does not
        /// skip empty paths.
        /// </summary>
        public int AddDirectObject(GraphicsPath path, Brush brush)
        {
            return this._objects.W(new PdfPath(path, brush, this, true));
        }

        public int AddObject(GraphicsPath path, Brush brush)
        {
            // An empty path adds nothing and returns 0 instead of an index.
            // AddDirectObject does not make this check.
            if (path.PointCount == 0)
            {
                return 0;
            }
            return this._objects.W(new PdfPath(path, brush, this));
        }

        public int AddDirectObject(GraphicsPath path, Pen pen)
        {
            return this._objects.W(new PdfPath(path, pen, this, true));
        }

        public int AddObject(GraphicsPath path, Pen pen)
        {
            if (path.PointCount == 0)
            {
                return 0;
            }
            return this._objects.W(new PdfPath(path, pen, this));
        }

        /// <summary>
        /// J runs on the child list before anything is written. The offset is taken before the
        /// header, so it points at this page's own header. Children then save in list order;
        /// because helpers are added during their owner's construction, a pattern or graphics state
        /// precedes the path that uses it.
        /// </summary>
        public void Save(FYQ writer)
        {
            this._objects.J();
            base.Offset = writer.Position;
            writer.P(string.Format(EV.U, EOQ.K(0x3EE7), this));
            foreach (MYQ item in this._objects)
            {
                item.Save(writer);
            }
        }

        public Matrix PageTransform
        {
            get
            {
                return this.pageTransform;
            }
            set
            {
                this.pageTransform = value;
            }
        }

        /// <summary>
        /// Formats MarginLeft, MarginTop and the layout width and height with the NumberFi format.
        /// Both PdfPath.InitContent and PdfText.GetContent put this first, so drawing stays within
        /// the page area.
        /// </summary>
        public string PageClipRegion
        {
            get
            {
                return string.Format(GUQ.GV.NumberFi, EOQ.K(0x3EB6), new object[] { GUQ.EV.MarginLeft, GUQ.EV.MarginTop, this._layoutRect.Width, this._layoutRect.Height });
            }
        }

        public VYQ AddFont(Font font)
        {
            return this.AddFont(font, "");
        }

        /// <summary>
        /// The encoding is chosen from both the text and the font, so the same Font can yield
        /// different font objects for different text. A cached font is reused only when one exists
        /// under the generated name and GUQ.JV is true. Otherwise a new one is made (EUQ when
        /// VYQ.DK accepts the encoding, VYQ otherwise), named, stored in _fonts and added to the
        /// page.
        /// </summary>
        public VYQ AddFont(Font font, string text)
        {
            VYQ pdfFont;
            Encoding encoding = OOQ.WH(text, font);
            string fontName = VYQ.HK(font, encoding, true, IxvoTran.Pdf.PdfGraphics.OverrideFontFamily);
            if (((pdfFont = this._fonts[fontName]) == null) || !GUQ.JV)
            {
                if (VYQ.DK(encoding))
                {
                    pdfFont = new EUQ(font, this, false, encoding);
                }
                else
                {
                    pdfFont = new VYQ(font, this, encoding);
                }
                pdfFont.FontName = fontName;
                this._fonts.V(pdfFont);
                this.AddObject(pdfFont);
            }
            return pdfFont;
        }
    }

    /// <summary>
    /// Typed list of pages. OnValidate admits only PdfPage itself, OnInsert and OnSet stamp each
    /// page's CollectionID with its index, and OnRemove throws, so Remove and RemoveAt fail.
    /// </summary>
    internal class PdfPageCollection : CollectionBase
    {
        public PdfPageCollection()
        {
        }
        public PdfPage this[int index]
        {
            get
            {
                return (PdfPage) base.List[index];
            }
            set
            {
                base.List[index] = value;
            }
        }

        public int Add(PdfPage page)
        {
            return base.List.Add(page);
        }

        public int IndexOf(PdfPage page)
        {
            return base.List.IndexOf(page);
        }

        public void Insert(int index, PdfPage page)
        {
            base.List.Insert(index, page);
        }

        public void Remove(PdfPage page)
        {
            base.List.Remove(page);
        }

        public bool Contains(PdfPage page)
        {
            return base.List.Contains(page);
        }

        /// <summary>
        /// Only the inserted page gets its ID; pages already at or after that index keep the IDs
        /// they had.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (value is PdfPage)
            {
                (value as PdfPage).CollectionID = index;
            }
        }

        protected override void OnRemove(int index, object value)
        {
            throw new InvalidOperationException(EOQ.K(0x3F60));
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (newValue is PdfPage)
            {
                (newValue as PdfPage).CollectionID = index;
            }
        }

        protected override void OnValidate(object value)
        {
            // The exact type is required, so subclasses of PdfPage are rejected as well.
            if (value.GetType() != typeof(A.PdfPage))
            {
                throw new ArgumentException(EOQ.K(0x3F91), EOQ.K(0x3FCE));
            }
        }
    }

    /// <summary>
    /// One path filled by a brush or stroked by a pen. Construction captures the geometry, brush
    /// and pen data, registers any graphics state, pattern and link on the page, and then builds
    /// the content bytes once. GetContent returns those stored bytes.
    /// </summary>
    internal class PdfPath : MYQ
    {
        public readonly DYQ CN;
        private GraphicsPath sourcePath;
        private byte[] content;
        private PointF[] translatedPoints;
        /// <summary>
        /// Gradient stops. InitBrush fills them and PdfShading reads them; they stay null for
        /// solid, hatch and texture fills.
        /// </summary>
        public float[] Positions;
        public Color[] Colors;
        /// <summary>
        /// Start and end of the gradient axis from InitBrush. For a path gradient the end point's Y
        /// carries the radius instead of a position.
        /// </summary>
        public PointF GradientPtStart;
        public PointF GradientPtEnd;
        private PdfPattern pattern;
        private CYQ graphicsState;
        private bool directlyFromPath;
        private BrushTypeEnum brushType;
        private FillMode pathFillMode;
        private DashStyle dashStyle;
        private float[] dashPattern;
        private float dashOffset;
        private float penWidth;
        private bool isClosed;
        private Color brushColor;
        private Color penColor;
        private RectangleF bounds;

        public PdfPath(GraphicsPath path, Brush brush, PdfPage page) : this(path, brush, page, false)
        {
        }

        /// <summary>
        /// Fields take their defaults first: winding fill, width 1 and empty colours. InitObject
        /// then overrides them from the path and brush.
        /// </summary>
        public PdfPath(GraphicsPath path, Brush brush, PdfPage page, bool fromPath) : base(PdfObjectTypeEnum.Path, page)
        {
            this.GradientPtStart = PointF.Empty;
            this.GradientPtEnd = PointF.Empty;
            this.pathFillMode = FillMode.Winding;
            this.penWidth = 1f;
            this.brushColor = Color.Empty;
            this.penColor = Color.Empty;
            this.directlyFromPath = fromPath;
            this.InitObject(path, brush);
            // Gradient, pattern and texture brushes need a pattern object registered on the page
            // before content is built. InitContent reads Pattern.Name when the fill is a gradient.
            switch (this.bType)
            {
                case BrushTypeEnum.Gradient:
                case BrushTypeEnum.Pattern:
                case BrushTypeEnum.RadialGradient:
                // Covers a brush type carrying both gradient flags, which is handled like the
                // single-flag gradients.
                case (BrushTypeEnum.Gradient | BrushTypeEnum.RadialGradient):
                {
                    this.InitBrush(brush);
                    this.pattern = new PdfPattern(this, brush, path);
                    base.Page.AddObject(this.Pattern);
                    break;
                }
                case BrushTypeEnum.Texture:
                {
                    this.InitBrush(brush);
                    this.pattern = new PdfPattern(this, (brush as TextureBrush).Image, path);
                    base.Page.AddObject(this.Pattern);
                    break;
                }
            }
            // When a hyperlink is active, a link object bound to this path and the current URL is
            // added to the page.
            if (GUQ.EV.HasHyperlink)
            {
                this.CN = new DYQ(this, GUQ.EV.Url);
                page.AddObject(this.CN);
            }
            // Content must be built last, because it reads the graphics state, pattern and brush
            // data set by InitObject and InitBrush.
            this.InitContent();
        }

        public PdfPath(GraphicsPath path, Pen pen, PdfPage page) : this(path, pen, page, false)
        {
        }

        /// <summary>
        /// Stroke constructor. No brush is passed on, so InitBrush is skipped and no pattern is
        /// created; the stroke data comes only from the pen.
        /// </summary>
        public PdfPath(GraphicsPath path, Pen pen, PdfPage page, bool fromPath) : base(PdfObjectTypeEnum.Path, page)
        {
            this.GradientPtStart = PointF.Empty;
            this.GradientPtEnd = PointF.Empty;
            this.pathFillMode = FillMode.Winding;
            this.penWidth = 1f;
            this.brushColor = Color.Empty;
            this.penColor = Color.Empty;
            this.directlyFromPath = fromPath;
            this.penWidth = pen.Width;
            // The pen width is divided by GUQ.LV here. It is multiplied by UserScale only when the
            // stroke operator is written in InitContent.
            this.penWidth /= GUQ.LV;
            this.penColor = OOQ.IV(pen);
            this.dashStyle = pen.DashStyle;
            // Only a custom dash keeps its pattern and offset. Any other style leaves dashPattern
            // null and dashOffset 0 when they reach OOQ.SH.
            if (this.dashStyle == DashStyle.Custom)
            {
                this.dashPattern = pen.DashPattern;
                this.dashOffset = pen.DashOffset;
            }
            this.InitObject(path, null);
            this.InitContent();
        }

        public PointF[] TranslatedPoints
        {
            get
            {
                return this.translatedPoints;
            }
        }

        public FillMode fillMode
        {
            get
            {
                return this.pathFillMode;
            }
        }

        /// <summary>
        /// Fill versus stroke depends only on whether the brush colour is set. InitContent uses it
        /// to choose each fill or stroke alternative.
        /// </summary>
        public bool IsFill
        {
            get
            {
                return (this.brushColor != Color.Empty);
            }
        }

        public bool IsRadial
        {
            get
            {
                return ((this.bType & BrushTypeEnum.RadialGradient) != 0);
            }
        }

        /// <summary>
        /// Also true for hatch and texture types. Those therefore use the pattern-name fill in
        /// InitContent and get a PdfShading inside their PdfPattern.
        /// </summary>
        public bool IsGradient
        {
            get
            {
                return (((this.bType & BrushTypeEnum.Gradient) != 0) || (this.bType == BrushTypeEnum.Pattern) || (this.bType == BrushTypeEnum.Texture));
            }
        }

        public bool IsSolid
        {
            get
            {
                return (this.bType == BrushTypeEnum.Solid);
            }
        }

        public bool IsPattern
        {
            get
            {
                return ((this.bType == BrushTypeEnum.Pattern) || (this.bType == BrushTypeEnum.Texture));
            }
        }

        public float PenWidth
        {
            get
            {
                return this.penWidth;
            }
        }

        public PdfPattern Pattern
        {
            get
            {
                return this.pattern;
            }
        }

        public Color PenColor
        {
            get
            {
                return this.penColor;
            }
        }

        public Color BrushColor
        {
            get
            {
                return this.brushColor;
            }
        }

        /// <summary>
        /// Fills always get a graphics state. Strokes get one only when the pen is translucent:
        /// alpha 128 creates one, alpha 255 does not.
        /// </summary>
        public bool IsAlphaApplicable
        {
            get
            {
                return (this.IsFill ? true : (this.PenColor.A < 0xff));
            }
        }

        public CYQ GraphicsState
        {
            get
            {
                return this.graphicsState;
            }
        }

        public bool DirectltyFromPath
        {
            get
            {
                return this.directlyFromPath;
            }
        }

        public BrushTypeEnum bType
        {
            get
            {
                return this.brushType;
            }
        }

        /// <summary>
        /// Reads gradient stops and the gradient axis from a linear or path gradient brush. Any
        /// other brush leaves all gradient fields unchanged.
        /// </summary>
        public void InitBrush(Brush brush)
        {
            bool hasInterpolation = false;
            Matrix transform = null;
            LinearGradientBrush linearBrush = brush as LinearGradientBrush;
            if (linearBrush != null)
            {
                // Reading InterpolationColors can throw for a brush with no blend set; the catch
                // treats that as having no interpolation colours.
                try
                {
                    hasInterpolation = linearBrush.InterpolationColors != null;
                }
                catch (Exception)
                {
                    hasInterpolation = false;
                }
                if (hasInterpolation)
                {
                    this.Colors = linearBrush.InterpolationColors.Colors;
                    this.Positions = linearBrush.InterpolationColors.Positions;
                }
                else
                {
                    // Without a blend, only the first and last linear colours are used, placed at
                    // 0.05 and 0.95 rather than at the ends.
                    this.Colors = new Color[] { linearBrush.LinearColors[0], linearBrush.LinearColors[linearBrush.LinearColors.Length - 1] };
                    this.Positions = new float[] { 0.05f, 0.95f };
                }
                transform = linearBrush.Transform;
                if (transform != null)
                {
                    RectangleF rect = linearBrush.Rectangle;
                    PointF center = new PointF(rect.X + (rect.Width / 2f), rect.Y + (rect.Height / 2f));
                    PointF rightMiddle = new PointF(rect.X + rect.Width, rect.Y + (rect.Height / 2f));
                    float angle = 0f;
                    float radius = 0f;
                    float remainder = 0f;
                    float baseAngle = 0f;
                    bool fromTopLeft = false;
                    PointF[] points = new PointF[] { center, rightMiddle };
                    // TransformVectors ignores translation, so only the brush's rotation and scale
                    // change the direction from the centre to the right midpoint.
                    transform.TransformVectors(points);
                    IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(points[0], points[1], ref angle, ref radius);
                    // Negative angles are moved into 0..360; for example -30 becomes 330.
                    angle = (angle >= 0f) ? angle : ((360f - Math.Abs(angle)));
                    remainder = angle % 90f;
                    baseAngle = angle - remainder;
                    // Angles within 1 degree of a multiple of 90 snap to it. For example 90.5
                    // becomes 90, and 179.2 (remainder 89.2) becomes 180.
                    if (remainder != 0f)
                    {
                        if (Math.Abs(remainder) <= 1f)
                        {
                            angle = baseAngle;
                        }
                        else if (Math.Abs(remainder) >= 89f)
                        {
                            angle = baseAngle + 90f;
                        }
                    }
                    // Picks the quadrant: 0 stays 0, 45 gives 0, 135 gives 1, 270 gives 3 and 360
                    // gives 4. Quadrants 0, 3 and 4 start at the top-left corner; 1 and 2 start at
                    // the bottom-right.
                    switch (((angle > 0f) ? ((int) Math.Floor((double) (angle / 90f))) : ((int) Math.Ceiling((double) (angle / 90f)))))
                    {
                        case 0:
                        case 3:
                        case 4:
                            fromTopLeft = true;
                            break;
                    }
                    this.GradientPtStart = fromTopLeft ? new PointF(rect.Left, rect.Top) : new PointF(rect.Right, rect.Bottom);
                    // The axis length is the last stop position times the height when starting
                    // top-left, otherwise times the width. For example, a height of 100 with the
                    // default last stop 0.95 gives 95.
                    IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(this.GradientPtStart, angle, fromTopLeft ? (rect.Height * this.Positions[this.Positions.Length - 1]) : (rect.Width * this.Positions[this.Positions.Length - 1]), ref this.GradientPtEnd);
                }
            }
            PathGradientBrush pathBrush = brush as PathGradientBrush;
            if (pathBrush != null)
            {
                // A path gradient uses only its center color and the first surround color.
                // SurroundColors must be non-empty or this throws. The radius is the larger side
                // of the path bounds, carried in GradientPtEnd.Y.
                this.Colors = new Color[] { pathBrush.CenterColor, pathBrush.SurroundColors[0] };
                this.Positions = new float[] { 0f, 1f };
                this.GradientPtStart = pathBrush.CenterPoint;
                float width = (float) Math.Max(this.PathBounds.Width, this.PathBounds.Height);
                this.GradientPtEnd = new PointF(0f, width);
            }
        }

        /// <summary>
        /// Concatenates, in order: the opening token, page clip, page transform, current clip path,
        /// current transform, optional graphics state, line width or fill marker, dash, stroke
        /// colour, fill colour or pattern name, geometry, painting operator and the closing token.
        /// The geometry is the flattened points when GUQ.DV is set and the untouched source path
        /// otherwise. Closed fills add an extra token only for alternate fill mode.
        /// </summary>
        private void InitContent()
        {
            try
            {
                this.content = OOQ.QV(new object[] {
                    EOQ.K(0x3FD9),
                    base.Page.PageClipRegion,
                    string.Format(GUQ.GV, EOQ.K(0x3FE0), base.Page.PageTransform),
                    GUQ.EV.GetClipPathString(false),
                    string.Format(GUQ.GV, EOQ.K(0x3FE0), GUQ.EV.Transform),
                    (this.GraphicsState != null) ? string.Format(EOQ.K(0x3FF9), this.GraphicsState.Name) : "",
                    this.IsFill ? EOQ.K(0x401F) : string.Format(GUQ.GV, EOQ.K(0x400C), ((float) (this.PenWidth * GUQ.EV.UserScale))),
                    this.IsFill ? "" : OOQ.SH(this.dashStyle, this.dashPattern, this.dashOffset, this.PenWidth),
                    this.IsFill ? "" : string.Format(GUQ.GV, EOQ.K(0x402A), this.penColor),
                    this.IsFill ? (this.IsGradient ? string.Format(EOQ.K(0x4052), this.Pattern.Name) : string.Format(GUQ.GV, EOQ.K(0x403F), this.brushColor)) : "",
                    GUQ.DV ? GUQ.GV.U(this.TranslatedPoints) : GUQ.GV.W(this.sourcePath),
                    this.IsFill ? (this.isClosed ? string.Format(EOQ.K(0x4096), (this.fillMode == FillMode.Winding) ? "" : EOQ.K(0x40A3)) : EOQ.K(0x408F)) : (this.isClosed ? EOQ.K(0x4088) : EOQ.K(0x4081)),
                    EOQ.K(0x40A6) });
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Works on clones, so the caller's path is never changed or disposed. The flattened copy,
        /// used when GUQ.DV is set, supplies the points, closed flag and bounds and is then
        /// disposed. The graphics state is registered here, before any pattern, because InitContent
        /// reads GraphicsState.
        /// </summary>
        private void InitObject(GraphicsPath path, Brush brush)
        {
            if (path != null)
            {
                this.pathFillMode = path.FillMode;
                this.sourcePath = (path.Clone() as GraphicsPath);
                path = (path.Clone() as GraphicsPath);
                if (GUQ.DV)
                {
                    path.Flatten();
                }
            }
            this.translatedPoints = OOQ.PN(path);
            this.isClosed = OOQ.HV(path);
            this.bounds = path.GetBounds();
            this.brushType = OOQ.GN(brush);
            this.brushColor = OOQ.PV(brush);
            if (this.IsAlphaApplicable)
            {
                this.graphicsState = new CYQ(this);
                base.Page.AddObject(this.GraphicsState);
            }
            if (path != null)
            {
                path.Dispose();
            }
        }

        /// <summary>
        /// Returns the bytes built at construction, so later changes to the page transform or clip
        /// do not affect an existing path.
        /// </summary>
        public override byte[] GetContent()
        {
            return OOQ.NV(this.content);
        }

        public RectangleF PathBounds
        {
            get
            {
                return this.bounds;
            }
        }
    }

    /// <summary>
    /// A pattern owned by a PdfPath (stored in OV). It holds a shading for gradient-like fills, and
    /// content and resources for hatch and texture fills.
    /// </summary>
    internal class PdfPattern : MYQ
    {
        private readonly PdfShading shading;
        private string patternContent;
        private string patternResources;
        private BYQ patternImage;

        /// <summary>
        /// Chains with a null brush, so no hatch content is built first. Texture2String must run
        /// before patternResources is formatted, because it sets patternImage.
        /// </summary>
        public PdfPattern(MYQ owner, Image image, GraphicsPath path) : this(owner, (Brush) null, path)
        {
            if ((base.OV as PdfPath).bType == BrushTypeEnum.Texture)
            {
                this.patternContent = this.Texture2String((base.OV as PdfPath).PathBounds, image);
                this.patternResources = string.Format(EOQ.K(0x4119), this.patternImage.Name, this.patternImage.ID);
            }
        }

        public PdfPattern(MYQ owner, Brush brush, GraphicsPath path) : base(PdfObjectTypeEnum.Pattern, owner.Page)
        {
            this.patternContent = string.Empty;
            this.patternResources = string.Empty;
            if (owner == null)
            {
                throw new ArgumentException(EOQ.K(0x414E));
            }
            base.OV = owner;
            // The shading is added to the page now, before the owning path adds this pattern, so
            // the shading comes earlier in the page's object list.
            if ((base.OV as PdfPath).IsGradient)
            {
                this.shading = new PdfShading(this);
                owner.Page.AddObject(this.shading);
            }
            HatchBrush hatchBrush = brush as HatchBrush;
            if (hatchBrush != null)
            {
                // Hatches are either rendered to a cached image or drawn as pattern operators at a
                // fixed cell size of 10. The cell size in GetContent must match this choice.
                this.patternContent = GUQ.EV.HatchAsImage ? this.HatchAsImage2String(path, hatchBrush, GUQ.EV.HatchSize) : OOQ.EN(hatchBrush, 10f);
                this.patternResources = GUQ.EV.HatchAsImage ? string.Format(EOQ.K(0x4119), this.patternImage.Name, this.patternImage.ID) : string.Empty;
            }
        }

        /// <summary>
        /// Registers the image through WYQ.UK over the path bounds and scales the placement matrix
        /// by the image's CV size times UserScale.
        /// </summary>
        public string Texture2String(RectangleF bounds, Image image)
        {
            this.patternImage = WYQ.UK(base.Page, image, bounds);
            Matrix matrix = new Matrix();
            matrix.Scale(this.patternImage.CV.Width * GUQ.EV.UserScale, this.patternImage.CV.Height * GUQ.EV.UserScale);
            return string.Format(GUQ.GV, GUQ.VV, this.patternImage.Name, matrix);
        }

        /// <summary>
        /// The first hatch brush with a given key is rendered by OOQ.KH at GUQ.UnitScale and the
        /// given size, then cached on the page. Later brushes with the same key reuse that bitmap,
        /// but WYQ.UK is still called for each pattern.
        /// </summary>
        public string HatchAsImage2String(GraphicsPath path, Brush brush, int size)
        {
            Image image;
            string key = string.Empty;
            if (!(brush is HatchBrush))
            {
                throw new ArgumentException(EOQ.K(0x40AD));
            }
            key = OOQ.CH(brush);
            if (base.Page.HatchHash.ContainsKey(key))
            {
                image = base.Page.HatchHash[key] as Image;
            }
            else
            {
                image = OOQ.KH(brush, path, GUQ.UnitScale, (float) size);
                base.Page.HatchHash.Add(key, image);
            }
            this.patternImage = WYQ.UK(base.Page, image, path.GetBounds());
            Matrix matrix = new Matrix();
            matrix.Scale(image.Width * GUQ.EV.UserScale, image.Height * GUQ.EV.UserScale);
            return string.Format(GUQ.GV, GUQ.VV, this.patternImage.Name, matrix);
        }

        /// <summary>
        /// Returns null when the owner is none of the handled types. For hatch and texture fills,
        /// IsGradient is also true, so the shading buffer is built first and then replaced by the
        /// pattern buffer.
        /// </summary>
        public override byte[] GetContent()
        {
            byte[] buffer = null;
            string s = "";
            PdfPath owner = (PdfPath) base.OV;
            if (owner.IsGradient)
            {
                buffer = OOQ.QV(new object[] { string.Format(GUQ.DQ, this.shading.ID, this.Name, EOQ.K(0x248A)) });
            }
            if (owner.bType == BrushTypeEnum.Pattern)
            {
                // The cell size is written three times: HatchSize times UserScale for image
                // hatches, or the fixed 10 used when OOQ.EN drew the operators. The content length
                // goes in as well.
                s = string.Format(GUQ.BQ, new object[] { EOQ.K(0x248A), GUQ.EV.HatchAsImage ? (GUQ.EV.HatchSize * GUQ.EV.UserScale) : ((float) 10), GUQ.EV.HatchAsImage ? (GUQ.EV.HatchSize * GUQ.EV.UserScale) : ((float) 10), this.patternContent.Length, this.patternResources, GUQ.EV.HatchAsImage ? (GUQ.EV.HatchSize * GUQ.EV.UserScale) : ((float) 10) });
                buffer = OOQ.QV(new object[] { s, EOQ.K(0x3CF4), this.patternContent, EOQ.K(0x4102) });
            }
            if (owner.bType == BrushTypeEnum.Texture)
            {
                RectangleF pathBounds = owner.PathBounds;
                float scaleX = pathBounds.Width / ((float) this.patternImage.CV.Width);
                float scaleY = pathBounds.Height / ((float) this.patternImage.CV.Height);
                // Uses the larger of the two ratios so the image covers the bigger side. For
                // example, bounds of 200x50 with a 100x100 image give 2 and 0.5, so the scale is
                // 2.
                float scale = Math.Max(scaleX, scaleY);
                // The offsets are the negated left edge and the bottom edge of the path bounds,
                // each truncated to an integer.
                s = string.Format(GUQ.WQ, new object[] { EOQ.K(0x248A), this.patternImage.CV.Width, this.patternImage.CV.Height, this.patternContent.Length, this.patternResources, this.patternImage.CV.Width, this.patternImage.CV.Height, scale, scale, (int) -pathBounds.Left, (int) pathBounds.Bottom });
                buffer = OOQ.QV(new object[] { s, EOQ.K(0x3CF4), this.patternContent, EOQ.K(0x4102) });
            }
            return buffer;
        }
    }

    /// <summary>
    /// Emits a fixed operator string as its content, with no processing beyond OOQ.QV and OOQ.NV.
    /// </summary>
    internal class PdfOperator : MYQ
    {
        private string operatorText;

        public PdfOperator(string text, PdfPage page) : base(PdfObjectTypeEnum.Operator, page)
        {
            this.operatorText = text;
        }

        public override byte[] GetContent()
        {
            return OOQ.NV(OOQ.QV(new object[] { this.operatorText }));
        }
    }

    /// <summary>
    /// A gradient shading. Its OV is the PdfPattern and OV.OV is the PdfPath whose colours and axis
    /// it uses; it also creates and registers its own function object.
    /// </summary>
    internal class PdfShading : MYQ
    {
        public readonly KYQ Function;
        public readonly Color[] ShadingColors;
        public readonly PointF[] ShadingPositions;
        private PointF[] transformedPoints;

        /// <summary>
        /// Runs the path-based constructor first, then replaces its colours and points with the
        /// given ones; transformedPoints then holds only these two points.
        /// </summary>
        public PdfShading(MYQ owner, Color[] colors, PointF[] points) : this(owner)
        {
            this.ShadingColors = colors;
            this.ShadingPositions = points;
            this.transformedPoints = GUQ.WN(new PointF[] { this.ShadingPositions[0], this.ShadingPositions[1] });
        }

        public PdfShading(MYQ owner) : base(PdfObjectTypeEnum.Shading, owner.Page)
        {
            if (owner == null)
            {
                throw new ArgumentException(EOQ.K(0x41F0));
            }
            base.OV = owner;
            this.Function = new KYQ(this);
            base.OV.OV.Page.AddObject(this.Function);
            this.ShadingColors = (base.OV.OV as PdfPath).Colors;
            this.ShadingPositions = new PointF[] { (base.OV.OV as PdfPath).GradientPtStart, (base.OV.OV as PdfPath).GradientPtEnd };
            // The third point is the centre moved right by GradientPtEnd.Y, the radius. It goes
            // through GUQ.WN together with the centre, so the radius can later be measured in
            // transformed space.
            this.transformedPoints = GUQ.WN(new PointF[] { this.ShadingPositions[0], this.ShadingPositions[1], new PointF(this.ShadingPositions[0].X + this.ShadingPositions[1].Y, this.ShadingPositions[0].Y) });
        }

        public override byte[] GetContent()
        {
            string str = string.Empty;
            if ((base.OV.OV as PdfPath).IsRadial)
            {
                // The radial shading starts at radius 0 at the center and ends at GradientPtEnd.Y, the radius
                // set in InitBrush.
                str = string.Format(GUQ.GV, EOQ.K(0x41A5), new object[] { this.transformedPoints[0].X, this.transformedPoints[0].Y, 0, this.transformedPoints[0].X, this.transformedPoints[0].Y, (float)Math.Sqrt((this.transformedPoints[2].X - this.transformedPoints[0].X) * (this.transformedPoints[2].X - this.transformedPoints[0].X) + (this.transformedPoints[2].Y - this.transformedPoints[0].Y) * (this.transformedPoints[2].Y - this.transformedPoints[0].Y)) });
                return OOQ.QV(new object[] { string.Format(GUQ.XQ, EOQ.K(0x2425), str, this.Function.ID) });
            }
            // Linear shadings run from the transformed start point to the transformed end point.
            str = string.Format(GUQ.GV, EOQ.K(0x8B0), new object[] { this.transformedPoints[0].X, this.transformedPoints[0].Y, this.transformedPoints[1].X, this.transformedPoints[1].Y });
            return OOQ.QV(new object[] { string.Format(GUQ.MQ, EOQ.K(0x248A), str, this.Function.ID) });
        }
    }

    /// <summary>
    /// A text run broken into lines by PdfGraphics.ParseText. Each line's operators and encoded
    /// glyph bytes are built at construction; GetContent adds the page clip and wrapping.
    /// </summary>
    internal class PdfText : MYQ
    {
        private readonly VYQ pdfFont;
        private readonly StringFormat textFormat;
        private readonly string sourceText;
        internal readonly RectangleF layoutRect;
        private bool noClip;
        private ArrayList content;
        private readonly Brush textBrush;
        private readonly RectangleF[] lineBounds;
        private readonly string[] lines;
        private readonly DYQ link;

        /// <summary>
        /// The rectangle is measured with the caller's format, but the run is built with a no-wrap
        /// copy. Text placed at a point is therefore never wrapped.
        /// </summary>
        public PdfText(PdfPage page, Font font, Brush brush, string text, StringFormat format, PointF location) : this(page, font, brush, text, CloneNoWrap(format), GUQ.EV.GetTextRect(location.X, location.Y, text, font, format))
        {
        }

        public PdfText(PdfPage page, Font font, Brush brush, string text, StringFormat format, float x, float y) : this(page, font, brush, text, CloneNoWrap(format), GUQ.EV.GetTextRect(x, y, text, font, format))
        {
        }

        public PdfText(PdfPage page, Font font, Brush brush, string text, StringFormat format, RectangleF bounds) : base(PdfObjectTypeEnum.Text, page)
        {
            this.textFormat = StringFormat.GenericDefault;
            this.sourceText = "";
            this.layoutRect = RectangleF.Empty;
            this.content = new ArrayList();
            PointF offset = PointF.Empty;
            string str = "";
            this.pdfFont = base.Page.AddFont(font, text);
            this.sourceText = text;
            this.textFormat = format;
            this.layoutRect = bounds;
            this.textBrush = brush;
            (EV.Graphics as IxvoTran.Pdf.PdfGraphics).ParseText(font, brush, text, format, this.layoutRect, ref this.lineBounds, ref this.lines);
            for (int i = 0; i < this.lines.Length; i++)
            {
                Matrix matrix = new Matrix();
                matrix.Translate(this.lineBounds[i].Left, this.lineBounds[i].Top);
                // Scales each line by 1/UnitScale and flips Y. For example, a UnitScale of 2 gives
                // 0.5 and -0.5, with the line's top-left corner as the origin.
                matrix.Scale((float) (1f / GUQ.UnitScale), (float) (-1f / GUQ.UnitScale));
                Matrix pageMatrix = base.Page.PageTransform.Clone();
                pageMatrix.Multiply(GUQ.EV.Transform);
                bool noWrap = (format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;
                string clipPathString = GUQ.EV.GetClipPathString(true);
                // Only no-wrap text with no active clip path is clipped to its own layout
                // rectangle. Every other case uses the current clip string, even when it is empty.
                if (!(string.IsNullOrEmpty(clipPathString) & noWrap))
                {
                    str = string.Format(GUQ.GV, GUQ.YQ, new object[] { this.pdfFont.Name, this.pdfFont.Size, offset.X, offset.Y, this.textBrush, OOQ.NH(this.lines[i]), matrix, EOQ.K(0x3FD9), EOQ.K(0x40A6), pageMatrix, clipPathString, VYQ.BK(this.pdfFont.Enc) ? EOQ.K(0x4259) : EOQ.K(0x4256) });
                }
                else
                {
                    clipPathString = string.Format(GUQ.GV.NumberFi, EOQ.K(0x3EB6), new object[] { this.layoutRect.X, this.layoutRect.Y, this.layoutRect.Width, this.layoutRect.Height });
                    str = string.Format(GUQ.GV, GUQ.YQ, new object[] { this.pdfFont.Name, this.pdfFont.Size, offset.X, offset.Y, this.textBrush, OOQ.NH(this.lines[i]), matrix, EOQ.K(0x3FD9), EOQ.K(0x40A6), pageMatrix, clipPathString, VYQ.BK(this.pdfFont.Enc) ? EOQ.K(0x4259) : EOQ.K(0x4256) });
                }
                this.content.AddRange(Encoding.ASCII.GetBytes(str));
                matrix.Dispose(); pageMatrix.Dispose();
                // Fonts accepted by VYQ.DK write either glyph IDs from VYQ.QK (when VYQ.BK holds)
                // or big-endian Unicode bytes. Other fonts write bytes in their own encoding,
                // except code page 0x4E2, which goes through LOQ.
                if (VYQ.DK(this.pdfFont.Enc))
                {
                    if (VYQ.BK(this.pdfFont.Enc))
                    {
                        StringBuilder glyphs = new StringBuilder();
                        Array.ForEach<ushort>(VYQ.QK(this.lines[i], font), glyph => glyphs.AppendFormat(string.Format(EOQ.K(0x4C78), glyph)));
                        this.content.AddRange(Encoding.ASCII.GetBytes(glyphs.ToString()));
                    }
                    else
                    {
                        byte[] bytes = Encoding.Convert(this.pdfFont.Enc, Encoding.BigEndianUnicode, this.pdfFont.Enc.GetBytes(this.lines[i]));
                        this.content.AddRange(GUQ.ZN(bytes));
                    }
                }
                else
                {
                    Encoding encoding = (this.pdfFont.Enc.CodePage == 0x4e2) ? ((Encoding) new LOQ()) : this.pdfFont.Enc;
                    this.content.AddRange(GUQ.ZN(encoding.GetBytes(this.lines[i])));
                }
                // Closes the line, using the BK variant of the token when the font's encoding
                // passes VYQ.BK.
                str = string.Format(GUQ.GV, GUQ.OQ, EOQ.K(0x40A6), VYQ.BK(this.pdfFont.Enc) ? EOQ.K(0x425F) : EOQ.K(0x425C));
                this.content.AddRange(Encoding.ASCII.GetBytes(str));
            }
            if (GUQ.EV.HasHyperlink)
            {
                this.link = new DYQ(this, GUQ.EV.Url);
                page.AddObject(this.link);
            }
        }

        /// <summary>
        /// With PostScript compatibility on, the content goes through one format string with no
        /// page clip. Otherwise the page clip is prepended unless NoClip is set, and the result is
        /// wrapped by two formatted strings.
        /// </summary>
        public override byte[] GetContent()
        {
            string format;
            byte[] bytes;
            if (GUQ.EV.KeepPostScriptCompatibility)
            {
                bytes = OOQ.QV(new object[] { (byte[]) this.content.ToArray(typeof(byte)) });
                format = string.Format(GUQ.GV, EOQ.K(0x4247), bytes);
                return OOQ.QV(new object[] { format });
            }
            if (this.NoClip)
            {
                bytes = OOQ.QV(new object[] { (byte[]) this.content.ToArray(typeof(byte)) });
            }
            else
            {
                bytes = OOQ.QV(new object[] { base.Page.PageClipRegion, (byte[]) this.content.ToArray(typeof(byte)) });
            }
            return OOQ.QV(new object[] { string.Format(GUQ.GV, EOQ.K(0x207D), bytes), bytes, string.Format(GUQ.GV, EOQ.K(0x208A), bytes) });
        }

        /// <summary>
        /// Copies the format before adding NoWrap, so the caller's StringFormat is left unchanged.
        /// </summary>
        private static StringFormat CloneNoWrap(StringFormat format)
        {
            StringFormat noWrapFormat = new StringFormat(format);
            noWrapFormat.FormatFlags |= StringFormatFlags.NoWrap;
            return noWrapFormat;
        }

        /// <summary>
        /// False by default. It only affects GetContent, so it can still be set after construction,
        /// as long as that happens before saving.
        /// </summary>
        public bool NoClip
        {
            get
            {
                return this.noClip;
            }
            set
            {
                this.noClip = value;
            }
        }
    }
}
