using System;

namespace IxvoTran.Geometry2D
{
	// Stands in no WPF file (the routing grid files, Maze.cs, RouteGrid.cs and PathRouter.cs, and
	// the obfuscated routers name it in this namespace). 139 has a point of the same shape in
	// namespace IxvoTran.Diagramming (Diagramming/PointI.cs), which the WPF code does not import.
	/// <summary>
	/// A cell of a routing grid: a column and a row index.
	/// </summary>
	public struct PointI : IEquatable<PointI>
	{
		/// <summary>The column index.</summary>
		public int X;

		/// <summary>The row index.</summary>
		public int Y;

		/// <summary>
		/// Initializes a new point at the specified column and row.
		/// </summary>
		public PointI(int x, int y)
		{
			X = x;
			Y = y;
		}

		/// <summary>Returns whether both points name the same cell.</summary>
		public bool Equals(PointI other)
		{
			return X == other.X && Y == other.Y;
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			return obj is PointI && Equals((PointI)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return unchecked(X * 397 ^ Y);
		}

		/// <summary>Returns whether both points name the same cell.</summary>
		public static bool operator ==(PointI a, PointI b)
		{
			return a.Equals(b);
		}

		/// <summary>Returns whether the points name different cells.</summary>
		public static bool operator !=(PointI a, PointI b)
		{
			return !a.Equals(b);
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return "{" + X + ", " + Y + "}";
		}
	}
}
