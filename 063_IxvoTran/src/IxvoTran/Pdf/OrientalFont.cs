/*
 * Builds the PDF font objects for an encoding drawn as a composite font. A top-level instance
 * becomes a Type0 font: its constructor creates a descendant instance of the same class, registers
 * it with the page, and fetches the document's shared CMap. A descendant instance becomes a CID
 * font and creates an OrientalFontDescription that is added to the active page. Setting Enc asks
 * PdfFont.GetEncodingInfo to fill the encoding, glyph widths, ordering, supplement and default
 * width. GetContent then writes one of two dictionary patterns, depending on IsDescendant.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections.Generic;

namespace IxvoTran.Pdf
{
	internal class OrientalFont : PdfFont
	{
		#region ctor
		public OrientalFont( Font font, PdfPage _page, bool bDescendant, Encoding e ) : base( font, _page, e )
		{
			IsDescendant = bDescendant;
			Enc = e;

			// Only a top-level font creates a child, and the child is built with bDescendant true,
			// which stops the recursion. Adding the child to both the page's font list and its
			// objects gives it the ID that GetContent writes.
			if( !IsDescendant )
			{
				FontSubtype = "Type0";

				DescendantFont = new OrientalFont( font, _page, true, e );
				Page._fonts.AddFont( DescendantFont );
				Page.AddObject( DescendantFont );

				// GetCMap returns null when the encoding is not treated as composite. Otherwise
				// every top-level font shares the same document-wide CMap object.
				CMap = Document.GetCMap( e );
			}
			else
			{
				// Code page 1252 selects CIDFontType0, and any other code page selects
				// CIDFontType2.
				FontSubtype = e.WindowsCodePage == 1252 
					? "CIDFontType0" : "CIDFontType2";

				FontDesc = new OrientalFontDescription( this );
				Document.ActivePage.AddObject( FontDesc );
			}

			__encoder = new ChineseEncoder( font );
			// This runs after the Enc setter has filled GlyphWidth. The result is a bracketed
			// array: 1, then the base Widths in the helper's IARR format, then that earlier
			// GlyphWidth.
			GlyphWidth = string.Format( Document._helper, "[{1} {0:IARR} {2}]\r\n", Widths, 1, GlyphWidth );
		}
		#endregion

		public readonly bool IsDescendant;
		public OrientalFont DescendantFont;
		#region added
		Encoding __enc;
		public Encoding Enc
		{
			get { return __enc; }
			set
			{
				__enc = value;
				// The values are passed by ref, so assigning Enc overwrites all five backing
				// fields at once.
				PdfFont.GetEncodingInfo( __enc, SystemFont, ref m_FontEncoding, ref m_GlyphWidth, ref m_FontOrdering, ref m_FontSupplement, ref m_DefaultWidth );
			}
		}
		private string m_GlyphWidth = "";
		public string GlyphWidth
		{
			get { return m_GlyphWidth; }
			set { m_GlyphWidth = value; }
		}
		#endregion

		int m_DefaultWidth;
		public int DefaultWidth
		{
			get { return m_DefaultWidth; }
			set { m_DefaultWidth = value; }
		}
		private ChineseEncoder __encoder;
		public ChineseEncoder ChiEnc
		{
			get { return __encoder; }
			set { __encoder = value; }
		}

		public string FontSubtype = "Type0";

		public string FontRegistry = "Adobe";
		private string m_FontOrdering = "";

		public string FontOrdering
		{
			get { return m_FontOrdering; }
		}
		private string m_DefaultFontName = "";

		public string DefaultFontName
		{
			get { return m_DefaultFontName; }
		}

		private string m_FontEncoding = "";

		public string FontEncoding
		{
			get { return m_FontEncoding; }
		}
		private string m_FontSupplement = "";


		public string FontSupplement
		{
			get { return m_FontSupplement; }
		}

		public string FontName
		{
			get
			{
				// A non-empty DefaultFontName takes priority. Otherwise the name comes from the
				// system font and FontEncoding.
				if( !string.IsNullOrEmpty( DefaultFontName ) )
					return DefaultFontName;

				return GetFontNameEx( SystemFont, FontEncoding );
			}
		}

		/// <summary>
		/// Content is a dictionary that defines the font. 
		/// </summary>
		/// <returns>The content of the font.</returns>
		public override byte[] GetContent()
		{
			StringBuilder strContent = new StringBuilder();
			string fresult = string.Empty;

			if( IsDescendant == false )
			{
				// The /ToUnicode reference is added only when a CMap exists. An empty FontEncoding
				// falls back to Identity-H.
				strContent.AppendFormat( Document._helper, Globals.OrientalFontPattern, 
					FontSubtype
					, DescendantFont.ID
					, FontName
					, string.IsNullOrEmpty( FontEncoding ) ? "Identity-H" : FontEncoding
					, HasCMap ? string.Format("/ToUnicode {0} 0 R\r\n", CMap.ID ) : string.Empty );
			}
			else
			{
				strContent.AppendFormat( Document._helper,
					Globals.OrientalFontPatternD
					, FontSubtype
					, FontName
					, FontRegistry
					, FontOrdering
					, FontSupplement
					, FontDesc.ID
					, DefaultWidth
					, string.IsNullOrEmpty(GlyphWidth ) ? "" : "/W " + GlyphWidth + "\r\n"
					, "" );
			}

			fresult = strContent.ToString();

			if( Logger.LoggingEnabled )
			{
				if( Tools.IsUnicodeString( fresult ) )
					Logger.Log( "found Unicode in font object markup!" );

				Logger.Log( fresult );
			}

			return 
				Tools.ComposeBytes( fresult );
		}
	}

	/// <summary>
	/// The descriptor expects the PdfFont it is given to be an OrientalFont, because GetContent
	/// casts it to read FontName.
	/// </summary>
	internal class OrientalFontDescription : PdfFontDescription
	{
		#region ctor
		public OrientalFontDescription( PdfFont _font )
			: base( _font )
		{
			// The constructor replaces the default Font0_Name with the system font's name.
			Font0_Name = _font.SystemFont.Name;
		}
		#endregion

		public string Font0_Name = "AdobeSongStd-Light-Acro";
		public int Font0_Mask = 32 | 2;

		public override byte[] GetContent()
		{
			List<object> values = new List<object>();

			values.Add( string.Format( Globals.Helper,
				Globals.OrientalFontDescPattern,
				( PdFont as OrientalFont ).FontName,
				Flags,
				PdFont.FontBBox ) );

			return
				Tools.ComposeBytes( values.ToArray() );
		}
	}
}
