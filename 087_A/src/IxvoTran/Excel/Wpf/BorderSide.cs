using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents one side (top, bottom, left or right) from a cell border.
    /// </summary>
    public class BorderSide
    {
        #region Members

        private Color color;
        private LineStyle? lineStyle;

        #endregion

        #region Creation

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderSide"/> class.
        /// </summary>
        public BorderSide()
        {
        }

        #endregion

        #region Interface

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        public LineStyle? LineStyle
        {
            get { return lineStyle; }
            set { lineStyle = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a hash code for this border side. 
        /// </summary>
        public override int GetHashCode()
        {
            // A missing color hashes as -1, combined with the line style. An unset line style adds
            // zero to the result.
            return (
                (Color == (Color)null ? -1 : Color.GetHashCode()) ^
                this.LineStyle.GetHashCode());
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            BorderSide other = obj as BorderSide;
            if (other == (BorderSide)null)
                return false;

            return Object.Equals(Color, other.Color) &&
                (LineStyle == other.LineStyle);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// A side has no element name of its own, because the same class is written as left, right,
        /// top and so on. Callers must use WriteXmlElement with an explicit name.
        /// </summary>
        internal XElement WriteXml(XElement parent, WriteContext serializer)
        {
            throw new InvalidOperationException("A name must be specified.");
        }

        internal XElement WriteXmlElement(XElement parent, XName name, WriteContext serializer)
        {
            XElement fragment = new XElement(name);

            // The style attribute is added before the color child, and a side with neither setting
            // is written as an empty element.
            if (LineStyle != null)
                fragment.Add(new XAttribute("style", EnumConverter.GetElementName(
                    typeof(LineStyle), LineStyle.Value)));
            if (Color != (Color)null)
                Color.ToXml(fragment, serializer);

            parent.Add(fragment);
            return fragment;
        }

        #endregion
    }
}
