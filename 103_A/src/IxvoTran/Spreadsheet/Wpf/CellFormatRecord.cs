/*
 * Carries one cell-format entry: number format, font, fill and border ids, a parent xf id, apply
 * flags, alignment settings and protection settings. It only stores values and gives them value
 * equality. Two records with the same seventeen settings compare equal and hash alike, so they can
 * be matched or deduplicated in hashed collections.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

	internal class CellFormatRecord
	{
		/// <summary>
		/// The four ids are plain integers with no range check here; a new record starts them at 0.
		/// </summary>
		private int numFmtId;
		private int fontId;
		private int fillId;
		private int borderId;
		private bool applyProtection;
		private bool applyFont;
		private bool applyBorder;
		private bool applyAlignment;
		private int xfId;
		/// <summary>
		/// Nullable flags keep "not set" (null) apart from false, and Equals treats null and false
		/// as different values.
		/// </summary>
		private bool? wrapText;
		/// <summary>
		/// Alignment names are free strings that Equals compares case-sensitively; null is allowed
		/// and equals only null.
		/// </summary>
		private string horizontal;
		private string vertical;
		private double textRotation;
		private bool shrinkToFit;
		private double indent;
		private bool? locked;
		private bool? hidden;

		public CellFormatRecord()
		{
		}

		public int NumFmtId
		{
			get
			{
				return this.numFmtId;
			}
			set
			{
				this.numFmtId = value;
			}
		}

		public int FontId
		{
			get
			{
				return this.fontId;
			}
			set
			{
				this.fontId = value;
			}
		}

		public int FillId
		{
			get
			{
				return this.fillId;
			}
			set
			{
				this.fillId = value;
			}
		}

		public int BorderId
		{
			get
			{
				return this.borderId;
			}
			set
			{
				this.borderId = value;
			}
		}

		public bool ApplyProtection
		{
			get
			{
				return this.applyProtection;
			}
			set
			{
				this.applyProtection = value;
			}
		}

		public bool ApplyFont
		{
			get
			{
				return this.applyFont;
			}
			set
			{
				this.applyFont = value;
			}
		}

		public bool ApplyBorder
		{
			get
			{
				return this.applyBorder;
			}
			set
			{
				this.applyBorder = value;
			}
		}

		public bool ApplyAlignment
		{
			get
			{
				return this.applyAlignment;
			}
			set
			{
				this.applyAlignment = value;
			}
		}

		public int XfId
		{
			get
			{
				return this.xfId;
			}
			set
			{
				this.xfId = value;
			}
		}

		public bool? WrapText
		{
			get
			{
				return this.wrapText;
			}
			set
			{
				this.wrapText = value;
			}
		}

		public string Horizontal
		{
			get
			{
				return this.horizontal;
			}
			set
			{
				this.horizontal = value;
			}
		}

		public string Vertical
		{
			get
			{
				return this.vertical;
			}
			set
			{
				this.vertical = value;
			}
		}

		public double TextRotation
		{
			get
			{
				return this.textRotation;
			}
			set
			{
				this.textRotation = value;
			}
		}

		public bool ShrinkToFit
		{
			get
			{
				return this.shrinkToFit;
			}
			set
			{
				this.shrinkToFit = value;
			}
		}

		public double Indent
		{
			get
			{
				return this.indent;
			}
			set
			{
				this.indent = value;
			}
		}

		public bool? Locked
		{
			get
			{
				return this.locked;
			}
			set
			{
				this.locked = value;
			}
		}

		public bool? Hidden
		{
			get
			{
				return this.hidden;
			}
			set
			{
				this.hidden = value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is CellFormatRecord)
				return this.Equals((CellFormatRecord)obj);
			else
				return false;
		}

		/// <summary>
		/// Compares all seventeen properties in turn and returns false at the first difference.
		/// Nullable booleans are equal only when both are null or both hold the same value. Doubles
		/// use ==, so a NaN TextRotation or Indent makes a record unequal even to itself. Passing
		/// null directly throws NullReferenceException.
		/// </summary>
		public bool Equals(CellFormatRecord other)
		{
			if (this.NumFmtId != other.NumFmtId)
				return false;

			if (this.FontId != other.FontId)
				return false;

			if (this.FillId != other.FillId)
				return false;

			if (this.BorderId != other.BorderId)
				return false;

			if (this.ApplyProtection != other.ApplyProtection)
				return false;

			if (this.ApplyFont != other.ApplyFont)
				return false;

			if (this.ApplyBorder != other.ApplyBorder)
				return false;

			if (this.ApplyAlignment != other.ApplyAlignment)
				return false;

			if (this.XfId != other.XfId)
				return false;

			if (this.WrapText != other.WrapText)
				return false;

			if (this.Horizontal != other.Horizontal)
				return false;

			if (this.Vertical != other.Vertical)
				return false;

			if (this.TextRotation != other.TextRotation)
				return false;

			if (this.ShrinkToFit != other.ShrinkToFit)
				return false;

			if (this.Indent != other.Indent)
				return false;

			if (this.Locked != other.Locked)
				return false;

			if (this.Hidden != other.Hidden)
				return false;

			return true;
		}

		/// <summary>
		/// Mixes in every property in the same order as Equals, each step computing hash * 391 ^
		/// member hash; null strings and null nullable flags add 0. Example: with only NumFmtId set
		/// to 1, the first step gives 1. The zero ids, false flags and 0.0 doubles all hash to 0,
		/// so the sixteen later steps only multiply, giving 391^16, wrapped.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;

			hash = (hash * 391) ^ NumFmtId.GetHashCode();
			hash = (hash * 391) ^ FontId.GetHashCode();
			hash = (hash * 391) ^ FillId.GetHashCode();
			hash = (hash * 391) ^ BorderId.GetHashCode();
			hash = (hash * 391) ^ ApplyProtection.GetHashCode();
			hash = (hash * 391) ^ ApplyFont.GetHashCode();
			hash = (hash * 391) ^ ApplyBorder.GetHashCode();
			hash = (hash * 391) ^ ApplyAlignment.GetHashCode();
			hash = (hash * 391) ^ XfId.GetHashCode();
			hash = (hash * 391) ^ (WrapText == null ? 0 : WrapText.GetHashCode());
			hash = (hash * 391) ^ (Horizontal != null ? Horizontal.GetHashCode() : 0);
			hash = (hash * 391) ^ (Vertical != null ? Vertical.GetHashCode() : 0);
			hash = (hash * 391) ^ TextRotation.GetHashCode();
			hash = (hash * 391) ^ ShrinkToFit.GetHashCode();
			hash = (hash * 391) ^ Indent.GetHashCode();
			hash = (hash * 391) ^ (Locked != null ? Locked.GetHashCode() : 0);
			hash = (hash * 391) ^ (Hidden != null ? Hidden.GetHashCode() : 0);

			return hash;
		}
	}
}
