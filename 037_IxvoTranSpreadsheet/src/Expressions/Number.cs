using System;
using System.CodeDom;


namespace IxvoTran.Spreadsheet.Expressions
{
  /// <summary>
  /// Represents a numeric constants.
  /// </summary>
  [Serializable]
  internal class Number : Numeric
  {
    /// <summary>
    /// A Number with value 0
    /// </summary>
    public static readonly Number Zero = new Number(0);

    /// <summary>
    /// A Number with value 1
    /// </summary>
    public static readonly Number One = new Number(1);

    /// <summary>
    /// A Number with value -1
    /// </summary>
    public static readonly Number MinusOne = new Number(-1);

    /// <summary>
    /// A Number with value NaN
    /// </summary>
    public static readonly Number NaN = new Number(Double.NaN);

    /// <summary>
    /// A Number with value positive infinity
    /// </summary>
    public static readonly Number PositiveInfinity = new Number(Double.PositiveInfinity);

    /// <summary>
    /// A Number with value negative infinity
    /// </summary>
    public static readonly Number NegativeInfinity = new Number(Double.NegativeInfinity);

    /// <summary>
    /// A Number with value PI
    /// </summary>
    public static readonly Number PI = new Number(Math.PI);

    public Number(double value) : base(value)
    {
    }

    public override string ToString(string format, IFormatProvider formatProvider)
    {
      // A null format becomes the empty string, which double.ToString treats as the general
      // format.
      if (format == null)
        format = "";
      return Value.ToString(format, formatProvider);
    }

    protected override Base ToNumber(IFormatProvider provider)
    {
      // Overrides Numeric's version to return this instead of allocating an equal Number.
      return this;
    }

    public bool IsZero
    {
      get { return Util.IsZero(Value); }
    }

    public bool IsNaN
    {
      // Double.IsNaN is needed because NaN == NaN is false, and so is Equals between two NaN
      // values.
      get { return Double.IsNaN(Value); }
    }
  }
}
