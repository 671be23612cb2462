using System;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Converts values between base spreadsheet types and regular .NET types.
    /// </summary>
	internal static class TypeConverter
	{
        private static Type[] types;

        /// <summary>
        /// Initializes the <see cref="TypeConverter"/> class.
        /// </summary>
        static TypeConverter()
        {
			// The comments give each slot's index in hex. InternalChangeType reads entries by
			// these positions, so the array order must not change; slots 0 and 17 are never read
			// there.
			types = new Type[]
			{
				/* 0 */ null,
				/* 1 */ typeof(object),
				/* 2 */ typeof(DBNull),
				/* 3 */ typeof(bool),
				/* 4 */ typeof(char),
				/* 5 */ typeof(sbyte),
				/* 6 */ typeof(byte),
				/* 7 */ typeof(short),
				/* 8 */ typeof(ushort),
				/* 9 */ typeof(int),
				/* A */ typeof(uint),
				/* B */ typeof(long),
				/* C */ typeof(ulong),
				/* D */ typeof(float),
				/* E */ typeof(double),
				/* F */ typeof(decimal),
				/*10 */ typeof(DateTime),
				/*11 */ typeof(object),
				/*12 */ typeof(string),
			};
        }

        /// <summary>
        /// Converts specified value to specified type.
        /// </summary>
        /// <param name="value">A value to convert.</param>
        /// <param name="targetType">A value type.</param>
        /// <param name="provider">An object that provides culture-specific formatting.</param>
        /// <returns>An object of type <paramref name="targetType"/>.</returns>
		public static object ChangeType(object value, Type targetType, IFormatProvider provider)
		{
			// This method can throw, or return Error.Value, when a conversion fails.
			return InternalChangeType(value, targetType, provider);
		}

        /// <summary>
        /// Converts specified value to specified type.
        /// </summary>
        /// <param name="value">A value to convert.</param>
        /// <param name="targetType">A value type.</param>
        /// <param name="provider">An object that provides culture-specific calendar formatting.</param>
        /// <param name="result">A resulting object.</param>
        /// <returns>True if converted successfully, else false.</returns>
        public static bool TryChangeType(object value, Type targetType, IFormatProvider provider, out object result)
        {
            try
            {
                result = InternalChangeType(value, targetType, provider);
                // An Error result counts as a failure, just like an exception.
                if (result is Error)
                    return false;

                return true;
            }
            catch
            { }

            result = null;
            return false;
        }

        /// <summary>
        /// Converts value to a regular .NET type.
        /// </summary>
        /// <typeparam name="T">A .NET value type.</typeparam>
        /// <param name="value">A value to convert.</param>
        /// <param name="provider">An object that provides culture-specific calendar formatting.</param>
        /// <returns>A converted value.</returns>
        public static T Convert<T>(object value, IFormatProvider provider)
        {
            return (T)InternalChangeType(value, typeof(T), provider);
        }

        /// <summary>
        /// Tries to convert specified value to specified type.
        /// </summary>
        /// <typeparam name="T">A .NET value type.</typeparam>
        /// <param name="value">A value to convert.</param>
        /// <param name="provider">An object that provides culture-specific calendar formatting.</param>
        /// <param name="result">A resulting value.</param>
        /// <returns>True if converted successfully, else false.</returns>
        public static bool TryConvert<T>(object value, IFormatProvider provider, out T result)
        {
            try
            {
                object temp = InternalChangeType(value, typeof(T), provider);
                // An Error result is turned into false with a default result, so the cast to T is
                // never tried on it.
                if (temp is Error)
                {
                    result = default(T);
                    return false;
                }
                else
                    result = (T)temp;
                return true;
            }
            catch
            { }
            result = default(T);
            return false;
        }

        static object InternalChangeType(object value, Type targetType, IFormatProvider provider)
		{
			if (targetType == null)
				return Error.Value;
			
			// Null converts to null for reference types, and gives Error.Value for value types,
			// which cannot hold null.
			if (value == null)
			{
				if (targetType.IsValueType)
					return Error.Value;
				return null;
			}
						
			IConvertible c = value as IConvertible;
			// Values that cannot convert themselves go only to string, to Text, or to their own
			// exact type; any other target gives Error.Value.
			if (c == null)
			{
				if (targetType == typeof(string))
					return value.ToString();
                else if (targetType == Types.Text)
                    return new Text(value.ToString());
				else if (value.GetType() != targetType)
					return Error.Value;
                else
                    return value;
			}
			
			// Handle conversions treatable by the IConvertible interface.
			
			if(targetType == types[3])	// bool
				return c.ToBoolean(provider);
			if(targetType == types[4])	// char
				return c.ToChar(provider);
			if(targetType == types[5])	// sbyte
				return c.ToSByte(provider);
			if(targetType == types[6])	// byte
				return c.ToByte(provider);
			if(targetType == types[7])	// short
				return c.ToInt16(provider);
			if(targetType == types[8])	// ushort
				return c.ToUInt16(provider);
			if(targetType == types[9])	// int
				return c.ToInt32(provider);
			if(targetType == types[10])	// uint
				return c.ToUInt32(provider);
			if(targetType == types[11])	// long
				return c.ToInt64(provider);
			if(targetType == types[12])	// ulong
				return c.ToUInt64(provider);
			if(targetType == types[13])	// float
				return c.ToSingle(provider);
			if(targetType == types[14])	// double
				return c.ToDouble(provider);
			if(targetType == types[15])	// decimal
				return c.ToDecimal(provider);
			if(targetType == types[16])	// DateTime
				return c.ToDateTime(provider);	
			if(targetType == types[18])	// string
				return c.ToString(provider);
			if(targetType == Types.Text)
				return new Text(c.ToString(provider));
			// The specific types are checked first, so a target of object returns the input
			// unchanged without converting it.
			if(targetType == types[1])	// object
				return value;
			// Any other target goes to the value's own ToType, which may throw.
			return c.ToType(targetType, provider);
		}


        /// <summary>
        /// Converts spreadsheet value to a CLR value.
        /// </summary>
        /// <param name="value">A value to convert.</param>
        /// <returns>A converted value.</returns>
        public static object ToClr(object value)
        {
            if (value == null)
                return null;

            // Arrays are converted element by element, recursively, so nested spreadsheet values
            // also come out as CLR values.
            if (value is Matrix)
            {
                Matrix m = (Matrix)value;
                // The result keeps the matrix layout of [column, row].
                object[,] result = new object[m.Columns, m.Rows];
                for (int c = 0; c < m.Columns; c++)
                    for (int r = 0; r < m.Rows; r++)
                        result[c, r] = ToClr(m.Value[c,r]);

                return result;
            }
            else if (value is Sequence)
            {
                Sequence s = (Sequence)value;
                object[] result = new object[s.Value.Length];
                for (int i = 0; i < s.Value.Length; i++)
                    result[i] = ToClr(s.Value[i]);

                return result;
            }
            else if (value is Date)
                return ((Date)value).ToDateTime();
            else if (value is Time)
                return ((Time)value).ToTimeSpan();
            else if (value is Logical)
                return (bool)(Logical)value;
            else if (value is Numeric)
                return ((Numeric)value).Value;
            else if (value is Text)
                return ((Text)value).Value;
            else if (value is Blank)
                return null;
            else
                return value;
        }

        /// <summary>
        /// Converts a CLR value to a spreadsheets value.
        /// </summary>
        /// <param name="value">A value to convert.</param>
        /// <returns>A converted value.</returns>
        public static Base ToBase(object value)
        {
            if (value is Base)
                return (Base)value;
            else if (value is double)
                return new Number((double)value);
            else if (value is string)
                return new Text((string)value);
            else if (value is DateTime)
                return new Date((DateTime)value);
            else if (value is TimeSpan)
                return new Time((TimeSpan)value);
            else if (value is bool)
                return new Logical((bool)value);
            else if (value is IConvertible && !(value is char) && !(value is DBNull))
                return new Number(((IConvertible)value).ToDouble(null));
            else if(value is Array)
            {
                Array arrayValue = (Array)value;
                // A one-dimensional array becomes a Sequence; any other array is read as [column,
                // row] into a Matrix.
                if (arrayValue.Rank == 1)
                {
                    Base[] result = new Base[arrayValue.Length];
                    for (int i = 0; i < arrayValue.Length; i++)
                        result[i] = ToBase(arrayValue.GetValue(i));
                    return new Sequence(result);
                }
                else
                {
                    Base[,] result = new Base[arrayValue.GetLength(0), arrayValue.GetLength(1)];
                    for (int c = 0; c < arrayValue.GetLength(0); c++)
                        for (int r = 0; r < arrayValue.GetLength(1); r++)
                            result[c, r] = ToBase(arrayValue.GetValue(c, r));
                    return new Matrix(result);
                }
            }
            // Null, and any value not matched above, gives null instead of a spreadsheet value.
            return null;
        }

    }
}
