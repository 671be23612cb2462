/*
 * Converts drawing calls into page content objects and keeps pages in an indexed list. JUY holds
 * only exact BUY items, writes each item's list index into its CollectionID when the item is
 * added, inserted or set, and throws on removal. IUY turns a GraphicsPath with a brush or a pen
 * into path content. ReadPath runs first and captures points, bounds, brush type and colour, and
 * any graphics state. ZK then reads those values to derive gradient colours and end points for an
 * XUY registered with the page. BuildContent runs last and formats everything once into the cached
 * bytes that RO returns. UUY splits text into lines and appends per-line commands and encoded
 * string bytes to a byte list, which RO wraps according to the compatibility and clipping flags at
 * call time.
 */
namespace A {

    /// <summary>
    /// Typed list of BUY pages built on CollectionBase; the overrides below enforce its rules for
    /// every public member and for the indexer.
    /// </summary>
    class JUY : System.Collections.CollectionBase {

        public JUY() { }

        public BUY this[int index] {
            get { return (BUY)base.List[index]; }
            set { base.List[index] = value; }
        }

        /// <summary>
        /// Appends the page and returns its new index; OnValidate and OnInsert run first, so
        /// CollectionID equals that index.
        /// </summary>
        public int P(BUY page) {
            return base.List.Add(page);
        }

        public int O(BUY page) {
            return base.List.IndexOf(page);
        }

        /// <summary>
        /// Only the inserted page gets its CollectionID stamped; pages shifted to later positions
        /// keep the values they had.
        /// </summary>
        public void K(int index, BUY page) {
            base.List.Insert(index, page);
        }

        /// <summary>
        /// A page that is present cannot be removed, because OnRemove throws before the underlying
        /// list changes.
        /// </summary>
        public void J(BUY page) {
            base.List.Remove(page);
        }

        public bool I(BUY page) {
            return base.List.Contains(page);
        }

        /// <summary>
        /// Stamps the position on the item so it can be found by index later; a Set through the
        /// indexer does the same in OnSet.
        /// </summary>
        protected override void OnInsert(int index, object value) {
            if (value is BUY) (value as BUY).CollectionID = index;
        }

        /// <summary>
        /// Removal is refused outright, so indexes recorded in CollectionID are never invalidated
        /// by items being taken out.
        /// </summary>
        protected override void OnRemove(int index, object value) {
            throw new System.InvalidOperationException(SGY.O(16031));
        }

        protected override void OnSet(int index, object oldValue, object newValue) {
            if (newValue is BUY) (newValue as BUY).CollectionID = index;
        }

        /// <summary>
        /// Requires an exact type match, so a subclass of BUY is rejected as well; a null item
        /// reaches GetType and throws.
        /// </summary>
        protected override void OnValidate(object value) {
            if (value.GetType() != typeof(BUY)) throw new System.ArgumentException(SGY.O(16080), SGY.O(16141));
        }

    }

    /// <summary>
    /// Path drawing object for a page, built either from a brush (fill) or from a pen (stroke); its
    /// content is produced once in the constructor.
    /// </summary>
    class IUY : KUY {

        public readonly PUY AD;
        /// <summary>
        /// GD is the gradient start point and ND its end or extent, both set by ZK.
        /// </summary>
        public System.Drawing.PointF GD = System.Drawing.PointF.Empty, ND = System.Drawing.PointF.Empty;
        System.Drawing.Drawing2D.GraphicsPath sourcePath;
        /// <summary>
        /// Content bytes formatted by BuildContent; RO passes them to BGY.CP on each call.
        /// </summary>
        byte[] content;
        System.Drawing.PointF[] translatedPoints;
        System.Drawing.Drawing2D.FillMode pathFillMode = System.Drawing.Drawing2D.FillMode.Winding;
        /// <summary>
        /// HD holds gradient stop positions matching the colours in WD, filled by ZK.
        /// </summary>
        public float[] HD;
        float penWidth = 1.0f;
        public System.Drawing.Color[] WD;
        XUY pattern;
        ZSY graphicsState;
        bool directlyFromPath;
        IxvoTran.Pdf.BrushTypeEnum brushType;
        System.Drawing.Color brushColor = System.Drawing.Color.Empty, penColor = System.Drawing.Color.Empty;
        System.Drawing.Drawing2D.DashStyle dashStyle;
        bool closed;
        System.Drawing.RectangleF bounds;

