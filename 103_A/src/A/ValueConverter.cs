/*
 * Converts values between plain .NET types and spreadsheet expression objects. ChangeType and
 * TryChangeType route every request through ChangeTypeCore. That method reports an impossible
 * conversion either by returning Error.CQ or by letting an IConvertible method throw. The
 * ChangeType variants pass exceptions on, while the Try variants turn both outcomes into false.
 * ToClrValue unwraps expressions into numbers, strings, nulls and nested arrays, and ToExpression
 * wraps CLR values and arrays in expression objects.
 */
namespace A
{
    using System;
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    internal static class ValueConverter
    {
        /// <summary>
        /// ChangeTypeCore looks target types up by position in this array: indexes 3 to 16 and 18
        /// select the matching IConvertible method, and index 1 returns the value unchanged.
        /// </summary>
        private static Type[] knownTypes = new Type[19] {
            null,
            typeof(object),
            typeof(DBNull),
            typeof(bool),
            typeof(char),
            typeof(sbyte),
            typeof(byte),
            typeof(short),
            typeof(ushort),
            typeof(int),
            typeof(uint),
            typeof(long),
            typeof(ulong),
            typeof(float),
            typeof(double),
            typeof(decimal),
            typeof(DateTime),
            typeof(object),
            typeof(string)
        };
        public static object ChangeType(object value, Type type, IFormatProvider provider) => ValueConverter.ChangeTypeCore(value, type, provider);

        /// <summary>
        /// When the conversion yields Error.CQ, result keeps that error object while the method
        /// returns false; only an exception resets result to null.
        /// </summary>
        public static bool TryChangeType(object value, Type type, IFormatProvider provider, out object result)
        {
            try
            {
                result = ValueConverter.ChangeTypeCore(value, type, provider);
                return !(result is IxvoTran.Spreadsheet.Wpf.Expressions.Error);
            }
            catch
            {
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Exceptions propagate, and an Error result fails the cast to T with InvalidCastException
        /// unless T can hold it, as object can.
        /// </summary>
        public static T ChangeType<T>(object value, IFormatProvider provider) => (T)ValueConverter.ChangeTypeCore(value, typeof(T), provider);

        /// <summary>
        /// Unlike the non-generic overload, an Error result is replaced by default(T) before
        /// returning false.
        /// </summary>
        public static bool TryChangeType<T>(object value, IFormatProvider provider, out T result)
        {
            try
            {
                object converted = ValueConverter.ChangeTypeCore(value, typeof(T), provider);
                if (converted is IxvoTran.Spreadsheet.Wpf.Expressions.Error)
                {
                    result = default(T);
                    return false;
                }
                result = (T)converted;
                return true;
            }
            catch
            {
            }
            result = default(T);
            return false;
        }

        private static object ChangeTypeCore(object value, Type type, IFormatProvider provider)
        {
            // A null target type is reported as Error.CQ instead of an exception.
            if (type == (Type)null)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CQ;
            if (value == null)
            {
                // Null stays null for reference targets; every value type, Nullable<T> included
                // since it is a struct, gets Error.CQ.
                if (!type.IsValueType)
                    return null;
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CQ;
            }
            IConvertible convertible = value as IConvertible;
            // A value without IConvertible can become only its string form, a Text wrapping it, or
            // itself when the target is exactly its runtime type; a base class or interface target
            // yields Error.CQ.
            if (convertible == null)
            {
                if (type == typeof(string))
                    return value.ToString();
                if (type == ExpressionTypes.TextType)
                    return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(value.ToString());
                if (value.GetType() != type)
                    return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CQ;
                return value;
            }
            // These IConvertible calls throw on impossible input, for example FormatException for
            // "abc" to Int32 or OverflowException for 300 to Byte, and nothing here catches them.
            if (type == ValueConverter.knownTypes[3])
                return convertible.ToBoolean(provider);
            if (type == ValueConverter.knownTypes[4])
                return convertible.ToChar(provider);
            if (type == ValueConverter.knownTypes[5])
                return convertible.ToSByte(provider);
            if (type == ValueConverter.knownTypes[6])
                return convertible.ToByte(provider);
            if (type == ValueConverter.knownTypes[7])
                return convertible.ToInt16(provider);
            if (type == ValueConverter.knownTypes[8])
                return convertible.ToUInt16(provider);
            if (type == ValueConverter.knownTypes[9])
                return convertible.ToInt32(provider);
            if (type == ValueConverter.knownTypes[10])
                return convertible.ToUInt32(provider);
            if (type == ValueConverter.knownTypes[11])
                return convertible.ToInt64(provider);
            if (type == ValueConverter.knownTypes[12])
                return convertible.ToUInt64(provider);
            if (type == ValueConverter.knownTypes[13])
                return convertible.ToSingle(provider);
            if (type == ValueConverter.knownTypes[14])
                return convertible.ToDouble(provider);
            if (type == ValueConverter.knownTypes[15])
                return convertible.ToDecimal(provider);
            if (type == ValueConverter.knownTypes[16])
                return convertible.ToDateTime(provider);
            // The string check comes before the Text check, so a string target gets a CLR string
            // and only the Text type gets a wrapper.
            if (type == ValueConverter.knownTypes[18])
                return convertible.ToString(provider);
            if (type == ExpressionTypes.TextType)
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(convertible.ToString(provider));
            // An object target returns the value as is; any other type falls back to
            // IConvertible.ToType, which may also throw.
            return type == ValueConverter.knownTypes[1] ? value : convertible.ToType(type, provider);
        }

        /// <summary>
        /// Recurses into matrices and vectors; anything not recognised, such as an Error or a
        /// non-expression object, comes back unchanged.
        /// </summary>
        public static object ToClrValue(object value)
        {
            if (value == null)
                return null;
            switch (value)
            {
                case TWV matrix:
                    // The result is indexed [column, row], following the matrix's Value layout, so
                    // 3 columns and 2 rows give object[3, 2].
                    object[,] cells = new object[matrix.Columns, matrix.Rows];
                    for (int column = 0; column < matrix.Columns; ++column)
                    {
                        for (int row = 0; row < matrix.Rows; ++row)
                            cells[column, row] = ValueConverter.ToClrValue(matrix.Value[column, row]);
                    }
                    return (object)cells;
                case JWV vector:
                    object[] items = new object[vector.Value.Length];
                    for (int index = 0; index < vector.Value.Length; ++index)
                        items[index] = ValueConverter.ToClrValue(vector.Value[index]);
                    return (object)items;
                // Date, Time and Logical are tested before Numeric, so if any of them derives from
                // Numeric it still takes its own branch and does not yield the raw Value.
                case IxvoTran.Spreadsheet.Wpf.Expressions.Date date:
                    return (object)date.DN();
                case IxvoTran.Spreadsheet.Wpf.Expressions.Time time:
                    return (object)time.MN();
                case IxvoTran.Spreadsheet.Wpf.Expressions.Logical logical:
                    return (object)IxvoTran.Spreadsheet.Wpf.Expressions.Logical.XN(logical);
                case IxvoTran.Spreadsheet.Wpf.Expressions.Numeric numeric:
                    return (object)numeric.Value;
                case IxvoTran.Spreadsheet.Wpf.Expressions.Text text:
                    return (object)text.Value;
                // Blank maps to null, the same result as a null input.
                case IxvoTran.Spreadsheet.Wpf.Expressions.Blank _:
                    return (object)null;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Returns null when a value has no expression form: null itself, char, DBNull, and any
        /// non-array object that is not IConvertible.
        /// </summary>
        public static IxvoTran.Spreadsheet.Wpf.Expressions.Base ToExpression(object value)
        {
            // An existing expression is returned as the same reference.
            if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Base)
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)value;
            switch (value)
            {
                case double number:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Number(number);
                case string text:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Text(text);
                case DateTime date:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Date(date);
                case TimeSpan time:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Time(time);
                case bool logical:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Logical(logical);
                case char _:
                case DBNull _:
                    return null;
                case IConvertible _:
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Number((double)((IConvertible)value).ToDouble((IFormatProvider)null));
                case Array array:
                    // A one-dimensional array becomes a vector; elements with no expression form
                    // stay null in it.
                    if (array.Rank == 1)
                    {
                        IxvoTran.Spreadsheet.Wpf.Expressions.Base[] items = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[array.Length];
                        for (int index = 0; index < array.Length; ++index)
                            items[index] = ValueConverter.ToExpression(array.GetValue(index));
                        return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new JWV(items);
                    }
                    // Any other rank is read as two-dimensional, keeping the array's [first,
                    // second] index order in the matrix cells.
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] cells = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[array.GetLength(0), array.GetLength(1)];
                    for (int index1 = 0; index1 < array.GetLength(0); ++index1)
                    {
                        for (int index2 = 0; index2 < array.GetLength(1); ++index2)
                            cells[index1, index2] = ValueConverter.ToExpression(array.GetValue(index1, index2));
                    }
                    return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new TWV(cells);
                default:
                    return null;
            }
        }
    }
}
