namespace IxvoTran.Pdf
{
	/// <summary>
	/// The custom format specifiers of PdfHelper.Format ("{0:U}", "{0:MTX}"...) as the numbers its
	/// switch handles. A specifier it does not know converts to 0, which PdfHelper formats the
	/// ordinary way, so "{0:X2}" or "{0:000}" keep their .NET meaning.
	/// </summary>
	internal struct cFormatEnum
	{
		public int _value;

		private cFormatEnum(int value)
		{
			_value = value;
		}

		public static explicit operator cFormatEnum(string format)
		{
			switch (format)
			{
				case "U": return new cFormatEnum(2);		// a coordinate or length
				case "OBJH": return new cFormatEnum(4);		// object header
				case "OBJF": return new cFormatEnum(5);		// object footer
				case "NUM": return new cFormatEnum(6);		// number, two decimals
				case "SH": return new cFormatEnum(7);		// stream header of a byte array
				case "SF": return new cFormatEnum(8);		// stream footer
				case "PL": return new cFormatEnum(9);		// pages root
				case "SP": return new cFormatEnum(10);		// page object
				case "PDFRECT": return new cFormatEnum(11);	// rectangle array
				case "BCLR": return new cFormatEnum(14);	// brush color, non-stroking
				case "CLR": return new cFormatEnum(15);		// color, non-stroking
				case "SCLR": return new cFormatEnum(16);	// color, stroking
				case "TRAIL": return new cFormatEnum(17);	// trailer
				case "XREF": return new cFormatEnum(18);	// cross-reference table
				case "CAT": return new cFormatEnum(19);		// catalog
				case "PDCON": return new cFormatEnum(20);	// page contents array
				case "MTX": return new cFormatEnum(21);		// matrix
				case "PDPAT": return new cFormatEnum(22);	// page patterns
				case "FONTS": return new cFormatEnum(23);	// page fonts
				case "IARR": return new cFormatEnum(24);	// integer array
				case "XOBJ": return new cFormatEnum(25);	// page images
				case "GSDICT": return new cFormatEnum(26);	// page graphics states
				case "ANNOTS": return new cFormatEnum(27);	// page annotations
				case "U6": return new cFormatEnum(28);		// number, six decimals
				case "SHD": return new cFormatEnum(29);		// whole stream, hexadecimal data
				case "FLD": return new cFormatEnum(30);		// whole stream, compressed data
				default: return new cFormatEnum(0);
			}
		}

		public static explicit operator int(cFormatEnum format)
		{
			return format._value;
		}
	}
}
