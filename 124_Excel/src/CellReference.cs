/// <summary>
/// Pairs a zero-based column and row into a value type that prints as a cell name like "A1" and
/// compares by both coordinates. The hash shifts the column into the upper 16 bits and adds the
/// row. The == operator boxes both sides and defers to Equals.
/// </summary>
internal struct CellReference
{
	private int column;
	private int row;

	public CellReference(int column, int row)
	{
		this.column = column;
		this.row = row;
	}

	public override string ToString()
	{
		return string.Format("{0}{1}", ToLetters(column), row + 1);
	}

	public override int GetHashCode()
	{
		return (column << 16) + row;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is CellReference))
			return false;
		CellReference p = (CellReference)obj;
		return row == p.row && column == p.column;
	}

	public static bool operator !=(CellReference point1, CellReference point2)
	{
		return !(point1 == point2);
	}

	public static bool operator ==(CellReference point1, CellReference point2)
	{
		return object.Equals(point1, point2);
	}

	/// <returns>column letters</returns>
	private static string ToLetters(int c)
	{
		string str = "";
		int i = c + 1;

		// Converts the one-based column i to base-26 letters with no zero digit, highest letter
		// first. Column 0 gives i 1 and "A", and column 25 gives "Z". Column 26 gives i 27: j
		// starts at 1 with l 26, which yields "A", then j 0 yields another "A", so the result is
		// "AA".
		for (int j = System.Convert.ToInt32(System.Math.Log(System.Convert.ToDouble(25 * (System.Convert.ToDouble(i) + 1D))) / System.Math.Log(26D)) - 1; j >= 0; j--)
		{
			long l = System.Convert.ToInt64(System.Math.Pow(26D, j + 1) - 1D) / 25L - 1L;
			if (i > l)
				str += (char)((int)((i - l - 1L) / (long)System.Convert.ToInt32(System.Math.Pow(26D, j)) % 26L + 65L));
		}

		return str;
	}

	public int Column
	{
		get
		{
			return column;
		}
	}

	public int Row
	{
		get
		{
			return row;
		}
	}
}
