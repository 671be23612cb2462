/*
 * Captures nine text-formatting settings (font name, size, bold, italic, underline, strikeout,
 * superscript, subscript and color) from a Run and can write them back to a Run, so formatting can
 * be copied between runs. Every setting is nullable and is copied as is, so a null in the source
 * stays null in the target. Equals and GetHashCode use the same nine settings, so two instances
 * with matching settings can act as one key in a hashed collection.
 */
using Drawing = System.Drawing;

namespace IxvoTran.Spreadsheet
{
	internal class CalcTextStyle
	{
		private string fontName;
		private double? fontSize;
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderlined;
		private bool? fontStrikeout;
		private bool? superscript;
		private bool? subscript;
		private Drawing::Color? color;


		public CalcTextStyle()
		{
		}


		/// <summary>
		/// Reads every setting from the run through the public properties, so the new style matches
		/// the run exactly, nulls included.
		/// </summary>
		public CalcTextStyle(Run run)
		{
			this.FontName = run.FontName;
			this.FontSize = run.FontSize;
			this.FontBold = run.FontBold;
			this.FontItalic = run.FontItalic;
			this.FontUnderlined = run.FontUnderlined;
			this.FontStrikeout = run.FontStrikeout;
			this.Superscript = run.Superscript;
			this.Subscript = run.Subscript;
			this.Color = run.Color;
		}

		/// <summary>
		/// Writes all nine settings, so a null in this style overwrites any value the run had
		/// before.
		/// </summary>
		public void ApplyTo(Run run)
		{
			run.FontName = this.FontName;
			run.FontSize = this.FontSize;
			run.FontBold = this.FontBold;
			run.FontItalic = this.FontItalic;
			run.FontUnderlined = this.FontUnderlined;
			run.FontStrikeout = this.FontStrikeout;
			run.Superscript = this.Superscript;
			run.Subscript = this.Subscript;
			run.Color = this.Color;
		}

		override public bool Equals(object obj)
		{
			if (!(obj is CalcTextStyle))
				return false;

			CalcTextStyle other = (CalcTextStyle)obj;

			// FontName uses string inequality, which is ordinal and case-sensitive, so "Arial" and
			// "arial" count as different styles.
			if (this.FontName != other.FontName)
				return false;
			// Lifted nullable comparison: null equals only null, so a style with no size set
			// differs from one with any size.
			if (this.FontSize != other.FontSize)
				return false;
			if (this.FontBold != other.FontBold)
				return false;
			if (this.FontItalic != other.FontItalic)
				return false;
			if (this.FontUnderlined != other.FontUnderlined)
				return false;
			if (this.FontStrikeout != other.FontStrikeout)
				return false;
			if (this.Superscript != other.Superscript)
				return false;
			if (this.Subscript != other.Subscript)
				return false;

			// Color is checked in two steps: a style with a color never equals one without, and
			// two styles with no color are equal once every other setting has matched.
			if (this.Color.HasValue != other.Color.HasValue)
				return false;

			if (!this.Color.HasValue)
				return true;

			return this.Color.Value == other.Color.Value;
		}

		override public int GetHashCode()
		{
			// Hashes the same settings that Equals compares, so equal styles hash the same.
			unchecked
			{
				int hash = 17;
				hash = hash * 31 + (this.FontName != null ? this.FontName.GetHashCode() : 0);
				hash = hash * 31 + this.FontSize.GetHashCode();
				hash = hash * 31 + this.FontBold.GetHashCode();
				hash = hash * 31 + this.FontItalic.GetHashCode();
				hash = hash * 31 + this.FontUnderlined.GetHashCode();
				hash = hash * 31 + this.FontStrikeout.GetHashCode();
				hash = hash * 31 + this.Superscript.GetHashCode();
				hash = hash * 31 + this.Subscript.GetHashCode();
				hash = hash * 31 + this.Color.GetHashCode();
				return hash;
			}
		}


		public string FontName
		{
			get { return fontName; }
			set { fontName = value; }
		}

		public double? FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		public bool? FontBold
		{
			get { return fontBold; }
			set { fontBold = value; }
		}

		public bool? FontItalic
		{
			get { return fontItalic; }
			set { fontItalic = value; }
		}

		public bool? FontUnderlined
		{
			get { return fontUnderlined; }
			set { fontUnderlined = value; }
		}

		public bool? FontStrikeout
		{
			get { return fontStrikeout; }
			set { fontStrikeout = value; }
		}

		public bool? Superscript
		{
			get { return superscript; }
			set { superscript = value; }
		}

		public bool? Subscript
		{
			get { return subscript; }
			set { subscript = value; }
		}		

		public Drawing::Color? Color
		{
			get { return color; }
			set { color = value; }
		}
	}
}
