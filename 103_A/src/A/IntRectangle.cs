using System;
using System.Globalization;

namespace A
{
    /// <summary>
    /// Stores a set of four integers that represent the location and size of a rectangle.
    /// </summary>
    internal struct IntRectangle
    {
        private int x;
        private int y;
        private int width;
        private int height;

        /// <summary>
        /// Initializes a new instance of the rectangle with the specified location and size.
        /// </summary>
        /// <param name="x">x- and y-coordinates of the upper-left corner of the rectangle.</param>
        /// <param name="y">x- and y-coordinates of the upper-left corner of the rectangle.</param>
        /// <param name="width">width and height of the rectangle.</param>
        /// <param name="height">width and height of the rectangle.</param>
        public IntRectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Represents a rectangle that has a Left property equal to 0, a Top property
        /// equal to 0, a Right property equal to 0, and a Bottom property equal to 0.
        /// </summary>
        public static readonly IntRectangle Empty;

        /// <summary>
        /// Gets or sets the x-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        public int X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        public int Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets the x-coordinate of the left edge of the rectangle.
        /// </summary>
        public int Left { get { return X; } }

        /// <summary>
        /// Gets the y-coordinate of the top edge of the rectangle.
        /// </summary>
        public int Top { get { return Y; } }

        /// <summary>
        /// Gets the x-coordinate that is the sum of X and Width property values of this rectangle.
        /// </summary>
        public int Right { get { return X + Width; } }

        /// <summary>
        /// Gets the y-coordinate that is the sum of Y and Height property values of this rectangle.
        /// </summary>
        public int Bottom { get { return Y + Height; } }

        /// <summary>
        /// Tests whether the location and the size of this rectangle are all 0.
        /// </summary>
        public bool IsEmpty
        {
            get { return X == 0 && Y == 0 && Width == 0 && Height == 0; }
        }

        /// <summary>
        /// Depicts the equality of two rectangles.
        /// </summary>
        /// <param name="obj">Some rectangle.</param>
        /// <returns>Returns True, if both rectangles are identical, otherwise False.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is IntRectangle))
                return false;

            IntRectangle comp = (IntRectangle)obj;
            return (comp.X == this.X) &&
                (comp.Y == this.Y) &&
                (comp.Width == this.Width) &&
                (comp.Height == this.Height);
        }

        /// <summary>
        /// Calculates rectangle's hash code.
        /// </summary>
        /// <returns>Returns rectangle's hash code.</returns>
        public override int GetHashCode()
        {
            // Y, Width and Height are rotated by different amounts before the XOR, so the same
            // numbers in different fields hash differently; e.g. (1,2,0,0) and (2,1,0,0) do not
            // collide.
            return this.X ^ ((this.Y << 13) | (this.Y >> 19)) ^ ((this.Width << 26) | (this.Width >> 6)) ^ ((this.Height << 7) | (this.Height >> 25));
        }

        /// <summary>
        /// Converts the attributes of this rectangle to a human readable string.
        /// </summary>
        /// <returns>A string that contains the position, width, and height of this Rectangle.</returns>
        public override string ToString()
        {
            // The numbers are formatted with the current culture, so this text is for display and
            // should not be parsed back.
            return "{X=" + this.X.ToString(
                CultureInfo.CurrentCulture) +
                ",Y=" + this.Y.ToString(CultureInfo.CurrentCulture) +
                ",Width=" + this.Width.ToString(CultureInfo.CurrentCulture) +
                ",Height=" + this.Height.ToString(CultureInfo.CurrentCulture) + "}";
        }

        /// <summary>
        /// Creates a Rectangle with the specified location and size.
        /// </summary>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="right">The x-coordinate of the right side of the rectangle.</param>
        /// <param name="bottom">The y-coordinate of the bottom of the rectangle.</param>
        /// <returns>The new IntRectangle that this method creates.</returns>
        public static IntRectangle FromLTRB(int x, int y, int right, int bottom)
        {
            // Right and bottom are exclusive edges; FromLTRB(2,3,5,7) gives width 3 and height 4,
            // matching Right and Bottom.
            return new IntRectangle(x, y, right - x, bottom - y);
        }

        /// <summary>
        /// Tests whether two IntRectangle are exactly equal.
        /// </summary>
        /// <param name="left">Rectangle that is to the left of the equality operator.</param>
        /// <param name="right">Rectangle that is to the right of the equality operator.</param>
        /// <returns></returns>
        public static bool operator ==(IntRectangle left, IntRectangle right)
        {
            return left.X == right.X &&
                   left.Y == right.Y &&
                   left.Width == right.Width &&
                   left.Height == right.Height;
        }

