#if MAUI
using Microsoft.Maui.Graphics;

#endif
namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies text layout information - such as alignment, wrap text option, etc.
	/// </summary>
#if MAUI || XAMARIN
	public class StringFormat : System.IDisposable
#else
	public class StringFormat
#endif
	{
		private HorizontalAlignment horzAlign;
		private VerticalAlignment vertAlign;
		private bool wrapText;
		private bool clipText;

		/// <summary>
		/// Gets the default format.
		/// </summary>
		public static readonly StringFormat Default;

		/// <summary>
		/// Initializes the default format.
		/// </summary>
		static StringFormat()
		{
			// The shared default uses left/top alignment with wrapping and clipping on; because it
			// is a mutable instance, any change to it affects every caller that uses it.
			Default = new StringFormat()
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Top,
				WrapText = true,
				ClipText = true,
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringFormat"/> class.
		/// </summary>
		public StringFormat()
		{
			// HorizontalAlignment and VerticalAlignment start as Left and Top, which are the first
			// enum values, so a new instance equals Default.
			wrapText = true;
			clipText = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringFormat"/> class from an existing instance.
		/// </summary>
		public StringFormat(StringFormat format)
		{
			this.HorizontalAlignment = format.HorizontalAlignment;
			this.VerticalAlignment = format.VerticalAlignment;
			this.WrapText = format.WrapText;
			this.ClipText = format.ClipText;
#if MAUI || XAMARIN
			this.Trimming = format.Trimming;
			this.characterRanges = format.characterRanges;
#endif
		}

		/// <summary>
		/// Compares the current instance with another.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is StringFormat fmt)
			{
				return (HorizontalAlignment == fmt.HorizontalAlignment &&
					VerticalAlignment == fmt.VerticalAlignment &&
					WrapText == fmt.WrapText &&
					ClipText == fmt.ClipText);
			}
			return false;
		}

		/// <summary>
		/// Returns the hash code for a <see cref="StringFormat"/> instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Combines the same values that Equals compares, so formats that are equal by value
			// have the same hash code.
			int hash = horzAlign.GetHashCode();
			hash = hash * 31 + vertAlign.GetHashCode();
			hash = hash * 31 + wrapText.GetHashCode();
			hash = hash * 31 + clipText.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Returns a copy of the current instance.
		/// </summary>
		public StringFormat Clone()
		{
			return new StringFormat(this);
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return horzAlign; }
			set { horzAlign = value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the text.
		/// </summary>
		public VerticalAlignment VerticalAlignment
		{
			get { return vertAlign; }
			set { vertAlign = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment as a <see cref="StringAlignment"/> (near, center,
		/// far: left, center, right).
		/// </summary>
		public StringAlignment Alignment
		{
			get { return (StringAlignment)horzAlign; }
			set { horzAlign = (HorizontalAlignment)value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment as a <see cref="StringAlignment"/> (near, center,
		/// far: top, center, bottom).
		/// </summary>
		public StringAlignment LineAlignment
		{
			get { return (StringAlignment)vertAlign; }
			set { vertAlign = (VerticalAlignment)value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether long words may be wrapped accross multiple lines.
		/// </summary>
		public bool WrapText
		{
			get { return wrapText; }
			set { wrapText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text is clipped when it is outside the drawing area.
		/// </summary>
		public bool ClipText
		{
			get { return clipText; }
			set { clipText = value; }
		}
#if MAUI || XAMARIN

		private CharacterRange[] characterRanges = new CharacterRange[0];

		/// <summary>
		/// Gets a new format that wraps and clips, as a new instance does.
		/// </summary>
		public static StringFormat GenericDefault
		{
			get { return new StringFormat(); }
		}

		/// <summary>
		/// Gets a new format for measuring glyphs: no clipping and no trimming.
		/// </summary>
		public static StringFormat GenericTypographic
		{
			get { return new StringFormat() { ClipText = false }; }
		}

		/// <summary>
		/// Gets or sets the layout switches: NoWrap and NoClip stand for a false
		/// <see cref="WrapText"/> and <see cref="ClipText"/>.
		/// </summary>
		public StringFormatFlags FormatFlags
		{
			get { return (wrapText ? 0 : StringFormatFlags.NoWrap) | (clipText ? 0 : StringFormatFlags.NoClip); }
			set
			{
				wrapText = (value & StringFormatFlags.NoWrap) == 0;
				clipText = (value & StringFormatFlags.NoClip) == 0;
			}
		}

		/// <summary>
		/// Gets or sets how MauiGraphics cuts a line that does not fit: the ellipsis kinds end it
		/// with "...".
		/// </summary>
		public StringTrimming Trimming { get; set; }

		/// <summary>
		/// Sets the character ranges that MauiGraphics.MeasureCharacterRanges measures.
		/// </summary>
		public void SetMeasurableCharacterRanges(CharacterRange[] ranges)
		{
			characterRanges = ranges;
		}

#if XAMARIN
		// Public in the Xamarin.Forms flavour: the diagram model's bridge to this flavour's graphics
		// (IxvoTran.Diagramming, Xamarin/GdiNames.cs) measures the ranges, as MauiGraphics does here.
		public CharacterRange[] GetMeasurableCharacterRanges()
#else
		internal CharacterRange[] GetMeasurableCharacterRanges()
#endif
		{
			return characterRanges;
		}

		// The MAUI.Graphics objects hold nothing to release; the diagram model, shared with the GDI+
		// flavour, disposes of them in using blocks.
		public void Dispose()
		{
		}
#endif
	}
}
