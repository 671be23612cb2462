using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents a font.
    /// </summary>
    public class Font
    {
        private bool? bold;
        private int? characterSet;
        private Color color;
        private bool? condense;
        private bool? extend;
        private int? fontFamily;
        private bool? italic;
        private string fontName;
        private bool? outline;
        private FontScheme? scheme;
        private bool? shadow;
        private bool? strikethrough;
        private double? size;
        private bool? underline;
        private VerticalRunAlignment? verticalAlignment;

        /// <summary>
        /// Creates a Font object.
        /// </summary>
        public Font()
        { }

        /// <summary>
        /// Returns the hash code of this instance.
        /// </summary>
        /// <returns>Returns an integer hash code.</returns>
        public override int GetHashCode()
        {
            // The shifts give each nullable bool flag a different bit position. Without them, two
            // set flags with the same hash value would cancel each other under XOR.
            return
                this.Bold.GetHashCode() ^
                this.CharacterSet.GetHashCode() ^
                (this.Color == null ? 1 : this.Color.GetHashCode()) ^
                this.Condense.GetHashCode() << 1 ^
                this.Extend.GetHashCode() << 2 ^
                this.FontFamily.GetHashCode() ^
                this.Italic.GetHashCode() << 3 ^
                (this.FontName == null ? 0 : this.FontName.GetHashCode()) ^
                this.Outline.GetHashCode() << 4 ^
                this.Scheme.GetHashCode() ^
                this.Shadow.GetHashCode() << 5 ^
                this.StrikeThrough.GetHashCode() << 6 ^
                this.FontSize.GetHashCode() ^
                this.Underline.GetHashCode() << 7 ^
                this.VerticalAlignment.GetHashCode();
        }

        /// <summary>
        /// Indicates whether this instance equals a given object.
        /// </summary>
        /// <param name="obj">The object to test for equality with the current instance.</param>
        /// <returns>Returns true when this instance equals the specified object;
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            Font other = obj as Font;
            if (other == null)
                return false;

            // Compares every property that GetHashCode uses. Nullable comparisons treat two unset
            // values as equal.
            return
                this.Bold == other.Bold &&
                this.CharacterSet == other.CharacterSet &&
                this.Color == other.Color &&
                this.Condense == other.Condense &&
                this.Extend == other.Extend &&
                this.FontFamily == other.FontFamily &&
                this.Italic == other.Italic &&
                this.FontName == other.FontName &&
                this.Outline == other.Outline &&
                this.Scheme == other.Scheme &&
                this.Shadow == other.Shadow &&
                this.StrikeThrough == other.StrikeThrough &&
                this.FontSize == other.FontSize &&
                this.Underline == other.Underline &&
                this.VerticalAlignment == other.VerticalAlignment;
        }

        internal XElement Save(XElement parent, WriteContext context)
        {
            return WriteFontElement(parent, XmlNamespaces.Main + StringResources.Lookup(20332), context);
        }

        /// <summary>
        /// Child elements are written in this fixed order, each one only when its property is set.
        /// </summary>
        internal XElement WriteFontElement(XElement parent, XName name, WriteContext context)
        {
            XElement element = new XElement(name);

            if (Bold != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20311), 
                    new XAttribute(StringResources.Lookup(20302), Bold.Value)));

            if (CharacterSet != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20298), 
                    new XAttribute(StringResources.Lookup(20302), CharacterSet.Value)));

            if (Color != null)
                Color.ToXml(element, context);

            if (Condense != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20290), 
                    new XAttribute(StringResources.Lookup(20302), Condense.Value)));

            if (Extend != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20283), 
                    new XAttribute(StringResources.Lookup(20302), Extend.Value)));

            if (FontFamily != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20274), 
                    new XAttribute(StringResources.Lookup(20302), FontFamily.Value)));

            if (Italic != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20269), 
                    new XAttribute(StringResources.Lookup(20302), Italic.Value)));

            // Only null is skipped here, so an empty name is still written. The column width
            // calculation instead treats an empty name as unset.
            if (FontName != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20267), 
                    new XAttribute(StringResources.Lookup(20302), FontName)));

            if (Outline != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20260), 
                    new XAttribute(StringResources.Lookup(20302), Outline.Value)));

            // The enum value is written as the name declared on its field, not as its member name.
            if (Scheme != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20252), 
                    new XAttribute(StringResources.Lookup(20302), 
                        EnumConverter.GetElementName(typeof(FontScheme), Scheme.Value))));

            if (Shadow != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20247), 
                    new XAttribute(StringResources.Lookup(20302), Shadow.Value)));

            if (StrikeThrough != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20238), 
                    new XAttribute(StringResources.Lookup(20302), StrikeThrough.Value)));

            if (FontSize != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20233), 
                    new XAttribute(StringResources.Lookup(20302), FontSize.Value)));

            if (Underline != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(20227), 
                    new XAttribute(StringResources.Lookup(20302), Underline.Value)));

            // Mapped through the field's declared name, in the same way as Scheme.
            if (VerticalAlignment != null)
                element.Add(new XElement(XmlNamespaces.Main + StringResources.Lookup(19325),
                    new XAttribute(StringResources.Lookup(20302), 
                        EnumConverter.GetElementName(typeof(VerticalRunAlignment), VerticalAlignment.Value))));

            parent.Add(element);
            return element;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is bold.
        /// </summary>
        public bool? Bold
        {
            get { return bold; }
            set { bold = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the font character set.
        /// </summary>
        public int? CharacterSet
        {
            get { return characterSet; }
            set { characterSet = value; }
        }

        /// <summary>
        /// Gets or sets the font color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Sets a value used by MacOS version of Excel 2007. 
        /// </summary>
        public bool? Condense
        {
            get { return condense; }
            set { condense = value; }
        }

        /// <summary>
        /// Sets a value used by MacOS version of Excel 2007.
        /// </summary>
        public bool? Extend
        {
            get { return extend; }
            set { extend = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is italic.
        /// </summary>
        public bool? Italic
        {
            get { return italic; }
            set { italic = value; }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public int? FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        /// <summary>
        /// Gets or sets the font name.
        /// </summary>
        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        /// <summary>
        /// Gets or sets a value used by older versions of Excel to indicate a fake outline font.
        /// </summary>
        public bool? Outline
        {
            get { return outline; }
            set { outline = value; }
        }

        /// <summary>
        /// Gets or sets the scheme used for themed font.
        /// </summary>
        public FontScheme? Scheme
        {
            get { return scheme; }
            set { scheme = value; }
        }

        /// <summary>
        /// Gets or sets a value used by older versions of Excel to indicate a fake shadow font.
        /// </summary>
        public bool? Shadow
        {
            get { return shadow; }
            set { shadow = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text is struck through.
        /// </summary>
        public bool? StrikeThrough
        {
            get { return strikethrough; }
            set { strikethrough = value; }
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public double? FontSize
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text is underlined.
        /// </summary>
        public bool? Underline
        {
            get { return underline; }
            set { underline = value; }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the text.
        /// </summary>
        public VerticalRunAlignment? VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }
    }
}
