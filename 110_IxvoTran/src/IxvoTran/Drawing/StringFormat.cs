/*
 * Holds horizontal and vertical text alignment and a wrap flag, with value equality, hashing and
 * copying over those three settings.
 */
namespace IxvoTran.Drawing
{
	public class StringFormat
	{
		public StringFormat()
		{
			WrapText = false;
		}

		/// <summary>
		/// Copies the three settings; a null format throws NullReferenceException.
		/// </summary>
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
		/// A single shared instance, so changing its properties changes it for every caller that
		/// uses Default.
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
		/// Combines the same values that Equals compares, so equal formats hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HorizontalAlignment.GetHashCode();
			hash = hash * 31 + VerticalAlignment.GetHashCode();
			return hash * 31 + WrapText.GetHashCode();
		}

		/// <summary>
		/// The clone is independent and is built by the copy constructor.
		/// </summary>
		public StringFormat Clone()
		{
			return new StringFormat(this);
		}
	}
}
