/*
 * Holds one distinct cell value for an auto-filter list, pairing the raw value with its display
 * text and a type code. Sorting and equality both look at the type code first, then at the value
 * or the display text. Because the constructor swaps a value that isn't IComparable for its
 * display text, CompareTo can cast a non-null Value to IComparable.
 */
using System;



namespace IxvoTran.Spreadsheet
{
    class AutoFilterValue : IComparable<AutoFilterValue>, IEquatable<AutoFilterValue>
	{
		/// <summary>
		/// Sorting by type code puts numbers (0) before strings (2) and empty cells (3).
		/// </summary>
		internal const int TypeNumber = 0;
		internal const int TypeString = 2;
		internal const int TypeEmpty = 3;

		private Localization localization;

		public AutoFilterValue(object value, string displayValue, int type, Localization localization)
		{
			this.localization = localization;

			if (value != null)
			{
				// A value that can't be compared is replaced by its display text and typed as a
				// string, so sorting can still cast it.
				if (!(value is IComparable))
				{
					Value = displayValue;
					Type = TypeString;
				}
				else
				{
					Value = value;
					Type = type;
				}
			}
			else
			{
				Value = value;
				Type = type;
			}
			DisplayValue = displayValue;
		}

		public object Value { get; private set; }

		public string DisplayValue { get; private set; }

		public int Type { get; private set; }

		public override string ToString()
		{
			// A null display text is shown as the localized empty-cells label.
			if (DisplayValue == null)
				return localization["$EmptyCells"];
			return DisplayValue;
		}


		public override int GetHashCode()
		{
			// Numbers can have various representation around
			// double due to precision issues it seems
			if (Type == TypeNumber)
				return Value.GetHashCode();

			// All empty cells hash alike because they are matched by type.
			if (Type == TypeEmpty)
				return Type.GetHashCode();

			return DisplayValue.GetHashCode();
		}


		public override bool Equals(object obj)
		{
			if (!(obj is AutoFilterValue))
				return false;

			return this.Equals((AutoFilterValue)obj);
		}

		#region IComparable<AutoFilterValue> Members

		public int CompareTo(AutoFilterValue other)
		{
			if (this.Type == other.Type)
			{
				// Two null values are equal, and a null value on this side sorts before a non-null
				// one.
				if (this.Value == null)
				{
					if (other.Value == null)
						return 0;
					else
						return -1;
				}
				return ((IComparable)this.Value).CompareTo(other.Value);
			}
			else
				return this.Type.CompareTo(other.Type);
		}
				
		#endregion
		#region IEquatable<AutoFilterValue> Members
		
		public bool Equals(AutoFilterValue other)
		{
			if (other == null)
				return false;
			
			// Values of different types never match; numbers compare by value, and other types by
			// display text only.
			if (this.Type == other.Type)
			{
				// For dates of the number kind only the calendar day counts, so two times on the same day
				// collapse into one entry.
				if (this.Type == TypeNumber)
				{
					if (this.Value is DateTime && other.Value is DateTime)
						return ((DateTime)this.Value).Date == ((DateTime)other.Value).Date;
					return object.Equals(this.Value, other.Value);
				}
				else
					return this.DisplayValue == other.DisplayValue;
			}

			return false;
		}
		
		#endregion
	}
}
