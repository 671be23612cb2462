using System;
using System.Xml.Linq;

namespace IxvoTran.Excel
{
    /// <summary>
    /// Represents a single cell in a worksheet.
    /// </summary>
    public sealed class Cell
    {
        #region Members

        private Worksheet sheet;
        private int column;
        private int row;

        #endregion

        #region Creation

        internal Cell(Worksheet sheet, int column, int row)
        {
            this.sheet = sheet;
            this.column = column;
            this.row = row;
        }

        #endregion

        #region Interface

        /// <summary>
        /// Gets or sets the number of additional cells that span vertically. 
        /// The current cell spans from itself down to MergeDown cells inclusive.
        /// </summary>
        public int? MergeDown { get; set; }

        /// <summary>
        /// Gets or sets the number of additional cells that span horizontally. 
        /// The current cell spans from itself across MergeAcross cells inclusive.
        /// </summary>
        public int? MergeAcross { get; set; }

        /// <summary>
        /// Gets or sets the value of the current cell. The type of the value
        /// determines the cell type (see <see cref="Type"/>).
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// This wraps a plain string in a new StringItem on every call, and returns null for any
        /// other value type.
        /// </summary>
        private StringItem ValueAsString
        {
            get
            {
                StringItem i = Value as StringItem;
                if (i != null)
                    return i;

                string s = Value as string;
                if (s != null)
                    return new StringItem(s);

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the type of value the cell holds.
        /// </summary>
        public CellType? Type { get; set; }

        /// <summary>
        /// Gets or sets the style for the current cell.
        /// </summary>
        public Style Style { get; set; }

        internal CellReference Reference
        {
            get { return new CellReference(column, row); }
        }

        internal int Column
        {
            get { return column; }
        }

        internal int Row
        {
            get { return row; }
        }

        #endregion

        #region Internal methods

        internal XElement WriteXml(XElement parent, SerializationContext serializer)
        {
            return WriteXmlElement(parent, XmlNamespaces.Main + "c", serializer);
        }

        internal XElement WriteXmlElement(XElement parent, XName name, SerializationContext serializer)
        {
            XElement fragment = new XElement(name);

            // The reference attribute is always written. The type attribute is written only when
            // Type is set.
            fragment.Add(new XAttribute("r", Reference));
            if (Type != null)
                fragment.Add(new XAttribute("t", ExcelHelpers.GetFieldAttributeName(typeof(CellType), Type.Value)));

            // The style is written only when the context has a stylesheet. AddStyle returns the
            // index that goes into the s attribute, and equal styles are expected to map to the
            // same index through their value equality.
            if (Style != null)
            {
                StyleSheet stylesheets = serializer.Stylesheet;
                if (stylesheets != null)
                {
                    int styleId = stylesheets.AddStyle(Style);
                    fragment.Add(new XAttribute("s", styleId));
                }
            }

            // A cell with no Type is handled as a number for writing its value, but no t attribute
            // is emitted for it.
            CellType type = (this.Type == null) ? CellType.Number : this.Type.Value;
            if (Value != null)
            {
                switch (type)
                {
                    case CellType.Boolean:
                    case CellType.Number:
                    case CellType.String:
                        // The value is written through XElement's own conversion of the object,
                        // with no check that it matches the declared type.
                        fragment.Add(new XElement(XmlNamespaces.Main + "v", Value is bool ? ((bool)Value ? 1 : 0) : Value));
                        break;

                    case CellType.InlineString:
                        {
                            // Only a string or a StringItem value can be written inline. Any other
                            // value type produces no child element.
                            StringItem val = ValueAsString;
                            if (val != null)
                                val.SerializeAs(fragment, XmlNamespaces.Main + "is", serializer);
                        }
                        break;

                    // A shared string is written as its index in the table, not as the text.
                    // Nothing is written when the value is not a string or when the context has no
                    // string table.
                    case CellType.SharedString:
                        {
                            StringItem val = ValueAsString;
                            if (val != null)
                            {
                                SharedStringTable stringTable = serializer.StringTable;
                                if (stringTable != null)
                                {
                                    int id = stringTable.GetOrAddIndex(val);
                                    fragment.Add(new XElement(XmlNamespaces.Main + "v", id));
                                }
                            }
                        }
                        break;
                }
            }

            parent.Add(fragment);
            return fragment;
        }

        #endregion
    }
}