        public IUY(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Brush brush, BUY page) : this(path, brush, page, false) { }

        /// <summary>
        /// ReadPath must run before ZK because ZK reads bType and PathBounds; BuildContent must
        /// come last because it reads GraphicsState and Pattern.
        /// </summary>
        public IUY(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Brush brush, BUY page, bool directlyFromPath) : base(IxvoTran.Pdf.PdfObjectTypeEnum.Path, page) {
            this.directlyFromPath = directlyFromPath;
            this.ReadPath(path, brush);
            // Gradient, radial, combined radial-gradient and pattern brushes share one route:
            // derive stops, then build an XUY from the brush and path and register it with the
            // page.
            if (this.bType == IxvoTran.Pdf.BrushTypeEnum.Gradient || this.bType == IxvoTran.Pdf.BrushTypeEnum.Pattern || this.bType == IxvoTran.Pdf.BrushTypeEnum.RadialGradient || this.bType == (IxvoTran.Pdf.BrushTypeEnum.RadialGradient | IxvoTran.Pdf.BrushTypeEnum.Gradient)) {
                this.ZK(brush);
                this.pattern = new XUY(this, brush, path);
                int cPoc = base.Page.FK(this.Pattern);
            } else if (this.bType == IxvoTran.Pdf.BrushTypeEnum.Texture) {
                this.ZK(brush);
                this.pattern = new XUY(this, (brush as System.Drawing.TextureBrush).Image, path);
                int cPoc = base.Page.FK(this.Pattern);
            }
            if (SSY.DD.HasHyperlink) {
                this.AD = new PUY(this, SSY.DD.Url);
                int cPoc = page.FK(this.AD);
            }
            this.BuildContent();
        }

        public IUY(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Pen pen, BUY page) : this(path, pen, page, false) { }

        /// <summary>
        /// penColor is set before ReadPath so that IsAlphaApplicable, evaluated inside ReadPath,
        /// sees the pen's alpha.
        /// </summary>
        public IUY(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Pen pen, BUY page, bool directlyFromPath) : base(IxvoTran.Pdf.PdfObjectTypeEnum.Path, page) {
            this.directlyFromPath = directlyFromPath;
            // A zero pen width becomes 1 before scaling; for example, a width of 0 divided by an
            // SSY.ZP of 2 gives 0.5.
            this.penWidth = pen.Width == 0 ? 1 : pen.Width;
            this.penWidth /= SSY.ZP;
            this.penColor = BGY.ZP(pen);
            this.dashStyle = pen.DashStyle;
            this.ReadPath(path, null);
            this.BuildContent();
        }

        public System.Drawing.PointF[] TranslatedPoints {
            get { return this.translatedPoints; }
        }

        public System.Drawing.Drawing2D.FillMode fillMode {
            get { return this.pathFillMode; }
        }

        public bool IsFill {
            // A fill is detected purely from a non-empty brush colour, which selects the fill
            // branches in BuildContent.
            get { return this.brushColor != System.Drawing.Color.Empty; }
        }

        public bool IsRadial {
            // The flag tests let a combined RadialGradient | Gradient type count as both radial
            // and gradient.
            get { return (this.bType & IxvoTran.Pdf.BrushTypeEnum.RadialGradient) > 0; }
        }

        public bool IsGradient {
            get { return (this.bType & IxvoTran.Pdf.BrushTypeEnum.Gradient) > 0 || this.bType == IxvoTran.Pdf.BrushTypeEnum.Pattern || this.bType == IxvoTran.Pdf.BrushTypeEnum.Texture; }
        }

        public bool IsSolid {
            get { return this.bType == IxvoTran.Pdf.BrushTypeEnum.Solid; }
        }

        public bool IsPattern {
            get { return this.bType == IxvoTran.Pdf.BrushTypeEnum.Pattern || this.bType == IxvoTran.Pdf.BrushTypeEnum.Texture; }
        }

