/*
 * Converts values in both directions between .NET types and the spreadsheet's Base value types.
 * Every To overload goes through Convert, which dispatches on the target type through
 * IConvertible; the bool overloads turn exceptions and Error results into false. ToObject unwraps
 * Base values into plain .NET objects, recursing into arrays and multi-value lists. ToBase wraps
 * .NET values back into Base values, including one- and two-dimensional arrays.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Class containing methods for conversion between corresponding system types.
/// </summary>
internal static class Conversion
{
    /// <summary>
    /// Convert compares target types against fixed positions in this table, so reordering it
    /// changes which IConvertible method each type uses.
    /// </summary>
    private static Type[] coreTypes;
    static Conversion()
    {
        coreTypes = new Type[]
        {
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
    }

	public static object To(object argument, Type type, IFormatProvider provider)
    {
		return Convert(argument, type, provider);
	}
	/// <summary>
	/// Any exception from the conversion, or an Error result, yields false with a null result.
	/// </summary>
	public static bool To(object argument, Type type, IFormatProvider provider, out object result)
	{
		try
		{
			result = Convert(argument, type, provider);
			return !(result is Error);
		}
		catch
		{
		}
		result = null;
		return false;
	}

    /// <summary>
    /// Casts whatever Convert returns, Error values included, and lets conversion exceptions
    /// propagate.
    /// </summary>
    public static T To<T>(object argument, IFormatProvider provider)
    {
        return (T)Convert(argument, typeof(T), provider);
    }
    /// <summary>
    /// Same as the generic To, but exceptions and Error results give false and default(T); a null
    /// argument with a reference-type T succeeds with null.
    /// </summary>
    public static bool To<T>(object argument, IFormatProvider provider, out T result)
    {
        try
        {
            var convertedResult = Convert(argument, typeof(T), provider);
            if (convertedResult is Error)
            {
                result = default(T);
                return false;
            }
            result = (T)convertedResult;
            return true;
        }
        catch 
        {
        }
        result = default(T);
        return false;
    }

    private static object Convert(object argument, Type type, IFormatProvider provider)
    {
        // A missing target type is reported as Error.Value rather than thrown.
        if (type == null)
        {
            return Error.Value;
        }

        if (argument == null)
        {
            // Null cannot become a value type, so it is an error; for reference types null passes
            // through.
            if (type.IsValueType)
            {
                return Error.Value;
            }
            return null;
        }

        var convertable = argument as IConvertible;
        // Values without IConvertible convert only to string, Text, or their own exact type; any
        // other target, including a base class, gives Error.Value.
        if (convertable == null)
        {
            if (type == typeof(string))
            {
                return argument.ToString();
            }
            if (type == CoreTypes.Text)
            {
                return new Text(argument.ToString());
            }
            if (argument.GetType() != type)
            {
                return Error.Value;
            }

            return argument;
        }

        // From here the IConvertible methods may throw, for example FormatException for the string
        // "abc" to int; only the bool overloads of To catch it.
        if (type == coreTypes[3])
        {
            return convertable.ToBoolean(provider);
        }
        else if (type == coreTypes[4])
        {
            return convertable.ToChar(provider);
        }
        else if (type == coreTypes[5])
        {
            return convertable.ToSByte(provider);
        }
        else if (type == coreTypes[6])
        {
            return convertable.ToByte(provider);
        }
        else if (type == coreTypes[7])
        {
            return convertable.ToInt16(provider);
        }
        else if (type == coreTypes[8])
        {
            return convertable.ToUInt16(provider);
        }
        else if (type == coreTypes[9])
        {
            return convertable.ToInt32(provider);
        }
        else if (type == coreTypes[10])
        {
            return convertable.ToUInt32(provider);
        }
        else if (type == coreTypes[11])
        {
            return convertable.ToInt64(provider);
        }
        else if (type == coreTypes[12])
        {
            return convertable.ToUInt64(provider);
        }
        else if (type == coreTypes[13])
        {
            return convertable.ToSingle(provider);
        }
        else if (type == coreTypes[14])
        {
            return convertable.ToDouble(provider);
        }
        else if (type == coreTypes[15])
        {
            return convertable.ToDecimal(provider);
        }
        else if (type == coreTypes[16])
        {
            return convertable.ToDateTime(provider);
        }
        else if (type == coreTypes[18])
        {
            return convertable.ToString(provider);
        }
        else if (type == CoreTypes.Text)
        {
            return new Text(convertable.ToString(provider));
        }
        else if (type == coreTypes[1])
        {
            // A target of object returns the argument unchanged.
            return argument;
        }

        // Any other target goes to IConvertible.ToType.
        return convertable.ToType(type, provider);
    }

    public static object ToObject(object argument)
    {
        if (argument == null)
        {
            return null;
        }

        // Array and MultipleValues unwrap recursively into object[,] and object[], keeping the
        // same dimensions.
        if (argument is Array)
        {
			var array = (Array)argument;
            var result = new object[array.Columns, array.Rows];
            for (int j = 0; j < array.Columns; j++)
            {
                for (int i = 0; i < array.Rows; i++)
                {
                    result[j, i] = ToObject(array.Value[j, i]);
                }
            }
            return result;
        }
        if (argument is MultipleValues)
        {
			var m = (MultipleValues)argument;
			var result = new object[m.Value.Length];
			for (int i = 0; i < m.Value.Length; i++)
			{
				result[i] = ToObject(m.Value[i]);
			}
			return result;
		}
        if (argument is Date)
        {
			return ((Date)argument).ToDateTime();
		}
        if (argument is Time)
        {
			return ((Time)argument).ToTimeSpan();
		}
        if (argument is Logical)
        {
			return Logical.ToBoolean(((Logical)argument));
		}
        if (argument is Numeric)
        {
			return ((Numeric)argument).Value;
		}
        if (argument is Text)
        {
			return ((Text)argument).Value;
		}

        // Values of any other type are returned as they are.
        return argument;
    }
    /// <summary>
    /// Turns plain .NET values into Base values; returns null for null, char, DBNull and any
    /// unrecognised type.
    /// </summary>
    public static Base ToBase(object argument)
    {
        // Checks run in order: string, DateTime, bool, char and DBNull also implement
        // IConvertible, so they must be matched before the generic numeric branch.
        if (argument is Base)
        {
            return (Base)argument;
        }
        else if (argument is double)
        {
            return new Number((double)argument);
        }
        else if (argument is string)
        {
            return new Text((string)argument);
        }
        else if (argument is DateTime)
        {
            return new Date((DateTime)argument);
        }
        else if (argument is TimeSpan)
        {
            return new Time((TimeSpan)argument);
        }
        else if (argument is bool)
        {
            return new Logical((bool)argument);
        }
        else if (argument is char || argument is DBNull)
        {
            return null;
        }
        else if (argument is IConvertible)
        {
            // Remaining IConvertible values become numbers, for example the int 5 becomes Number
            // 5.0 and decimal 2.5m becomes 2.5.
            return new Number(((IConvertible)argument).ToDouble(null));
        }
        else if (argument is System.Array)
        {
            var array = (System.Array)argument;
            // A one-dimensional array becomes MultipleValues; elements that cannot be converted
            // become null entries.
            if (array.Rank == 1)
            {
                var result = new Base[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    result[i] = ToBase(array.GetValue(i));
                }
                return new MultipleValues(result);
            }
            // Any other rank is read through two indices, giving an Array with the same
            // dimensions.
            var array2d = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[array.GetLength(0), array.GetLength(1)];
            for (int j = 0; j < array.GetLength(0); j++)
            {
                for (int i = 0; i < array.GetLength(1); i++)
                {
                    array2d[j, i] = ToBase(array.GetValue(j, i));
                }
            }
            return new Array(array2d);
        }
        return null;
    }
}
}
