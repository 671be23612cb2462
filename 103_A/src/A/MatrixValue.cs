/*
 * Wraps a two-dimensional value grid, keeping the array it is given rather than a copy. It refuses
 * ordering comparisons, converts to itself and shows its top-left element as text.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace A
{
  internal class MatrixValue : Base
  {
    /// <summary>
    /// Default is a 1-by-1 grid holding Number.J.
    /// </summary>
    public static readonly MatrixValue Default = new MatrixValue(new Base[1, 1]
    {
      {
        Number.J
      }
    });
    private Base[,] values;

    public MatrixValue(Base[,] values)
    {
      this.values = values;
    }

    protected override int CompareTo(object obj)
    {
      throw new InvalidOperationException();
    }

    protected override Base OH(IFormatProvider provider)
    {
      return this;
    }

    public override string ToString(string format, IFormatProvider formatProvider)
    {
      if (this.values.Length == 0)
        return string.Empty;
      return this.values[0, 0].ToString(format, formatProvider);
    }

    public Base[,] Value
    {
      get
      {
        return this.values;
      }
    }

    /// <summary>
    /// Columns reads dimension 0 and Rows reads dimension 1, so the [n,1] grid from ArrayValue.OH
    /// reports n columns and one row.
    /// </summary>
    public int Columns
    {
      get
      {
        return this.values.GetLength(0);
      }
    }

    public int Rows
    {
      get
      {
        return this.values.GetLength(1);
      }
    }
  }
}
