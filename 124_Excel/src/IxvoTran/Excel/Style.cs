namespace IxvoTran.Excel
{
	/// <summary>
	/// Represents a style effect (collevtion of formatting attributes).
	/// </summary>
	public class Style
	{
		private IxvoTran.Excel.Alignment alignment;
		private IxvoTran.Excel.ProtectionProperties protection;
		private IxvoTran.Excel.NumberFormat numberFormat;
		private IxvoTran.Excel.Font font;
		private IxvoTran.Excel.Fill fill;
		private IxvoTran.Excel.Border border;

		public Style()
		{
		}

		/// <summary>
		/// A null component contributes 0. Two styles whose parts have equal hashes in swapped
		/// slots can collide, but Equals still tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			return
				(this.Alignment == null ? 0 : this.Alignment.GetHashCode()) ^
				(Protection == null ? 0 : Protection.GetHashCode()) ^
				(this.NumberFormat == null ? 0 : this.NumberFormat.GetHashCode()) ^
				(this.Font == null ? 0 : this.Font.GetHashCode()) ^
				(this.Fill == null ? 0 : this.Fill.GetHashCode()) ^
				(this.Border == null ? 0 : this.Border.GetHashCode());
		}

		/// <summary>
		/// Components are compared with object.Equals, so two nulls count as equal and each
		/// component's own Equals decides the rest.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Any object that is not a Style never equals this one.
			if (!(obj is Style s))
				return false;

			return
				object.Equals(this.Alignment, s.Alignment) &&
				object.Equals(Protection, s.Protection) &&
				object.Equals(this.NumberFormat, s.NumberFormat) &&
				object.Equals(this.Font, s.Font) &&
				object.Equals(this.Fill, s.Fill) &&
				object.Equals(this.Border, s.Border);
		}

		/// <summary>
		/// Gets the alignment of the cells the style is applied to.
		/// </summary>
		public Alignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Gets the protection properties of the cells the style is applied to.
		/// </summary>
		public ProtectionProperties Protection
		{
			get { return protection; }
			set { protection = value; }
		}

		/// <summary>
		/// Gets the number format of the cells the style is applied to.
		/// </summary>
		public NumberFormat NumberFormat
		{
			get { return numberFormat; }
			set { numberFormat = value; }
		}

		/// <summary>
		/// Gets the font of the cells the style is applied to.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// Gets the cell fill.
		/// </summary>
		public Fill Fill
		{
			get { return fill; }
			set { fill = value; }
		}

		/// <summary>
		/// Gets the cell border.
		/// </summary>
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}
	}
}
