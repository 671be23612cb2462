#region

using System;
using System.Windows;
using System.Windows.Media;

#endregion

namespace IxvoTran.Pdf.Silverlight {
    public class PdfPage : PdfObject {
        /// <summary>
        /// Holds xref:s for objects in the page.
        /// </summary>
        public PdfObjectCollection Objects;

        internal readonly TransformGroup PageTransform;

        /// <summary>
        /// Physical specs of the page.
        /// </summary>
        public readonly Rect LayoutRect = Rect.Empty;

        /// <summary>
        /// Defines the page's visibility rectangle.
        /// </summary>
        public readonly Rect CropRect = Rect.Empty;

        public PdfFontCache Fonts = new PdfFontCache();
            // the fonts for each individual page

        // CTOR
        public PdfPage(PdfDocument doc, Rect pageRect)
            : base(PdfObjectTypeEnum.Page, doc) {
            if (doc == null)
                throw new ArgumentNullException("doc", "Document cannot be null");

            Objects = new PdfObjectCollection();

            CropRect = LayoutRect = pageRect;

            PageTransform = new TransformGroup();
            // Order matters, since each child applies to the result of the one before. Y is scaled
            // by a negative factor because PDF y grows upward. A point (x, y) with scale s ends at
            // (s·x − Left, Height − s·y + Top).
            PageTransform.Children.Add(new ScaleTransform {ScaleX = PdfDocument.unitScale,
                ScaleY = -1f * PdfDocument.unitScale});
            PageTransform.Children.Add(new TranslateTransform {X = Origin.X, Y = Origin.Y});
            PageTransform.Children.Add(new TranslateTransform {X = -1 * LayoutRect.Left, Y = LayoutRect.Top});
        }

        ~PdfPage() {
        }

        /// <summary>
        /// Applies this page's effective page transformation on an array of points.
        /// </summary>
        public Point[] TransformPts(params Point[] pts) {
            // The document's current transformation is applied first and this page's transform
            // second.
            return Extensions.TransformPts(PageTransform.Value, Extensions.TransformPts(Document.transformStack.Value, pts));
        }

        /// <summary>
        /// Appends a pdf object and returns the result of adding it.
        /// </summary>
        public long AddObject(PdfObject _object) {
            return Objects.Add(_object);
        }

        /// <summary>
        /// Creates and appends a minimal pdf object of a given type and returns the result of adding it.
        /// </summary>
        public long AddObject(PdfObjectTypeEnum _type) {
            return Objects.Add(new PdfObject(_type, this));
        }

        /// <summary>
        /// Page origin in Silverlight Coordinate space (LayoutRect.TopLeft) => TransformPts(0,0)  
        /// </summary>
        public Point Origin {
            get { return new Point(0, LayoutRect.Height); }
        }

        public string PageClipRegion {
            get {
                // "re W n" makes the page rectangle the clipping path and ends the path without
                // painting it.
                var res = String.Format(PdfDocument.formatter.NumberFi, "{0} {1} {2} {3} re W n\n",
                                        0, 0, LayoutRect.Width, LayoutRect.Height);
                return res;
            }
        }

        /// <summary>
        /// Saves this page with the passed in writer at its current position.
        /// </summary>
        public void Save(PDFWriter writer) {
            // Record the offset before writing anything, so it points at this page's "obj" header.
            Offset = writer.Position;

            writer.Write(String.Format(PdfDocument.formatter, "{0} 0 obj\n", this));

            // Child objects are written straight after the header, in the order they were added.
            Objects.ForEach(obj => obj.Save(writer));
        }
    }
}
