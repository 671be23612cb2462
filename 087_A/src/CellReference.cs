/*
 * Holds a zero-based column and row and renders them as an A1-style name, so column 26, row 0
 * gives "AA1"; equality and hashing use both fields, so values can serve as dictionary keys.
 */
using System;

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
        return string.Format("{0}{1}", GetString(column), row + 1);
    }

    public override int GetHashCode()
    {
        // Column goes in the high bits, so column 1, row 2 gives 65538.
        return (column << 16) + row;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is CellReference))
            return false;

        CellReference that = (CellReference)obj;
        return this.row == that.row && 
            this.column == that.column;
    }

    public static bool operator !=(CellReference left, CellReference right)
    {
        return !(left == right);
    }

    public static bool operator ==(CellReference left, CellReference right)
    {
        return object.Equals(left, right);
    }

    private static string GetString(int value)
    {
        string result = "";
        
        int idx = value + 1;
        // n is the letter count minus one, but Convert.ToInt32 rounds, so it can come out one too
        // high: idx 26 gives n = 1, and the offset check below then skips that place, leaving "Z".
        int n = Convert.ToInt32(Math.Log(Convert.ToDouble(25 * (Convert.ToDouble(idx) + 1))) / Math.Log(26)) - 1;

        for (int i = n; i >= 0; i--)
        {
            // offset counts the names shorter than i+1 letters, such as 26 for i = 1; idx 27
            // exceeds it and gives (27-26-1)/26 = 0, "A", then "A" again at i = 0, making "AA".
            Int64 offset = Convert.ToInt64(Math.Pow(26, i + 1) - 1) / 25 - 1;
            if (idx > offset)
            {
                char digit = (char)((idx - offset - 1) / Convert.ToInt32(Math.Pow(26, i)) % 26 + 'A');
                result += digit;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the 'Column' property value.
    /// </summary>
    public int Column
    {
        get { return column; }
    }

    /// <summary>
    /// Gets the 'Row' property value.
    /// </summary>
    public int Row
    {
        get { return row; }
    }
}
