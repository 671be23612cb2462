using System;
using System.ComponentModel;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Converts values between Length and string, byte, int, float etc. types.
	/// </summary>
	public class LengthConverter : TypeConverter
	{
		/// <summary>
		/// Constructs a default LengthConverter.
		/// </summary>
		public LengthConverter()
		{
		}

		/// <summary>
		/// Returns true if the converter can perform the conversion.
		/// </summary>
		/// <param name="context">Is not used in the method.</param>
		/// <param name="sourceType">Designates the source value's type.</param>
		/// <returns>True, if the converter can perform the conversion.</returns>
		public override bool CanConvertFrom(
			System.ComponentModel.ITypeDescriptorContext context, 
			Type sourceType)
		{
			if (sourceType == typeof(string) ||
				sourceType == typeof(byte) ||
				sourceType == typeof(sbyte) ||
				sourceType == typeof(short) ||
				sourceType == typeof(ushort) ||
				sourceType == typeof(int) ||
				sourceType == typeof(uint) ||
				sourceType == typeof(long) ||
				sourceType == typeof(ulong) ||
				sourceType == typeof(float) ||
				sourceType == typeof(double))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns true if the converter can convert a value to a specific type.
		/// </summary>
		/// <param name="context">Not used in the method.</param>
		/// <param name="destinationType">Designates the type, to which the source value will be converted.</param>
		/// <returns>True, if the converter can perform the conversion.</returns>
		public override bool CanConvertTo(
			System.ComponentModel.ITypeDescriptorContext context, 
			Type destinationType)
		{
			if (destinationType == typeof(string) ||
				destinationType == typeof(byte) ||
				destinationType == typeof(sbyte) ||
				destinationType == typeof(short) ||
				destinationType == typeof(ushort) ||
				destinationType == typeof(int) ||
				destinationType == typeof(uint) ||
				destinationType == typeof(long) ||
				destinationType == typeof(ulong) ||
				destinationType == typeof(float) ||
				destinationType == typeof(double))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value to the type of this converter.
		/// </summary>
		/// <param name="context">Not used in the method.</param>
		/// <param name="culture">Not used in the method.</param>
		/// <param name="value">Value to convert to the type of this converter.</param>
		/// <returns>Length instance, representing the value.</returns>
		public override object ConvertFrom(
			System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value)
		{
			// Only strings may carry a unit; every numeric input below is taken as an absolute
			// length.
			string s = value as string;
			if (s != null)
			{
				// Trimming first lets input such as " 50% " still be recognised by the percent
				// check below.
				s = s.Trim();
				LengthType type = LengthType.Absolute;
				if (s.EndsWith("%"))
				{
					// A trailing percent sign marks a relative length, for example "25%" becomes
					// 25 Relative, not 0.25.
					type = LengthType.Relative;
					s = s.Substring(0, s.Length - 1);
				}

				// Parsing uses the invariant culture, so "1.5" always reads as one and a half
				// whatever the culture argument says.
				double r;
				// An unparsable string is not rejected here; it falls through to the base
				// converter, which decides how to fail.
				if (double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out r))
					return new Length(r, type);
			}
			else
			{
				// Every supported numeric type widens to double; large long or ulong values may
				// lose precision in the process.
				if (value is byte)
					return new Length((double)(byte)value, LengthType.Absolute);
				else
					if (value is sbyte)
						return new Length((double)(sbyte)value, LengthType.Absolute);
					else
						if (value is short)
							return new Length((double)(short)value, LengthType.Absolute);
						else
							if (value is ushort)
								return new Length((double)(ushort)value, LengthType.Absolute);
							else
								if (value is int)
									return new Length((double)(int)value, LengthType.Absolute);
								else
									if (value is uint)
										return new Length((double)(uint)value, LengthType.Absolute);
									else
										if (value is long)
											return new Length((double)(long)value, LengthType.Absolute);
										else
											if (value is ulong)
												return new Length((double)(ulong)value, LengthType.Absolute);
											else
												if (value is float)
													return new Length((double)(float)value, LengthType.Absolute);
												else
													if (value is double)
														return new Length((double)value, LengthType.Absolute);
			}

			// Reached for unsupported types and for strings that failed to parse.
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts a Length value to certain type.
		/// </summary>
		/// <param name="context">Not used in the method.</param>
		/// <param name="culture">Not used in the method.</param>
		/// <param name="value">Length value to convert to some other type.</param>
		/// <param name="destinationType">Requested conversion type.</param>
		/// <returns>Converted value.</returns>
		public override object ConvertTo(
			System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value, 
			Type destinationType)
		{
			// Values that are not Length, including null, go straight to the base converter.
			if (value is Length)
			{
				Length length = (Length)value;
				if (destinationType == typeof(string))
				{
					// Uses the invariant culture, like parsing, so the text round-trips
					// whatever the current decimal separator is.
					if (length.Type == LengthType.Absolute)
						return length.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					else
						return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}%", length.Value);
				}
				else
					if (destinationType == typeof(byte))
						return (byte)length.Value;
					else
						if (destinationType == typeof(sbyte))
							return (sbyte)length.Value;
						else
							if (destinationType == typeof(short))
								return (short)length.Value;
							else
								if (destinationType == typeof(ushort))
									return (ushort)length.Value;
								else
									if (destinationType == typeof(int))
										return (int)length.Value;
									else
										if (destinationType == typeof(uint))
											return (uint)length.Value;
										else
											if (destinationType == typeof(long))
												return (long)length.Value;
											else
												if (destinationType == typeof(ulong))
													return (ulong)length.Value;
												else
													if (destinationType == typeof(float))
														return (float)length.Value;
													else
														if (destinationType == typeof(double))
															return (double)length.Value;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
