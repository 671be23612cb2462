using System;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents margins of an element.
	/// </summary>
	[TypeConverter(typeof(MarginsConverter))]
	public class Margins
	{
		private double left;
		private double top;
		private double right;
		private double bottom;

		/// <summary>
		/// Initializes a new instance of the Margins class using the specified uniform margin length.
		/// </summary>
		public Margins(double uniformLength)
		{
			this.left = uniformLength;
			this.top = uniformLength;
			this.right = uniformLength;
			this.bottom = uniformLength;
		}

		/// <summary>
		/// Initializes a new instance of the Margins class using the specified margins.
		/// </summary>
		public Margins(double left, double top, double right, double bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// Gets or sets the left margin length.
		/// </summary>
		public double Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		/// <summary>
		/// Gets or sets the top margin length.
		/// </summary>
		public double Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		/// <summary>
		/// Gets or sets the right margin length.
		/// </summary>
		public double Right
		{
			get { return this.right; }
			set { this.right = value; }
		}

		/// <summary>
		/// Gets or sets the bottom margin length.
		/// </summary>
		public double Bottom
		{
			get { return this.bottom; }
			set { this.bottom = value; }
		}

		/// <summary>
		/// Gets the horizontal size of the margins - left + right.
		/// </summary>
		public double Width { get { return this.Left + this.Right; } }

		/// <summary>
		/// Gets the vertical size of the margins - top + bottom.
		/// </summary>
		public double Height { get { return this.Top + this.Bottom; } }
	}

	/// <summary>
	/// Provides type converter for the Margins class.
	/// </summary>
	public class MarginsConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string str = value as string;
			if (str != null)
			{
				double uniformDist;
				// Parsing uses InvariantCulture, and Float style does not allow thousands
				// separators. So "1.5" is one uniform value, while "1,5" fails here and is split
				// below into 1 and 5.
				if (Double.TryParse(str, System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out uniformDist))
				{
					return new Margins(uniformDist);
				}

				// Empty entries are dropped, so "5,,10" counts as two values.
				string[] args = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				if (args.Length == 2)
				{
					double hDist, vDist;
					if (Double.TryParse(args[0], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out hDist) &&
						
						Double.TryParse(args[1], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out vDist))
					{
						// Two values mean horizontal then vertical. "2,3" gives left and right 2,
						// top and bottom 3.
						return new Margins(hDist, vDist, hDist, vDist);
					}
				}
				else if (args.Length == 4)
				{
					double l, t, r, b;
					if (Double.TryParse(args[0], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out l) &&

						Double.TryParse(args[1], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out t) &&
						
						Double.TryParse(args[2], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out r) &&
						
						Double.TryParse(args[3], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out b))
					{
						// Four values are taken in the order left, top, right, bottom.
						return new Margins(l, t, r, b);
					}
				}
			}

			// Any other count, or any part that fails to parse, falls through to the base
			// converter, which throws NotSupportedException.
			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return null;

			// The value must be a Margins instance, otherwise the cast throws.
			Margins margins = (Margins)value;

			if (destinationType == typeof(string))
			{
				// Equal sides are written as one number, which ConvertFrom reads back as uniform
				// margins. The two-value form is never written.
				if (margins.Left == margins.Top &&
					margins.Top == margins.Right &&
					margins.Right == margins.Bottom)
				{
					return string.Format(CultureInfo.InvariantCulture, "{0}", margins.Left);
				}
				else
				{
					return string.Format(
						CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
						margins.Left, margins.Top, margins.Right, margins.Bottom);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
