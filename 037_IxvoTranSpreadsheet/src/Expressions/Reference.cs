/*
 * Wraps a CellRef as an expression value. Text form, hashing and equality all defer to the wrapped
 * reference, and CompareTo refuses to order references by throwing InvalidOperationException.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions
{
	[Serializable]
	class Reference
		: Base
	{
		CellRef value;

		public Reference(CellRef value)
		{
			this.value = value;
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			return value.ToString();
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return (obj is Reference) && ((Reference)obj).value.Equals(value);
		}

		protected override int CompareTo(object obj)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Returns itself, because it already is a reference.
		/// </summary>
		protected override Base ToReference(IFormatProvider provider)
		{
			return this;
		}

		public CellRef Value
		{
			get { return value; }
		}
	}
}
