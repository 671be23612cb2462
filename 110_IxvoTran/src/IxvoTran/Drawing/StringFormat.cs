namespace IxvoTran.Drawing
{
	/// <summary>
	/// Text layout settings: alignment on both axes and whether text wraps.
	/// </summary>
	public class StringFormat
	{
		public StringFormat()
		{
			WrapText = false;
		}

		public StringFormat(StringFormat format)
		{
			this.HorizontalAlignment = format.HorizontalAlignment;
			this.VerticalAlignment = format.VerticalAlignment;
			this.WrapText = format.WrapText;
		}

		public HorizontalAlignment HorizontalAlignment { get; set; }

		public VerticalAlignment VerticalAlignment { get; set; }

		public bool WrapText { get; set; }

		/// <summary>
		/// Shared instance; changing its properties changes the format for every user of Default.
		/// </summary>
		public static readonly StringFormat Default =
			new StringFormat()
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top
			};

		public override bool Equals(object obj)
		{
			StringFormat format = obj as StringFormat;
			if (format == null)
				return false;
			
			if (this.HorizontalAlignment != format.HorizontalAlignment)
				return false;
			if (this.VerticalAlignment != format.VerticalAlignment)
				return false;
			return this.WrapText == format.WrapText;
		}

		/// <summary>
		/// The hash comes from object identity while Equals compares values, so equal formats may
		/// hash differently in dictionaries.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public StringFormat Clone()
		{
			return new StringFormat(this);
		}
	}
}
