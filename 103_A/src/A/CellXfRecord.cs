/*
 * Describes one cell-format entry: integer ids for number format, font, fill and border, four
 * apply flags, an XfId, alignment settings and nullable Locked and Hidden flags. Equality and the
 * hash both cover all eighteen fields, so records built apart with identical settings match in
 * hash-based collections. Unlike CellStyleRecord, font, fill and border appear only as ids, so
 * comparing them is plain integer comparison.
 */
namespace A {
    class CellXfRecord
    {
        /// <summary>
        /// The empty constructor leaves every field at its default: 0, false, or null for the
        /// strings and nullable flags.
        /// </summary>
        private int numFmtId, fontId, fillId, borderId;
        private bool applyProtection, applyFont, applyBorder, applyAlignment;
        private int xfId;
        /// <summary>
        /// Nullable, so an unset flag (null) stays distinct from an explicit false when records are
        /// compared.
        /// </summary>
        private bool? wrapText;
        private string horizontal;
        private string vertical;
        private double textRotation;
        private bool shrinkToFit;
        private double indent;
        private bool? locked;
        private bool? hidden;
        private bool quotePrefix;

        public CellXfRecord() { }

        /// <summary>
        /// Null or any other type gives false here directly and never reaches EqualsRecord, which
        /// would throw on a null argument.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CellXfRecord other) return EqualsRecord(other);
            return false;
        }

        /// <summary>
        /// Requires a non-null record and returns at the first differing field; strings compare by
        /// ordinal value and doubles exactly.
        /// </summary>
        public bool EqualsRecord(CellXfRecord other)
        {
            if (NumFmtId != other.NumFmtId) return false;
            if (FontId != other.FontId) return false;
            if (FillId != other.FillId) return false;
            if (BorderId != other.BorderId) return false;
            if (ApplyProtection != other.ApplyProtection) return false;
            if (ApplyFont != other.ApplyFont) return false;
            if (ApplyBorder != other.ApplyBorder) return false;
            if (ApplyAlignment != other.ApplyAlignment) return false;
            if (XfId != other.XfId) return false;
            // Lifted comparison on bool?: null equals null but differs from both true and false.
            if (WrapText != other.WrapText) return false;
            if (Horizontal != other.Horizontal) return false;
            if (Vertical != other.Vertical) return false;
            if (TextRotation != other.TextRotation) return false;
            if (ShrinkToFit != other.ShrinkToFit) return false;
            if (Indent != other.Indent) return false;
            if (Locked != other.Locked) return false;
            if (Hidden != other.Hidden) return false;
            if (QuotePrefix != other.QuotePrefix) return false;
            return true;
        }
        public override int GetHashCode()
        {
            // Example with NumFmtId 164 and FontId 2: the hash becomes 164, then 164 * 391 =
            // 64124, XOR 2 = 64126, and the fold continues through the other sixteen fields.
            int hash = 0;
            hash = hash * 391 ^ NumFmtId.GetHashCode();
            hash = hash * 391 ^ FontId.GetHashCode();
            hash = hash * 391 ^ FillId.GetHashCode();
            hash = hash * 391 ^ BorderId.GetHashCode();
            hash = hash * 391 ^ ApplyProtection.GetHashCode();
            hash = hash * 391 ^ ApplyFont.GetHashCode();
            hash = hash * 391 ^ ApplyBorder.GetHashCode();
            hash = hash * 391 ^ ApplyAlignment.GetHashCode();
            hash = hash * 391 ^ XfId.GetHashCode();
            // Null contributes 0, which may coincide with a set flag's hash; that is allowed,
            // since only equal records must share a hash.
            hash = hash * 391 ^ (WrapText.HasValue ? WrapText.Value.GetHashCode() : 0);
            hash = hash * 391 ^ (Horizontal != null ? Horizontal.GetHashCode() : 0);
            hash = hash * 391 ^ (Vertical != null ? Vertical.GetHashCode() : 0);
            hash = hash * 391 ^ TextRotation.GetHashCode();
            hash = hash * 391 ^ ShrinkToFit.GetHashCode();
            hash = hash * 391 ^ Indent.GetHashCode();
            // GetHashCode on a bool? that has a value returns the underlying bool's hash, so these
            // lines match the .Value form used for WrapText.
            hash = hash * 391 ^ (Locked.HasValue ? Locked.GetHashCode() : 0);
            hash = hash * 391 ^ (Hidden.HasValue ? Hidden.GetHashCode() : 0);
            hash = hash * 391 ^ QuotePrefix.GetHashCode();
            return hash;
        }

        public int NumFmtId { get { return numFmtId; } set { numFmtId = value; } }
        public int FontId { get { return fontId; } set { fontId = value; } }
        public int FillId { get { return fillId; } set { fillId = value; } }
        public int BorderId { get { return borderId; } set { borderId = value; } }
        public bool ApplyProtection { get { return applyProtection; } set { applyProtection = value; } }
        public bool ApplyFont { get { return applyFont; } set { applyFont = value; } }
        public bool ApplyBorder { get { return applyBorder; } set { applyBorder = value; } }
        public bool ApplyAlignment { get { return applyAlignment; } set { applyAlignment = value; } }
        public int XfId { get { return xfId; } set { xfId = value; } }
        public bool? WrapText { get { return wrapText; } set { wrapText = value; } }
        public string Horizontal { get { return horizontal; } set { horizontal = value; } }
        public string Vertical { get { return vertical; } set { vertical = value; } }
        public double TextRotation { get { return textRotation; } set { textRotation = value; } }
        public bool ShrinkToFit { get { return shrinkToFit; } set { shrinkToFit = value; } }
        public double Indent { get { return indent; } set { indent = value; } }
        public bool? Locked { get { return locked; } set { locked = value; } }
        public bool? Hidden { get { return hidden; } set { hidden = value; } }
        public bool QuotePrefix { get { return quotePrefix; } set { quotePrefix = value; } }
    }
}
