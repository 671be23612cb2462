/*
 * Converts between plain .NET values and the spreadsheet value types in both directions.
 * ConvertCore backs the four ChangeType entry points and picks an IConvertible method by comparing
 * the target with a fixed type table. It handles null input, non-convertible objects and Text
 * targets separately. The Try variants turn thrown exceptions and Error results into a false
 * return. ToClr unwraps MatrixValue, ArrayValue and scalar wrappers into CLR objects recursively.
 * ToValue goes the other way, wrapping primitives, dates, time spans, booleans and arrays in the
 * matching value classes.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
  internal static class ValueConverter
  {
    private static Type[] KnownTypes;

    static ValueConverter()
    {
      // Slot 0 stays null; ConvertCore compares the target type against fixed slot positions, e.g.
      // slot 14 is double.
      Type[] types = new Type[19];
      types[1] = typeof (object);
      types[2] = typeof (DBNull);
      types[3] = typeof (bool);
      types[4] = typeof (char);
      types[5] = typeof (sbyte);
      types[6] = typeof (byte);
      types[7] = typeof (short);
      types[8] = typeof (ushort);
      types[9] = typeof (int);
      types[10] = typeof (uint);
      types[11] = typeof (long);
      types[12] = typeof (ulong);
      types[13] = typeof (float);
      types[14] = typeof (double);
      types[15] = typeof (Decimal);
      types[16] = typeof (DateTime);
      types[17] = typeof (object);
      types[18] = typeof (string);
      ValueConverter.KnownTypes = types;
    }

    public static object ChangeType(object value, Type type, IFormatProvider provider)
    {
      // Failures surface either as exceptions from IConvertible or as an Error value returned in
      // place of the target type.
      return ValueConverter.ConvertCore(value, type, provider);
    }

    public static bool TryChangeType(object value, Type type, IFormatProvider provider, out object result)
    {
      try
      {
        result = ValueConverter.ConvertCore(value, type, provider);
        // An Error result returns false while result still holds the Error object; only exceptions
        // reset result to null.
        if (result is Error)
          return false;
        return true;
      }
      catch
      {
      }
      result = null;
      return false;
    }

    public static T ChangeType<T>(object value, IFormatProvider provider)
    {
      // The cast throws when ConvertCore returns an Error that cannot be cast to T, e.g.
      // ChangeType<int>(null, provider).
      return (T) ValueConverter.ConvertCore(value, typeof (T), provider);
    }

    public static bool TryChangeType<T>(object value, IFormatProvider provider, out T result)
    {
      try
      {
        object converted = ValueConverter.ConvertCore(value, typeof (T), provider);
        if (converted is Error)
        {
          result = default (T);
          return false;
        }
        result = (T) converted;
        return true;
      }
      catch
      {
      }
      result = default (T);
      return false;
    }

    private static object ConvertCore(object value, Type type, IFormatProvider provider)
    {
      // A missing target type, or a null value for a value type, yields Error.GE instead of
      // throwing; null for a reference type stays null.
      if (type == null)
        return Error.GE;
      if (value == null)
      {
        if (!type.IsValueType)
          return null;
        return Error.GE;
      }
      IConvertible convertible = value as IConvertible;
      // Objects without IConvertible can only become string or Text through ToString, or pass
      // through when already exactly the target type; a subclass of the target still gets
      // Error.GE.
      if (convertible == null)
      {
        if (type == ValueConverter.KnownTypes[18])
          return value.ToString();
        if (type == ValueTypes.TextType)
          return new Text(value.ToString());
        if (value.GetType() != type)
          return Error.GE;
        else
          return value;
      }
      // Each primitive target maps to its IConvertible method, which can throw FormatException,
      // InvalidCastException or OverflowException; e.g. an int 300 converted to byte overflows.
      if (type == ValueConverter.KnownTypes[3])
        return convertible.ToBoolean(provider);
      if (type == ValueConverter.KnownTypes[4])
        return convertible.ToChar(provider);
      if (type == ValueConverter.KnownTypes[5])
        return convertible.ToSByte(provider);
      if (type == ValueConverter.KnownTypes[6])
        return convertible.ToByte(provider);
      if (type == ValueConverter.KnownTypes[7])
        return convertible.ToInt16(provider);
      if (type == ValueConverter.KnownTypes[8])
        return convertible.ToUInt16(provider);
      if (type == ValueConverter.KnownTypes[9])
        return convertible.ToInt32(provider);
      if (type == ValueConverter.KnownTypes[10])
        return convertible.ToUInt32(provider);
      if (type == ValueConverter.KnownTypes[11])
        return convertible.ToInt64(provider);
      if (type == ValueConverter.KnownTypes[12])
        return convertible.ToUInt64(provider);
      if (type == ValueConverter.KnownTypes[13])
        return convertible.ToSingle(provider);
      if (type == ValueConverter.KnownTypes[14])
        return convertible.ToDouble(provider);
      if (type == ValueConverter.KnownTypes[15])
        return convertible.ToDecimal(provider);
      if (type == ValueConverter.KnownTypes[16])
        return convertible.ToDateTime(provider);
      if (type == ValueConverter.KnownTypes[18])
        return convertible.ToString(provider);
      if (type == ValueTypes.TextType)
        return new Text(convertible.ToString(provider));
      // An object target returns the value unchanged; any other type goes through
      // IConvertible.ToType.
      if (type == ValueConverter.KnownTypes[1])
        return value;
      return convertible.ToType(type, provider);
    }

    public static object ToClr(object value)
    {
      if (value == null)
        return null;
      // Matrices and arrays are unwrapped element by element, so nested values become nested
      // object arrays, and a matrix keeps its [Columns, Rows] shape.
      MatrixValue matrix = value as MatrixValue;
      if (matrix != null)
      {
        object[,] objArray = new object[matrix.Columns, matrix.Rows];
        for (int column = 0; column < matrix.Columns; ++column)
        {
          for (int row = 0; row < matrix.Rows; ++row)
            objArray[column, row] = ValueConverter.ToClr(matrix.Value[column, row]);
        }
        return objArray;
      }
      ArrayValue array = value as ArrayValue;
      if (array != null)
      {
        object[] objArray = new object[array.Value.Length];
        for (int index = 0; index < array.Value.Length; ++index)
          objArray[index] = ValueConverter.ToClr(array.Value[index]);
        return objArray;
      }
      // Date, Time and Logical are tested before Numeric, so they keep their own conversion even
      // if they would also pass the Numeric test; anything unmatched is returned unchanged.
      if (value is Date)
        return ((Date) value).TC();
      if (value is Time)
        return ((Time) value).QC();
      if (value is Logical)
        return Logical.RC((Logical) value);
      if (value is Numeric)
        return ((Numeric) value).Value;
      if (value is Text)
        return ((Text) value).Value;
      return value;
    }

    public static Base ToValue(object value)
    {
      // Returns null for char, DBNull and unrecognised objects, so callers must handle a missing
      // value.
      if (value is Base)
        return (Base) value;
      if (value is double)
        return new Number((double) value);
      if (value is string)
        return new Text((string) value);
      if (value is DateTime)
        return new Date((DateTime) value);
      if (value is TimeSpan)
        return new Time((TimeSpan) value);
      if (value is bool)
        return new Logical((bool) value);
      if (value is char || value is DBNull)
        return null;
      if (value is IConvertible)
        return new Number(((IConvertible) value).ToDouble(null));
      if (value is Array)
      {
        Array array = (Array) value;
        // One-dimensional arrays become ArrayValue; every other rank is read as two-dimensional.
        if (array.Rank == 1)
        {
          Base[] items = new Base[array.Length];
          for (int index = 0; index < array.Length; ++index)
            items[index] = ValueConverter.ToValue(array.GetValue(index));
          return new ArrayValue((IEnumerable<Base>) items);
        }
        Base[,] data = new Base[array.GetLength(0), array.GetLength(1)];
        for (int index1 = 0; index1 < array.GetLength(0); ++index1)
        {
          for (int index2 = 0; index2 < array.GetLength(1); ++index2)
            data[index1, index2] = ValueConverter.ToValue(array.GetValue(index1, index2));
        }
        return new MatrixValue(data);
      }
      return null;
    }
  }
}
