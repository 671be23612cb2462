/*
 * Holds one cell style as mutable font, fill, border, number-format and alignment settings. It
 * gives the style value equality and a matching hash, so two separately built records with the
 * same settings compare and hash alike. Font, Fill and Border are compared through their own
 * Equals and hashes, and the other settings by value. Every compared field has a setter, so a
 * record must not change while it is a key in a hash-based collection, or lookups will miss it.
 */
using System;

namespace A {
    class CellStyleRecord
    {
        /// <summary>
        /// FormatCode starts from OMJ.U(16578) rather than null; every other field keeps its
        /// default of null, 0 or false.
        /// </summary>
        public CellStyleRecord()
        {
            FormatCode = OMJ.U(16578);
        }
        private HHJ font;
        private string formatCode;
        private int numFmtId;
        private UHJ fill;
        private QHJ border;
        private bool? wrapText;
        private string horizontal;
        private string vertical;
        private double textRotation;
        private bool shrinkToFit;
        private double indent;

        /// <summary>
        /// Another CellStyleRecord goes to the field-by-field comparison; null and any other type
        /// fall to the base reference check, which gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CellStyleRecord other)
                return EqualsRecord(other);
            return base.Equals(obj);
        }
        public bool EqualsRecord(CellStyleRecord other)
        {
            // The two-argument Equals here is the static object.Equals: two nulls count as equal,
            // one null as unequal, and otherwise the left value's own Equals decides.
            if (!Equals(Font, other.Font)) return false;
            if (FormatCode != other.FormatCode) return false;
            if (NumFmtId != other.NumFmtId) return false;
            if (!Equals(Fill, other.Fill)) return false;
            if (!Equals(Border, other.Border)) return false;
            if (WrapText != other.WrapText) return false;
            if (Horizontal != other.Horizontal) return false;
            if (Vertical != other.Vertical) return false;
            if (TextRotation != other.TextRotation) return false;
            if (ShrinkToFit != other.ShrinkToFit) return false;
            if (Indent != other.Indent) return false;
            return true;
        }
        public override int GetHashCode()
        {
            int hash = 0;
            // Each step multiplies the running hash by 391 and XORs in the next field, with null
            // contributing 0; in the default unchecked context overflow wraps, and reordering
            // fields changes the result.
            hash = hash * 391 ^ (Font != null ? Font.GetHashCode() : 0);
            hash = hash * 391 ^ (FormatCode != null ? FormatCode.GetHashCode() : 0);
            hash = hash * 391 ^ NumFmtId.GetHashCode();
            hash = hash * 391 ^ (Fill != null ? Fill.GetHashCode() : 0);
            hash = hash * 391 ^ (Border != null ? Border.GetHashCode() : 0);
            hash = hash * 391 ^ (WrapText.HasValue ? WrapText.GetHashCode() : 0);
            hash = hash * 391 ^ (Horizontal != null ? Horizontal.GetHashCode() : 0);
            hash = hash * 391 ^ (Vertical != null ? Vertical.GetHashCode() : 0);
            hash = hash * 391 ^ TextRotation.GetHashCode();
            hash = hash * 391 ^ ShrinkToFit.GetHashCode();
            hash = hash * 391 ^ Indent.GetHashCode();
            return hash;
        }

        public HHJ Font { get { return font; } set { font = value; } }
        public string FormatCode { get { return formatCode; } set { formatCode = value; } }
        public int NumFmtId { get { return numFmtId; } set { numFmtId = value; } }
        public UHJ Fill { get { return fill; } set { fill = value; } }
        public QHJ Border { get { return border; } set { border = value; } }
        public bool? WrapText { get { return wrapText; } set { wrapText = value; } }
        public string Horizontal { get { return horizontal; } set { horizontal = value; } }
        public string Vertical { get { return vertical; } set { vertical = value; } }
        public double TextRotation { get { return textRotation; } set { textRotation = value; } }
        public bool ShrinkToFit { get { return shrinkToFit; } set { shrinkToFit = value; } }
        public double Indent { get { return indent; } set { indent = value; } }
    }
}
