/*
 * Describes a cell font: name, size, text brush, character set, and bold, italic, strikeout and
 * underline flags. FromStyle captures these from an IStyle, and ApplyTo lays them over another
 * one. Only values that are set get written, so several records can be applied one over another.
 * Equals and GetHashCode compare every value except CharSet.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Windows.Media;
	using IxvoTran.Spreadsheet.Wpf;

	internal class FontRecord : IEquatable<FontRecord>
	{
		private string fontName;

		private double? fontSize;

		private Brush textBrush;

		/// <summary>
		/// FromStyle, ApplyTo, Equals and GetHashCode never use CharSet, so a captured record keeps
		/// it at 0.
		/// </summary>
		private int charSet;

		private bool? fontBold;

		private bool? fontItalic;

		private bool? fontStrikeout;

		private bool? fontUnderline;

		public FontRecord()
		{
			this.TextBrush = null;
		}

		public string FontName
		{
			get
			{
				return this.fontName;
			}
			set
			{
				this.fontName = value;
			}
		}

		public double? FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}

		public Brush TextBrush
		{
			get
			{
				return this.textBrush;
			}
			set
			{
				this.textBrush = value;
			}
		}

		public int CharSet
		{
			get
			{
				return this.charSet;
			}
			set
			{
				this.charSet = value;
			}
		}

		public bool? FontBold
		{
			get
			{
				return this.fontBold;
			}
			set
			{
				this.fontBold = value;
			}
		}

		public bool? FontItalic
		{
			get
			{
				return this.fontItalic;
			}
			set
			{
				this.fontItalic = value;
			}
		}

		public bool? FontStrikeout
		{
			get
			{
				return this.fontStrikeout;
			}
			set
			{
				this.fontStrikeout = value;
			}
		}

		public bool? FontUnderline
		{
			get
			{
				return this.fontUnderline;
			}
			set
			{
				this.fontUnderline = value;
			}
		}

		/// <summary>
		/// Each bold, italic, underline and strikeout flag is written only when it is true, so a
		/// false or null value here never turns off a flag the style already has. An empty or null
		/// name and a null brush are skipped in the same way.
		/// </summary>
		public void ApplyTo(IStyle style)
		{
			if (!string.IsNullOrEmpty(this.FontName))
			{
				style.FontName = this.FontName;
			}

			// A null or 0.0 size is skipped, so it leaves the style's size as it is.
			if (this.FontSize.HasValue && this.FontSize != 0.0)
			{
				style.FontSize = this.FontSize;
			}

			if (this.TextBrush != null)
			{
				style.TextBrush = this.TextBrush;
			}

			if (this.FontBold == true)
			{
				style.FontBold = true;
			}

			if (this.FontItalic == true)
			{
				style.FontItalic = true;
			}

			if (this.FontUnderline == true)
			{
				style.FontUnderline = true;
			}

			if (this.FontStrikeout == true)
			{
				style.FontStrikeout = true;
			}
		}

		public static FontRecord FromStyle(IStyle style)
		{
			FontRecord result = new FontRecord();

			result.FontName = style.FontName;
			result.FontSize = style.FontSize;
			result.TextBrush = style.TextBrush;
			result.FontBold = style.FontBold;
			result.FontItalic = style.FontItalic;
			result.FontStrikeout = style.FontStrikeout;
			result.FontUnderline = style.FontUnderline;

			return result;
		}

		public override bool Equals(object obj)
		{
			if (obj is FontRecord)
				return this.Equals((FontRecord)obj);

			return false;
		}

		/// <summary>
		/// TextBrush is compared by reference, and nullable values match only when both are null or
		/// both hold the same value. CharSet is ignored. A null argument throws
		/// NullReferenceException.
		/// </summary>
		public bool Equals(FontRecord font)
		{
			if (font.FontName == this.FontName
				&& font.FontSize == this.FontSize
				&& font.TextBrush == this.TextBrush
				&& font.FontBold == this.FontBold
				&& font.FontItalic == this.FontItalic
				&& font.FontStrikeout == this.FontStrikeout
				&& font.FontUnderline == this.FontUnderline)
				return true;

			return false;
		}

		/// <summary>
		/// The first step takes the name's hash as it is. Each later member is folded in as hash *
		/// 397 ^ member hash, with nulls counting as 0 and overflow wrapping. The hash covers the
		/// same seven members that Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;

			hash = this.FontName != null ? this.FontName.GetHashCode() : 0;
			hash = (hash * 397) ^ (this.FontSize.HasValue ? this.FontSize.Value.GetHashCode() : 0);
			hash = (hash * 397) ^ (this.TextBrush != null ? this.TextBrush.GetHashCode() : 0);
			hash = (hash * 397) ^ (this.FontBold.HasValue ? this.FontBold.Value.GetHashCode() : 0);
			hash = (hash * 397) ^ (this.FontItalic.HasValue ? this.FontItalic.Value.GetHashCode() : 0);
			hash = (hash * 397) ^ (this.FontStrikeout.HasValue ? this.FontStrikeout.Value.GetHashCode() : 0);
			hash = (hash * 397) ^ (this.FontUnderline.HasValue ? this.FontUnderline.Value.GetHashCode() : 0);

			return hash;
		}
	}
}
