/*
 * Holds one cell-format record as plain values: four integer ids, four Apply flags, alignment
 * settings, and Locked, Hidden and QuotePrefix. Equals and GetHashCode cover all eighteen
 * properties, so two records with the same settings compare and hash alike in dictionaries and
 * sets. The record performs no checks of its own; each value is stored exactly as it was assigned.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    class Xf
    {
        /// <summary>
        /// The ids are stored and compared as plain integers; no range is enforced here.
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
        /// Null is kept apart from false, since Equals treats them as different; in GetHashCode
        /// both happen to add 0, because false.GetHashCode() is 0.
        /// </summary>
        public bool? WrapText { get; set; }

        /// <summary>
        /// Alignment names are compared with string ==, which is case-sensitive, so "center" and
        /// "Center" differ.
        /// </summary>
        public string Horizontal { get; set; }

        public string Vertical { get; set; }

        public double TextRotation { get; set; }

        public bool ShrinkToFit { get; set; }

        public double Indent { get; set; }

        /// <summary>
        /// Null, true and false are three distinct states for Equals.
        /// </summary>
        public bool? Locked { get; set; }

        public bool? Hidden { get; set; }

        public bool QuotePrefix { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is Xf))
                return false;
            return Equals((Xf)obj);
        }

        /// <summary>
        /// Checks all eighteen properties in declaration order and returns false at the first
        /// difference, which means the integer ids are tested before the strings and doubles.
        /// </summary>
        public bool Equals(Xf xf)
        {
            if (NumFmtId != xf.NumFmtId)
            {
                return false;
            }
            if (FontId != xf.FontId)
            {
                return false;
            }
            if (FillId != xf.FillId)
            {
                return false;
            }
            if (BorderId != xf.BorderId)
            {
                return false;
            }
            if (ApplyProtection != xf.ApplyProtection)
            {
                return false;
            }
            if (ApplyFont != xf.ApplyFont)
            {
                return false;
            }
            if (ApplyBorder != xf.ApplyBorder)
            {
                return false;
            }
            if (ApplyAlignment != xf.ApplyAlignment)
            {
                return false;
            }
            if (XfId != xf.XfId)
            {
                return false;
            }
            if (WrapText != xf.WrapText)
            {
                return false;
            }
            if (Horizontal != xf.Horizontal)
            {
                return false;
            }
            if (Vertical != xf.Vertical)
            {
                return false;
            }
            if (TextRotation != xf.TextRotation)
            {
                return false;
            }
            if (ShrinkToFit != xf.ShrinkToFit)
            {
                return false;
            }
            if (Indent != xf.Indent)
            {
                return false;
            }
            if (Locked != xf.Locked)
            {
                return false;
            }
            if (Hidden != xf.Hidden)
            {
                return false;
            }
            if (QuotePrefix != xf.QuotePrefix)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mixes the same eighteen properties as Equals, in the same order: it starts at 0,
        /// multiplies by 391 and XORs in the next hash. Nullable members add 0 when null. Locked
        /// and Hidden hash the nullable itself, which for a present value gives the bool's hash.
        /// Example: an Xf with every property at its default hashes to 0, because each 0, false,
        /// 0.0 and null adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode = (hashCode*391) ^ NumFmtId.GetHashCode();
            hashCode = (hashCode*391) ^ FontId.GetHashCode();
            hashCode = (hashCode*391) ^ FillId.GetHashCode();
            hashCode = (hashCode*391) ^ BorderId.GetHashCode();
            hashCode = (hashCode*391) ^ ApplyProtection.GetHashCode();
            hashCode = (hashCode*391) ^ ApplyFont.GetHashCode();
            hashCode = (hashCode*391) ^ ApplyBorder.GetHashCode();
            hashCode = (hashCode*391) ^ ApplyAlignment.GetHashCode();
            hashCode = (hashCode*391) ^ XfId.GetHashCode();
            hashCode = (hashCode*391) ^ (WrapText.HasValue ? WrapText.Value.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (Horizontal != null ? Horizontal.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (Vertical != null ? Vertical.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ TextRotation.GetHashCode();
            hashCode = (hashCode*391) ^ ShrinkToFit.GetHashCode();
            hashCode = (hashCode*391) ^ Indent.GetHashCode();
            hashCode = (hashCode*391) ^ (Locked.HasValue ? Locked.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (Hidden.HasValue ? Hidden.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ QuotePrefix.GetHashCode();
            return hashCode;
        }
    }
}
