using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents a column in a worksheet.
    /// </summary>
    public sealed class Column
    {
        /// <summary>
        /// Zero-based; it is written one-based as both bounds of the column element.
        /// </summary>
        private int index;
        private double? width;
        private bool? pageBreakAfter;
        private Worksheet worksheet;

        internal Column(Worksheet worksheet, int index)
        {
            this.worksheet = worksheet;
            this.Index = index;
        }

        /// <summary>
        /// Writes this column as a single-column span. Only Index and Width are written here.
        /// </summary>
        internal XElement WriteColumn(XElement parent, WriteContext context)
        {
            return WriteColumnElement(parent, XmlNamespaces.Main + StringResources.Lookup(19900), context);
        }

        internal XElement WriteColumnElement(XElement parent, XName name, WriteContext context)
        {
            XElement element = new XElement(name);
            // Both bounds are Index + 1, so the span covers just this column. For example, Index 0
            // gives 1 and 1.
            element.Add(new XAttribute(StringResources.Lookup(19765), this.Index + 1));
            element.Add(new XAttribute(StringResources.Lookup(20169), this.Index + 1));

            if (this.Width != null)
            {
                // The column width is expressed in units of the default font's character width.
                // The library measures that width only when the default font has both a size and a
                // non-empty name.
                Font defaultFont = worksheet.Workbook.DefaultFont;
                bool computeWidth = (defaultFont != null && defaultFont.FontSize != null && !string.IsNullOrEmpty(defaultFont.FontName));
                double width = Width.Value;
                // When the default font lacks a size or name, a default measurement is used
                // instead.
                double boundWidth = computeWidth ? RenderHelpers.MeasureTextWidth(defaultFont.FontName, defaultFont.FontSize.Value) : RenderHelpers.DefaultFontWidth();
                // If the measurement is zero or negative, the pixel width is written unchanged,
                // which also avoids dividing by zero.
                if (boundWidth > 0)
                    width = Math.Floor(width / boundWidth * 100 + 0.5) / 100;

                element.Add(new XAttribute(StringResources.Lookup(20113), width));
                // This flag is written only when a width is set, so a column without a width keeps
                // the default width.
                element.Add(new XAttribute(StringResources.Lookup(20101), 1));
            }

            parent.Add(element);
            return element;
        }

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        public int Index
        {
            get { return index; }
            private set
            {
                index = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the column in pixels.
        /// </summary>
        public double? Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a page break should be rendered after the column when the worksheet is printed.
        /// </summary>
        public bool? PageBreakAfter
        {
            get { return pageBreakAfter; }
            set { pageBreakAfter = value; }
        }
    }
}
