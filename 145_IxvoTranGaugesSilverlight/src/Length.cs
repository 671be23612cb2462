using System.ComponentModel;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Defines a length.
	/// </summary>
	[TypeConverter(typeof(LengthConverter))]
	public struct Length
	{
		private double value;
		private LengthType type;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="absoluteValue">The value for the length.</param>
		public Length(double absoluteValue)
		{
			this.value = absoluteValue;
			this.type = LengthType.Absolute;
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="value">The value for the length.</param>
		/// <param name="type">The <see cref="LengthType"/> for this length.</param>
		public Length(double value, LengthType type)
		{
			this.value = value;
			this.type = type;
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		/// <returns>
		/// true if the specified Object is equal to the current Object; otherwise, false
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or any non-Length object compares unequal rather than throwing on the cast.
			if (!(obj is Length))
				return false;
			else
				return this == (Length)obj;
		}

		/// <summary>
		/// Formats this instance as a string.
		/// </summary>
		/// <returns>
		/// A string representation of this Length.
		/// </returns>
		public override string ToString()
		{
			// Every type other than Absolute is written with a percent sign, e.g. a relative 5
			// gives "5%".
			if (type == LengthType.Absolute)
				return value.ToString();
			else
				return string.Format("{0}%", value);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Lengths that differ only in their fraction share a hash, e.g. 5.2 and 5.7 of the
			// same type. That stays consistent with equality, since equal lengths always hash
			// alike.
			return (int)value + (int)type;
		}

		/// <summary>
		/// Determines whether two specified instances of Length are not equal.
		/// </summary>
		/// <param name="l1">The first Length to compare.</param>
		/// <param name="l2">The second Length to compare.</param>
		/// <returns>
		/// true if l1 and l2 do not represent the same value; otherwise, false.
		/// </returns>
		public static bool operator !=(Length l1, Length l2)
		{
			return !(l1 == l2);
		}

		/// <summary>
		/// Determines whether two specified instances of Length are equal.
		/// </summary>
		/// <param name="l1">The first Length to compare.</param>
		/// <param name="l2">The second Length to compare.</param>
		/// <returns>
		/// true if l1 and l2 represent the same value; otherwise, false.
		/// </returns>
		public static bool operator ==(Length l1, Length l2)
		{
			// Type is compared before value, so 5 absolute and 5 relative are unequal.
			if (l1.Type == l2.Type)
				return l1.Value == l2.Value;
			else
				return false;
		}

		/// <summary>
		/// Gets or sets the value for this Length.
		/// </summary>
		public double Value
		{
			get 
			{ 
				return this.value; 
			}
			// Length is a mutable struct. Setting Value on a copy, such as one read from
			// Range.StartWidth, changes only that copy until it is assigned back.
			set 
			{ 
				this.value = value; 
			}
		}

		/// <summary>
		/// Gets or sets the LengthType for this Length.
		/// </summary>
		public LengthType Type
		{
			get 
			{ 
				return this.type; 
			}
			set 
			{ 
				this.type = value; 
			}
		}
	}
}