        public float PenWidth {
            get { return this.penWidth; }
        }

        public XUY Pattern {
            get { return this.pattern; }
        }

        public System.Drawing.Color PenColor {
            get { return this.penColor; }
        }

        public System.Drawing.Color BrushColor {
            get { return this.brushColor; }
        }

        public bool IsAlphaApplicable {
            // With the brush constructor penColor stays Color.Empty, whose alpha is 0, so this is
            // true there in every case; for a pen it depends only on the pen's alpha.
            get { return this.IsFill ? true : this.PenColor.A < 255; }
        }

        public ZSY GraphicsState {
            get { return this.graphicsState; }
        }

        public bool DirectltyFromPath {
            get { return this.directlyFromPath; }
        }

        public IxvoTran.Pdf.BrushTypeEnum bType {
            get { return this.brushType; }
        }

        /// <summary>
        /// Fills WD, HD, GD and ND from a linear or path gradient brush; any other brush leaves
        /// them untouched.
        /// </summary>
        public void ZK(System.Drawing.Brush brush) {
            bool hasInterpolation = false;
            System.Drawing.Drawing2D.Matrix transform = null;
            System.Drawing.Drawing2D.LinearGradientBrush linear;
            System.Drawing.Drawing2D.PathGradientBrush radial;
            linear = brush as System.Drawing.Drawing2D.LinearGradientBrush;
            if (linear != null) {
                // Any exception from reading InterpolationColors is treated as no interpolation
                // blend, so the two-colour fallback is used.
                try {
                    hasInterpolation = (linear.InterpolationColors != null);
                }
                catch (System.Exception) {
                    hasInterpolation = false;
                }

                if (hasInterpolation) {
                    this.WD = linear.InterpolationColors.Colors;
                    this.HD = linear.InterpolationColors.Positions;
                }
                else {
                    // The fallback uses the first and last linear colours, with stops at 0.05 and
                    // 0.95 rather than at the ends.
                    this.WD = new System.Drawing.Color[] { linear.LinearColors[0], linear.LinearColors[linear.LinearColors.Length - 1] };
                    this.HD = new float[] { 0.05f, 0.95f };
                }

                transform = linear.Transform;
                if (transform != null) {
                    System.Drawing.RectangleF rect = linear.Rectangle;
                    // The rectangle's centre and the midpoint of its right edge become vectors;
                    // TransformVectors ignores translation, so only rotation, scale and shear
                    // affect the angle.
                    System.Drawing.PointF center = new System.Drawing.PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                    System.Drawing.PointF right = new System.Drawing.PointF(rect.X + rect.Width, rect.Y + rect.Height / 2);
                    System.Drawing.PointF[] vectors = new System.Drawing.PointF[] { center, right };
                    float angle = 0f, radius = 0f, remainder = 0f, baseAngle = 0f;
                    bool vertical = false;
                    transform.TransformVectors(vectors);
                    IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(vectors[0], vectors[1], ref angle, ref radius);
                    // Negative angles are moved into 0 to 360; for example, -30 becomes 330.
                    angle = angle < 0 ? 360.0f - System.Math.Abs(angle) : angle;
                    remainder = angle % 90f;
                    baseAngle = angle - remainder;
                    // Angles within 1 degree of a multiple of 90 snap to it; for example, 89.5 has
                    // a remainder of 89.5, at least 89, so it becomes 90, and 0.5 becomes 0.
                    if (remainder != 0) {
                        if (System.Math.Abs(remainder) <= 1f) angle = baseAngle;
                        else if (System.Math.Abs(remainder) >= 89f) angle = baseAngle + 90f;
                    }

                    // The quadrant is the number of whole 90-degree steps; 330 gives 3, 90 gives
                    // 1, 0 gives 0 through Ceiling, and 359.5 snapped to 360 gives 4.
                    int quadrant = angle > 0f ? (int)System.Math.Floor(angle / 90f) : (int)System.Math.Ceiling(angle / 90f);
                    // Quadrants 0, 3 and 4 start from the top-left corner and measure along the
                    // height; the others start from the bottom-right and measure along the width.
                    vertical = ((quadrant == 0) || (quadrant == 3) || (quadrant == 4)) ? true : false;
                    this.GD = vertical ? new System.Drawing.PointF(rect.Left, rect.Top) : new System.Drawing.PointF(rect.Right, rect.Bottom);
                    // The end point lies at that angle from GD at a distance scaled by the last
                    // stop; for example, a width of 100 with the 0.95 fallback gives 95.
                    IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(this.GD, angle, vertical ? rect.Height * this.HD[this.HD.Length - 1] : rect.Width * this.HD[this.HD.Length - 1], ref this.ND);
                }
            }

            radial = brush as System.Drawing.Drawing2D.PathGradientBrush;
            // For a path gradient only the centre colour and the first surround colour are kept,
            // with stops at 0 and 1.
            if (radial != null) {
                this.WD = new System.Drawing.Color[] { radial.CenterColor, radial.SurroundColors[0] };
                this.HD = new float[] { 0f, 1f };
                this.GD = radial.CenterPoint;
                // ND carries the radius as its Y value: the larger side of the path bounds, so
                // ReadPath must already have run.
                float extent = (float)System.Math.Max(this.PathBounds.Width, this.PathBounds.Height);
                this.ND = new System.Drawing.PointF(0, extent);
            }
        }

