/*
 * Holds one cell's resolved formatting: font, number format, fill, border and alignment values. It
 * gives value equality and a matching hash over all eleven of them, so instances with the same
 * settings compare equal and hash alike and can serve as keys in hashed collections.
 */
namespace A
{
    using System;

    class ResolvedCellStyle
    {
        public ResolvedCellStyle()
        {
            // Every new instance starts with the "General" format code, so two fresh instances
            // compare equal on it until one is reassigned.
            this.FormatCode = "General";
        }

        /// <summary>
        /// Font, Fill and Border are compared through their own Equals, so equality here is only as
        /// deep as those types define it.
        /// </summary>
        IHV font;
        string formatCode;
        int numFmtId;
        RHV fill;
        GHV border;

        // Alignment
        bool? wrapText;
        string horizontal;
        string vertical;
        double textRotation;
        bool shrinkToFit;
        double indent;

        public override bool Equals(object obj)
        {
            ResolvedCellStyle other = obj as ResolvedCellStyle;
            // null also fails the cast and falls through to the line below, which yields false.
            if (other != null)
                return Equals(other);

            // For a non ResolvedCellStyle argument this falls back to reference equality, which is false for any
            // object other than this one.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns false at the first differing field, checked in declaration order. other must be
        /// non-null, since its members are read without a check; the object overload screens null
        /// out before calling here.
        /// </summary>
        public bool Equals(ResolvedCellStyle other)
        {
            // object.Equals treats two nulls as equal and a null against a non-null as unequal
            // before it calls the instance Equals.
            if (!object.Equals(this.Font, other.Font))
                return false;

            if (this.FormatCode != other.FormatCode)
                return false;

            if (this.NumFmtId != other.NumFmtId)
                return false;

            if (!object.Equals(this.Fill, other.Fill))
                return false;

            if (!object.Equals(this.Border, other.Border))
                return false;

            // Nullable comparison: null equals null, and null differs from both true and false.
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

            return true;

        }

        /// <summary>
        /// Folds each field into a running value by multiplying by 391 and XORing in the field's
        /// hash, in the order Equals checks them; a null reference or an empty WrapText adds 0.
        /// Equal styles hash alike as long as Font, Fill and Border keep their own Equals and
        /// GetHashCode in step.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
                // Each multiply carries earlier contributions forward, so field order matters: a
                // Font hash of 2 becomes 782 at the next step, before the FormatCode hash is XORed
                // in.
                hashCode = (hashCode * 391) ^ (this.Font != null ? this.Font.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.FormatCode != null ? this.FormatCode.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ this.NumFmtId.GetHashCode();
                hashCode = (hashCode * 391) ^ (this.Fill != null ? this.Fill.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Border != null ? this.Border.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.WrapText.HasValue ? this.WrapText.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Horizontal != null ? this.Horizontal.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ (this.Vertical != null ? this.Vertical.GetHashCode() : 0);
                hashCode = (hashCode * 391) ^ this.TextRotation.GetHashCode();
                hashCode = (hashCode * 391) ^ this.ShrinkToFit.GetHashCode();
                hashCode = (hashCode * 391) ^ this.Indent.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// The setters are plain pass-throughs, so changing any property after an instance is
        /// stored in a hashed collection changes its hash.
        /// </summary>
        public IHV Font
        {
            get { return this.font; }
            set { this.font = value; }
        }

        public string FormatCode
        {
            get { return this.formatCode; }
            set { this.formatCode = value; }
        }

        public int NumFmtId
        {
            get { return this.numFmtId; }
            set { this.numFmtId = value; }
        }

        public RHV Fill
        {
            get { return this.fill; }
            set { this.fill = value; }
        }

        public GHV Border
        {
            get { return this.border; }
            set { this.border = value; }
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
    }
}
