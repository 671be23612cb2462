using System;


namespace IxvoTran.Spreadsheet.Expressions
{
  /// <summary>
  /// Numeric class is parrent for the spacial cases of numbers.
  /// </summary>
  [Serializable]
  internal abstract class Numeric : Base
  {
    #region Construction

    /// <summary>
    /// This is the single stored magnitude for every Numeric subclass. It is assigned only in the
    /// constructor, so instances are immutable.
    /// </summary>
    private double value;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="value">the value of the Numeric</param>
    protected Numeric(double value)
    {
      this.value = value;
    }

    #endregion

    #region Utility


    /// <summary>
    /// Returns the string representation of the Numeric.
    /// </summary>
    /// <returns>The represented value formatted with the current culture.</returns>
    public override string ToString()
    {
      // Uses the current culture. ToString(IFormatProvider) and ToText use the supplied provider
      // instead, so the two can produce different strings for the same value.
      return value.ToString();
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>A hash code for the Numeric.</returns>
    public override int GetHashCode()
    {
      // Hashes only the double, matching Equals, which also ignores the concrete subclass.
      return value.GetHashCode();
    }

    /// <summary>
    /// Determines if this instance is equal to object obj.
    /// </summary>
    /// <param name="obj">the object to compare with</param>
    /// <returns>true if the objects are equal, otherwise false</returns>
    public override bool Equals(object obj)
    {
      // Only the stored double is compared, so two different Numeric subclasses holding the same
      // number are equal. NaN never equals anything here, itself included, because == on double is
      // false for NaN.
      return obj is Numeric && ((Numeric) obj).value == value;
    }


    #endregion

    #region Conversion

    /// <summary>
    /// Implementation of the comparisson function.
    /// </summary>
    /// <param name="obj">this object is compared to obj</param>
    /// <returns>0 if they are equal. 1 in case if this is greater then obj, -1 in case obj is greater than this</returns>
    protected override int CompareTo(object obj)
    {
      // A non-Numeric argument, null included, throws ArgumentException. Comparing mixed value
      // kinds must be resolved before this point.
      if (!(obj is Numeric))
        throw new ArgumentException();
      // double.CompareTo treats NaN as equal to NaN and orders it below every other value. This
      // differs from the == used by Equals.
      return value.CompareTo(((Numeric) obj).value);
    }

    /// <summary>
    /// Implementation of the conversion to Number
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a number representing this instance</returns>
    protected override Base ToNumber(IFormatProvider provider)
    {
      // Always allocates a new Number, even for a Number. Number overrides this method to return
      // itself.
      return new Number(value);
    }

    /// <summary>
    /// Implementation of the conversion to Date.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Date representing this instance</returns>
    protected override Base ToDate(IFormatProvider provider)
    {
      // The raw double is passed through unchanged. ToDateTime below reads the same double as a
      // day count from Date.Epoch.
      return new Date(value);
    }

    /// <summary>
    /// Implementation of the conversion to Time.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Time representing this instance</returns>
    protected override Base ToTime(IFormatProvider provider)
    {
      return new Time(value);
    }

    /// <summary>
    /// Implementation of the conversion to Logical.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Logical representing this instance</returns>
    protected override Base ToLogical(IFormatProvider provider)
    {
      return new Logical(value);
    }

    /// <summary>
    /// Implementation of the conversion to Percent.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Percent representing this instance</returns>
    protected override Base ToPercent(IFormatProvider provider)
    {
      return new Percent(value);
    }

    /// <summary>
    /// Implementation of the conversion to Currency.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Currency representing this instance</returns>
    protected override Base ToCurrency(IFormatProvider provider)
    {
      return new Currency(value);
    }

    /// <summary>
    /// Implementation of the conversion to Numeric.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Numeric representing this instance</returns>
    protected override Base ToNumeric(IFormatProvider provider)
    {
      // Already numeric, so the same instance is returned rather than a copy.
      return this;
    }

    /// <summary>
    /// Implementation of the conversion to Text.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a Text representing this instance</returns>
    protected override Base ToText(IFormatProvider provider)
    {
      // Formats with the given provider. With a null provider, double.ToString falls back to the
      // current culture.
      return new Text(value.ToString(provider));
    }

    protected override Base ToMatrix(IFormatProvider provider)
    {
      // Wraps this instance as a 1x1 matrix so a scalar can be used wherever a matrix is expected.
      return new Matrix(new Base[,] {{this}});
    }

    protected override Base ToSequence(IFormatProvider provider)
    {
      // Wraps this instance as a one-element sequence.
      return new Sequence(new Base[] {this});
    }

    /// <summary>
    /// Implementation of the conversion to bool.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a bool representing this instance</returns>
    protected override bool ToBoolean(IFormatProvider provider)
    {
      // Any value that Util.IsZero does not treat as zero is true, including negatives.
      return !Util.IsZero(value);
    }

    /// <summary>
    /// Implementation of the conversion to byte.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a byte representing this instance</returns>
    protected override byte ToByte(IFormatProvider provider)
    {
      // Integral casts from double truncate toward zero: 3.9 gives 3 and -3.9 gives -3. In an
      // unchecked context, NaN or an out-of-range value produces an unspecified result instead of
      // an exception.
      return (byte) value;
    }

    /// <summary>
    /// Implementation of the conversion to char.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a char representing this instance</returns>
    protected override char ToChar(IFormatProvider provider)
    {
      // Truncates to a UTF-16 code unit. The out-of-range behaviour is the same as for the integer
      // casts.
      return (char) value;
    }

    /// <summary>
    /// Implementation of the conversion to DateTime.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a DateTime representing this instance</returns>
    protected override DateTime ToDateTime(IFormatProvider provider)
    {
      // The value counts days from Date.Epoch, and its fraction is the time of day: 1.5 gives
      // Epoch plus one day and twelve hours. AddDays rounds to the nearest millisecond and throws
      // ArgumentOutOfRangeException when the result leaves the DateTime range.
      return Date.Epoch.AddDays(value);
    }

    /// <summary>
    /// Implementation of the conversion to decimal.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a decimal representing this instance</returns>
    protected override decimal ToDecimal(IFormatProvider provider)
    {
      // Unlike the integer casts, a double-to-decimal cast always checks its range. NaN,
      // infinities and magnitudes beyond decimal's range throw OverflowException.
      return (decimal) value;
    }
    
    /// <summary>
    /// Implementation of the conversion to double.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a double representing this instance</returns>
    protected override double ToDouble(IFormatProvider provider)
    {
      return value;
    }

    /// <summary>
    /// Implementation of the conversion to short.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a short representing this instance</returns>
    protected override short ToInt16(IFormatProvider provider)
    {
      return (short) value;
    }

    /// <summary>
    /// Implementation of the conversion to int.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns an int representing this instance</returns>
    protected override int ToInt32(IFormatProvider provider)
    {
      return (int) value;
    }

    /// <summary>
    /// Implementation of the conversion to long.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a long representing this instance</returns>
    protected override long ToInt64(IFormatProvider provider)
    {
      return (long) value;
    }

    /// <summary>
    /// Implementation of the conversion to sbyte.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a sbyte representing this instance</returns>
    protected override sbyte ToSByte(IFormatProvider provider)
    {
      return (sbyte) value;
    }

    /// <summary>
    /// Implementation of the conversion to float.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a float representing this instance</returns>
    protected override float ToSingle(IFormatProvider provider)
    {
      // Narrowing loses precision. Values beyond float's range become infinity rather than
      // throwing.
      return (float) value;
    }

    /// <summary>
    /// Implementation of the conversion to string.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a string representing this instance</returns>
    protected override string ToString(IFormatProvider provider)
    {
      // Produces the same text as ToText, minus the Text wrapper.
      return value.ToString(provider);
    }

    /// <summary>
    /// Implementation of the conversion to ushort.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a ushort representing this instance</returns>
    protected override ushort ToUInt16(IFormatProvider provider)
    {
      return (ushort) value;
    }

    /// <summary>
    /// Implementation of the conversion to uint.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a uint representing this instance</returns>
    protected override uint ToUInt32(IFormatProvider provider)
    {
      return (uint) value;
    }

    /// <summary>
    /// Implementation of the conversion to ulong.
    /// </summary>
    /// <param name="provider">An implementation of IFormatProvider used to specify culture-specific formatting info.</param>
    /// <returns>returns a ulong representing this instance</returns>
    protected override ulong ToUInt64(IFormatProvider provider)
    {
      // A negative or NaN value cast to an unsigned type gives an unspecified result in an
      // unchecked context.
      return (ulong) value;
    }


    #endregion


    #region Operators

    /// <summary>
    /// Unary plus operator. Implements the unary operator for the addition operation.
    /// </summary>
    /// <param name="n">the operand</param>
    /// <returns>returns n</returns>
    public static Numeric operator +(Numeric n)
    {
      // Returns the same instance, so unary plus preserves the operand's subclass. Every other
      // arithmetic operator returns a plain Number.
      return n;
    }

    /// <summary>
    /// Plus operator, Implements the addition operation for the represented values.
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>returns a Number representing the sum of the values</returns>
    public static Number operator +(Numeric n1, Numeric n2)
    {
      // Whatever subclass the operands are, the result is a plain Number. The kind of the operands
      // is not carried over.
      return new Number(n1.value + n2.value);
    }

    /// <summary>
    /// Increment operator. Implements the increment operation for the Numeric value
    /// </summary>
    /// <param name="n">the operand</param>
    /// <returns>returns a Number representing the summ of n and 1</returns>
    public static Number operator ++(Numeric n)
    {
      return new Number(n.value + 1);
    }

    /// <summary>
    /// Unary minus operator. Implements the unary operator for the substraction operation.
    /// </summary>
    /// <param name="n">the operand</param>
    /// <returns>returns a negative value of n</returns>
    public static Number operator -(Numeric n)
    {
      return new Number(-n.value);
    }

    /// <summary>
    /// Minus operator. Implementst the substraction operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>returns a representing the difference the represented values</returns>
    public static Number operator -(Numeric n1, Numeric n2)
    {
      return new Number(n1.value - n2.value);
    }

    /// <summary>
    /// Decrement operator. Implements the decrement operation for the Numeric value
    /// </summary>
    /// <param name="n">the operand</param>
    /// <returns>returns a Number representing the n minus 1</returns>
    public static Number operator --(Numeric n)
    {
      return new Number(n.value - 1);
    }

    /// <summary>
    /// Multiplication operator. Implements the multiplication operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>returns a Number representing the product of the represented values</returns>
    public static Number operator *(Numeric n1, Numeric n2)
    {
      return new Number(n1.value * n2.value);
    }

    /// <summary>
    /// Division operator. Implements the division operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>returns a Number representing the result of the division of the represented values</returns>
    public static Number operator /(Numeric n1, Numeric n2)
    {
      // Follows IEEE rules without throwing: 1/0 gives +Infinity and 0/0 gives NaN. Callers must
      // map these to an engine error themselves.
      return new Number(n1.value / n2.value);
    }

    /// <summary>
    /// Module operator. Implements the module operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>returns a Number representing the module of the represented values</returns>
    public static Number operator %(Numeric n1, Numeric n2)
    {
      // The C# floating remainder takes the sign of the dividend: -7 % 3 gives -1 and 7 % -3 gives
      // 1. x % 0 gives NaN.
      return new Number(n1.value % n2.value);
    }

    /// <summary>
    /// Exponent operator. Implements the exponent operation for the Numeric value
    /// </summary>
    /// <param name="n1">the base</param>
    /// <param name="n2">the exponent</param>
    /// <returns>returns a Number representing the result of the exponentiation</returns>
    public static Number operator ^(Numeric n1, Numeric n2)
    {
      // Here ^ means power, not XOR: 2 ^ 3 gives 8. C# still gives ^ lower precedence than + and
      // *, so in C# code 1 + 2 ^ 3 parses as (1 + 2) ^ 3 and needs parentheses. A negative base
      // with a fractional exponent gives NaN.
      return new Number(Math.Pow(n1.value, n2.value));
    }

    /// <summary>
    /// Equal operator. Implements the equality operation for the Numeric value.
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if n1 equals n2</returns>
    public static bool operator ==(Numeric n1, Numeric n2)
    {
      // Object.Equals returns true for two nulls and false for one null, then calls the virtual
      // Equals. This avoids recursing into == on null checks.
      return Object.Equals(n1, n2);
    }

    /// <summary>
    /// NotEqual operator. Implements the inequality operation for the Numeric value.
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if n1 is diferent from n2</returns>
    public static bool operator !=(Numeric n1, Numeric n2)
    {
      return !Object.Equals(n1, n2);
    }

    /// <summary>
    /// Less operator. Implements the less than operation for the Numeric value.
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if the value of n1 is less than the value of n2</returns>
    public static bool operator <(Numeric n1, Numeric n2)
    {
      // The relational operators dereference both operands, so a null operand throws
      // NullReferenceException. Every comparison involving NaN is false, so !(a < b) does not
      // imply a >= b.
      return n1.value < n2.value;
    }

    /// <summary>
    /// LessOrEqual operator. Implements the less or equel operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if the value of n1 is less or eqal to the value of n2</returns>
    public static bool operator <=(Numeric n1, Numeric n2)
    {
      return n1.value <= n2.value;
    }

    /// <summary>
    /// Greater operator. Implements the greater operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if the values of the operand n1 is greater than the value of the operend n2, otherwise false</returns>
    public static bool operator >(Numeric n1, Numeric n2)
    {
      return n1.value > n2.value;
    }
    
    /// <summary>
    /// GreaterOrEqual operator. Implements the greater or equal operation for the Numeric value
    /// </summary>
    /// <param name="n1">left operand</param>
    /// <param name="n2">right operand</param>
    /// <returns>true if the values of the operand n1 is greater or equel than the value of the operend n2, otherwise false</returns>
    public static bool operator >=(Numeric n1, Numeric n2)
    {
      return n1.value >= n2.value;
    }

    #endregion

    public double Value
    {
      // Read-only view of the stored double. Nothing in this class changes it after construction,
      // which lets shared instances such as Number.Zero be reused.
      get { return value; }
    }
  }
}
