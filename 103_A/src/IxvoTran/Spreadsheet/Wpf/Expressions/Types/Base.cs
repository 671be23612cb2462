/*
 * Serves as the abstract base for expression values and sends every conversion interface to
 * protected virtual methods that subclasses override. IConvertible.ToType maps a Types member to
 * the matching To* method, which returns another Base; any other target gives Error.Value instead
 * of an exception. Conversions to CLR primitives throw InvalidCastException unless a subclass
 * overrides them. Both IComparable forms forward to the abstract CompareTo(object), and
 * Equals(Base) forwards to object.Equals, so ordering and equality each come from a single
 * subclass method.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	[Serializable]
	internal abstract class Base : IEquatable<Base>, IComparable<Base>, IComparable, IConvertible, IFormattable
	{
		/// <summary>
		/// Protected, so callers reach it only through an IComparable cast, as
		/// Comparer&lt;Base&gt;.Default or List.Sort would.
		/// </summary>
		protected abstract int CompareTo(object obj);
		
		public abstract string ToString(string format, IFormatProvider formatProvider);

		/// <summary>
		/// Only subclasses can create instances.
		/// </summary>
		protected Base()
		{
		}

		#region Interfaces implementation

		/// <summary>
		/// Implements <see cref="IEquatable{T}"/>.
		/// </summary>
		/// <param name="other">The object to be compared with.</param>
		public bool Equals(Base other)
		{
			// Unless a subclass overrides Equals(object), this is reference equality, and a null
			// other gives false.
			return Equals((object)other);
		}
		
		#endregion Interfaces implementation

		#region Interplementation

		/// <summary>
		/// These explicit members are reachable only through a cast to the interface; each forwards
		/// to a protected member a subclass can override.
		/// </summary>
		int IComparable<Base>.CompareTo(Base a)
		{
			return CompareTo(a);
		}
		int IComparable.CompareTo(object a)
		{
			return CompareTo(a);
		}

		TypeCode IConvertible.GetTypeCode()
		{
			// Reports TypeCode.Object whatever the subclass, never a primitive code.
			return TypeCode.Object;
		}
		object IConvertible.ToType(Type argType, IFormatProvider formatProvider)
		{
			// Tests run in this fixed order, and the first matching Type wins. Types.Base returns
			// this same instance.
			if (argType == Types.Base)
				return this;
			if (argType == Types.Number)
				return ToNumber(formatProvider);
			if (argType == Types.Date)
				return ToDate(formatProvider);
			if (argType == Types.Time)
				return ToTime(formatProvider);
			if (argType == Types.Logical)
				return ToLogical(formatProvider);
			if (argType == Types.Percent)
				return ToPercent(formatProvider);
			if (argType == Types.Currency)
				return ToCurrency(formatProvider);
			if (argType == Types.Numeric)
				return ToNumeric(formatProvider);
			if (argType == Types.Text)
				return ToText(formatProvider);
			if (argType == Types.Error)
				return ToError(formatProvider);
			if (argType == Types.Blank)
				return ToBlank(formatProvider);
			if (argType == Types.Reference)
				return ToReference(formatProvider);
			if (argType == Types.Matrix)
				return ToMatrix(formatProvider);
			if (argType == Types.Sequence)
				return ToSequence(formatProvider);

			// An unknown target type yields Error.Value as the result, unlike the primitive
			// conversions, which throw.
			return Error.Value;
		}
		bool IConvertible.ToBoolean(IFormatProvider formatProvider)
		{
			return ToBoolean(formatProvider);
		}
		byte IConvertible.ToByte(IFormatProvider formatProvider)
		{
			return ToByte(formatProvider);
		}
		char IConvertible.ToChar(IFormatProvider formatProvider)
		{
			return ToChar(formatProvider);
		}
		DateTime IConvertible.ToDateTime(IFormatProvider formatProvider)
		{
			return ToDateTime(formatProvider);
		}
		decimal IConvertible.ToDecimal(IFormatProvider formatProvider)
		{
			return ToDecimal(formatProvider);
		}
		double IConvertible.ToDouble(IFormatProvider formatProvider)
		{
			return ToDouble(formatProvider);
		}
		short IConvertible.ToInt16(IFormatProvider formatProvider)
		{
			return ToInt16(formatProvider);
		}
		int IConvertible.ToInt32(IFormatProvider formatProvider)
		{
			return ToInt32(formatProvider);
		}
		long IConvertible.ToInt64(IFormatProvider formatProvider)
		{
			return ToInt64(formatProvider);
		}
		sbyte IConvertible.ToSByte(IFormatProvider formatProvider)
		{
			return ToSByte(formatProvider);
		}
		float IConvertible.ToSingle(IFormatProvider formatProvider)
		{
			return ToSingle(formatProvider);
		}
		string IConvertible.ToString(IFormatProvider formatProvider)
		{
			// Goes to the protected ToString(IFormatProvider), which throws by default, not to the
			// IFormattable overload a subclass must implement.
			return ToString(formatProvider);
		}
		ushort IConvertible.ToUInt16(IFormatProvider formatProvider)
		{
			return ToUInt16(formatProvider);
		}
		uint IConvertible.ToUInt32(IFormatProvider formatProvider)
		{
			return ToUInt32(formatProvider);
		}
		ulong IConvertible.ToUInt64(IFormatProvider formatProvider)
		{
			return ToUInt64(formatProvider);
		}
		
		/// <summary>
		/// Each spreadsheet-type conversion defaults to Error.Value, and a subclass overrides only
		/// those it supports. For example, a class overriding only ToNumber still yields
		/// Error.Value when asked for Text.
		/// </summary>
		protected virtual Base ToNumber(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToDate(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToTime(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToLogical(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToPercent(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToCurrency(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToNumeric(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToText(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToError(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToBlank(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToReference(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToMatrix(IFormatProvider provider)
		{
			return Error.Value;
		}
		protected virtual Base ToSequence(IFormatProvider provider)
		{
			return Error.Value;
		}		
		
		protected virtual bool ToBoolean(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual byte ToByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual char ToChar(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual DateTime ToDateTime(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual decimal ToDecimal(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual double ToDouble(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual short ToInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual int ToInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual long ToInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual sbyte ToSByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual float ToSingle(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual string ToString(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual ushort ToUInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual uint ToUInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		protected virtual ulong ToUInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		#endregion Interplementation
	}
}
