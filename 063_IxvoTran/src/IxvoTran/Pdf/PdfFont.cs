/*
 * Wraps a System.Drawing font as a PDF font object. The constructor converts the size and fills an
 * outline-text-metrics record, either from managed FontFamily metrics plus cached font records or
 * through GDI. Unless the instance is a FontResource, it also registers a FontDescriptor2 on the
 * active page. The metrics supply the width array, character range, bounding box and line height,
 * which GetContent writes into the font dictionary with an encoding name. Static helpers build
 * font names, map code pages to charset values and vertical face names, and select a temporary
 * font into a shared device context to count glyphs or resolve glyph indices.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// Represents font objects
    /// </summary>
    internal class PdfFont : PdfObject
	{
        /// <summary>
        /// Passed to the glyph-index call so that characters the font lacks are marked instead of
        /// being mapped to a default glyph.
        /// </summary>
        private const uint GGI_MARK_NONEXISTING_GLYPHS = 1;

        private readonly Encoding encoding;

        public Encoding Encoding { get { return encoding; } }

		#region Construction

		public PdfFont(Font font, PdfPage pdf, Encoding enc)
            : base(PdfObjectTypeEnum.Font, pdf) 
		{
            // Must be set before setMetrics, because GetFontName, which setMetrics calls to build
            // faceName and fontName, already reads the override.
            OverrideFontFamily = PdfGraphics.OverrideFontFamily;
			encoding = enc;
			systemFont = font;

			// Size converted from the font's own GraphicsUnit to points; Height later multiplies
			// the per-unit line height by this value.
			size = (float)PdfHelper.convertUnits(font.Size, font.Unit, System.Drawing.GraphicsUnit.Point, PdfGlobals.Document.Unit);

            setMetrics(font);

            // FontResource instances get no descriptor here. GetContent dereferences
            // Descriptor.ID, so any font serialized through it needs one.
            if (!(this is FontResource))
            {
                Descriptor = new FontDescriptor2(this);
            }

            if (Descriptor != null)
                PdfContext.ActivePage.AddObject(Descriptor);
		}

		#endregion

        #region Helpers

        /// <summary>
        /// Name without size; setMetrics stores it as faceName, which BriefFontName returns.
        /// </summary>
        public string GetBaseFontName(Font font)
        {
            return GetFontName(font, false);
        }

        /// <summary>
        /// Builds a document friendly name for a specified font
        /// name.
        /// </summary>
        /// <param name="font">An instance of the System.Drawing.Font</param>
        /// <returns>A document friendly font name</returns>
        public string GetFontName(Font font, bool size)
        {
            string sPostfix = "";

            if (font == null)
                throw new ArgumentNullException("font");

            // Example: Arial, bold, size 12 with size=true gives the suffix ",Bold,,12", so the
            // result is "Arial,,Bold,,12" with a doubled comma.
            if (font.Bold) sPostfix += ",Bold";
            if (font.Italic) sPostfix += ",Italic";
            // Underline adds ",Underline" to the suffix, so an underlined font gets its own name.
            if (font.Underline) sPostfix += ",Underline";
            if (size) sPostfix = sPostfix + ",," + font.Size.ToString();

            string fontFamily = font.Name;
            // The override replaces the face name of every font, while the style suffix is kept.
            if (!string.IsNullOrEmpty(OverrideFontFamily))
                fontFamily = OverrideFontFamily;

            // Spaces are escaped, so "Times New Roman" italic becomes
            // "Times_x0020_New_x0020_Roman,,Italic".
            if (sPostfix != "")
                return fontFamily.Replace(" ", "_x0020_") + "," + sPostfix;
            else
                return fontFamily.Replace(" ", "_x0020_");
        }

        /// <summary>
        /// Returns the character set value for the specified encoding.
        /// </summary>
        public static int GetCharSet(Encoding enc)
        {
            // Each group of code pages maps to one fixed value, grouped as in
            // GetVerticalFontSettings. Any unlisted code page, such as 1252, yields 255.
            int charSet = 255;
            switch (enc.CodePage)
            {
                case 936:
                case 10008:
                case 20936:
                case 50227:
                    charSet = 18964;
                    break;
                case 950:
                case 10002:
                case 20000:
                case 20002:
                    charSet = 29063;
                    break;
                case 949:
                case 1361:
                case 10003:
                case 20833:
                    charSet = 18351;
                    break;
                case 932:
                case 10001:
                case 50220:
                case 50221:
                case 50222:
                case 51932:
                    charSet = 6067;
                    break;
                case 1200:
                    charSet = 10000;
                    break;
                default:
                    charSet = 255;
                    break;
            }
            return charSet;
        }

        /// <summary>
        /// Returns the number of glyphs supported by the font selected
        /// into the specified device context.
        /// </summary>
        public static int GetGlyphCount(IntPtr hdc)
        {
            // Expects the font to be measured already selected into hdc.
            return PdfHelper.getGlyphSet(hdc).header.glyphsSupported;
        }

        /// <summary>
        /// Returns the number of glyphs supported by the specified font.
        /// </summary>
        public static int MeasureGlyphCount(Font font)
        {
            // Borrows the shared Graphics' DC and selects a temporary GDI font into it. It reads
            // the count, then restores the previous font and deletes the temporary one; the DC is
            // released in finally.
            IntPtr hdc = PdfGlobals.sGraphics.GetHdc();
            int result = 0;
            try
            {
                IntPtr hfont = font.ToHfont();
                IntPtr hfontOld = PdfHelper.selectObject(hdc, hfont);
                result = PdfHelper.getGlyphSet(hdc).header.glyphsSupported;
                PdfHelper.selectObject(hdc, hfontOld);
                PdfHelper.deleteObject(hfont);
            }
            finally
            {
                PdfGlobals.sGraphics.ReleaseHdc(hdc);
            }

            return result;
        }

        /// <summary>
        /// Resolves indices against this instance's SystemFont through the static helper.
        /// </summary>
        public ushort[] GetGlyphIndices(String str)
        {
            return ResolveGlyphIndices(str, SystemFont);
        }

        /// <summary>
        /// Retrieves an array of glyph indexes for each character in a given string.
        /// </summary>
        public static ushort[] ResolveGlyphIndices(String str, Font font)
        {
            // Uses the same borrow, select, restore and release sequence as MeasureGlyphCount.
            IntPtr hdc = PdfGlobals.sGraphics.GetHdc();
            ushort[] glyphIndices;

            try
            {
                IntPtr hfont = font.ToHfont();
                IntPtr hfontOld = PdfHelper.selectObject(hdc, hfont);
                // One index per UTF-16 code unit of str, so a surrogate pair takes two slots.
                glyphIndices = new ushort[str.Length];
                PdfHelper.getGlyphIndices(hdc, str, str.Length,
                    glyphIndices, GGI_MARK_NONEXISTING_GLYPHS);

                PdfHelper.selectObject(hdc, hfontOld);
                PdfHelper.deleteObject(hfont);
            }
            finally
            {
                PdfGlobals.sGraphics.ReleaseHdc(hdc);
            }

            return glyphIndices;
        }

		public static void GetVerticalFontSettings(
			Encoding enc, 
			Font font, 
			ref string hFaceName,
			ref string enFaceName,
			ref string family,
			ref string subFamily,
			ref int dfMaxCharWidth)
		{
			bool supported = false;
			// Defaults before the switch: only code page 1251 lowers the width to 500, and
			// enFaceName stays empty except for the two Chinese groups.
			dfMaxCharWidth = 1000;
			enFaceName = "";
			switch (enc.CodePage)
			{
				case 936:
				case 10008:
				case 20936:
				case 50227: // Chinese (simplified chinese) fonts 
					// A leading '@' picks the vertical variant of the face when the font is
					// flagged GdiVerticalFont.
					hFaceName = font.GdiVerticalFont ? "@Kaiti GB" : "Kaiti GB"; 
					family = "swiss";
					subFamily = "script";
					supported = true; 
					enFaceName = "Kaiti GB"; 
					break;
				case 950:
				case 10002:
				case 20000:
				case 20002: // Chinese (Taiwan plus Hong Kong) fonts 
					hFaceName = font.GdiVerticalFont ? "@LiSu" : "LiSu";
					family = "roman";
					subFamily = "script";
					supported = true; 
					enFaceName = "LiSu"; 
					break;
				case 949:
				case 1361:
				case 10003:
				case 20833: // Korean
					hFaceName = font.GdiVerticalFont ? "@KaiTi" : "KaiTi";
					family = "roman";
					subFamily = "script";
					supported = true; 
					break;
				case 932:
				case 10001:
				case 50220:
				case 50221:
				case 50222:
				case 51932: // Japanese
					hFaceName = font.GdiVerticalFont ? "@MS ????" : "MS Mincho"; 
					family = "roman";
					subFamily = "script";
					supported = true; 
					break;
				case 1200: // Unicode UCS-2 little endian
					hFaceName = ""; 
					family = "roman";
					subFamily = "script";
					supported = true; 
					break;
				case 1251:
					hFaceName = ""; 
					family = "roman";
					subFamily = "script";
					dfMaxCharWidth = 500;  
					supported = true; 
					break;
				default:
					if (enc.IsSingleByte)   // Single byte encodings - no chinese, japanese or korean
					{
						// For iso-8859-1, hFaceName keeps whatever the caller passed in; for other
						// single-byte encodings it becomes the encoding's BodyName.
						if (enc.BodyName.ToLower() != "iso-8859-1")
						    hFaceName = enc.BodyName;
						
						family = "roman";
						subFamily = "script";
						supported = true; 
					}
					break;
			}
			// Multi-byte code pages outside the listed groups end here, so UTF-8 (65001) throws.
			if (!supported)
				throw new ArgumentException (String.Format ("Encoding with code page {0} is not supported.", enc.CodePage));
		}

		/// <summary>
		/// Builds a text string from a specified font.
		/// </summary>
        public string BuildFontSpec(Font font, string source)
        {
            // Uses source as the type-face text and leaves the size out.
            return BuildFontSpecWithFamily(font, source, false);
        }

        /// <summary>
        /// Builds a text string from a specified font.
        /// </summary>
		public string BuildFontSpecWithFamily(Font font, string source, bool includeSize)
		{
			return BuildFontSpecCore(font, source, includeSize, OverrideFontFamily);
		}

        public static string BuildFontSpecForEncoding(Font font, Encoding enc, bool size, string overrideFamily)
        {
            string family = "";
            string subFamily = "";
            string typeFace = "";
            string faceName = "";
            int maxCharWidth = 1000;

            // Only the type face from the encoding settings is used; family, subfamily, face name
            // and width are discarded. Unsupported encodings throw from GetVerticalFontSettings.
            GetVerticalFontSettings(enc, font, ref typeFace, ref faceName, ref family, ref subFamily, ref maxCharWidth);
            return BuildFontSpecCore(font, typeFace, size, overrideFamily);
        }

        /// <summary>
        /// Builds a text string from a specified font.
        /// </summary>
		public static string BuildFontSpecCore(Font font, string typeFace, bool size, string overrideFamily)
		{
			// Each style word is added with its own leading space, and the format step adds one
			// more. For a bold font the argument is therefore "  Bold", with two spaces.
			string padding = "";

			if (font == null)
				throw new System.ArgumentNullException("font");

			// Fontstyle - bold
			if (font.Bold) padding += " Bold";
			// Fontstyle - italic
			if (font.Italic) padding += " Italic";
			// Fontstyle - underline
			if (font.Underline) padding += " Underline";

			// Unlike GetFontName, which uses font.Name, this takes the family name for language 0
			// unless an override is given.
			string fontFamily = font.FontFamily.GetName(0);
			if (!string.IsNullOrEmpty(overrideFamily))
				fontFamily = overrideFamily;

            // Size is formatted with the current culture and only when requested; otherwise that
            // slot is empty.
            return string.Format(PdfGlobals.getFormatString(6),
				new object[] { 
					PdfGlobals.formatString8(fontFamily),
					string.IsNullOrEmpty(typeFace) ? "" : " " + typeFace, 
					string.IsNullOrEmpty(padding) ? "" : " " + padding,
					size ? String.Format("{0}", font.SizeInPoints) : ""
				} );
		}

		/// <summary>
		/// Processes a font and stores its widths into the font.
		/// </summary>
        public void LoadWidths(System.IntPtr hdc)
        {
            // FontResource instances derive the character range here. CJK encodings run from 1 to
            // the DC's glyph count, and others run from 3 to 255, which is 253 widths.
            if (this is FontResource)
            {
                firstChar = (IsCjkEncoding(Encoding) ? 1 : 3);
                lastCharCode = (IsCjkEncoding(Encoding) ? GetGlyphCount(hdc) : 255);
                widths = new Int32[lastCharCode - firstChar + 1];
                PdfHelper.getCharWidth32(hdc, (uint)firstChar, (uint)lastCharCode, null, widths);
                // Only tracks the largest absolute width in maxWidth; the array itself is kept
                // unchanged.
                Array.ForEach(widths, addWidth);
            }
            else
            {
                // Relies on firstChar and lastCharCode already having been set from tmFirstChar
                // and tmLastChar by setMetricsGdi before this call.
                PdfHelper.CharWidthFloat[] floatWidths = new PdfHelper.CharWidthFloat[lastCharCode - firstChar + 1];
                PdfHelper.getCharABCWidthsFloat(hdc, (uint)firstChar, (uint)lastCharCode, floatWidths);
                // Each width is A+B+C truncated to an integer; for example, A=1.5, B=10 and C=-0.5
                // give 11. maxWidth tracks the largest |A|.
                widths = Array.ConvertAll(floatWidths, processChar);
            }
        }


        /// <summary>
        /// Initializes font metrics.
        /// </summary>
        private void setMetrics(Font font)
        {
            // Both paths fill faceName, fontName, systemMetrics, bounds and fontHeight. Widths
            // come from cached font records in the managed path and from LoadWidths in the GDI
            // path.
            if (PdfGlobals.UseManagedMetrics)
            {
                setMetricsEx(font);
            }
            else
            {
                setMetricsGdi(font);
            }
        }

        private void setMetricsEx(Font font)
        {
            if (PdfHelper.fontRecords == null)
                PdfHelper.loadFontRecords();

            faceName = GetBaseFontName(font);
            fontName = GetFontName(font, true);
            
            // A size of 72000/DpiX points makes the em 1000 device pixels: at 96 dpi that is 750
            // pt, and 750×96/72 = 1000.
            using (Font newFont = new Font(font.Name, 72000f / PdfContext.Graphics.DpiX, font.Style, GraphicsUnit.Point))
            {
                systemMetrics.otmSize = 212;
                // Design units are scaled to a 1000-unit em with integer division. For example, an
                // ascent of 1854 with an em height of 2048 gives 905.
                int emHeight = newFont.FontFamily.GetEmHeight(newFont.Style);
                systemMetrics.otmTextMetrics.tmAscent = systemMetrics.otmMacAscent =
                systemMetrics.otmAscent = newFont.FontFamily.GetCellAscent(newFont.Style) * 1000 / emHeight;
                systemMetrics.otmTextMetrics.tmDescent = systemMetrics.otmMacDescent =
                systemMetrics.otmDescent = newFont.FontFamily.GetCellDescent(newFont.Style) * 1000 / emHeight;
                // GetLineSpacing returns the full line spacing, and that value is what is stored
                // in both line-gap fields here.
                systemMetrics.otmLineGap = systemMetrics.otmMacLineGap =
                (uint)(newFont.FontFamily.GetLineSpacing(newFont.Style) * 1000 / emHeight);
                // Cap height is fixed at 1000 and x-height at half of it, 500, whatever the font.
                systemMetrics.otmsCapEmHeight = 1000;
                systemMetrics.otmsXHeight = systemMetrics.otmsCapEmHeight / 2;

                // Tenths of a degree; FontDescriptor2 divides by 10, giving -12.
                systemMetrics.otmItalicAngle = ((newFont.Style & System.Drawing.FontStyle.Italic) != 0) ? -120 : 0;

                // When a record is found, it supplies the width array, character range and average
                // and maximum widths. Otherwise those fields keep their previous values.
                FontRecord fontRecord = PdfHelper.fontRecords[newFont.FontFamily.Name];

                if (fontRecord != null)
                {
                    systemMetrics.otmTextMetrics.tmMaxCharWidth = fontRecord.MaxCharWidth;
                    systemMetrics.otmTextMetrics.tmAveCharWidth = fontRecord.AveCharWidth;
                    // The byte casts limit the character range to 0–255.
                    firstChar = systemMetrics.otmTextMetrics.tmFirstChar = (byte)fontRecord.FirstChar;                    
                    lastCharCode = systemMetrics.otmTextMetrics.tmLastChar = (byte)fontRecord.LastChar;
                    widths = fontRecord.Widths;
                }

                // The box is derived from the maximum width and the vertical metrics, not from
                // real glyph extents.
                bounds = new RectangleF(
                    -1 * systemMetrics.otmTextMetrics.tmMaxCharWidth,
                    systemMetrics.otmMacDescent,
                    systemMetrics.otmTextMetrics.tmMaxCharWidth,
                    systemMetrics.otmMacAscent + (int)systemMetrics.otmMacLineGap - systemMetrics.otmMacDescent
                );

                systemMetrics.otmTextMetrics.tmPitchAndFamily = 0;

                // Bit 1 marks variable pitch, as in GDI; IsFixedPitch negates it. So equal average
                // and maximum widths end up reported as fixed pitch.
                if (systemMetrics.otmTextMetrics.tmAveCharWidth != 
                    systemMetrics.otmTextMetrics.tmMaxCharWidth)
                    systemMetrics.otmTextMetrics.tmPitchAndFamily |= 1;
                // A substring test, so any family name containing "serif", including one such as
                // "Sans Serif", sets bit 32. Bit 4 is never set on this path, so IsTrueType is
                // false for fonts measured here.
                if (newFont.FontFamily.Name.ToLower().Contains("serif"))
                    systemMetrics.otmTextMetrics.tmPitchAndFamily |= 32;
                if (newFont.FontFamily.Name.ToLower().Contains("script"))
                    systemMetrics.otmTextMetrics.tmPitchAndFamily |= 64;

                // Per-unit line height. For example, ascent 905, descent 211 and gap 1149 give
                // 1.843, and Height multiplies that by Size.
                fontHeight = (systemMetrics.otmMacAscent - systemMetrics.otmMacDescent + (long)systemMetrics.otmMacLineGap) * 0.001f;
            }
        }

        /// <summary>
        /// Initializes font metrics.
        /// </summary>
        private void setMetricsGdi(Font font)
        {
            System.IntPtr hDC = System.IntPtr.Zero;
            System.IntPtr hFont = System.IntPtr.Zero;
            System.IntPtr hFontOld = System.IntPtr.Zero;
            faceName = GetBaseFontName(font);
            fontName = GetFontName(font, true);
            systemMetrics.otmSize = 212;

            using (Font newFont = new Font(font.Name, 72000f / PdfContext.Graphics.DpiX, font.Style, GraphicsUnit.Point))
            {
                // This path uses PdfContext.Graphics, not the sGraphics DC used by the static
                // glyph helpers.
                hDC = PdfContext.Graphics.GetHdc();
                hFont = newFont.ToHfont();
                hFontOld = PdfHelper.selectObject(hDC, hFont);

                // When the query returns 0, the character range, widths and bounds keep their
                // defaults, and fontHeight stays at 1.0.
                if (PdfHelper.getOutlineTextMetrics(hDC, 212, ref systemMetrics) != 0)
                {
                    firstChar = Metrics.tmFirstChar;
                    lastCharCode = Metrics.tmLastChar;
                    fontHeight = (systemMetrics.otmMacAscent - systemMetrics.otmMacDescent + (long)systemMetrics.otmMacLineGap) * 0.001f;

                    bounds = new RectangleF(
                        systemMetrics.otmrcFontBox.left,
                        systemMetrics.otmMacDescent,
                        systemMetrics.otmrcFontBox.right - systemMetrics.otmrcFontBox.left,
                        systemMetrics.otmMacAscent + (int)systemMetrics.otmMacLineGap - systemMetrics.otmMacDescent);

                    // Must run while the temporary font is still selected, before the previous
                    // font is restored.
                    LoadWidths(hDC);
                }

                PdfHelper.selectObject(hDC, hFontOld);
                PdfHelper.deleteObject(hFont);

                PdfContext.Graphics.ReleaseHdc(hDC);
            }
        }

        /// <summary>
        /// Sets the embedded font file.
        /// </summary>
        public void SetEmbeddedFont(EmbeddedFontFile font)
        {
            embedFont = font;
        }

		public override byte[] GetContent()
		{
            // Code pages 1252 and 1250 map to WinAnsiEncoding; all others are written
            // as StandardEncoding.
            string encodingName = (Encoding.CodePage == 1252 || Encoding.CodePage == 1250) ? " /Encoding /WinAnsiEncoding" : " /Encoding /StandardEncoding";
            // The arguments are positional, so their order must match FontFormat.
            string nFormatString = string.Format((IFormatProvider)PdfContext.Culture, PdfGlobals.FontFormat, new object[]{
				FirstChar, LastChar, BriefFontName, Widths, Name, Descriptor.ID, encodingName});

		    // When logging is enabled, the full dictionary text is always logged, whatever the
		    // syntax check returns.
		    if (Logger.LoggingEnabled)
		    {
		        if (PdfHelper.validatePDFString(nFormatString))
                    Logger.Log("Font (non-standard) contains invalid PDF syntax");
                Logger.Log(nFormatString);
		    }

            return PdfHelper.getBytes(new object[] { nFormatString });
		}

        #endregion

        #region Static members

        /// <summary>
        /// Indicates if Windows code page denotes a single- or
        /// multi-byte encoding.
        /// </summary>
        public static bool IsWideEncoding(Encoding enc)
        {
            // True for any multi-byte encoding, and also for code pages in the CJK list even when
            // they report single-byte.
            return (!enc.IsSingleByte || 
                PdfGlobals.cjkCodePages.Contains(enc.CodePage));
        }

        /// <summary>
        /// Indicates if Windows code page is one of the CJK code pages.
        /// </summary>
        public static bool IsCjkEncoding(Encoding enc)
        {
            return (PdfGlobals.cjkCodePages.Contains(enc.CodePage));
        }

        #endregion

        #region Properties

        public Font SystemFont { get { return systemFont; } }

        /// <summary>
        /// Returns font widths.
        /// </summary>
        public int[] Widths { get { return widths;  } }

        /// <summary>
        /// Returns the height of the font.
        /// </summary>
        public float Height { get { return fontHeight * Size; } }

        /// <summary>
        /// Returns index of the first character used in a string
        /// that embeds the font.
        /// </summary>
        public int FirstChar { get { return firstChar;  } }

        /// <summary>
        /// Returns index of the last character used in a string
        /// that embeds the font.
        /// </summary>
        public int LastChar { get { return lastCharCode; } }

        /// <summary>
        /// Returns font size.
        /// </summary>
        public float Size { get { return size; } }

        /// <summary>
        /// Font and style only. Size is not included.
        /// </summary>
        public string BriefFontName { get { return faceName; } }

        /// <summary>
        /// Font, style and size.
        /// </summary>
        public string FontName { get { return fontName; } set { fontName = value; } }

        /// <summary>
        /// Gets or sets the font's CMap.
        /// </summary>
        public EmbeddedCMap CMap { get { return cmap; } set { cmap = value; } }

        /// <summary>
        /// Gets a flag that indicates whether the
        /// font uses a CMap.
        /// </summary>
        public bool HasCMap { get { return cmap != null; } }

        /// <summary>
        /// Gets the embedded font information.
        /// </summary>
        public EmbeddedFontFile EmbeddedFont { get { return embedFont; } }

        /// <summary>
        /// Gets a flag that tells whether a font is
        /// embedded in the document.
        /// </summary>
        public bool HasEmbeddedFont { get { return embedFont != null; } }

		#endregion

        public PdfHelper.outlineTextMetricStruct textMetrics { get { return systemMetrics; } }

        public PdfHelper.textMetricStruct Metrics { get { return systemMetrics.otmTextMetrics; } }

        public RectangleF FontBBox { get { return bounds; } }

        public bool IsTrueType { get { return ((Metrics.tmPitchAndFamily & 4) != 0); } }

        /// <summary>
        /// Combines pitch and family bits, encoding and style into descriptor flags; each font gets
        /// exactly one of Symbolic or NonSymbolic.
        /// </summary>
        public int Flags {
            get
            {
                int flags = 0;

                if (IsFixedPitch)
                    flags |= (int)PdfDescriptor.flagsEnum.FixedPitch;

                if (!IsSerif)
                    flags |= (int)PdfDescriptor.flagsEnum.Serif;

                if (IsSymbolic)
                    flags |= (int)PdfDescriptor.flagsEnum.Symbolic;
                else
                    flags |= (int)PdfDescriptor.flagsEnum.NonSymbolic;

                if (IsScript)
                    flags |= (int)PdfDescriptor.flagsEnum.Script;

                if (systemFont.Italic)
                    flags |= (int)PdfDescriptor.flagsEnum.Italic;

                return flags;
            }
        }

        public bool IsBold { get { return systemFont.Bold; } }

        /// <summary>
        /// True when bit 0x01 is clear; the metrics code sets that bit when the average and maximum
        /// widths differ.
        /// </summary>
        bool IsFixedPitch { get { return !((Metrics.tmPitchAndFamily & (byte)0x01) == 0x01); } }

        public bool IsItalic { get { return systemFont.Italic; } }

        bool IsScript { get { return ((Metrics.tmPitchAndFamily & (byte)0x40) == 0x40); } }

        bool IsSerif { get { return ((Metrics.tmPitchAndFamily & (byte)0x20) == 0x20); } }

        public bool IsStrikeout { get { return systemFont.Strikeout; } }

        /// <summary>
        /// True for GDI symbol charset 2 or for any multi-byte encoding.
        /// </summary>
        bool IsSymbolic { get { return ((Metrics.tmCharSet == (byte)0x02) || (!encoding.IsSingleByte)); } }

        public bool IsUnderline { get { return systemFont.Underline; } }

        string OverrideFontFamily { get; set; }

        /// <summary>
        /// Keeps the largest absolute integer width seen so far.
        /// </summary>
        void addWidth(int v)
        { maxWidth = Math.Max(maxWidth, (float)Math.Abs(v)); }

        int processChar(PdfHelper.CharWidthFloat cw)
        {
            maxWidth = Math.Max(maxWidth, Math.Abs(cw.abcA));
            return (Int32)(cw.abcA + cw.abcB + cw.abcC);
        }

        #region Members

        /// <summary>
        /// Stays null for FontResource unless it is assigned elsewhere.
        /// </summary>
        public FontDescriptor2 Descriptor;
        Font systemFont;
        PdfHelper.outlineTextMetricStruct systemMetrics;
        Int32[] widths;
        Int32 firstChar;
        protected Int32 lastCharCode;
        /// <summary>
        /// Default of 1.0 is kept when the GDI metrics query fails.
        /// </summary>
        float fontHeight = 1.0f;
        float size;
        float maxWidth;
        string faceName = "";	// Font, plus style. Doesn't include size
        string fontName = "";

        RectangleF bounds = RectangleF.Empty;
        EmbeddedCMap cmap = null;
        EmbeddedFontFile embedFont = null;

		#endregion
    }
}
