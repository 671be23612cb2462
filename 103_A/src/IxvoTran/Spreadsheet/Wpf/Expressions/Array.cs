/*
 * Wraps a rectangular grid of Base cells as a single expression value; it cannot be ordered, stays
 * as it is when references are resolved, and prints as its top-left cell.
 */
using System;
using SD = System.Diagnostics;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Custom 2D array value to represent user input results.
/// </summary>
internal class Array : Base
{
    /// <summary>
    /// One-by-one grid holding Number.Zero.
    /// </summary>
    public static readonly Array Default = new Array(new Base[,] { { Number.Zero } });

    public Array(Base[,] value)
    {
        this.value = value;
    }

    private Base[,] value;

    protected override int CompareTo(object obj)
    {
        throw new InvalidOperationException();
    }

    protected override Base ConvertToNonreference(IFormatProvider provider)
    {
        return this;
    }

    public override string ToString(string format, IFormatProvider formatProvider)
    {
        // An empty grid prints as an empty string; otherwise only cell [0, 0] is shown.
        if (value.Length == 0)
        {
            return string.Empty;
        }
        return value[0, 0].ToString(format, formatProvider);
    }

    public Base[,] Value
    {
        get { return value; }
    }

    public int Columns
    {
        get { return value.GetLength(0); }
    }

    public int Rows
    {
        get { return value.GetLength(1); }
    }
}
}
