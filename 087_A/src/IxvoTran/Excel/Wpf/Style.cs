using System;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Provides serializable cell style definition.
	/// </summary>
	public class Style
	{
		private Alignment alignment;
		private ProtectionProperties protection;
		private NumberFormat numberFormat;
		private Font font;
		private Fill fill;
		private Border border;

		/// <summary>
		/// Initializes a new instance of the <see cref="Style"/> class.
		/// </summary>
		public Style()
		{

		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Null parts contribute 0 to the hash, which matches object.Equals treating two nulls
			// as equal. Because XOR is symmetric, swapping the values between parts does not
			// change the hash, so such styles collide but still compare unequal.
			return
				(Alignment != null ? Alignment.GetHashCode() : 0) ^
				(Protection != null ? Protection.GetHashCode() : 0) ^
				(NumberFormat != null ? NumberFormat.GetHashCode() : 0) ^
				(Font != null ? Font.GetHashCode() : 0) ^
				(Fill != null ? Fill.GetHashCode() : 0) ^
				(Border != null ? Border.GetHashCode() : 0);
		}

		/// <summary>
		/// Determines whether the specified <see cref="Style"/> is equal to the current <see cref="Style"/>.
		/// </summary>
		public override bool Equals(object obj)
		{
			Style other = obj as Style;
			if (other == null)
				return false;

			// object.Equals handles nulls on either side and then defers to each part's own
			// Equals, so style equality is only as accurate as each part's Equals.
			if (object.Equals(Alignment, other.Alignment) &&
				object.Equals(Protection, other.Protection) &&
				object.Equals(NumberFormat, other.NumberFormat) &&
				object.Equals(Font, other.Font) &&
				object.Equals(Fill, other.Fill) &&
				object.Equals(Border, other.Border))
				return true;

			return false;
		}

		/// <summary>
		/// Sets or retrieves the alignment of this style.
		/// </summary>
		public Alignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}
		/// <summary>
		/// Sets or retrieves the protection properties of this style.
		/// </summary>
		public ProtectionProperties Protection
		{
			get { return protection; }
			set { protection = value; }
		}
		/// <summary>
		/// Sets or retrieves the number format of this style.
		/// </summary>
		public NumberFormat NumberFormat
		{
			get { return numberFormat; }
			set { numberFormat = value; }
		}
		/// <summary>
		/// Sets or retrieves the font of this style.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; }
		}
		/// <summary>
		/// Sets or retrieves the fill of this style.
		/// </summary>
		public Fill Fill
		{
			get { return fill; }
			set { fill = value; }
		}
		/// <summary>
		/// Sets or retrieves the border of this style.
		/// </summary>
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}
	}
}
