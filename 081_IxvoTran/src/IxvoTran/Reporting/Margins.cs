using System;
using System.ComponentModel;

namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents the space between a page border and element border.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(MarginsTypeConverter))]
    public class Margins
    {
        #region Functionality

        /// <summary>
        /// Creates new margins.
        /// </summary>
        public Margins() : this(0) {}

        /// <summary>
        /// Creates margins with the specified width on all sides.
        /// </summary>
        public Margins(float value)
            : this(value, value, value, value)
        {
        }

        /// <summary>
        /// Creates margins with the specified widths on the left, top, right and bottom sides.
        /// </summary>
        public Margins(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent System.String representation.
        /// </summary>
        public override string ToString()
        {
            return string.Format(StringTable.zs(13949), left, top, right, bottom);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to the specified object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Margins))
                return false;

            Margins margins = obj as Margins;
            // The difference is smaller than float.Epsilon only when it is exactly zero, so this
            // is exact equality, and NaN components never compare equal. A null obj fails the type
            // check above.
            return
                Math.Abs(left - margins.left) < float.Epsilon &&
                Math.Abs(top - margins.top) < float.Epsilon &&
                Math.Abs(right - margins.right) < float.Epsilon &&
                Math.Abs(bottom - margins.bottom) < float.Epsilon;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Margins that are equal always give the same hash, because Equals only accepts exact
            // component matches.
            return left.GetHashCode() | top.GetHashCode() |
                right.GetHashCode() | bottom.GetHashCode();
        }

        /// <summary>
        /// Creates an exact copy of this Margins object.
        /// </summary>
        public Margins Clone()
        {
            // Margins is a reference type, so elements must each hold their own copy; otherwise
            // editing one would change the others.
            return new Margins(left, top, right, bottom);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The left component of this margin.
        /// </summary>
        [Description("The left component of this margin.")]
        public float Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        /// <summary>
        /// The top component of this margin.
        /// </summary>
        [Description("The top component of this margin.")]
        public float Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// The right component of this margin.
        /// </summary>
        [Description("The right component of this margin.")]
        public float Right
        {
            get { return this.right; }
            set { this.right = value; }
        }

        /// <summary>
        /// The bottom component of this margin.
        /// </summary>
        [Description("The bottom component of this margin.")]
        public float Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        #endregion

        #region Fields

        float left;
        float top;
        float right;
        float bottom;

        #endregion
    }
}
