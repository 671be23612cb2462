using System.ComponentModel;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Represents an element with four sides that can have different width values.
    /// </summary>
    [TypeConverter(typeof(ThicknessConverter))]
    public struct Thickness
    {
        /// <summary>
        /// All four sides are plain doubles with no range check, so negative, NaN or infinite
        /// widths are kept as they are.
        /// </summary>
        private double left;
        private double top;
        private double right;
        private double bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness" /> structure and sets the <see cref="Left" />, <see cref="Top" />, <see cref="Right" />, and <see cref="Bottom" /> side width properties to the same value.
        /// </summary>
        /// <param name="uniformLength">The width value to apply to the <see cref="Left" />, <see cref="Top" />, <see cref="Right" />, and <see cref="Bottom" /> sides.</param>
        public Thickness(double uniformLength)
        {
            // One value sets all four sides; 5 gives Left, Top, Right and Bottom of 5 and a Width
            // of 10.
            this.left = uniformLength;
            this.top = uniformLength;
            this.right = uniformLength;
            this.bottom = uniformLength;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness" /> structure and sets the <see cref="Left" />, <see cref="Top" />, <see cref="Right" />, and <see cref="Bottom" /> side width properties to distinct values.
        /// </summary>
        /// <param name="left">The width that is applied to the left of the four sides of a container.</param>
        /// <param name="top">The width that is applied to the top of the four sides of a container.</param>
        /// <param name="right">The width that is applied to the right of the four sides of a container.</param>
        /// <param name="bottom">The width that is applied to the bottom of the four sides of a container.</param>
        public Thickness(double left, double top, double right, double bottom)
        {
            // The order is left, top, right, bottom, the same order ThicknessConverter uses for
            // four values.
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        /// <summary>
        /// Gets or sets a value that represents the width of the left side of the bounding rectangle.
        /// </summary>
        /// 
        /// <returns>
        /// The width of the left side of the bounding rectangle (structured as units of measurement). The default is 0.0.
        /// </returns>
        public double Left
        {
            // Because Thickness is a struct, setting a side on a copy, such as one returned by a
            // property, leaves the original unchanged.
            get { return this.left; }
            set { this.left = value; }
        }

        /// <summary>
        /// Gets or sets a value that represents the width of the upper side of the bounding rectangle.
        /// </summary>
        /// 
        /// <returns>
        /// The width of the top side of the bounding rectangle (structured as units of measurement). The default is 0.0.
        /// </returns>
        public double Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// Gets or sets a value that represents the width of the right side of the bounding rectangle.
        /// </summary>
        /// 
        /// <returns>
        /// The width of the right side of the bounding rectangle (structured as units of measurement). The default is 0.0.
        /// </returns>
        public double Right
        {
            get { return this.right; }
            set { this.right = value; }
        }

        /// <summary>
        /// Gets or sets a value that represents the width of the lower side of the bounding rectangle.
        /// </summary>
        /// 
        /// <returns>
        /// The width of the lower side of the bounding rectangle (structured as units of measurement). The default is 0.0.
        /// </returns>
        public double Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        /// <summary>
        /// Gets the horizontal thickness of this instance. The value is the sum of the value of <see cref="Left" /> plus the value of <see cref="Right" />.
        /// </summary>
        /// <returns>The horizontal thickness of this instance.</returns>
        public double Width
        {
            // Width is the sum of both horizontal sides; Left 2 and Right 3 give 5.
            get { return this.Left + this.Right; }
        }

        /// <summary>
        /// Gets the vertical thickness of this instance. The value is the sum of the value of <see cref="Top" /> plus the value of <see cref="Bottom" />.
        /// </summary>
        /// <returns>The vertical thickness of this instance.</returns>
        public double Height
        {
            // Height is the sum of both vertical sides; Top 1 and Bottom 4 give 5.
            get { return this.Top + this.Bottom; }
        }
    }
}
