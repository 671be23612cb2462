using System;


namespace IxvoTran.Spreadsheet.Expressions
{
  /**
	 * The base class of all data types. 
	 */
  [Serializable]
  internal abstract class Base : IEquatable<Base>, IComparable<Base>, IComparable, IConvertible, IFormattable
  {
    #region Constructor

    /**
		 * Default constructor. To be used by sub classes.
		 */
    protected Base()
    {
    }


    #endregion


    #region Comparison

    /**
		 * Comparison method.
		 */
    public bool Equals(Base other)
    {
      // Forwards to the virtual Equals(object), so a subclass only needs to override that one
      // method for IEquatable and object equality to agree. A null argument is passed through
      // unchanged.
      return Equals((object) other);
    }

    /**
		 * Calculates the implementation's comparisson opertator.
		 * If it is not implemented the inverse of the object's comparison function is used.
		 * @return if this has been implemented either -1, 0, or 1 is returned depending on whether obj is less than, equal to, or greater than the present object, otherwise the result of <code>obj.CompareTo(this)</code> is returned.
		 */
    protected abstract int CompareTo(object obj);

    /// <summary>
    /// The generic and non-generic interface members both route to the single protected CompareTo,
    /// so sorting through either interface gives the same order.
    /// </summary>
    int IComparable<Base>.CompareTo(Base a)
    {
      return CompareTo(a);
    }

    /// <summary>
    /// Explicit implementation keeps CompareTo off the public surface of every value type. Callers
    /// reach it only through the interface.
    /// </summary>
    int IComparable.CompareTo(object a)
    {
      return CompareTo(a);
    }


    #endregion


    #region Formatting

    /**
		 * Formats the value using the specified format and format provider.
		 */
    public abstract string ToString(string format, IFormatProvider formatProvider);


    #endregion


    #region Conversion

    /**
		 * Signals the IConvertible implementation.
		 * @return Returns the DataTypeCode for this Base.
		 */
    TypeCode IConvertible.GetTypeCode()
    {
      // Reporting Object rather than a primitive code means Convert.ChangeType uses ToType for any
      // target that is not a CLR primitive. Primitive targets still go to the typed To* members
      // below.
      return TypeCode.Object;
    }

