using System;

namespace A
{
    /// <summary>
    /// Represents a boundary of a point on a ScanLine.
    /// </summary>
    internal class IntersectionPoint
    {
        /// <summary>
        /// The position of the point on the ScanLine.
        /// </summary>
        public int _value;

        /// <summary>
        /// Determines whether the point represents the beginning of a visually visible area.
        /// </summary>
        /// <value><c>true</c> if the point indicates that the area is visible; otherwise, <c>false</c>.</value>
        public bool _visible;

        /// <summary>
        /// Metadata.
        /// </summary>
        public object Metadata;

        /// <summary>
        /// Initializes a new instance of the IntersectionPoint class.
        /// </summary>
        /// <param name="value">The position for the point.</param>
        /// <param name="visible">Initial point state.</param>
        public IntersectionPoint(int value, bool visible)
        {
            // A begin point has visible set to true and an end point has it set to false.
            this._value = value;
            this._visible = visible;
        }

        public override string ToString()
        {
            if (this._visible)
                return String.Format("{0} (beginning)", this._value);
            else
                return String.Format("{0} (end)", this._value);
        }

        /// <summary>
        /// Determines whether this sequence point is equal to another one.
        /// </summary>
        /// <param name="point">The other point instance.</param>
        /// <returns><c>true</c> if the value and the visible flag of the points are the same; otherwise, <c>false</c>.</returns>
        public bool IsEqual(IntersectionPoint point)
        {
            // Metadata is not compared.
            return this._value == point._value && this._visible == point._visible;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public IntersectionPoint Clone()
        {
            return new IntersectionPoint(this._value, this._visible);
        }
    }
}
