using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;

namespace IxvoTran
{
    /// <summary>
    /// A struct that stores a rectangle.
    /// </summary>
    public struct RectangleI
    {
        /// <summary>
        /// Initializes a new instance of the RectangleI struct.
        /// </summary>
        /// <param name="x">The x coordinate of the upper left corner of the rectangle.</param>
        /// <param name="y">The y coordinate of the upper left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public RectangleI(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Creates a RectangleI struct from the coordinates of its edges.
        /// </summary>
        /// <param name="left">The x coordinate of the left edge.</param>
        /// <param name="top">The y coordinate of the top edge.</param>
        /// <param name="right">The x coordinate of the right edge.</param>
        /// <param name="bottom">The y coordinate of the bottom edge.</param>
        public static RectangleI FromLTRB(int left, int top, int right, int bottom)
        {
            // Edge order is not checked: FromLTRB(10,0,4,5) yields a Width of -6.
            return new RectangleI(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Compares two RectangleI objects for equality.
        /// </summary>
        public static bool operator ==(RectangleI a, RectangleI b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        /// <summary>
        /// Compares two RectangleI objects for inequality.
        /// </summary>
        public static bool operator !=(RectangleI a, RectangleI b)
        {
            // Defined through == so the two operators cannot disagree.
            return !(a == b);
        }

        /// <summary>
        /// Returns the hash code for this RectangleI.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the fields: equal rectangles always hash alike, but swapped values collide,
            // so (1,2,3,4) and (2,1,4,3) share a hash.
            return X ^ Y ^ Width ^ Height;
        }

        /// <summary>
        /// Returns a string that lists the position and size of this rectangle.
        /// </summary>
        public override string ToString()
        {
            // Doubled braces print literal braces, so (1,2,3,4) gives {X=1,Y=2,Width=3,Height=4}.
            return string.Format("{{X={0},Y={1},Width={2},Height={3}}}", X, Y, Width, Height);
        }

        /// <summary>
        /// Gets or sets the x coordinate of the rectangle.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate of the rectangle.
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Moves the corner and keeps the size. Calling this on a struct copy, such as one returned
        /// by a property, moves only the copy.
        /// </summary>
        public void Offset(int x, int y)
        {
            X += x;
            Y += y;
        }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets the x coordinate of the upper left corner of the rectangle.
        /// </summary>
        public int Left
        {
            get { return X; }
        }

        /// <summary>
        /// Gets the y coordinate of the upper left corner of the rectangle.
        /// </summary>
        public int Top
        {
            get { return Y; }
        }

        /// <summary>
        /// Gets the x coordinate of the lower right corner of the rectangle.
        /// </summary>
        public int Right
        {
            // For X=10 and Width=5 this is 15. In unchecked code the sum wraps when it exceeds the
            // int range.
            get { return X + Width; }
        }

        /// <summary>
        /// Gets the y coordinate of the lower right corner of the rectangle.
        /// </summary>
        public int Bottom
        {
            get { return Y + Height; }
        }

        /// <summary>
        /// Indicates whether this RectangleI represents an empty portion of a coordinate space.
        /// </summary>
        public bool IsEmpty
        {
            // Only all four fields at zero count as empty; a zero-width rectangle at (5,5) is not
            // empty.
            get { return this == Zero; }
        }

        /// <summary>
        /// A RectangleI that represents an empty rectangle.
        /// </summary>
        public static readonly RectangleI Zero = new RectangleI(0, 0, 0, 0);
    }

}
