/*
 * Holds one cell-format record as plain settable values: several numeric ids, four apply flags,
 * alignment settings, two nullable protection flags and a quote-prefix flag. Equals and
 * GetHashCode both cover all eighteen fields, so two records built from the same values compare
 * equal and hash alike. They can therefore stand in for each other as keys in hashed collections.
 * A new record has every field at its type default.
 */
namespace A
{
    using System;

    class XfRecord
    {
        /// <summary>
        /// The explicit 0 and false initializers match the runtime defaults, so they change nothing
        /// about a new record's state.
        /// </summary>
        private int numFmtId = 0;
        private int fontId = 0;
        private int fillId = 0;
        private int borderId = 0;
        private bool applyProtection = false;
        private bool applyFont = false;
        private bool applyBorder = false;
        private bool applyAlignment = false;
        private int xfId = 0;

        // alignment
        private bool? wrapText;
        private string horizontal;
        private string vertical;
        private double textRotation;
        private bool shrinkToFit;
        private double indent;

        // protection
        private bool? locked;
        /// <summary>
        /// Locked and Hidden are nullable, so a record can leave protection unspecified. In Equals,
        /// null is a third value distinct from true and false, and it hashes as 0.
        /// </summary>
        private bool? hidden;

        private bool quotePrefix;

        /// <summary>
        /// Leaves every field at its default: null strings and nullable flags, zero numbers, and
        /// false booleans.
        /// </summary>
        public XfRecord()
        {
        }

        #region Equals & GetHashCode

        /// <summary>
        /// Any non XfRecord argument, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast yields null both for null and for any other type, and both cases end in
            // false.
            XfRecord other = obj as XfRecord;
            if (other != null)
                return this.Equals(other);
            return false;
        }

        /// <summary>
        /// Compares field by field and returns false at the first difference, in groups: ids and
        /// apply flags, then alignment, then protection, then the quote prefix. other must be
        /// non-null because its properties are read directly; the object overload ensures that.
        /// </summary>
        public bool Equals(XfRecord other)
        {
            if (this.NumFmtId != other.NumFmtId)
                return false;
            if (this.FontId != other.FontId)
                return false;
            if (this.FillId != other.FillId)
                return false;
            if (this.BorderId != other.BorderId)
                return false;
            if (this.ApplyProtection != other.ApplyProtection)
                return false;
            if (this.ApplyFont != other.ApplyFont)
                return false;
            if (this.ApplyBorder != other.ApplyBorder)
                return false;
            if (this.ApplyAlignment != other.ApplyAlignment)
                return false;
            if (this.XfId != other.XfId)
                return false;

            // Strings compare by contents, and a null alignment string equals only another null.
            if (this.WrapText != other.WrapText)
                return false;
            if (this.Horizontal != other.Horizontal)
                return false;
            if (this.Vertical != other.Vertical)
                return false;
            if (this.TextRotation != other.TextRotation)
                return false;
            if (this.ShrinkToFit != other.ShrinkToFit)
                return false;
            if (this.Indent != other.Indent)
                return false;

            if (this.Locked != other.Locked)
                return false;
            if (this.Hidden != other.Hidden)
                return false;

            if (this.QuotePrefix != other.QuotePrefix)
                return false;

            return true;
        }

        /// <summary>
        /// Uses the same multiply-by-391-and-XOR fold over the eighteen fields, in the order Equals
        /// checks them, with null strings and empty nullables adding 0. A default record hashes to
        /// 0, since 0, false, 0.0 and null all add 0. Setting only QuotePrefix to true gives 1,
        /// because it is folded last and true hashes to 1.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            // unchecked lets the repeated multiplication wrap around on overflow instead of
            // throwing, even when the project is compiled with overflow checking on.
            unchecked
            {
                hashCode = (hashCode * 391) ^ this.NumFmtId.GetHashCode();
                hashCode = (hashCode * 391) ^ this.FontId.GetHashCode();
                hashCode = (hashCode * 391) ^ this.FillId.GetHashCode();
                hashCode = (hashCode * 391) ^ this.BorderId.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ApplyProtection.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ApplyFont.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ApplyBorder.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ApplyAlignment.GetHashCode();
                hashCode = (hashCode * 391) ^ this.XfId.GetHashCode();

                // A present nullable hashes as its underlying bool. Locked and Hidden below hash
                // the nullable itself, which gives the same value.
                hashCode = (hashCode * 391) ^ (this.WrapText.HasValue ? this.WrapText.Value.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Horizontal != null ? this.Horizontal.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Vertical != null ? this.Vertical.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ this.TextRotation.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ShrinkToFit.GetHashCode();
                hashCode = (hashCode * 391) ^ this.Indent.GetHashCode();

                hashCode = (hashCode * 391) ^ (this.Locked.HasValue ? this.Locked.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Hidden.HasValue ? this.Hidden.GetHashCode() : 0);

                hashCode = (hashCode * 391) ^ this.QuotePrefix.GetHashCode();
            }
            return hashCode;
        }

        #endregion

        /// <summary>
        /// Every property is a plain pass-through with no validation, so any int, including
        /// negatives, is accepted. Changing a value after the record is used as a hashed key
        /// changes its hash.
        /// </summary>
        public int NumFmtId 
        { 
            get { return this.numFmtId; } 
            set { this.numFmtId = value; } 
        }
        public int FontId 
        { 
            get { return this.fontId; } 
            set { this.fontId = value; } 
        }
        public int FillId 
        { 
            get { return this.fillId; } 
            set { this.fillId = value; } 
        }
        public int BorderId 
        { 
            get { return this.borderId; } 
            set { this.borderId = value; } 
        }
        public bool ApplyProtection 
        { 
            get { return this.applyProtection; } 
            set { this.applyProtection = value; } 
        }
        public bool ApplyFont 
        { 
            get { return this.applyFont; } 
            set { this.applyFont = value; } 
        }
        public bool ApplyBorder 
        { 
            get { return this.applyBorder; } 
            set { this.applyBorder = value; } 
        }
        public bool ApplyAlignment 
        { 
            get { return this.applyAlignment; } 
            set { this.applyAlignment = value; } 
        }
        public int XfId 
        { 
            get { return this.xfId; } 
            set { this.xfId = value; } 
        }
        public bool? WrapText 
        { 
            get { return this.wrapText; } 
            set { this.wrapText = value; } 
        }
        public string Horizontal 
        { 
            get { return this.horizontal; } 
            set { this.horizontal = value; } 
        }
        public string Vertical 
        { 
            get { return this.vertical; } 
            set { this.vertical = value; } 
        }
        public double TextRotation 
        { 
            get { return this.textRotation; } 
            set { this.textRotation = value; } 
        }
        public bool ShrinkToFit 
        { 
            get { return this.shrinkToFit; } 
            set { this.shrinkToFit = value; } 
        }
        public double Indent 
        { 
            get { return this.indent; } 
            set { this.indent = value; } 
        }
        public bool? Locked 
        { 
            get { return this.locked; } 
            set { this.locked = value; } 
        }
        public bool? Hidden 
        { 
            get { return this.hidden; } 
            set { this.hidden = value; } 
        }
        public bool QuotePrefix 
        { 
            get { return this.quotePrefix; } 
            set { this.quotePrefix = value; } 
        }
    }
}
