using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents the cell alignment settings.
    /// </summary>
    public class Alignment
    {
        #region Members

        private HorizontalAlignment? horizontalAlignment;
        private VerticalAlignment? verticalAlignment;
        private int? indent;
        private bool? justifyLastLine;
        private int? readingOrder;
        private int? relativeIndent;
        private bool? shrinkToFit;
        private int? textRotation;
        private bool? wrapText;

        #endregion

        #region Interface

        public HorizontalAlignment? HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; }
        }

        public VerticalAlignment? VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }

        public int? Indent
        {
            get { return indent; }
            set { indent = value; }
        }

        public bool? JustifyLastLine
        {
            get { return justifyLastLine; }
            set { justifyLastLine = value; }
        }

        public int? ReadingOrder
        {
            get { return readingOrder; }
            set { readingOrder = value; }
        }

        public int? RelativeIndent
        {
            get { return relativeIndent; }
            set { relativeIndent = value; }
        }

        public bool? ShrinkToFit
        {
            get { return shrinkToFit; }
            set { shrinkToFit = value; }
        }

        public int? TextRotation
        {
            get { return textRotation; }
            set { textRotation = value; }
        }

        public bool? WrapText
        {
            get { return wrapText; }
            set { wrapText = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a hash code for this instance. 
        /// </summary>
        public override int GetHashCode()
        {
            // Fields are combined by value so that two alignments with the same settings land in
            // the same hash bucket and can share one style entry. Each field is shifted by a
            // different amount so that equal values in different fields do not simply cancel out
            // under XOR. An unset field is a null nullable, and its GetHashCode returns zero, so
            // it adds nothing to the result.
            return (
                (HorizontalAlignment.GetHashCode() << 1) ^
                (VerticalAlignment.GetHashCode() << 2) ^
                (Indent.GetHashCode() << 3) ^
                (JustifyLastLine.GetHashCode() << 4) ^
                (ReadingOrder.GetHashCode() << 5) ^
                (RelativeIndent.GetHashCode() << 6) ^
                (ShrinkToFit.GetHashCode() << 7) ^
                (TextRotation.GetHashCode() << 8) ^
                (WrapText.GetHashCode() << 9));
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            // Equality compares every setting by value, and a null on one side matches only a null
            // on the other. Keep this in step with GetHashCode: two alignments that are equal here
            // must give the same hash, or shared styles will be duplicated.
            Alignment other = obj as Alignment;
            if (other == (Alignment)null)
                return false;

            return (HorizontalAlignment == other.HorizontalAlignment) &&
                (VerticalAlignment == other.VerticalAlignment) &&
                (Indent == other.Indent) &&
                (JustifyLastLine == other.JustifyLastLine) &&
                (ReadingOrder == other.ReadingOrder) &&
                (RelativeIndent == other.RelativeIndent) &&
                (ShrinkToFit == other.ShrinkToFit) &&
                (TextRotation == other.TextRotation) &&
                (WrapText == other.WrapText);
        }

        #endregion

        #region Internal methods

        internal XElement WriteXml(XElement parent, WriteContext serializer)
        {
            return WriteXmlElement(parent, XmlNamespaces.Main + "alignment", serializer);
        }

        /// <summary>
        /// Only the settings that have a value become attributes, so a default alignment is written
        /// as an empty element. The element is appended to the parent and also returned so the
        /// caller can add more to it.
        /// </summary>
        internal XElement WriteXmlElement(XElement parent, XName name, WriteContext serializer)
        {
            XElement fragment = new XElement(name);

            // Enum values are written by their attribute name, taken through the helper, rather
            // than by their numeric value.
            if (this.HorizontalAlignment != null)
                fragment.Add(new XAttribute("horizontal", EnumConverter.GetElementName(
                    typeof(HorizontalAlignment), this.HorizontalAlignment.Value)));
            if (this.VerticalAlignment != null)
                fragment.Add(new XAttribute("vertical",
                    EnumConverter.GetElementName(typeof(VerticalAlignment), this.VerticalAlignment.Value)));
            if (this.Indent != null)
                fragment.Add(new XAttribute("indent", this.Indent.Value));
            if (this.JustifyLastLine != null)
                fragment.Add(new XAttribute("justifyLastLine", this.JustifyLastLine.Value));
            if (this.ReadingOrder != null)
                fragment.Add(new XAttribute("readingOrder", this.ReadingOrder.Value));
            if (this.RelativeIndent != null)
                fragment.Add(new XAttribute("relativeIndent", this.RelativeIndent.Value));
            if (this.ShrinkToFit != null)
                fragment.Add(new XAttribute("shrinkToFit", this.ShrinkToFit.Value));
            if (this.TextRotation != null)
                fragment.Add(new XAttribute("textRotation", this.TextRotation.Value));
            if (this.WrapText != null)
                fragment.Add(new XAttribute("wrapText", this.WrapText.Value));

            parent.Add(fragment);
            return fragment;
        }

        #endregion
    }
}
