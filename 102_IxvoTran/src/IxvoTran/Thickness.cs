using System.ComponentModel;
using System.Drawing;

namespace IxvoTran
{
	/// <summary>
	/// The space around the four sides of a gauge element. A relative thickness gives each side as
	/// a fraction of the space its container offers (0.1 of 200 is 20); an absolute one gives
	/// it in units. Thicknesses made without the flag are relative, as the gauges give their
	/// margins.
	/// </summary>
	[TypeConverter(typeof(ThicknessConverter))]
	public struct Thickness
	{
		/// <summary>
		/// A relative thickness of zero on every side.
		/// </summary>
		public static readonly Thickness Zero = new Thickness(0f);

		float left;
		float top;
		float right;
		float bottom;
		bool isRelative;

		/// <summary>
		/// Initializes a relative thickness with the same value on every side.
		/// </summary>
		/// <param name="uniformLength">The value of each side.</param>
		public Thickness(float uniformLength)
			: this(uniformLength, uniformLength, uniformLength, uniformLength, true)
		{
		}

		/// <summary>
		/// Initializes a relative thickness.
		/// </summary>
		public Thickness(float left, float top, float right, float bottom)
			: this(left, top, right, bottom, true)
		{
		}

		/// <summary>
		/// Initializes a thickness.
		/// </summary>
		/// <param name="isRelative">True if the sides are fractions of the available space.</param>
		public Thickness(float left, float top, float right, float bottom, bool isRelative)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
			this.isRelative = isRelative;
		}

		/// <summary>
		/// Gets or sets the left side.
		/// </summary>
		public float Left
		{
			get { return left; }
			set { left = value; }
		}

		/// <summary>
		/// Gets or sets the top side.
		/// </summary>
		public float Top
		{
			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets or sets the right side.
		/// </summary>
		public float Right
		{
			get { return right; }
			set { right = value; }
		}

		/// <summary>
		/// Gets or sets the bottom side.
		/// </summary>
		public float Bottom
		{
			get { return bottom; }
			set { bottom = value; }
		}

		/// <summary>
		/// Gets or sets whether the sides are fractions of the available space.
		/// </summary>
		public bool IsRelative
		{
			get { return isRelative; }
			set { isRelative = value; }
		}

		/// <summary>
		/// Gets the sum of the left and right sides.
		/// </summary>
		public float Width
		{
			get { return left + right; }
		}

		/// <summary>
		/// Gets the sum of the top and bottom sides.
		/// </summary>
		public float Heigth
		{
			get { return top + bottom; }
		}

		/// <summary>
		/// Returns the side by side sum of this thickness and another; the result is relative
		/// when this one is.
		/// </summary>
		public Thickness Add(Thickness other)
		{
			return new Thickness(left + other.left, top + other.top, right + other.right, bottom + other.bottom, isRelative);
		}

		/// <summary>
		/// Returns this thickness in absolute units for the specified available space: a
		/// relative thickness is multiplied by its width (left, right) and height (top, bottom),
		/// an absolute one is returned as it is.
		/// </summary>
		public Thickness ToAbsolute(SizeF available)
		{
			if (!isRelative)
				return this;
			return new Thickness(left * available.Width, top * available.Height,
				right * available.Width, bottom * available.Height, false);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Thickness))
				return false;
			return this == (Thickness)obj;
		}

		public override int GetHashCode()
		{
			return left.GetHashCode() ^ top.GetHashCode() ^ right.GetHashCode() ^ bottom.GetHashCode() ^ isRelative.GetHashCode();
		}

		public override string ToString()
		{
			return ThicknessConverter.FormatThickness(this, System.Globalization.CultureInfo.CurrentCulture);
		}

		public static bool operator ==(Thickness t1, Thickness t2)
		{
			return t1.left == t2.left && t1.top == t2.top && t1.right == t2.right &&
				t1.bottom == t2.bottom && t1.isRelative == t2.isRelative;
		}

		public static bool operator !=(Thickness t1, Thickness t2)
		{
			return !(t1 == t2);
		}
	}
}
