using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// PointI structure.
	/// </summary>
	public struct PointI
	{
		public int X;
		public int Y;
		
		public PointI (int X, int Y)
		{
			this.X = X;
			this.Y = Y;
		}

		/// <summary>
		/// Converts PointI to Point.
		/// </summary>
		/// <returns>Point Object.</returns>
		public Point ToPoint ()
		{
			// Widening int to double is exact, so no precision is lost in the conversion.
			return new Point (X, Y);
		}

		public override string ToString()
		{
			// This formats as {X, Y}; for example, X = 3 and Y = -4 prints {3, -4}.
			return "{" + X + ", " + Y + "}";
		}
	}
}
