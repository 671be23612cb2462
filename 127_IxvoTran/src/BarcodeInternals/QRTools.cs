using System;

namespace BarcodeInternals
{
	/// <summary>
	/// This is an implementation of a Galois Field over GF(2^8)
	/// </summary>
	static class GaloisField
	{
		#region Fields
		/// <summary>
		/// 285 is binary 1_0001_1101, the degree-8 polynomial used to reduce products that reach
		/// bit 8.
		/// </summary>
		private const int PrimitivePolynomial = 285;
		private static int[] expTable;
		private static int[] logTable;
		private static GaloisPolynomial zeroPolynomial;
		#endregion

		#region Constructors
		/// <summary>
		/// Static constructor
		/// </summary>
		static GaloisField ()
		{
			// Sized 512 so a sum of two logarithms, at most 255 + 255, indexes directly without a
			// modulo 255.
			expTable = new int[512];
			logTable = new int[256];

			int value = 1;
			for (int i = 0; i < 256; i++)
			{
				expTable [i] = value;
				// The value returns to 1 at i = 255, so logTable[1] ends as 255 rather than 0.
				// logTable[0] is never set and stays 0, which is why Multiply and Divide check for
				// zero first.
				logTable [value] = i;

				value <<= 1;
				
				// Reduce as soon as the shift carries into bit 8, keeping every entry in 1..255.
				// For example, 128 << 1 = 256 and 256 ^ 285 = 29.
				if ((value & 256) != 0)
					value ^= PrimitivePolynomial;
			}
			// Powers repeat with period 255, so the upper half mirrors the lower half.
			for (int i = 255; i < 512; i++)
				expTable [i] =
					expTable [i - 255];

			int[] coefficients = { 0 };
			zeroPolynomial = new GaloisPolynomial (coefficients);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the zero polynomial
		/// </summary>
		internal static GaloisPolynomial ZeroPolynomial
		{
			get { return zeroPolynomial; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds two scalar values
		/// </summary>
		/// <remarks>Adding two values over a Galois Field of 2^8 is equal to XORing them</remarks>
		/// <param name="first">The first scalar value</param>
		/// <param name="second">The second scalar value</param>
		/// <returns>The result of the addition</returns>
		internal static int Add (int first, int second)
		{
			return first ^ second;
		}

		/// <summary>
		/// Multiplies two scalar values
		/// </summary>
		/// <param name="first">The first scalar value</param>
		/// <param name="second">The second scalar value</param>
		/// <returns>The result of the multiplication</returns>
		internal static int Multiply (int first, int second)
		{
			if (first == 0 || second == 0)
				return 0;

			return expTable [logTable [first] +
				logTable [second]];
		}

		/// <summary>
		/// Divides one scalar value by another
		/// </summary>
		/// <param name="first">The first scalar value</param>
		/// <param name="second">The second scalar value</param>
		/// <returns>The result of the division</returns>
		internal static int Divide (int first, int second)
		{
			if (second == 0)
				throw new DivideByZeroException ();
			
			if (first == 0)
				return 0;

			// Adding 255 keeps the index non-negative. For example, Divide(2, 2) reads expTable[1
			// + 255 - 1] = expTable[255] = 1.
			return expTable [logTable [first] +
				255 - logTable [second]];
		}

		/// <summary>
		/// Gets a specified power of 2
		/// </summary>
		/// <param name="power">The power</param>
		/// <returns>The corresponding power of 2</returns>
		internal static int Exp (int power)
		{
			// The power is not reduced modulo 255, so it must lie in 0..511. For example, Exp(8) =
			// 29.
			return expTable[power];
		}

		#endregion
	}


	/// <summary>
	/// Represents a 2 dimensional jagged array 
	/// </summary>
	class Grid<T>
	{
		#region Fields
		private T[][] cells;
		private int columnCount;
		private int rowCount;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of the Grid class
		/// </summary>
		/// <param name="columnCount">Width of the array</param>
		/// <param name="rowCount">Height of the array</param>
		public Grid (int columnCount, int rowCount)
		{
			// Storage is row-major: the indexer maps [x, y] to cells[y][x].
			this.cells = new T [rowCount][];
			for (int i = 0; i < rowCount; i++)
				this.cells [i] =
					new T[columnCount];
			
			this.columnCount = columnCount;
			this.rowCount = rowCount;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the width of the array
		/// </summary>
		public int ColumnCount
		{
			get { return columnCount; }
		}

		/// <summary>
		/// Gets the height of the array
		/// </summary>
		public int RowCount
		{
			get { return rowCount; }
		}
		#endregion

		#region Indexers
		/// <summary>
		/// Access elements inside the array
		/// </summary>
		/// <param name="x">The X coordinate</param>
		/// <param name="y">The Y coordinate</param>
		/// <returns>The element specified</returns>
		public T this [int x, int y]
		{
			get { return cells [y][x]; }
			set { cells [y][x] = value; }
		}
		#endregion


		/// <summary>
		/// Gets the instance of the array as a jagged order array
		/// </summary>
		/// <returns>The jagged order array</returns>
		public T[][] Cells
		{ 
			// This returns the live array, so writes through it change the grid.
			get { return cells; }
		}
	}
}