    /// <summary>
    /// Each target is matched by exact equality, so the order of the tests has no effect on the
    /// result. A type deriving from one of these kinds but not listed falls through to the final
    /// Error.
    /// </summary>
    object IConvertible.ToType(Type a, IFormatProvider b)
    {
      // Convert to most specialized type
      if (a == Types.Base)
        return this;
      if (a == Types.Number)
        return ToNumber(b);
      if (a == Types.Date)
        return ToDate(b);
      if (a == Types.Time)
        return ToTime(b);
      if (a == Types.Logical)
        return ToLogical(b);
      if (a == Types.Percent)
        return ToPercent(b);
      if (a == Types.Currency)
        return ToCurrency(b);
      if (a == Types.Numeric)
        return ToNumeric(b);
      if (a == Types.Text)
        return ToText(b);
      if (a == Types.Error)
        return ToError(b);
      if (a == Types.Blank)
        return ToBlank(b);
      if (a == Types.Reference)
        return ToReference(b);
      if (a == Types.Matrix)
        return ToMatrix(b);
      if (a == Types.Sequence)
        return ToSequence(b);
      // An unrecognised target yields the engine's Error value instead of throwing
      // InvalidCastException, so formula evaluation keeps going.
      return Error.Value;
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    bool IConvertible.ToBoolean(IFormatProvider a)
    {
      // Explicit interface members cannot be overridden, so each one delegates to a protected
      // virtual method that subclasses override instead.
      return ToBoolean(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    byte IConvertible.ToByte(IFormatProvider a)
    {
      return ToByte(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    char IConvertible.ToChar(IFormatProvider a)
    {
      return ToChar(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    DateTime IConvertible.ToDateTime(IFormatProvider a)
    {
      return ToDateTime(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    decimal IConvertible.ToDecimal(IFormatProvider a)
    {
      return ToDecimal(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    double IConvertible.ToDouble(IFormatProvider a)
    {
      return ToDouble(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    short IConvertible.ToInt16(IFormatProvider a)
    {
      return ToInt16(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    int IConvertible.ToInt32(IFormatProvider a)
    {
      return ToInt32(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    long IConvertible.ToInt64(IFormatProvider a)
    {
      return ToInt64(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    sbyte IConvertible.ToSByte(IFormatProvider a)
    {
      return ToSByte(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    float IConvertible.ToSingle(IFormatProvider a)
    {
      return ToSingle(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    string IConvertible.ToString(IFormatProvider a)
    {
      // Resolves to the protected ToString(IFormatProvider), not to object.ToString() or the
      // public ToString(string, IFormatProvider) overload.
      return ToString(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    ushort IConvertible.ToUInt16(IFormatProvider a)
    {
      return ToUInt16(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    uint IConvertible.ToUInt32(IFormatProvider a)
    {
      return ToUInt32(a);
    }

    /**
		 * Returns the result of evaluating this as type argument. 
     * See Value.EvaluateAs(Type, IFormatProvider)
		 */
    ulong IConvertible.ToUInt64(IFormatProvider a)
    {
      return ToUInt64(a);
    }





    /**
		 * Implementation of the conversion to Number.
     * If the implementing type cannot be converted to a number Error shold be returned.
     * Override this function to implement this funtionality.
		 */
    protected virtual Base ToNumber(IFormatProvider provider)
    {
      // Conversions to engine value kinds report failure as an Error value, while the CLR
      // conversions further down throw InvalidCastException. An override must keep to the failure
      // style of the method it replaces.
      return Error.Value;
    }

    /**
		 * Implementation of the conversion to Date.
 		 * If the implementing type cannot be converted to a date Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToDate(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
		 * Implementation of the conversion to Time.
 		 * If the implementing type cannot be converted to a time Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToTime(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Logical.
 		 * If the implementing type cannot be converted to a Logical Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToLogical(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Percent.
 		 * If the implementing type cannot be converted to a Percent Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToPercent(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Currency.
 		 * If the implementing type cannot be converted to a Currency Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToCurrency(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Numeric.
 		 * If the implementing type cannot be converted to a Numeric Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToNumeric(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Text.
 		 * If the implementing type cannot be converted to Text Error shold be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToText(IFormatProvider provider)
    {
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Error.
     * Only the error type extends from Error.
     */
    protected virtual Base ToError(IFormatProvider provider)
    {
      // Every kind except the error type keeps this default, so converting a non-error value to
      // Error yields the shared Error value.
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Blank.
     * Only the blank type extends from Blank.
     */
    protected virtual Base ToBlank(IFormatProvider provider)
    {
      // Same default as ToError: only the blank type is expected to override this.
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Reference.
     * Only the reference type extends from Reference.
     */
    protected virtual Base ToReference(IFormatProvider provider)
    {
      // Same default as ToError: only the reference type is expected to override this.
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Matrix.
     * If the implementing type is not able to be converted into a matrix a error shoud be returned, otherwise a Matrix containing the value or a projected value is to be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToMatrix(IFormatProvider provider)
    {
      // An override is expected to wrap or project the value into a Matrix, as Numeric does with a
      // 1x1 matrix.
      return Error.Value;
    }

    /**
     * Implementation of the conversion to Sequence.
     * If the implementing type is not able to be converted into a sequence a error shoud be returned, otherwise a Sequence containing the value or a projected value is to be returned.
     * Override this function to implement this funtionality.
     */
    protected virtual Base ToSequence(IFormatProvider provider)
    {
      // An override is expected to wrap or project the value into a Sequence, as Numeric does with
      // a one-element sequence.
      return Error.Value;
    }





    /**
		 * Implementation of the conversion to bool.
     * If the implementing type cannot be converted to a bool an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual bool ToBoolean(IFormatProvider provider)
    {
      // The CLR conversions signal failure by throwing, matching the IConvertible contract.
      // Convert.ChangeType and similar callers depend on that.
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to byte.
 		 * If the implementing type cannot be converted to a byte an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual byte ToByte(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to char.
 		 * If the implementing type cannot be converted to a char an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual char ToChar(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to DateTime.
 		 * If the implementing type cannot be converted to a DateTime an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual DateTime ToDateTime(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to decimal.
 		 * If the implementing type cannot be converted to a decimal an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual decimal ToDecimal(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to double.
 		 * If the implementing type cannot be converted to a double an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual double ToDouble(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to short.
 		 * If the implementing type cannot be converted to a short an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual short ToInt16(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to int.
 		 * If the implementing type cannot be converted to a int an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual int ToInt32(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to long.
 		 * If the implementing type cannot be converted to a long an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual long ToInt64(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to sbyte.
 		 * If the implementing type cannot be converted to a sbyte an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual sbyte ToSByte(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to float.
 		 * If the implementing type cannot be converted to a float an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual float ToSingle(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to string.
 		 * If the implementing type cannot be converted to a string an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual string ToString(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to ushort.
 		 * If the implementing type cannot be converted to a ushort an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual ushort ToUInt16(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to uint.
 		 * If the implementing type cannot be converted to a uint an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual uint ToUInt32(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }

    /**
		 * Implementation of the conversion to ulong.
 		 * If the implementing type cannot be converted to a ulong an exception of type InvalidCastException must be thrown.
     * Override this function to implement this funtionality.
		 */
    protected virtual ulong ToUInt64(IFormatProvider provider)
    {
      throw new InvalidCastException();
    }


    #endregion




  }


}
