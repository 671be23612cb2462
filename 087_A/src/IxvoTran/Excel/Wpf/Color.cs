using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents color settings in formatting of cells. 
    /// The value of this object can be a preconfigured indexed color (e.g., one of the 64 standard Excel colors),
    /// an RGB value, an automatic color, a theme color, and a tint of a theme or indexed color.
    /// </summary>
    public class Color
    {
        #region Members

        private bool? auto;
        private int? index;
        private uint? rgb;
        private int? themeColor;
        private double? tint;

        #endregion

        #region Creation

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> class.
        /// </summary>
        public Color()
        {
        }

        #endregion

        #region Interface

        /// <summary>
        /// Gets or sets the indexed color (0-64).
        /// </summary>
        public int? Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Gets or sets the RGB color value.
        /// </summary>
        public uint? Rgb
        {
            get { return rgb; }
            set { rgb = value; }
        }

        /// <summary>
        /// Gets or sets the theme color value.
        /// </summary>
        public int? ThemeColor
        {
            get { return themeColor; }
            set { themeColor = value; }
        }

        /// <summary>
        /// Gets or sets the tint applied to a color.
        /// </summary>
        public double? Tint
        {
            get { return tint; }
            set { tint = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this color is auto.
        /// </summary>
        public bool? Auto
        {
            get { return auto; }
            set { auto = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a hash code for this instance. 
        /// </summary>
        public override int GetHashCode()
        {
            // Auto counts in the hash only when it is true, so an Auto of false and an unset Auto
            // hash the same, and Equals still tells them apart. Index and ThemeColor are added as
            // raw values, and their combination by XOR can collide, for example an Index of 3 with
            // a ThemeColor of 3 gives the same hash as both being unset.
            return ((((Auto != null) && Auto.Value) ? 1 : 0) ^
                ((!Index.HasValue) ? 0 : Index.Value) ^
                ((!Rgb.HasValue) ? 0 : Rgb.GetHashCode()) ^
                ((!ThemeColor.HasValue) ? 0 : ThemeColor.Value) ^
                ((!Tint.HasValue) ? 0 : Tint.GetHashCode()));
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            Color other = obj as Color;
            if (other == (Color)null)
                return false;

            return (Auto == other.Auto) &&
                (Index == other.Index) &&
                (Rgb == other.Rgb) &&
                (ThemeColor == other.ThemeColor) &&
                (Tint == other.Tint);
        }

        /// <summary>
        /// Determines whether the specified color values are not equal.
        /// </summary>
        public static bool operator !=(Color a, Color b)
        {
            // Both operators go through Object.Equals, so comparing against null with == or !=
            // never recurses into the operator and never throws.
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified color values are identical.
        /// </summary>
        public static bool operator ==(Color a, Color b)
        {
            return Object.Equals(a, b);
        }

        #endregion

        #region Internal methods

        internal XElement ToXml(XElement parent, WriteContext serializer)
        {
            return WriteXmlElement(parent, XmlNamespaces.Main + "color", serializer);
        }

        internal XElement WriteXmlElement(XElement parent, XName name, WriteContext serializer)
        {
            XElement fragment = new XElement(name);

            // An RGB value that matches an entry in the indexed palette is written as an indexed
            // reference instead of an RGB value. An explicit Index still takes priority over this,
            // and rgb is written only when there is neither an explicit index nor a palette match.
            int iCol = -1;
            if (serializer.IndexedColors != null)
            {
                if (Rgb != null)
                {
                    iCol = serializer.IndexedColors.GetOrAddIndex(Rgb.Value);
                }
            }

            if (Auto != null)
                fragment.Add(new XAttribute("auto", Auto.Value));

            // Exactly one of indexed or rgb is written, while theme and tint can still appear
            // alongside either of them.
            if (Index != null)
                fragment.Add(new XAttribute("indexed", Index.Value));
            else if (iCol != -1)
                fragment.Add(new XAttribute("indexed", iCol));
            else if (Rgb != null)
                fragment.Add(new XAttribute("rgb", EnumConverter.mw(Rgb.Value)));
            if (ThemeColor != null)
                fragment.Add(new XAttribute("theme", ThemeColor.Value));
            if (Tint != null)
                fragment.Add(new XAttribute("tint", Tint.Value));

            parent.Add(fragment);
            return fragment;
        }

        #endregion
    }
}
