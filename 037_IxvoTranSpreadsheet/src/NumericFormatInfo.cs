using System;
using System.Data.Common;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Describes a predefined number format.
    /// </summary>
    public class NumericFormatInfo
    {
        string category;
        string format;

        /// <summary>
        /// Constructs a new instance of the NumericFormatInfo class, assuming
        /// "Number" as a default format category.
        /// </summary>
        public NumericFormatInfo(string format)
            : this("Number", format)
        {
        }

        internal NumericFormatInfo(string category, string format)
        {
            this.Category = category;
            this.Format = format;
        }

        /// <summary>
        /// Returns the format specifier.
        /// </summary>
        public override string ToString()
        {
            return Format;
        }

        /// <summary>
        /// Gets the number format category.
        /// </summary>
        public string Category
        {
            get { return category; }
            internal set { category = value; }
        }

        /// <summary>
        /// Gets the number format specifier.
        /// </summary>
        public string Format
        {
            get { return format; }
            internal set { format = value; }
        }

        /// <summary>
        /// Two instances are equal when category and format both match; Distinct, Contains and
        /// List.Remove in the catalogue rely on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            NumericFormatInfo nfi = obj as NumericFormatInfo;
            if (nfi == null)
                return false;

            return Format == nfi.Format && Category == nfi.Category;
        }

        /// <summary>
        /// Throws on a null Format or Category. Changing either through the internal setters while
        /// the item is in a hashed set breaks lookup.
        /// </summary>
        public override int GetHashCode()
        {
            return Format.GetHashCode() ^ Category.GetHashCode();
        }

        public static bool operator == (NumericFormatInfo a, NumericFormatInfo b)
        {
            // Object.Equals handles null on either side and doesn't call this operator again, so
            // there is no recursion.
            return Object.Equals(a, b);
        }

        public static bool operator != (NumericFormatInfo a, NumericFormatInfo b)
        {
            return !Object.Equals(a, b);
        }
    }
}
