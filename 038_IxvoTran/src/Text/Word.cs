using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Text
{
	/// <summary>
	/// An <see cref="Text">Text</see> element.
	/// </summary>
	/// <remarks>
	/// A <b>Word</b> object could represent whitespace (non-printable).
	/// </remarks>
	public class Word
	{
		/// <summary>
		/// Creates a new Word.
		/// </summary>
		/// <param name="val">The string value of the word.</param>	
		public Word(string val)
		{
			// Lengths gets one slot per character; the slots stay zero until UpdateMeasures fills
			// them.
			word = val;
			width = 0;
			lengths = new float[val.Length];
			origin = SizeF.Empty;
		}

		/// <summary>
		/// Gets the string value of the word.
		/// </summary>
		/// <returns>The string value of the word.</returns>
		public override string ToString()
		{
			return word;
		}

		/// <summary>
		/// Updates the measures of the word using the supplied graphics and font.
		/// </summary>
		/// <param name="graphics">The graphics object.</param>
		/// <param name="font">The font used. </param>
		public virtual void UpdateMeasures(IGraphics graphics, Font font)
		{
			if (IsWhitespace)
			{
				// Leading and trailing whitespace alone would not measure, so the run is wrapped
				// in caret markers. The markers' own width, measured below, is then subtracted.
				string comparison = "^" + word + "^";
				sformat.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, comparison.Length) });
				RectangleF rectWithSpace = graphics.MeasureCharacterRanges(comparison, font, rect, sformat)[0];
				string markersOnly = "^^";
				sformat.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, markersOnly.Length) });
				RectangleF rectNoSpace = graphics.MeasureCharacterRanges(markersOnly, font, rect, sformat)[0];
				// Example: if "^  ^" measures 20 and "^^" measures 12, the width is 8.
				width = (rectWithSpace.Width - rectNoSpace.Width);
				origin = new SizeF(rectWithSpace.X + rectNoSpace.X, rectWithSpace.Y);
			}
			else
			{
				sformat.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, word.Length) });
				RectangleF wordBounds = graphics.MeasureCharacterRanges(word, font, rect, sformat)[0];
				width = wordBounds.Width;
				origin = new SizeF(wordBounds.X, wordBounds.Y);
			}

			float sum = 0;
			RectangleF[] rf = new RectangleF[word.Length];
			// Prefix i covers characters 0..i, so rf[i] is the width of the first i+1 characters.
			for (int i = 0; i < word.Length; i++)
			{
				CharacterRange[] cr = new CharacterRange[1];
				cr[0] = new CharacterRange(0,i+1);
				sformat.SetMeasurableCharacterRanges(cr);
				RectangleF[] rectTmp = graphics.MeasureCharacterRanges(word, font, rect, sformat);
				rf[i] = rectTmp[0];
			}

			for(int i = 1; i < rf.Length; i++)
			{
				// A character's width is the growth between consecutive prefixes. Example:
				// prefixes 5, 9 and 14 give widths 4 and 5 for characters 1 and 2.
				lengths[i] = rf[i].Width - rf[i - 1].Width;
				sum += lengths[i];
			}

			// The first character takes the remainder, so the lengths always sum exactly to Width.
			// An empty word has no slot and is skipped.
			if (lengths.Length != 0)
				lengths[0] = width - sum;
	
		}

		/// <summary>
		/// Gets the width of a substring of the word.
		/// </summary>
		/// <param name="startChar">The starting position of the substring within the word.</param>
		/// <param name="length">Number of characters within the substring.</param>
		/// <returns>The width of the substring.</returns>
		public float GetWidth(int startChar, int length) 
		{
			float result = 0;
			int i = startChar;

			// No bounds check is made: startChar + length must not exceed the word length, or
			// indexing lengths throws.
			while (i < startChar + length)
			{
				result += lengths[i];
				++i;
			}

			return result;
		}

		/// <summary>
		/// Gets a value indicating whether the word is whitespace.
		/// </summary>
		/// <value>True if the word is whitespace, false otherwise.</value>
		public bool IsWhitespace
		{
			get
			{
				// Requires a non-empty word; an empty value throws here.
				char firstSymbol = word[0];
				return firstSymbol == ' ' || firstSymbol == '\t';
			}
		}

		/// <summary>
		/// Gets a value indicating whether the word is '\r' or '\n'.
		/// </summary>
		/// <value>True if the word is a return, false otherwise.</value>
		public bool IsLineBreak
		{
			get
			{
				char firstSymbol = word[0];
				return firstSymbol == '\r' || firstSymbol == '\n';
			}
		}

		/// <summary>
		/// Gets the value of the <b>Word</b>.
		/// </summary>
		/// <value>The text of the word.</value>
		public string Value
		{
			get { return word; }
		}

		/// <summary>
		/// Gets the width of the word.
		/// </summary>
		/// <remarks>
		/// A word's measures are updated with a call to <see cref="UpdateMeasures">UpdateMeasures</see>.
		/// </remarks>
		/// <value>The width of the word.</value>
		public float Width
		{
			get { return width; }
		}

		/// <summary>
		/// Gets the offset of the word.
		/// </summary>
		/// <value>The offset of the word.</value>
		public SizeF Offset
		{
			get	{ return origin; }
		}

		public static StringFormat SFormat
		{
			get { return sformat; }
		}

		public static RectangleF SRect
		{
			get { return rect; }
		}

		static Word()
		{
			sformat = new StringFormat();
			// The layout box is large enough that measured text is not wrapped or clipped.
			rect = new RectangleF(0, 0, 10000, 10000);
		}

		public virtual Font CreateFont(Font font)
		{
			return font;
		}

		public virtual void DisposeFont(Font font)
		{
		}

		/// <summary>
		/// This format is shared by all words and is changed on every measure call, so measuring
		/// must be serialized; Text.Setup does this.
		/// </summary>
		private static StringFormat sformat; // Used for measuring
		private static RectangleF   rect;

		private string word;            // The word
		private float width;			// The width of the word
		private SizeF origin;			// The offset of the word
		private float[] lengths;		// The different widths of the substrings of the word - for faster calculations of substring length
	}
}