        /// <summary>
        /// Formats the whole path command sequence in a fixed order: page clip and transform,
        /// current clip and transform, graphics state, stroke settings or fill marker, colour or
        /// pattern name, points, and finally the paint operator.
        /// </summary>
        void BuildContent() {
            try {
                // The pen width is multiplied by SSY.DD.UserScale at build time; fill objects skip
                // the width, dash and pen colour parts by passing the fill string or empty
                // strings.
                this.content = BGY.OP(
                    SGY.O(16152),
                    base.Page.PageClipRegion,
                    string.Format(
                            SSY.PD,
                            SGY.O(16159),
                            base.Page.PageTransform),
                    SSY.DD.GetClipPathString(false),
                    string.Format(
                            SSY.PD,
                            SGY.O(16159),
                            SSY.DD.Transform),
                     this.GraphicsState == null ? "" : string.Format(
                                                       SGY.O(16184),
                                                       this.GraphicsState.Name),

                     this.IsFill ? SGY.O(16222) : string.Format(
                                                             SSY.PD,
                                                             SGY.O(16203),
                                                              this.PenWidth * SSY.DD.UserScale),
                     this.IsFill ? System.String.Empty : BGY.KO(
                                                          this.dashStyle),
                     this.IsFill ? System.String.Empty : string.Format(
                                                             SSY.PD,
                                                             SGY.O(16233),
                                                              this.penColor),
                     this.IsFill ?
                        (this.IsGradient ? string.Format(
                                                SGY.O(16273),
                                                 this.Pattern.Name) :

                                            string.Format(
                                                SSY.PD,
                                                SGY.O(16254),
                                                 this.brushColor)) : "",
                    SSY.UP ? SSY.PD.I(this.TranslatedPoints) : SSY.PD.J(this.sourcePath),
                    this.IsFill ? (this.closed ? string.Format(
                                                SGY.O(16341),
                                                (this.fillMode == System.Drawing.Drawing2D.FillMode.Winding ? string.Empty : SGY.O(16354))) : SGY.O(16334)) :
                            this.closed ? SGY.O(16327) : SGY.O(16320), SGY.O(16357));
            }
            catch (System.Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Works on clones so the caller's path is never changed: sourcePath keeps an unflattened
        /// copy, and the working copy may be flattened and is disposed at the end.
        /// </summary>
        void ReadPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Brush brush) {
            if (path != null) {
                this.pathFillMode = path.FillMode;
                this.sourcePath = path.Clone() as System.Drawing.Drawing2D.GraphicsPath;
                path = path.Clone() as System.Drawing.Drawing2D.GraphicsPath;
                // Flattening happens only when SSY.UP is set, matching BuildContent, which then
                // writes TranslatedPoints instead of sourcePath.
                if (SSY.UP) path.Flatten();
            }

            this.translatedPoints = BGY.DO(path);
            this.closed = BGY.LP(path);
            this.bounds = path.GetBounds();
            this.brushType = BGY.YO(brush);
            this.brushColor = BGY.PD(brush);

            // A graphics state is created and registered only when alpha applies; BuildContent
            // then references it by name.
            if (this.IsAlphaApplicable) {
                this.graphicsState = new ZSY(this);
                int cPoc = base.Page.FK(this.GraphicsState);
            }

            if (path != null) path.Dispose();
        }

        /// <summary>
        /// Returns data derived from the content built in the constructor, so later changes to
        /// shared drawing state do not affect it.
        /// </summary>
        public override byte[] RO() {
            return BGY.CP(this.content);
        }

        public System.Drawing.RectangleF PathBounds {
            get { return this.bounds; }
        }

    }

