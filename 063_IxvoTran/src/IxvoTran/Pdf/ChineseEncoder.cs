/*
 * Maps a Chinese encoding choice to the strings a PDF CID font needs: a CMap name, a collection
 * ordering and supplement, a .NET encoding name and a glyph-width string. The font, charset-byte
 * and Encodings constructors all reach the codepage constructor through the two static mapping
 * methods. The fields keep traditional-Chinese defaults until that constructor's switch overwrites
 * them. The encoding object is built lazily by ActiveEncoding, except in the string constructor,
 * which builds it at once.
 */
using System;

namespace IxvoTran.Pdf
{
	public class ChineseEncoder
	{
		/// <summary>
		/// Cached encoding, null until ActiveEncoding first runs or the string constructor fills
		/// it.
		/// </summary>
		private System.Text.Encoding cj;
		/// <summary>
		/// Respectively, only for Non-embedded fonts.
		/// See CIDFont Widths array syntax for details
		/// http://partners.adobe.com/public/developer/en/pdf/PDFReference.pdf
		/// </summary>
		public string GlyphWidth
        {
            
			get
			{
				// Empty by default; the codepage constructor sets it to a bracketed width list or
				// to "1".
				return ce;
			}
		}

		public static int ChineseEncToCodepage(Encodings ChiEnc)
		{
			if (ChiEnc==Encodings.Undefined)
				throw new Exception("Undefined Encodings value");

			// This starting value is always replaced, or a throw bypasses it; only the five listed
			// members return.
			int nCodePage=950; //Big5
			switch(ChiEnc) 
			{
				case Encodings.ChineseBig5:
					nCodePage=950;
					break;
				case Encodings.ChineseSimplified:
					nCodePage=936;
					break;
				case Encodings.ChineseSimplifiedGBK:
					nCodePage=54936;
					break;
				case Encodings.UnicodeUTF16:
					nCodePage=1201;
					break;
				case Encodings.UnicodeUCS2:
					nCodePage=1200;
					break;
				default:
					throw new Exception("Encoding/Codepage not supported");
			}
			return nCodePage;
		}

		public static int CharsetToCodepage(byte charset)
		{
			// Never fails: 134 gives 936, while 136 and every other byte, including 0, give 950.
			int nCodePage=950;
			switch(charset) 
			{
				case 134:
					nCodePage=936;
					break;
				case 136:
					nCodePage=950;
					break;
				default:
					nCodePage=950;
					break;
			}
			return nCodePage;
		}

		public string Suppliment
        {
            
			get
			{
				// Stays "1" on every codepage path; only the string constructor changes it, to
				// "7".
				return cf;
			}
		}

		public string Ordering
        {
            
			get
			{
				return cg;
			}
		}

		public string NameOfAdobeEncoding
        {
            
			get
			{
				return ch;
			}
		}

		public string NameOfEncoding
        {
            
			get
			{
				return ci;
			}
		}

		public System.Text.Encoding ActiveEncoding
        {
            
			get
			{
				// The codepage constructors leave cj to this getter: names such as
				// chinese-traditional or UniGB-UCS2-H are no .NET encoding names and throw here.
				if(cj==null)
					cj=System.Text.Encoding.GetEncoding(ci);
				return cj;
			}
		}

		private string ce="";
		private string cf="1";
		private string cg="CNS1";
		private string ch="UniCNS-UTF16-H";               
		private string ci="chinese-traditional";
 
		//Constructor
		public ChineseEncoder(System.Drawing.Font __font)
			:this(__font.GdiCharSet, __font.GdiVerticalFont)
		{
		}
 
		/// <summary>
		/// An unrecognised charset falls back to the 950 branch rather than throwing.
		/// </summary>
		public ChineseEncoder(Byte charset, bool IsVertical)
			:this(CharsetToCodepage((byte)charset), IsVertical)
		{
		}
 
	
		/// <summary>
		/// Undefined or unsupported values throw in the constructor chain before any field is set.
		/// </summary>
		public ChineseEncoder(Encodings ChiEnc, bool IsVertical)
			:this(ChineseEncToCodepage(ChiEnc),IsVertical)
		{
		}

		#region codepage and encoding
	    public static readonly string GB_EUC_H="GB-EUC-H"; //=>CP936=>simplified
		public static readonly string GB_EUC_V="GB-EUC-V";
		public static readonly string GBK_EUC_H="GBK-EUC-H";    //GBK=>CP54936=>simplified
		public static readonly string GBK_EUC_V="GBK-EUC-V";
		public static readonly string UniGB_UCS2_H="UniGB-UCS2-H"; //=>CP1200=>simplified
		public static readonly string UniGB_UCS2_V="UniGB-UCS2-V";
		public static readonly string UniGB_UTF16_H="UniGB-UTF16-H"; //=>CP1201=>simplified
		public static readonly string UniGB_UTF16_V="UniGB-UTF16-V";
		public static readonly string ETen_B5_H="ETen-B5-H"; //=>CP950=>traditional
		public static readonly string ETen_B5_V="ETen-B5-V";
		#endregion
		public ChineseEncoder(int codepage,bool IsVertical)
		{
			// A codepage outside these cases leaves the defaults: ordering CNS1, CMap
			// UniCNS-UTF16-H, encoding name chinese-traditional and an empty width string.
			// Example: (936, true) gives GB1, GB-EUC-V and gb2312.
			switch(codepage) 
			{
				case 936:
					cg="GB1"; //Ordering: GB1
					ch = IsVertical? ChineseEncoder.GB_EUC_V:ChineseEncoder.GB_EUC_H;
					ci="gb2312";
					ce="{0, 95, 1000, 231, 325, 631, 632, 633, 634, 635, 636, 637, 638, 695, 696, 697, 698, 699, 700, 701, 702, 703, 704, 705, 706, 707, 708, 709, 710, 711, 712, 713, 714, 715, 716, 717, 718, 719, 720, 721, 722, 723, 724, 725, 726, 727, 728, 729, 730, 731, 732, 733, 734, 735, 815, 846}";
					break;
				case 950:
					cg="CNS1";
					ch = IsVertical? ChineseEncoder.ETen_B5_V:ChineseEncoder.ETen_B5_H;
					ci="chinese-traditional";
					ce="{0, 95, 1000, 231, 325, 631, 632, 633, 634, 635, 636, 637, 638, 815}";
					break;
				case 54936:
					cg="GB1"; //Ordering: GB1
					ch =IsVertical? ChineseEncoder.GBK_EUC_V:ChineseEncoder.GBK_EUC_H;
					ci="chinese-simplified";
					ce="1";
					break;
				case 1200:
					cg="GB1";
					ch=IsVertical? ChineseEncoder.UniGB_UCS2_V:ChineseEncoder.UniGB_UCS2_H;
					ci="utf-16";
					ce="1";
					break;
				case 1201:
					cg="GB1";
					ch=IsVertical? ChineseEncoder.UniGB_UTF16_V:ChineseEncoder.UniGB_UTF16_H;
					ci="unicodeFFFE";
					ce="{0, 95, 1000, 231, 325, 631, 632, 633, 634, 635, 636, 637, 638, 815, 846}";
					break;
			}//switch
		}

		public ChineseEncoder(string EncodingName)
		{   
			ce="1";
			cf="7";
			cg="GB1";
			ch="UniGB-UTF16-H";
			cg="GB1"; 
			ci=EncodingName;
			// Resolving here means an unknown name throws at construction, not on the first
			// ActiveEncoding read.
			cj = System.Text.Encoding.GetEncoding(ci);
		}
	}//ChineseEncoder
}