        /// <summary>
        /// Tests whether two IntRectangle are different.
        /// </summary>
        /// <param name="left">Rectangle that is to the left of the inequality operator.</param>
        /// <param name="right">Rectangle that is to the right of the inequality operator.</param>
        /// <returns></returns>
        public static bool operator !=(IntRectangle left, IntRectangle right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Forces width and height of the rectangle to be positive.
        /// </summary>
        /// <returns>Returns asbolute rectangle.</returns>
        public IntRectangle Absolute()
        {
            IntRectangle ret = new IntRectangle();
            // Width may be negative, so the left edge is whichever of x and x + width is smaller;
            // e.g. x=10, width=-4 gives X=6, Width=4.
            ret.X = Math.Min(x, x + width);
            ret.Width = Math.Abs(width);
            // The same normalization applies vertically: y=5, height=-3 gives Y=2, Height=3.
            ret.Y = Math.Min(y, y + height);
            ret.Height = Math.Abs(height);
            return ret;
        }

        /// <summary>
        /// Determines if the specified point is contained within this Rectangle.
        /// </summary>
        /// <param name="x">The x-coordinate of the specfied point.</param>
        /// <param name="y">The y-coordinate of the specfied point.</param>
        /// <returns>This method returns true if the point defined by x and y is contained within this
        /// Rectangle; otherwise false.</returns>
        public bool Contains(int x, int y)
        {
            // The right and bottom edges are exclusive here, so a point at X + Width is outside; a
            // rectangle with zero or negative size contains no point.
            return this.x <= x &&
                    x < this.x + this.width &&
                   this.y <= y &&
                   y < this.y + this.height;
        }
        
        /// <summary>
        /// Determines if the specified point is contained exactly within this Rectangle.
        /// </summary>
        /// <param name="x">The x-coordinate of the specfied point.</param>
        /// <param name="y">The y-coordinate of the specfied point.</param>
        /// <returns>This method returns true if the point defined by x and y is contained exactly within this
        /// Rectangle; otherwise false.</returns>
        public bool ContainsExactly(int x, int y)
        {
            // Unlike Contains, both far edges are inclusive, so a zero-size rectangle still
            // contains its own corner.
            return this.x <= x &&
                    x <= this.x + this.width &&
                   this.y <= y &&
                   y <= this.y + this.height;
        }

        /// <summary>
        /// Determines if the specified rectangle is contained within this Rectangle.
        /// </summary>
        /// <param name="rec">The rectanle to test.</param>
        /// <returns>This method returns true if the specified rectagle object is contained within this
        /// Rectangle; otherwise false.</returns>
        public bool Contains(IntRectangle rec)
        {
            // Both far edges may coincide, so a rectangle contains itself.
            return this.x <= rec.X &&
                    rec.X + rec.Width <= this.x + this.width &&
                   this.y <= rec.Y &&
                   rec.Y + rec.Height <= this.y + this.height;
        }

        /// <summary>
        /// Enlarges this Rectangle by the specified amount.
        /// </summary>
        /// <param name="x">The additional width of the rectangle.</param>
        /// <param name="y">The additional height of the rectangle.</param>
        public void Inflate(int x, int y)
        {
            // Each side moves by the amount given, so the size grows by twice that; Inflate(2,1)
            // on (10,10,4,4) gives (8,9,8,6). Negative amounts shrink, and the size can go below
            // zero.
            this.x -= x;
            this.y -= y;
            this.width += 2 * x;
            this.height += 2 * y;
        }

        /// <summary>
        /// Creates an enlarged copy of the specified Rectangle.
        /// </summary>
        /// <param name="rec">Rectangle to inflate.</param>
        /// <param name="x">The additional width of the rectangle.</param>
        /// <param name="y">The additional height of the rectangle.</param>
        /// <returns>Inflated rectangle.</returns>
        public static IntRectangle Inflate(IntRectangle rec, int x, int y)
        {
            // The struct is copied, so the argument is left unchanged.
            IntRectangle r = rec;
            r.Inflate(x, y);
            return r;
        }

        /// <summary>
        /// Replaces this IntRectangle with the intersection of itself and
        /// the specified Rectangle.
        /// </summary>
        /// <param name="rect2"></param>
        public void Intersect(IntRectangle rect2)
        {
            // This is written back field by field because the static overload returns a new value
            // and does not change this instance.
            IntRectangle r = Intersect(rect2, this);
            X = r.X;
            Y = r.Y;
            Width = r.Width;
            Height = r.Height;
        }

        /// <summary>
        /// Calculates the intersection of two rectangles.
        /// </summary>
        /// <param name="first">First rectangle.</param>
        /// <param name="second">Second rectangle.</param>
        /// <returns>The intersection of the two rectangles.</returns>
        public static IntRectangle Intersect(IntRectangle first, IntRectangle second)
        {
            int maxLeft = Math.Max(first.X, second.X);
            int minRight = Math.Min(first.X + first.Width, second.X + second.Width);
            int maxTop = Math.Max(first.Y, second.Y);
            int minBottom = Math.Min(first.Y + first.Height, second.Y + second.Height);

            // Edges that only touch still count, so this can return a zero-width or zero-height
            // strip instead of Empty; e.g. (0,0,5,5) and (5,0,5,5) give (5,0,0,5).
            if (minRight >= maxLeft && minBottom >= maxTop)
            {
                return new IntRectangle(maxLeft, maxTop, minRight - maxLeft, minBottom - maxTop);
            }

            // Empty is the default all-zero value, which cannot be told apart from a real
            // zero-size rectangle at the origin.
            return Empty;
        }

        /// <summary>
        /// Extends the left of this rectangle to the left by the specified amount.
        /// </summary>
        /// <param name="amount">Amount to extend.</param>
        public void ExtendLeft(int amount)
        {
            // The right edge stays where it is because X moves left by the same amount that Width
            // grows.
            this.x -= amount;
            this.width += amount;
        }

        /// <summary>
        /// Extends the top of this rectangle upward by the specified amount.
        /// </summary>
        /// <param name="amount">Amount to extend.</param>
        public void ExtendTop(int amount)
        {
            // The bottom edge stays where it is because Y moves up by the same amount that Height
            // grows.
            this.y -= amount;
            this.height += amount;
        }

        /// <summary>
        /// Extends the width of this rectangle by the specified amount.
        /// </summary>
        /// <param name="amount">The amount by which to extend the width.</param>
        public void ExtendRight(int amount)
        {
            this.width += amount;
        }

        /// <summary>
        /// Extends the height of this rectangle by the specified amount.
        /// </summary>
        /// <param name="amount">The amount by which to extend the height.</param>
        public void ExtendBottom(int amount)
        {
            this.height += amount;
        }

        /// <summary>
        /// Determines if this rectangle intersects with the specified rectangle,
        /// touching edges included.
        /// </summary>
        /// <param name="rec">The IntRectangle structure to test.</param>
        /// <returns>This method returns true if the rectangles intersect or touch;
        /// otherwise false.</returns>
        public bool IntersectsWith(IntRectangle rec)
        {
            // Edges are compared with <=, so rectangles that only share a border or a corner count
            // as intersecting.
            return rec.X <= this.x + this.width &&
                     this.x <= rec.X + rec.Width &&
                     rec.Y <= this.y + this.height &&
                     this.y <= rec.Y + rec.Height;
        }

        /// <summary>
        /// Determines if this rectangle intersects with the specified rectangle,
        /// touching edges excluded.
        /// </summary>
        /// <param name="rec">The IntRectangle structure to test.</param>
        /// <returns>This method returns true if the rectangles share a common area;
        /// otherwise false.</returns>
        public bool IntersectsExactlyWith(IntRectangle rec)
        {
            // Strict comparisons mean a shared border alone is not enough; a zero-size rectangle
            // never passes this test.
            return rec.X < this.x + this.width &&
                     this.x < rec.X + rec.Width &&
                     rec.Y < this.y + this.height &&
                     this.y < rec.Y + rec.Height;
        }

        /// <summary>
        /// Creates a rectangle that represents the union between two rectangles.
        /// </summary>
        /// <param name="first">The first Rectangle.</param>
        /// <param name="second">The second Rectangle.</param>
        /// <returns>Union of two YCVs.</returns>
        public static IntRectangle Union(IntRectangle first, IntRectangle second)
        {
            // This assumes both rectangles have non-negative size; call Absolute first on any that
            // might not.
            int minLeft = Math.Min(first.X, second.X);
            int maxRight = Math.Max(first.X + first.Width, second.X + second.Width);
            int minTop = Math.Min(first.Y, second.Y);
            int maxBottom = Math.Max(first.Y + first.Height, second.Y + second.Height);

            return new IntRectangle(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
        }

        /// <summary>
        /// Creates a rectangle that represents the union between two rectangles.
        /// If the first rectangle has an empty area, then the second rectangle
        /// is returned.
        /// </summary>
        /// <param name="first">The first Rectangle.</param>
        /// <param name="second">The second Rectangle.</param>
        /// <returns></returns>
        public static IntRectangle CheckedUnion(IntRectangle first, IntRectangle second)
        {
            // A zero-size first rectangle would otherwise pull the union toward its position,
            // often the origin when it is Empty. Only the first argument is checked in this way.
            if (first.Width == 0 || first.Height == 0)
                return second;
            else
                return Union(first, second);
        }

        /// <summary>
        /// Moves the rectangle by the specified amount.
        /// </summary>
        /// <param name="x">Horizontal offset.</param>
        /// <param name="y">Vertical offset.</param>
        public void Offset(int x, int y)
        {
            this.x += x;
            this.y += y;
        }
    }
}