    /// <summary>
    /// Text drawing object whose command bytes for each line are accumulated into data in the
    /// constructor; only the final wrapping is decided in RO.
    /// </summary>
    class UUY : KUY {

        bool noClip;
        readonly TSY pdfFont;
        readonly System.Drawing.Brush textBrush;
        readonly System.Drawing.StringFormat textFormat = System.Drawing.StringFormat.GenericDefault;
        readonly System.Drawing.RectangleF[] lineBounds;
        readonly string[] lines;
        readonly string sourceText = "";

        readonly PUY hyperlink;

        internal readonly System.Drawing.RectangleF HO = System.Drawing.RectangleF.Empty;

        System.Collections.ArrayList data = new System.Collections.ArrayList();

        /// <summary>
        /// The point and x, y overloads measure the layout rectangle with the caller's format but
        /// draw with a NoWrap copy of it, which later enables the fallback clip rectangle.
        /// </summary>
        public UUY(BUY page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, System.Drawing.PointF point) :
            this(page, font, brush, text, UUY.WithNoWrap(format), SSY.DD.GetTextRect(point.X, point.Y, text, font, format)) { }

        public UUY(BUY page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, float x, float y) :
            this(page, font, brush, text, UUY.WithNoWrap(format), SSY.DD.GetTextRect(x, y, text, font, format)) { }

