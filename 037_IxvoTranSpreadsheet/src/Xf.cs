/*
 * Holds one cell format record: the number format, font, fill and border identifiers, plus
 * alignment and protection settings, so identical formats can be found by value. Equals compares
 * every property in turn and stops at the first difference. GetHashCode folds the same eighteen
 * values, so two records built from the same settings match as keys in hash-based collections.
 */
namespace IxvoTran.Spreadsheet
{
    class Xf
    {
        /// <summary>
        /// NumFmtId, FontId, FillId and BorderId are plain integers compared by value; this class
        /// never resolves them to format, font, fill or border objects.
        /// </summary>
        public int NumFmtId { get; set; }

        public int FontId { get; set; }

        public int FillId { get; set; }

        public int BorderId { get; set; }

        public bool ApplyProtection { get; set; }

        public bool ApplyFont { get; set; }

        public bool ApplyBorder { get; set; }

        public bool ApplyAlignment { get; set; }

        public int XfId { get; set; }

        /// <summary>
        /// Because it is nullable, an unset wrap flag differs from an explicit false in Equals,
        /// even though both hash to 0.
        /// </summary>
        public bool? WrapText { get; set; }

        /// <summary>
        /// Horizontal and Vertical are strings compared ordinally and case-sensitively, so "center"
        /// and "Center" count as different formats.
        /// </summary>
        public string Horizontal { get; set; }

        public string Vertical { get; set; }

        /// <summary>
        /// TextRotation and Indent are doubles compared exactly with ==, so 0.1 and 0.1000001 make
        /// two different formats.
        /// </summary>
        public double TextRotation { get; set; }

        public bool ShrinkToFit { get; set; }

        public double Indent { get; set; }

        public bool? Locked { get; set; }

        public bool? Hidden { get; set; }

        public bool QuotePrefix { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Xf && Equals((Xf)obj);
        }

        /// <summary>
        /// Checks run in declaration order and return false at the first mismatch; reaching the end
        /// means all eighteen values agree.
        /// </summary>
        public bool Equals(Xf xf)
        {
            if (NumFmtId != xf.NumFmtId)
                return false;
            if (FontId != xf.FontId)
                return false;
            if (FillId != xf.FillId)
                return false;
            if (BorderId != xf.BorderId)
                return false;
            if (ApplyProtection != xf.ApplyProtection)
                return false;
            if (ApplyFont != xf.ApplyFont)
                return false;
            if (ApplyBorder != xf.ApplyBorder)
                return false;
            if (ApplyAlignment != xf.ApplyAlignment)
                return false;
            if (XfId != xf.XfId)
                return false;
            if (WrapText != xf.WrapText)
                return false;
            if (Horizontal != xf.Horizontal)
                return false;
            if (Vertical != xf.Vertical)
                return false;
            if (TextRotation != xf.TextRotation)
                return false;
            if (ShrinkToFit != xf.ShrinkToFit)
                return false;
            if (Indent != xf.Indent)
                return false;
            if (Locked != xf.Locked)
                return false;
            if (Hidden != xf.Hidden)
                return false;
            if (QuotePrefix != xf.QuotePrefix)
                return false;

            return true;
        }

        /// <summary>
        /// Same fold as the border hash: start at zero, then multiply by 391 and XOR in each value
        /// in Equals order. unchecked lets overflow wrap. Locked and Hidden hash the nullable
        /// itself, which gives the value's hash, or 0 when null.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked
                (
                    (((((((((((((((((0 * 391 ^
                    NumFmtId.GetHashCode()) * 391 ^
                    FontId.GetHashCode()) * 391 ^
                    FillId.GetHashCode()) * 391 ^
                    BorderId.GetHashCode()) * 391 ^
                    ApplyProtection.GetHashCode()) * 391 ^
                    ApplyFont.GetHashCode()) * 391 ^
                    ApplyBorder.GetHashCode()) * 391 ^
                    ApplyAlignment.GetHashCode()) * 391 ^
                    XfId.GetHashCode()) * 391 ^
                    (WrapText.HasValue ? WrapText.Value.GetHashCode() : 0)) * 391 ^
                    (Horizontal != null ? Horizontal.GetHashCode() : 0)) * 391 ^
                    (Vertical != null ? Vertical.GetHashCode() : 0)) * 391 ^
                    TextRotation.GetHashCode()) * 391 ^
                    ShrinkToFit.GetHashCode()) * 391 ^
                    Indent.GetHashCode()) * 391 ^
                    (Locked.HasValue ? Locked.GetHashCode() : 0)) * 391 ^
                    (Hidden.HasValue ? Hidden.GetHashCode() : 0)) * 391 ^
                    QuotePrefix.GetHashCode()
                );
        }
    }
}
