/*
 * Holds one cell's formatting: font, number format code and id, fill, border and text alignment
 * settings. Equality and hashing cover every property, so two separately built instances with
 * identical settings compare equal and hash alike, and the type can serve as a key in hashed
 * collections.
 */
using System;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
    class CellFormat
    {
        /// <summary>
        /// A new format starts with the "General" code. NumFmtId stays 0 and the other members keep
        /// their defaults (null or false or 0).
        /// </summary>
        public CellFormat()
        {
            FormatCode = "General";
        }

        /// <summary>
        /// Only another CellFormat gets the property-by-property comparison. Anything else,
        /// including null, goes to object.Equals, which cannot match this instance and so yields
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CellFormat)
                return this.Equals((CellFormat)obj);

            return base.Equals(obj);
        }

        /// <summary>
        /// Reference members go through object.Equals, so two nulls match and otherwise their own
        /// Equals decides. Strings compare by value, and the doubles must match exactly.
        /// </summary>
        public bool Equals(CellFormat obj)
        {
            if (!object.Equals(this.Font, obj.Font))
                return false;
            if (this.FormatCode != obj.FormatCode)
                return false;
            if (this.NumFmtId != obj.NumFmtId)
                return false;
            if (!object.Equals(this.Fill, obj.Fill))
                return false;
            if (!object.Equals(this.Border, obj.Border))
                return false;
            if (this.WrapText != obj.WrapText)
                return false;
            if (this.Horizontal != obj.Horizontal)
                return false;
            if (this.Vertical != obj.Vertical)
                return false;
            if (this.TextRotation != obj.TextRotation)
                return false;
            if (this.ShrinkToFit != obj.ShrinkToFit)
                return false;
            if (this.Indent != obj.Indent)
                return false;
            return true;
        }

        /// <summary>
        /// Folds the same members as Equals, in the same order, as hash = hash * 0x187 ^
        /// memberHash, with null members contributing 0. A member added to Equals must also be
        /// added here, or equal instances could hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            hash = hash * 0x187 ^ (this.Font != null ? this.Font.GetHashCode() : 0);
            hash = hash * 0x187 ^ (this.FormatCode != null ? this.FormatCode.GetHashCode() : 0);
            hash = hash * 0x187 ^ this.NumFmtId.GetHashCode();
            hash = hash * 0x187 ^ (this.Fill != null ? this.Fill.GetHashCode() : 0);
            hash = hash * 0x187 ^ (this.Border != null ? this.Border.GetHashCode() : 0);
            hash = hash * 0x187 ^ (this.WrapText.HasValue ? this.WrapText.GetHashCode() : 0);
            hash = hash * 0x187 ^ (this.Horizontal != null ? this.Horizontal.GetHashCode() : 0);
            hash = hash * 0x187 ^ (this.Vertical != null ? this.Vertical.GetHashCode() : 0);
            hash = hash * 0x187 ^ this.TextRotation.GetHashCode();
            hash = hash * 0x187 ^ this.ShrinkToFit.GetHashCode();
            hash = hash * 0x187 ^ this.Indent.GetHashCode();
            return hash;
        }

        public FontFormat Font { get; set; }
        public string FormatCode { get; set; }
        public int NumFmtId { get; set; }
        public FillFormat Fill { get; set; }
        public BorderFormat Border { get; set; }
        public bool? WrapText { get; set; }
        public string Horizontal { get; set; }
        public string Vertical { get; set; }
        public double TextRotation { get; set; }
        public bool ShrinkToFit { get; set; }
        public double Indent { get; set; }
    }
}
