/*
 * Holds one set of cell formatting attributes (font, number format, fill, border and alignment)
 * and gives them value equality, so two instances with equal attributes compare equal and produce
 * the same hash code.
 */
namespace IxvoTran.Spreadsheet
{
	class Dxf
	{
		public Dxf()
		{
			// FormatCode starts as "General"; every other property keeps its type default (null, 0
			// or false).
			FormatCode = @"General";
		}

		/// <summary>
		/// A null or non-Dxf argument falls through to reference equality, which yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Dxf)
				return this.Equals((Dxf)obj);
			else
				return base.Equals(obj);
		}

		/// <summary>
		/// Checks properties one by one and stops at the first mismatch; object.Equals lets two
		/// null references match.
		/// </summary>
		public bool Equals(Dxf dfx)
		{
			if (!object.Equals(Font, dfx.Font))
				return false;
			if (FormatCode != dfx.FormatCode)
				return false;
			if (NumFmtId != dfx.NumFmtId)
				return false;
			if (!object.Equals(Fill, dfx.Fill))
				return false;
			if (!object.Equals(Border, dfx.Border))
				return false;
			if (WrapText != dfx.WrapText)
				return false;
			if (Horizontal != dfx.Horizontal)
				return false;
			if (Vertical != dfx.Vertical)
				return false;
			if (TextRotation != dfx.TextRotation)
				return false;
			if (ShrinkToFit != dfx.ShrinkToFit)
				return false;
			if (Indent != dfx.Indent)
				return false;

			return true;
		}

		/// <summary>
		/// Mixes the same properties Equals compares, multiplying by 391 then XOR-ing each, with
		/// null contributing 0; unchecked lets overflow wrap.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = (result * 391) ^ (this.Font != null ? this.Font.GetHashCode() : 0);
				result = (result * 391) ^ (this.FormatCode != null ? this.FormatCode.GetHashCode() : 0);
				result = (result * 391) ^ this.NumFmtId.GetHashCode();
				result = (result * 391) ^ (this.Fill != null ? this.Fill.GetHashCode() : 0);
				result = (result * 391) ^ (this.Border != null ? this.Border.GetHashCode() : 0);
				result = (result * 391) ^ (this.WrapText.HasValue ? this.WrapText.GetHashCode() : 0);
				result = (result * 391) ^ (this.Horizontal != null ? this.Horizontal.GetHashCode() : 0);
				result = (result * 391) ^ (this.Vertical != null ? this.Vertical.GetHashCode() : 0);
				result = (result * 391) ^ this.TextRotation.GetHashCode();
				result = (result * 391) ^ this.ShrinkToFit.GetHashCode();
				result = (result * 391) ^ this.Indent.GetHashCode();
				return result;
			}
		}

		public ExcelFont Font { get; set; }

		public string FormatCode { get; set; }

		public int NumFmtId { get; set; }

		public ExcelFill Fill { get; set; }

		public ExcelBorder Border { get; set; }

		/// <summary>
		/// Nullable, so an unset value stays distinct from false.
		/// </summary>
		public bool? WrapText { get; set; }

		public string Horizontal { get; set; }

		public string Vertical { get; set; }

		public double TextRotation { get; set; }

		public bool ShrinkToFit { get; set; }

		public double Indent { get; set; }
	}
}
