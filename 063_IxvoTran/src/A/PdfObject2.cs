/*
 * Builds the objects that make up one PDF page: the page, its ordered object list, a typed page
 * list, an ID lookup table, and the hyperlink, image, image-placement and path objects drawn on a
 * page. Each object derives from ZIA and returns its bytes from CG, mostly from text formatted
 * once and cached. Adding an object goes through a PIA's PO or WO into its EIA list. Path and
 * image constructors may first add helper objects (a CIA, an SIA, a mask DIA or a TIA) to the
 * page, so those land in the list ahead of the object that created them. PIA.MG sorts the list,
 * records its own offset, writes its header and then has each item write itself.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace A
{
    /// <summary>
    /// Link object whose rectangle is taken from a ZSA or MIA source and fixed in the constructor.
    /// </summary>
    internal class TIA : ZIA
    {
        private const string PageLinkPrefix = "page://";

        private readonly ZIA source;
        /// <summary>
        /// Starts empty and is filled on the first CG call, then reused by every later call.
        /// </summary>
        private string content = "";
        private readonly string url = "";
        private readonly RectangleF sourceBounds = RectangleF.Empty;
        private readonly RectangleF linkBounds = RectangleF.Empty;

        /// <summary>
        /// Only ZSA and MIA sources are accepted; any other source type throws ArgumentException
        /// before any bounds are computed.
        /// </summary>
        public TIA(ZIA source, string url)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.Hyperlink, source.Page)
        {
            this.source = source;
            this.url = url;
            if (source is ZSA) this.sourceBounds = (source as ZSA).DG;
            else if (source is MIA) this.sourceBounds = (source as MIA).PathBounds;
            else throw new ArgumentException(string.Format(QHA.U(15498), source.GetType().ToString()));

            // Only the two opposite corners are mapped. The result stays axis-aligned only when
            // the combined transform has no rotation or skew.
            PointF[] points = new PointF[2]
            {
                new PointF(this.sourceBounds.Left, this.sourceBounds.Top),
                new PointF(this.sourceBounds.Right, this.sourceBounds.Bottom)
            };
            // The Transform matrix is applied first and disposed by the using block, then QIA.MZ
            // is applied to the already-moved points; swapping the order would change the result
            // whenever the two matrices differ.
            using (Matrix transform = QIA.QX.Transform)
                transform.TransformPoints(points);
            QIA.MZ.TransformPoints(points);

            // FromLTRB takes the mapped corners as they are. If a transform flips Y, the mapped
            // "top" can lie below the mapped "bottom", and the height is then negative.
            this.linkBounds = RectangleF.FromLTRB(points[0].X, points[0].Y,
                points[1].X, points[1].Y);
        }

        public override byte[] CG()
        {
            if (string.IsNullOrEmpty(this.content))
            {
                // Two layouts share the QIA.LZ format. A url with the QHA.U(15483) prefix points
                // at the ID of a page in QA.J chosen by PageIndexFromUrl. Any other url is
                // formatted with QIA.FZ, the url text and a trailing 0.
                this.content = this.url.StartsWith(QHA.U(15483)) ?
                    string.Format(QIA.LZ, QIA.UZ,
                    this.linkBounds.Left, this.linkBounds.Top, this.linkBounds.Right, this.linkBounds.Bottom,
                    QA.J[this.PageIndexFromUrl(this.url)].ID) :
                    string.Format(QIA.LZ, QIA.FZ,
                    this.linkBounds.Left, this.linkBounds.Top, this.linkBounds.Right, this.linkBounds.Bottom,
                    this.url, 0);
            }

            // The cached string goes through WSA.AZ twice: first as text, then as the resulting
            // byte array.
            byte[] data = WSA.AZ(this.content);
            return WSA.AZ(data);
        }

        /// <summary>
        /// Strips the prefix length and parses what is left as a page number.
        /// </summary>
        private int PageIndexFromUrl(string link)
        {
            string number = link.Remove(0, QHA.U(15483).Length);
            int result;
            if (int.TryParse(number, out result))
            {
                // Large numbers are clamped to the last page. For example, with 5 entries in QA.J,
                // a parsed 7 gives 4. Text that does not parse gives 0.
                result = Math.Min(result, QA.J.Count - 1);
                return result;
            }
            return 0;
        }

    }

    /// <summary>
    /// Image object. It is either a picture or, when built with mask set, the mask companion of
    /// another DIA.
    /// </summary>
    internal class DIA : ZIA
    {
        public readonly Image VZ = null;
        /// <summary>
        /// Companion mask object; null unless the picture turned out not to be opaque.
        /// </summary>
        public readonly DIA WZ = null;

        /// <summary>
        /// Filled by WSA.SX, which also sets opaque through its ref argument.
        /// </summary>
        private readonly byte[] maskBytes = null;
        private bool opaque = false;
        private bool isMask = false;


        public DIA(Image image, RectangleF bounds, PIA page)
            : this(image, bounds, page, false)
        { }

        public readonly RectangleF EZ = RectangleF.Empty;

        public DIA(Image image, RectangleF bounds, PIA page, bool mask)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.Image, page)
        {
            // The image is cloned so that later changes to the caller's Image do not reach this
            // object.
            this.VZ = image.Clone() as Image;
            this.EZ = bounds;

            if (!mask)
            {
                this.VZ.Dispose();
                // For picture objects the clone is dropped and replaced by WSA.UX's result for the
                // bounds, graphics and unit scale, so every later step works on that converted
                // image.
                this.VZ = WSA.UX(image, this.EZ, QIA.QX.Graphics.Graphics, QIA.QX.UnitScale);

                // When QIA.JZ is set, no mask data is computed and no companion is created.
                if (!QIA.JZ)
                {
                    this.maskBytes = WSA.SX(this.VZ, ref this.opaque);

                    if (!this.opaque)
                    {
                        // The companion is built with mask true, so its constructor takes the else
                        // branch and cannot create another companion. It is added to the page
                        // before its owner, which the caller adds afterwards.
                        this.WZ = new DIA(this.VZ, bounds, page, true);
                        page.PO(this.WZ);
                    }
                }
            }
            else
            {
                this.IsMask = mask;
                // A mask object computes its bytes from its own clone and skips the WSA.UX
                // conversion.
                this.maskBytes = WSA.SX(this.VZ, ref this.opaque);
            }
        }

        public byte[] MaskBytes
        {
            get { return this.maskBytes; }
        }

        public bool IsMask
        {
            get { return this.isMask; }
            set { this.isMask = value; }
        }

        public bool IsMasked
        {
            get
            {
                return !(this.WZ == null);
            }
        }

        /// <summary>
        /// Chooses the data first because its length goes into the header. With QIA.JZ, WSA.QX
        /// encodes the image. Otherwise a mask object reuses the bytes computed at construction and
        /// a picture object uses WSA.PX.
        /// </summary>
        public override byte[] CG()
        {
            byte[] imgData = QIA.JZ ? WSA.QX(this.VZ, this.IsMask) :
                (this.IsMask ? this.maskBytes : WSA.PX(this.VZ, this.IsMask));

            string format = QIA.LA;
            // The mask reference, built from WZ.ID, is emitted only when JZ is off and a companion
            // exists; a JZ-dependent trailer fills the last slot.
            string imgObject = string.Format(format,
                this.VZ.Width,
                this.VZ.Height,
                this.Name,
                imgData.Length,
                this.IsMask ? QHA.U(15578) : QHA.U(15559),
                QIA.JZ ? QHA.U(15632) :
                this.IsMasked ? string.Format(QHA.U(15599), this.WZ.ID) : "",
                QIA.JZ ? QHA.U(15675) : "");

            // Concatenates the header, a fixed string, the image data and a closing string, in
            // that order.
            return WSA.AZ(imgObject, QHA.U(15720), imgData, QHA.U(2583));
        }
    }

    /// <summary>
    /// Places an image on the page. It fits the image to bounds, finds or creates the DIA that
    /// holds the pixels, and prebuilds the drawing text.
    /// </summary>
    internal class VIA : ZIA
    {
        public readonly Image VZ;
        public readonly DIA LZ;
        public readonly RectangleF EZ = RectangleF.Empty;
        public readonly RectangleF CZ = RectangleF.Empty;
        /// <summary>
        /// Drawing text built once in the constructor; CG wraps it with the page clip.
        /// </summary>
        public string QX = "";


        public VIA(PIA page, Image image, RectangleF bounds)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.ImageHolder, page)
        {
            this.VZ = image;
            this.EZ = bounds;
            IxvoTran.Drawing.ImageAlign align =
                IxvoTran.Drawing.ImageAlign.Stretch;

            // With a finite clip the image is centred in the bounds instead of stretched.
            if (!QIA.QX.Clip.IsInfinite(QIA.QX.Graphics.Graphics))
            {
                align = IxvoTran.Drawing.ImageAlign.Center;
            }

            this.CZ = WSA.XX(image, this.EZ, align);

            if (QIA.QX.ReuseImages)
            {
                // GX is keyed by the Image object itself, so only the same instance drawn again
                // reuses an existing DIA through its stored ID.
                if (Page.GX.ContainsKey(image))
                {
                    this.LZ = QA.I[(long)Page.GX[image]] as DIA;
                }
                else
                {
                    // A new DIA is added through QA.ActivePage. Its ID is then recorded in this
                    // page's GX for later reuse.
                    this.LZ = new DIA(image, this.CZ, page);
                    QA.ActivePage.PO(this.LZ);
                    Page.GX.Add(image, this.LZ.ID);
                }
            }
            else
            {
                this.LZ = new DIA(image, this.CZ, page);
                QA.ActivePage.PO(this.LZ);
            }

            // Translate and Scale prepend to the cloned transform, so a unit-square point is
            // scaled first, then moved. For CZ = (10, 20, 100, 50): (0,0) maps to (10,70) and
            // (1,1) maps to (110,20). The image lands in CZ with its Y axis flipped.
            Matrix m = QIA.QX.Transform.Clone();
            m.Translate(this.CZ.Left, this.CZ.Bottom);
            m.Scale(this.CZ.Width, -1f * this.CZ.Height);
            this.QX = string.Format(QIA.LZ, QIA.QZ,
                Page.PageTransform, m, this.LZ.Name);
        }

        /// <summary>
        /// Same find-or-create logic as the constructor, but returns only the DIA and builds no VIA
        /// or drawing text.
        /// </summary>
        public static DIA EO(PIA page, Image image, RectangleF bounds)
        {
            IxvoTran.Drawing.ImageAlign align =
                IxvoTran.Drawing.ImageAlign.Stretch;

            RectangleF imageBounds = RectangleF.Empty;

            DIA result = null;

            if (!QIA.QX.Clip.IsInfinite(QIA.QX.Graphics.Graphics))
            {
                // bounds is a copy of the caller's struct, so the clip intersection changes only
                // the local value used for fitting.
                bounds.Intersect(QIA.QX.ClipBounds);
                align = IxvoTran.Drawing.ImageAlign.Center;
            }

            imageBounds = WSA.XX(image, bounds, align);

            if (QIA.QX.ReuseImages)
            {
                if (page.GX.ContainsKey(image))
                {
                    result = page.QA.I[(long)page.GX[image]] as DIA;

                }
                else
                {
                    result = new DIA(image, imageBounds, page);
                    page.QA.ActivePage.PO(result);
                    page.GX.Add(image, result.ID);
                }
            }
            else
            {
                result = new DIA(image, imageBounds, page);
                page.QA.ActivePage.PO(result);
            }

            return result;
        }

        /// <summary>
        /// Prefixes the drawing text with the page clip region. The result is placed between two
        /// strings formatted with QA.V.
        /// </summary>
        public override byte[] CG()
        {
            byte[] clip = WSA.AZ(
                Page.PageClipRegion, this.QX);

            return WSA.AZ(
                string.Format(QA.V, QHA.U(12943), clip),
                clip,
                string.Format(QA.V, QHA.U(12956), clip));
        }
    }

    /// <summary>
    /// Ordered list of a page's objects. Its hooks keep each item's CollectionID and the ID table
    /// reached through page.QA.I in step.
    /// </summary>
    internal class EIA : System.Collections.CollectionBase
    {
        private readonly PIA page;
        private readonly IComparer comparer = new IxvoTran.Pdf.PdfObjectComparer();

        public EIA(PIA page)
        {
            this.page = page;
        }

        /// <summary>
        /// The comparer is created in the field initializer, so the null branch only matters if
        /// that initializer changes.
        /// </summary>
        public void J()
        {
            if (this.comparer == null)
            {
                throw new ArgumentNullException(QHA.U(15737), QHA.U(15754));
            }

            // Sorting InnerList skips the OnSet hooks, so each item keeps the CollectionID it got
            // when it was inserted.
            this.InnerList.Sort(this.comparer);
        }

        public ZIA this[int index]
        {
            get { return (ZIA)this.List[index]; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Returns the new index; PIA's PO and WO hand this value back to their callers.
        /// </summary>
        public int I(ZIA item)
        {
            return this.List.Add(item);
        }

        public int V(ZIA item)
        {
            return this.List.IndexOf(item);
        }

        public void W(int index, ZIA item)
        {
            this.List.Insert(index, item);
        }

        public void P(ZIA item)
        {
            this.List.Remove(item);
        }

        public bool K(ZIA item)
        {
            return this.List.Contains(item);
        }

        /// <summary>
        /// Only the inserted item is given its index. Items after an Insert keep their old
        /// CollectionID.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (value is ZIA)
            {
                (value as ZIA).CollectionID = index;
            }
        }

        /// <summary>
        /// Removing an item from the list also removes it from the ID table.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            this.page.QA.I.U(value as ZIA);
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (newValue is ZIA)
            {
                (newValue as ZIA).CollectionID = index;
            }
            // The table entry under the replaced item's ID now points to the new item; WIA's
            // setter does nothing if that ID is missing.
            this.page.QA.I[(int)(oldValue as ZIA).ID] = newValue as ZIA;
        }

        /// <summary>
        /// Overrides the base check, so null and any object type are accepted; the other hooks skip
        /// non-ZIA values.
        /// </summary>
        protected override void OnValidate(object value)
        {
        }
    }

    /// <summary>
    /// Table from object ID to object.
    /// </summary>
    internal class WIA : System.Collections.DictionaryBase
    {
        public WIA()
        {
        }

        /// <summary>
        /// Adds the item, or replaces the entry that already has the same ID, so duplicate IDs keep
        /// only the latest object.
        /// </summary>
        public void O(ZIA item)
        {
            if (this.Dictionary.Contains(item.ID))
            {
                this.Dictionary[item.ID] = item;
            }
            else
            {
                this.Dictionary.Add(item.ID, item);
            }
        }

        /// <summary>
        /// Removing an unknown ID is a no-op.
        /// </summary>
        public void U(ZIA item)
        {
            if (this.Dictionary.Contains(item.ID))
            {
                this.Dictionary.Remove(item.ID);
            }
        }

        /// <summary>
        /// Returns null for a missing ID instead of throwing.
        /// </summary>
        public ZIA this[long ID]
        {
            get
            {
                if (!this.Dictionary.Contains(ID))
                {
                    return null;
                }
                return this.Dictionary[ID] as ZIA;
            }
            // Only replaces existing entries; setting an unknown ID is silently ignored.
            set
            {
                if (this.Dictionary.Contains(ID))
                {
                    this.Dictionary[ID] = value;
                }
            }
        }
    }

    internal class PIA : ZIA
    {
        /// <summary>
        /// The page's objects in write order once MG has sorted them.
        /// </summary>
        public EIA XX;
        public readonly RectangleF AX = RectangleF.Empty;
        public readonly RectangleF ZX = RectangleF.Empty;
        /// <summary>
        /// Maps an Image instance to the ID of its DIA so that VIA can reuse it.
        /// </summary>
        public Hashtable GX = new Hashtable();
        public Hashtable OX = new Hashtable();
        /// <summary>
        /// Font objects by name, filled by MO.
        /// </summary>
        public JIA UX = new JIA();
        private Matrix pageTransform = QIA.MZ;

        public PIA(RIA document, RectangleF bounds)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.Page, document)
        {
            // The base constructor has already run with document by the time this null check
            // throws.
            if (document == null)
            {
                throw new ArgumentNullException(QHA.U(15923), QHA.U(15940));
            }

            this.XX = new EIA(this);
            this.AX = bounds;
            // ZX is the page rectangle widened by the left and right margins and made taller by
            // the top and bottom margins, with its top moved up by MarginTop.
            this.ZX = new RectangleF(bounds.Left - QIA.QX.MarginLeft,
                bounds.Top - QIA.QX.MarginTop,
                bounds.Width + (QIA.QX.MarginRight + QIA.QX.MarginLeft),
                bounds.Height + (QIA.QX.MarginTop + QIA.QX.MarginBottom));

            QIA.YX(this.AX, QIA.LZ.Scale);
            // The page works on its own clone of QIA.MZ, so changes made through PageTransform do
            // not reach the original matrix.
            this.PageTransform = QIA.MZ.Clone();
        }

        public PIA(RIA document)
            : this(document, QIA.YZ)
        { }

        ~PIA()
        {
            this.GX.Clear();
            this.OX.Clear();
            this.UX.Clear();
        }

        public int WO(Image image, PointF location)
        {
            // Converts the image's pixel size to the page unit with WSA.YA. For example, an image
            // placed at (5,5) ends at (5 + converted width, 5 + converted height).
            RectangleF rect = RectangleF.FromLTRB(location.X, location.Y,
                location.X + (float)WSA.YA(image.Width, GraphicsUnit.Pixel,
                    QIA.QX.PageUnit, GraphicsUnit.Millimeter),
                location.Y + (float)WSA.YA(image.Height, GraphicsUnit.Pixel,
                    QIA.QX.PageUnit, GraphicsUnit.Millimeter));

            return this.XX.I(new VIA(this, image, rect));
        }

        public int WO(Image image, RectangleF bounds)
        {
            return this.XX.I(new VIA(this, image, bounds));
        }

        public int PO(ZIA item)
        {
            return this.XX.I(item);
        }

        public int PO(IxvoTran.Pdf.PdfObjectTypeEnum type)
        {
            return this.XX.I(new ZIA(type, this));
        }

        /// <summary>
        /// KO variants build direct paths and add them even when the path has no points.
        /// </summary>
        public int KO(GraphicsPath path, Brush brush)
        {
            return this.XX.I(new MIA(path, brush, this, true));
        }

        public int PO(GraphicsPath path, Brush brush)
        {
            // An empty path is not added, and 0 is returned.
            if (path.PointCount == 0)
            {
                return 0;
            }

            return this.XX.I(new MIA(path, brush, this));
        }

        public int KO(GraphicsPath path, Pen pen)
        {
            return this.XX.I(new MIA(path, pen, this, true));
        }

        public int PO(GraphicsPath path, Pen pen)
        {
            if (path.PointCount == 0)
            {
                return 0;
            }

            return this.XX.I(new MIA(path, pen, this));
        }

        public Matrix PageTransform
        {
            get { return this.pageTransform; }
            set { this.pageTransform = value; }
        }

        public string PageClipRegion
        {
            get
            {
                // Rebuilt on every read from the current margins and this page's width and height.
                string region = string.Format(QIA.LZ.NumberFi,
                    QHA.U(15861),
                    QIA.QX.MarginLeft,
                    QIA.QX.MarginTop,
                    this.AX.Width, this.AX.Height);
                return region;
            }
        }


        public XIA MO(Font font)
        {
            return this.MO(font, "");
        }

        public XIA MO(Font font, string text)
        {
            // The encoding depends on both the text and the font. The same font can therefore map
            // to different names and font objects for different text.
            Encoding encoding = WSA.DG(text, font);
            string name = XIA.BO(font, encoding, true, IxvoTran.Pdf.PdfGraphics.OverrideFontFamily);

            XIA pdfFont = this.UX[name];
            // When QIA.IZ is false a new font object is built on every call, and UX.O replaces the
            // earlier entry with the same name.
            if (pdfFont == null || !QIA.IZ)
            {
                // XIA.YO decides whether the encoding needs the GIA subclass.
                pdfFont = XIA.YO(encoding) ?
                    new GIA(font, this, false, encoding) :
                    new XIA(font, this, encoding);
                pdfFont.FontName = name;
                UX.O(pdfFont);
                this.PO(pdfFont);
            }
            return pdfFont;
        }

        public void MG(PDFWriter writer)
        {
            // Sorting must come before the offset is recorded and items are written, because the
            // file order follows the sorted list.
            this.XX.J();
            this.Offset = writer.Position;
            writer.K(string.Format(QA.V, QHA.U(15910), this));
            foreach (ZIA item in this.XX)
            {
                item.MG(writer);
            }
        }
    }

    /// <summary>
    /// Typed list of pages; each page's CollectionID holds its insertion index.
    /// </summary>
    internal class KIA : System.Collections.CollectionBase
    {
        public KIA()
        {
        }

        public PIA this[int index]
        {
            get { return (PIA)this.List[index]; }
            set { this.List[index] = value; }
        }

        public int O(PIA page)
        {
            return this.List.Add(page);
        }

        public int U(PIA page)
        {
            return this.List.IndexOf(page);
        }

        public void J(int index, PIA page)
        {
            this.List.Insert(index, page);
        }

        /// <summary>
        /// Always throws: OnValidate or OnRemove runs before anything is removed, so pages can
        /// never be taken out this way.
        /// </summary>
        public void I(PIA page)
        {
            this.List.Remove(page);
        }

        public bool V(PIA page)
        {
            return this.List.Contains(page);
        }

        protected override void OnInsert(int index, object value)
        {
            if (value is PIA)
            {
                (value as PIA).CollectionID = index;
            }
        }

        protected override void OnRemove(int index, object value)
        {
            throw new InvalidOperationException(QHA.U(16031));
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (newValue is PIA)
            {
                (newValue as PIA).CollectionID = index;
            }
        }

        protected override void OnValidate(object value)
        {
            // The type must match exactly, so subclasses of PIA are rejected, and a null value
            // fails in GetType with NullReferenceException.
            if (value.GetType() != typeof(PIA))
            {
                throw new ArgumentException(QHA.U(16080), QHA.U(16141));
            }
        }
    }

    /// <summary>
    /// Path object for a fill or a stroke. All its output is built in the constructor and cached as
    /// content.
    /// </summary>
    internal class MIA : ZIA
    {
        public readonly TIA JX = null;
        private GraphicsPath path = null;
        private byte[] content = null;
        private PointF[] translatedPoints = null;
        /// <summary>
        /// Gradient stop positions, paired index by index with the colours in VX.
        /// </summary>
        public float[] TX = null;
        public Color[] VX = null;

        private CIA pattern = null;
        private SIA graphicsState = null;
        private bool directFromPath = false;
        private IxvoTran.Pdf.BrushTypeEnum brushType;
        private DashStyle dashStyle;
        private bool closed;
        private RectangleF pathBounds;

        public MIA(GraphicsPath path, Brush brush, PIA page)
            : this(path, brush, page, false)
        { }

        /// <summary>
        /// Gradient start point (YX) and end point (NX), set by CO.
        /// </summary>
        public PointF YX = PointF.Empty;
        public PointF NX = PointF.Empty;

        private FillMode pathFillMode = FillMode.Winding;
        private float penWidth = 1f;
        private Color brushColor = Color.Empty;
        private Color penColor = Color.Empty;


        public MIA(GraphicsPath path, Brush brush, PIA page, bool direct)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.Path, page)
        {
            this.directFromPath = direct;
            // QF must run first. It sets bType, PathBounds and brushColor, which the switch, the
            // TIA constructor and LO read.
            this.QF(path, brush);

            switch (this.bType)
            {
                case IxvoTran.Pdf.BrushTypeEnum.Gradient:
                case IxvoTran.Pdf.BrushTypeEnum.Pattern:
                case IxvoTran.Pdf.BrushTypeEnum.RadialGradient:
                // Gradient-like types fill the gradient fields with CO, then build a CIA pattern
                // and add it to the page before this object.
                case IxvoTran.Pdf.BrushTypeEnum.Gradient | IxvoTran.Pdf.BrushTypeEnum.RadialGradient:
                    this.CO(brush);
                    this.pattern = new CIA(this, brush, path);
                    this.Page.PO(Pattern);
                    break;

                case IxvoTran.Pdf.BrushTypeEnum.Texture:
                    this.CO(brush);
                    this.pattern = new CIA(
                        this,
                        (brush as TextureBrush).Image, path);
                    this.Page.PO(Pattern);
                    break;

                // Combinations with Solid build no pattern object.
                case IxvoTran.Pdf.BrushTypeEnum.Solid | IxvoTran.Pdf.BrushTypeEnum.Gradient:
                    break;

                case IxvoTran.Pdf.BrushTypeEnum.Solid | IxvoTran.Pdf.BrushTypeEnum.RadialGradient:
                    break;

                default: break;
            }

            if (QIA.QX.HasHyperlink)
            {
                this.JX = new TIA(this, QIA.QX.Url);
                page.PO(this.JX);
            }

            // LO runs last because it reads Pattern and GraphicsState names that earlier steps
            // create.
            this.LO();
        }

        public MIA(GraphicsPath path, Pen pen, PIA page)
            : this(path, pen, page, false)
        { }

        public MIA(GraphicsPath path, Pen pen, PIA page, bool direct)
            : base(IxvoTran.Pdf.PdfObjectTypeEnum.Path, page)
        {
            this.directFromPath = direct;
            // A pen width of 0 becomes 1 before division, so width 0 with QIA.PZ equal to 2 gives
            // 0.5.
            this.penWidth = (pen.Width != 0 ? pen.Width : 1f);
            this.penWidth /= QIA.PZ;
            this.penColor = WSA.PZ(pen);
            this.dashStyle = pen.DashStyle;
            // penColor is set before QF, so the alpha check inside QF sees the pen's colour.
            this.QF(path, null);
            this.LO();
        }

        public PointF[] TranslatedPoints
        {
            get { return this.translatedPoints; }
        }

        public FillMode fillMode
        {
            get { return this.pathFillMode; }
        }

        public bool IsFill
        {
            get { return this.brushColor != Color.Empty; }
        }

        public bool IsRadial
        {
            get { return (this.bType & IxvoTran.Pdf.BrushTypeEnum.RadialGradient) > 0; }
        }

        public bool IsGradient
        {
            get
            {
                // Pattern and Texture count as gradients here, so LO references the pattern name
                // for them too.
                return
                    (this.bType & IxvoTran.Pdf.BrushTypeEnum.Gradient) > 0 ||
                    this.bType == IxvoTran.Pdf.BrushTypeEnum.Pattern ||
                    this.bType == IxvoTran.Pdf.BrushTypeEnum.Texture;
            }
        }

        public bool IsSolid
        {
            // Exact comparison: Solid combined with a gradient flag is not solid.
            get { return this.bType == IxvoTran.Pdf.BrushTypeEnum.Solid; }
        }

        public bool IsPattern
        {
            get
            {
                return this.bType == IxvoTran.Pdf.BrushTypeEnum.Pattern ||
                    this.bType == IxvoTran.Pdf.BrushTypeEnum.Texture;
            }
        }

        public float PenWidth
        {
            get { return this.penWidth; }
        }

        public CIA Pattern
        {
            get { return this.pattern; }
        }

        public Color PenColor
        {
            get { return this.penColor; }
        }

        public Color BrushColor
        {
            get { return this.brushColor; }
        }

        public bool IsAlphaApplicable
        {
            get
            {
                // Fills always qualify. With the brush constructor penColor stays Color.Empty,
                // whose alpha is 0, so this is true there in every case.
                return this.IsFill ? true : this.PenColor.A < 255;
            }
        }

        public SIA GraphicsState
        {
            get { return this.graphicsState; }
        }

        public bool DirectltyFromPath
        {
            get { return this.directFromPath; }
        }

        public IxvoTran.Pdf.BrushTypeEnum bType
        {
            get { return this.brushType; }
        }

        /// <summary>
        /// Fills VX, TX, YX and NX from a linear or path gradient brush; other brushes leave them
        /// unchanged.
        /// </summary>
        public void CO(Brush source)
        {
            bool hasInterpolationColors = false;
            Matrix transform = null;
            Brush brush = source;

            if (brush is LinearGradientBrush)
            {
                LinearGradientBrush linearGradientBrush = (LinearGradientBrush)brush;
                try
                {
                    // Any exception while reading InterpolationColors counts as having none.
                    hasInterpolationColors = linearGradientBrush.InterpolationColors != null;
                }
                catch (Exception)
                {
                    hasInterpolationColors = false;
                }
                if (hasInterpolationColors)
                {
                    this.VX = linearGradientBrush.InterpolationColors.Colors;
                    this.TX = linearGradientBrush.InterpolationColors.Positions;
                }
                else
                {
                    // Without interpolation colours, the first and last linear colours are used at
                    // stops 0.05 and 0.95.
                    this.VX = new Color[]{
                        linearGradientBrush.LinearColors[0],
                        linearGradientBrush.LinearColors[linearGradientBrush.LinearColors.Length - 1]};
                    this.TX = new float[] { 0.05f, 0.95f };
                }
                transform = linearGradientBrush.Transform;

                if (transform != null)
                {
                    RectangleF rect = linearGradientBrush.Rectangle;
                    PointF center = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
                    PointF edge = new PointF(rect.X + rect.Width, rect.Y + rect.Height / 2f);
                    PointF[] vectors = new PointF[] { center, edge };
                    float angle = 0, radius = 0, remainder = 0, baseAngle = 0;
                    bool fromTopLeft = false;

                    // TransformVectors ignores translation, so only the brush's rotation and scale
                    // set the direction.
                    transform.TransformVectors(vectors);
                    IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(vectors[0], vectors[1], ref angle, ref radius);
                    // Negative angles are moved into 0 to 360. For example, -30 becomes 330.
                    angle = angle < 0 ? 360 - Math.Abs(angle) : angle;

                    // Angles within one degree of a multiple of 90 snap to it. For example, 89.5
                    // snaps to 90 and 180.7 snaps to 180.
                    remainder = angle % 90;
                    baseAngle = angle - remainder;
                    if (remainder != 0)
                    {
                        if (Math.Abs(remainder) <= 1) angle = baseAngle;
                        else if (Math.Abs(remainder) >= 89) angle = baseAngle + 90;
                    }

                    // Angles from 0 up to 360 give quadrants 0 to 3, and exactly 360 gives 4.
                    // Quadrants 0, 3 and 4 start at the top-left corner; 1 and 2 start at the
                    // bottom-right.
                    int quadrant = angle > 0 ? (int)Math.Floor(angle / 90) : (int)Math.Ceiling(angle / 90);
                    switch (quadrant)
                    {
                        case (0):
                        case (3):
                        case (4):
                            fromTopLeft = true;
                            break;

                        default: break;
                    }

                    this.YX = fromTopLeft ? new PointF(rect.Left, rect.Top) : new PointF(rect.Right, rect.Bottom);
                    // The length uses the height when starting top-left and the width otherwise,
                    // times the last stop. For a 100 by 40 rectangle with last stop 0.95 starting
                    // top-left, the length is 38.
                    IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(this.YX,
                        angle, fromTopLeft ?
                        rect.Height * this.TX[this.TX.Length - 1] :
                        rect.Width * this.TX[this.TX.Length - 1], ref this.NX);
                }

            }
            else if (brush is PathGradientBrush)
            {
                PathGradientBrush pathGradientBrush = (PathGradientBrush)brush;
                this.VX = new Color[]
                {
                    pathGradientBrush.CenterColor,
                    pathGradientBrush.SurroundColors[0]
                };
                // The stops run from 0 at the centre to 1 at the edge. The radius is the
                // larger side of the path bounds, which QF has already computed.
                this.TX = new float[] { 0, 1f };
                this.YX = pathGradientBrush.CenterPoint;
                // For 80 by 120 bounds, NX becomes (0,120), holding the radius rather than an end
                // point.
                float max = (float)Math.Max(this.PathBounds.Width, this.PathBounds.Height);
                this.NX = new PointF(0, max);
            }

        }

        private void LO()
        {
            try
            {
                // Concatenates, in order, a start string, the page clip, the page transform, the
                // current clip path, the current transform, the optional graphics state, the
                // stroke or fill settings, the points, the paint string and an end string. Because
                // this runs in the constructor, later changes to the graphics settings do not
                // alter the output. The paint string is chosen by IsFill, closed and, for closed
                // fills, fillMode.
                this.content = WSA.AZ(
                    QHA.U(16152),
                    this.Page.PageClipRegion,
                    string.Format(QIA.LZ, QHA.U(16159), this.Page.PageTransform),

                    QIA.QX.GetClipPathString(false),
                    string.Format(QIA.LZ, QHA.U(16159), QIA.QX.Transform),

                    this.GraphicsState == null ? "" : string.Format(QHA.U(16184), this.GraphicsState.Name),

                    this.IsFill ? QHA.U(16222) : string.Format(QIA.LZ,
                    QHA.U(16203), this.PenWidth * QIA.QX.UserScale),

                    this.IsFill ? "" : WSA.OG(this.dashStyle),

                    this.IsFill ? "" : string.Format(QIA.LZ,
                    QHA.U(16233), this.penColor),

                    !this.IsFill ? "" :
                    this.IsGradient ? string.Format(QHA.U(16273),
                    this.Pattern.Name) :
                    string.Format(QIA.LZ,
                    QHA.U(16254), this.brushColor),

                    QIA.SZ ? QIA.LZ.V(this.TranslatedPoints) :
                    QIA.LZ.I(this.path),

                    this.IsFill ?
                    this.closed ? string.Format(QHA.U(16341),
                    this.fillMode == FillMode.Winding ? "" : QHA.U(16354)) :
                    QHA.U(16334) :
                    this.closed ? QHA.U(16327) : QHA.U(16320), QHA.U(16357));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Records path data and brush details from a clone; the caller's path is never modified.
        /// </summary>
        private void QF(GraphicsPath path, Brush brush)
        {
            if (path != null)
            {
                this.pathFillMode = path.FillMode;
                this.path = path.Clone() as GraphicsPath;
                // A second clone is the working copy. It may be flattened, while this.path keeps
                // the curves for the branch in LO that writes it directly.
                path = path.Clone() as GraphicsPath;

                if (QIA.SZ) path.Flatten();
            }
            // Points, closed state and bounds all come from the working copy, so with QIA.SZ they
            // reflect the flattened path.
            this.translatedPoints = WSA.XG(path);
            this.closed = WSA.GZ(path);
            this.pathBounds = path.GetBounds();
            this.brushType = WSA.AG(brush);
            this.brushColor = WSA.LZ(brush);

            // The SIA is added to the page before this object is.
            if (this.IsAlphaApplicable)
            {
                this.graphicsState = new SIA(this);
                this.Page.PO(this.GraphicsState);
            }

            // Only the working copy is disposed; the clone kept in this.path stays alive.
            if (path != null) path.Dispose();
        }

        public override byte[] CG()
        {
            return WSA.XZ(this.content);
        }

        public RectangleF PathBounds
        {
            get { return this.pathBounds; }
        }
    }
}
