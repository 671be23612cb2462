namespace IxvoTran
{
	/// <summary>
	/// Represents an integer rectangle.
	/// </summary>
	public struct RectangleI
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleI"/> struct.
		/// </summary>
		/// <param name="x">The X coordinate of the upper-left point of the rectangle.</param>
		/// <param name="y">The Y coordinate of the upper-left point of the rectangle.</param>
		/// <param name="width">The rectangle width.</param>
		/// <param name="height">The rectangle height.</param>
		public RectangleI(int x, int y, int width, int height) : this()
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		#endregion
		#region Convertors
		
		/// <summary>
		/// Creates a new instance of the <see cref="RectangleI"/> with the specified borders.
		/// </summary>
		/// <param name="left">The left border.</param>
		/// <param name="top">The top border.</param>
		/// <param name="right">The right border.</param>
		/// <param name="bottom">The bottom border.</param>
		public static RectangleI FromLTRB(int left, int top, int right, int bottom)
		{
			// Right and bottom are exclusive extents; FromLTRB(2,3,10,7) gives width 8 and height
			// 4, and swapped borders give a negative size.
			return new RectangleI(left, top, right - left, bottom - top);
		}
		
		#endregion
		#region Static members

		/// <summary>
		/// Determines whether two integer rectangles are equal.
		/// </summary>
		/// <param name="a">The first rectangle.</param>
		/// <param name="b">The second rectangle.</param>
		/// <returns>Returns true if both rectangles are equal.</returns>
		public static bool operator ==(RectangleI a, RectangleI b)
		{
			// Compares all four stored fields; a rectangle and its mirror with negative size are
			// therefore unequal even when they cover the same area.
			return 
				a.X == b.X &&
				a.Y == b.Y &&
				a.Width == b.Width &&
				a.Height == b.Height;
		}

		/// <summary>
		/// Determines whether two integer rectangles are different.
		/// </summary>
		/// <param name="a">The first rectangle.</param>
		/// <param name="b">The second rectangle.</param>
		/// <returns>Returns true if both rectangles are not equal.</returns>
		public static bool operator !=(RectangleI a, RectangleI b)
		{
			return !(a == b);
		}

		/// <summary>
		/// An empty rectangle instance.
		/// </summary>
		public static readonly RectangleI Zero = new RectangleI(0, 0, 0, 0);

		#endregion
		#region Members
		
		/// <summary>
		/// Calculates and returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR is order-blind, so rectangles with the same four values in other slots collide;
			// equal rectangles still always hash the same.
			return X ^ Y ^ Width ^ Height;
		}

		/// <summary>
		/// Returns the rectangle in string form.
		/// </summary>
		/// <returns>The current rectangle in string form.</returns>
		public override string ToString()
		{
			return string.Format("x={0} y={1} width={2} height={3}", X, Y, Width, Height);
		}

		/// <summary>
		/// Offsets the location of the rectangle with the specified amounts.
		/// </summary>
		/// <param name="x">The X offset amount.</param>
		/// <param name="y">The Y offset amount.</param>
		public void Offset(int x, int y)
		{
			// Being a struct, calling Offset on a copy, such as a value read from a property,
			// leaves the original unchanged.
			X += x;
			Y += y;
		}

		/// <summary>
		/// Gets or sets the X coordinate of the upper-left rectangle point.
		/// </summary>
		public int X
		{
			get { return this._x; }
			set { this._x = value; }
		}

		/// <summary>
		/// Gets or sets the Y coordinate of the upper-left rectangle point.
		/// </summary>
		public int Y
		{
			get { return this._y; }
			set { this._y = value; }
		}

		/// <summary>
		/// Gets or sets the rectangle width.
		/// </summary>
		public int Width
		{
			get { return this._width; }
			set { this._width = value; }
		}

		/// <summary>
		/// Gets or sets the rectangle height.
		/// </summary>
		public int Height
		{
			get { return this._height; }
			set { this._height = value; }
		}

		/// <summary>
		/// Gets the left border of the rectangle.
		/// </summary>
		public int Left
		{
			get { return X; }
		}

		/// <summary>
		/// Gets the top border of the rectangle.
		/// </summary>
		public int Top
		{
			get { return Y; }
		}

		/// <summary>
		/// Gets the right border of the rectangle.
		/// </summary>
		public int Right
		{
			// Computed from X and Width each time, so it follows later changes to either; the sum
			// can overflow int.
			get { return X + Width; }
		}

		/// <summary>
		/// Gets the bottom border of the rectangle.
		/// </summary>
		public int Bottom
		{
			get { return Y + Height; }
		}
		
		/// <summary>
		/// Determines whether a rectangle is empty.
		/// </summary>
		/// <returns>True if X, Y, Width and Height are all equal to 0.</returns>
		public bool IsEmpty
		{
			// True only when all four values are 0; a zero-size rectangle away from the origin is
			// not empty.
			get { return this == Zero; }
		}
		
		#endregion

		#region Private fields

		private int _x;
		private int _y;
		private int _width;
		private int _height;

		#endregion
	}
}
