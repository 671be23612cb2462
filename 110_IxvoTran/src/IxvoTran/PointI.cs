using System;

namespace IxvoTran
{
	/// <summary>
	/// Mutable reference type with value equality: both the operators and Equals compare X and Y,
	/// so changing a point held in a hashed collection changes its hash and loses it.
	/// </summary>
	public class PointI
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PointI"/> class.
		/// </summary>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		public PointI(int x, int y)
		{
			this.X = x;
			this.Y = y;
		}

		#endregion
		#region Static members

		/// <summary>
		/// Determines whether two points are equal.
		/// </summary>
		/// <param name="a">The first point.</param>
		/// <param name="b">The second point.</param>
		/// <returns>True if both coordinates are equal, otherwise false.</returns>
		public static bool operator ==(PointI a, PointI b)
		{
			// Covers two nulls and the same instance; the casts on the next line avoid calling
			// this operator again and recursing.
			if (ReferenceEquals(a, b))
				return true;
			if ((object)a == null || (object)b == null)
				return false;
			return a.X == b.X && a.Y == b.Y;
		}

		/// <summary>
		/// Determines whether two points are different.
		/// </summary>
		/// <param name="a">The first point.</param>
		/// <param name="b">The second point.</param>
		/// <returns>True if X or Y values are different.</returns>
		public static bool operator !=(PointI a, PointI b)
		{
			return !(a == b);
		}

		/// <summary>
		/// An empty point instance.
		/// </summary>
		public static readonly PointI Zero = new PointI(0, 0);

		#endregion
		#region Members

		/// <summary>
		/// Determines whether other object is equal to this point.
		/// </summary>
		/// <param name="obj">The object to compare to the current point.</param>
		public override bool Equals(object obj)
		{
			if (obj is PointI)
			{
				PointI p = (PointI)obj;
				// Reuses the operator so Equals and == can never disagree.
				return this == p;
			}
			else
				return false;
		}
		
		/// <summary>
		/// Returns hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// Points with equal coordinates always get equal hashes; collisions are allowed, for
			// example (50,0) and (0,1) both give 50.
			return X + Y * 50;
		}

		/// <summary>
		/// Returns the point in string form.
		/// </summary>
		/// <returns>The current point in string form.</returns>
		public override string ToString()
		{
			return string.Format("x={0} y={1}", X, Y);
		}

		/// <summary>
		/// Calculates the distance between this point and a given one using the Manhattan distance algorithm.
		/// </summary>
		/// <param name="p">The second point.</param>
		/// <returns>The Manhattan distance between both points.</returns>
		public int ManhDistance(PointI p)
		{
			// For (1,2) and (4,-2) this gives 3 + 4 = 7; very large coordinates can overflow int.
			return Math.Abs(X - p.X) + Math.Abs(Y - p.Y);
		}

		/// <summary>
		/// Gets or sets the X coordinate value.
		/// </summary>
		public int X
		{
			get { return this._x; }
			set { this._x = value; }
		}

		/// <summary>
		/// Gets or sets the Y coordinate value.
		/// </summary>
		public int Y
		{
			get { return this._y; }
			set { this._y = value; }
		}

		/// <summary>
		/// Returns true if both X and Y values are 0.
		/// </summary>
		public bool IsEmpty
		{
			// Zero is a shared mutable instance, so assigning to its X or Y changes what counts as
			// empty everywhere.
			get { return this == Zero; }
		}

		#endregion

		#region Private fields

		private int _x;
		private int _y;

		#endregion
	}
}