        public UUY(BUY page, System.Drawing.Font font, System.Drawing.Brush brush, string text, System.Drawing.StringFormat format, System.Drawing.RectangleF bounds) :
            base(IxvoTran.Pdf.PdfObjectTypeEnum.Text, page) {

            System.Drawing.PointF origin = System.Drawing.PointF.Empty;
            string command = "";

            this.pdfFont = Page.RK(font, text);
            this.sourceText = text;
            this.textFormat = format;
            this.HO = bounds;
            this.textBrush = brush;

            (PD.Graphics as IxvoTran.Pdf.PdfGraphics).ParseText(font, brush, text, format, HO, ref this.lineBounds, ref this.lines);

            for (int index = 0; index < this.lines.Length; index++) {
                // Each line gets its own matrix: a move to the line's top-left corner, then a
                // scale by 1/UnitScale with the Y axis flipped.
                System.Drawing.Drawing2D.Matrix textMatrix = new System.Drawing.Drawing2D.Matrix();
                textMatrix.Translate(this.lineBounds[index].Left, this.lineBounds[index].Top);
                textMatrix.Scale(1f / SSY.UnitScale, -1f / SSY.UnitScale);
                // The page transform is cloned before multiplying so the page's own matrix is not
                // modified; both matrices are disposed after formatting.
                System.Drawing.Drawing2D.Matrix transform = Page.PageTransform.Clone() as System.Drawing.Drawing2D.Matrix;
                transform.Multiply(SSY.DD.Transform);

                bool noWrap = (format.FormatFlags & System.Drawing.StringFormatFlags.NoWrap) == System.Drawing.StringFormatFlags.NoWrap;
                string clip = SSY.DD.GetClipPathString(true);

                // When there is no active clip and wrapping is off, the text rectangle HO becomes
                // the clip.
                if (string.IsNullOrEmpty(clip) & noWrap) {
                    clip = string.Format(SSY.PD.NumberFi,
                                        SGY.O(15861),
                                        HO.X, HO.Y, HO.Width, HO.Height);
                }

                command = string.Format(SSY.PD,
                                    SSY.WY,
                                    this.pdfFont.Name,
                                    this.pdfFont.Size,
                                    origin.X,
                                    origin.Y,
                                    this.textBrush,
                                    BGY.BO(this.lines[index]),
                                    textMatrix,
                                    SGY.O(16152),
                                    SGY.O(16357),
                                    transform,
                                    clip,
                                    TSY.SK(this.pdfFont.Enc) ? SGY.O(16792) : SGY.O(16789));
                textMatrix.Dispose();
                transform.Dispose();

                this.data.AddRange(System.Text.Encoding.ASCII.GetBytes(command));
                // Bytes for the line come from one of three routes: glyph indices formatted one at
                // a time, the font encoding converted to big-endian UTF-16, or the raw bytes of
                // the font encoding.
                if (TSY.MK(this.pdfFont.Enc)) {
                    if (TSY.SK(this.pdfFont.Enc)) {
                        System.Text.StringBuilder glyphs = new System.Text.StringBuilder();
                        System.Array.ForEach<ushort>(
                            TSY.KK(this.lines[index], font),
                            glyph => glyphs.AppendFormat(string.Format(SGY.O(19342), glyph)));

                        this.data.AddRange(System.Text.Encoding.ASCII.GetBytes(glyphs.ToString()));
                    }
                    else {
                        byte[] unicode = System.Text.Encoding.Convert(
                            this.pdfFont.Enc,
                            System.Text.Encoding.BigEndianUnicode,
                            this.pdfFont.Enc.GetBytes(this.lines[index]));

                        this.data.AddRange(SSY.MD(unicode));
                    }
                }
                else {
                    // Code page 1250 is encoded with JGY instead of the font's own encoding.
                    System.Text.Encoding encoding = this.pdfFont.Enc.CodePage == 1250 ? (System.Text.Encoding)new JGY() : this.pdfFont.Enc;
                    this.data.AddRange(SSY.MD(encoding.GetBytes(this.lines[index])));
                }

                // The closing command for each line also depends on TSY.SK, so it pairs with the
                // opening command chosen above.
                command = string.Format(SSY.PD,
                                    SSY.TY,
                                    SGY.O(16357),
                                    TSY.SK(this.pdfFont.Enc) ? SGY.O(16798) : SGY.O(16795));
                this.data.AddRange(System.Text.Encoding.ASCII.GetBytes(command));
            }

            if (SSY.DD.HasHyperlink) {
                this.hyperlink = new PUY(this, SSY.DD.Url);
                page.FK(this.hyperlink);
            }
        }

        /// <summary>
        /// NoClip is read here, not in the constructor, so setting it after construction still
        /// changes the output.
        /// </summary>
        public override byte[] RO() {
            byte[] content = null;

            // In PostScript compatibility mode the content is wrapped once and returned directly,
            // skipping the outer wrapping at the end.
            if (SSY.DD.KeepPostScriptCompatibility) {
                content = BGY.OP((data.ToArray(typeof(byte)) as byte[]));
                string wrapped = string.Format(SSY.PD,
                                           SGY.O(16774),
                                           content);
                return BGY.OP(wrapped);
            }
            else if (this.NoClip) {
                content = BGY.OP((data.ToArray(typeof(byte)) as byte[]));
            }
            else {
                // By default the page clip region is placed before the text bytes.
                content = BGY.OP(Page.PageClipRegion,
                              data.ToArray(typeof(byte)) as byte[]);
            }

            return BGY.OP(
                string.Format(SSY.PD, SGY.O(8264), content),
                content,
                string.Format(SSY.PD, SGY.O(8277), content));
        }

        /// <summary>
        /// Copies the format before adding NoWrap, so the caller's StringFormat is not modified.
        /// </summary>
        static System.Drawing.StringFormat WithNoWrap(System.Drawing.StringFormat format) {
            System.Drawing.StringFormat result = new System.Drawing.StringFormat(format);
            result.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
            return result;
        }

        public bool NoClip {
            get { return this.noClip; }
            set { this.noClip = value; }
        }

    }
}
