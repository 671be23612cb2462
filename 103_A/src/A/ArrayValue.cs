/*
 * Holds a one-dimensional sequence of values, copied into a new array at construction. Its text
 * form is its first element, and it refuses ordering comparisons. OH reshapes it into a
 * single-column MatrixValue, while BH returns it unchanged.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
  internal class ArrayValue : Base
  {
    private Base[] values;

    public ArrayValue(IEnumerable<Base> items)
    {
      this.values = items.ToArray<Base>();
    }

    public Base[] Value
    {
      get
      {
        return this.values;
      }
    }

    public int Length
    {
      get
      {
        return this.values.Length;
      }
    }

    /// <summary>
    /// Shared zero-length instance; ToString on it yields an empty string.
    /// </summary>
    public static readonly ArrayValue Empty = new ArrayValue(new Base[0]);

    protected override int CompareTo(object obj)
    {
      throw new InvalidOperationException();
    }

    public override string ToString(string format, IFormatProvider formatProvider)
    {
      if (this.values.Length == 0)
        return string.Empty;
      return this.values[0].ToString(format, formatProvider);
    }

    protected override Base OH(IFormatProvider provider)
    {
      // Elements fill dimension 0 and dimension 1 has size one, e.g. three items give a [3,1]
      // grid.
      Base[,] matrix = new Base[this.values.Length, 1];
      for (int index = 0; index < this.values.Length; ++index)
        matrix[index, 0] = this.values[index];
      return new MatrixValue(matrix);
    }

    protected override Base BH(IFormatProvider provider)
    {
      return this;
    }
  }
}
