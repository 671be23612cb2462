using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Specifies the fill of the interior of a cell range.
    /// </summary>
    public class Fill
    {
        private Gradient gradient;
        private Pattern pattern;

        /// <summary>
        /// Creates a Fill object.
        /// </summary>
        public Fill()
        { }

        /// <summary>
        /// Returns the hash code of this instance.
        /// </summary>
        /// <returns>Returns an integer hash code.</returns>
        public override int GetHashCode()
        {
            // A missing gradient or pattern counts as 0. This must stay consistent with Equals,
            // which treats two nulls as equal.
            int gradientHashCode = this.GradientFill != null ? this.GradientFill.GetHashCode() : 0;
            int patternHashCode = this.PatternFill != null ? this.PatternFill.GetHashCode() : 0;
            // XOR of the two parts. A fill with neither gives 0.
            return gradientHashCode ^ patternHashCode;
        }

        /// <summary>
        /// Indicates whether this instance equals a given object.
        /// </summary>
        /// <param name="obj">The object to test for equality with the current instance.</param>
        /// <returns>Returns true when this instance equals the specified object;
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            Fill other = obj as Fill;
            if (other == null)
                return false;

            // object.Equals handles nulls on either side before calling the member's Equals.
            return
                object.Equals(this.GradientFill, other.GradientFill) &&
                object.Equals(this.PatternFill, other.PatternFill);
        }

        internal XElement Save(XElement parent, WriteContext context)
        {
            return WriteFillElement(parent, XmlNamespaces.Main + StringResources.Lookup(20367), context);
        }

        /// <summary>
        /// Both a gradient and a pattern may be written into the same element, with the gradient
        /// first.
        /// </summary>
        internal XElement WriteFillElement(XElement parent, XName name, WriteContext context)
        {
            XElement element = new XElement(name);

            if (GradientFill != null)
            {
                GradientFill.ToXml(element, context);
            }
            if (PatternFill != null)
            {
                PatternFill.ToXml(element, context);
            }

            parent.Add(element);
            return element;
        }

        /// <summary>
        /// Gets or sets the fill gradient.
        /// </summary>
        public Gradient GradientFill
        {
            get { return gradient; }
            set { gradient = value; }
        }

        /// <summary>
        /// Gets or sets the fill pattern.
        /// </summary>
        public Pattern PatternFill
        {
            get { return pattern; }
            set { pattern = value; }
        }
    }
}
