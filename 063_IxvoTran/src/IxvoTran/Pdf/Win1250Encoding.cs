/*
 * Encodes text as windows-1250 and repairs characters that cannot be encoded instead of failing.
 * The encoder throws on every unencodable character. GetByteCount and GetBytes catch that,
 * overwrite the offending character in the caller's array, and retry until the whole range
 * encodes. Decoding passes straight through to the same strict encoding.
 */
using System.Text;

namespace IxvoTran.Pdf
{
	class Win1250Encoding : Encoding
	{
		/// <summary>
		/// Maps a character in the range 128–159 to the printable character listed for it, or to
		/// '?'; any other character comes back unchanged.
		/// </summary>
		public static char ReplaceUnprintableSymbols(char input)
		{
			char res = input;

			int code = input;

			if (code >= 128 && code <= 159)
			{
				switch (input)
				{
					case '\x80': res = '€'; break;
					case '\x81': res = '?'; break;
					case '\x82': res = '‚'; break;
					case '\x83': res = '?'; break;
					case '\x84': res = '„'; break;
					case '\x85': res = '…'; break;
					case '\x86': res = '†'; break;
					case '\x87': res = '‡'; break;
					case '\x88': res = '?'; break;
					case '\x89': res = '‰'; break;
					case '\x8a': res = 'Š'; break;
					case '\x8b': res = '‹'; break;
					case '\x8c': res = 'Ś'; break;
					case '\x8d': res = 'Ť'; break;
					case '\x8e': res = 'Ž'; break;
					case '\x8f': res = 'Ź'; break;
					case '\x90': res = '?'; break;
					case '\x91': res = '‘'; break;
					case '\x92': res = '’'; break;
					case '\x93': res = '“'; break;
					case '\x94': res = '”'; break;
					case '\x95': res = '•'; break;
					case '\x96': res = '–'; break;
					case '\x97': res = '—'; break;
					case '\x98': res = '?'; break;
					case '\x99': res = '™'; break;
					case '\x9a': res = 'š'; break;
					case '\x9b': res = '›'; break;
					case '\x9c': res = 'ś'; break;
					case '\x9d': res = 'ť'; break;
					case '\x9e': res = 'ž'; break;
					case '\x9f': res = 'ź'; break;
					default: res = '?'; break;
				}
			}
			return res;
		}

		/// <summary>
		/// Counts bytes after first rewriting each unencodable character in the caller's array in
		/// place, one per retry, so the count matches what GetBytes will produce.
		/// </summary>
		public override int GetByteCount(char[] chars, int index, int count)
		{
			int res = 0;
			try
			{
				res = E.GetByteCount(chars, index, count);
			}
			catch (EncoderFallbackException ex)
			{
				char replacement = ReplaceUnprintableSymbols(chars[ex.Index]);
				// An unchanged result means the character was outside 128–159, so '?' is written.
				// A mapped character that still fails is outside that range on the next pass and
				// becomes '?' too, so the retries always end.
				chars[ex.Index] = replacement != chars[ex.Index] ? replacement : '?';
				return GetByteCount(chars, index, count);
			}
			
			return res;
		}
		  
		/// <summary>
		/// Writes the bytes using the same rewrite-and-retry loop, so it also changes the caller's
		/// chars.
		/// </summary>
		public override int GetBytes(char[] chars, int charIndex, int charCount, 
			byte[] bytes, int byteIndex)
		{
			int res = 0;
			try
			{
				res = E.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
			}
			catch (EncoderFallbackException ex)
			{
				char replacement = ReplaceUnprintableSymbols(chars[ex.Index]);
				chars[ex.Index] = replacement != chars[ex.Index] ? replacement : '?';
				return GetBytes(chars, charIndex, charCount, bytes, byteIndex);
			}	  
			return res;
		}

		/// <summary>
		/// Decoding does no repair, so an invalid byte raises DecoderFallbackException.
		/// </summary>
		public override int GetCharCount(byte[] bytes, int index, int count)
		{

			return E.GetCharCount(bytes, index, count);
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, 
			char[] chars, int charIndex)
		{

			return E.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
		}

		public override int GetMaxByteCount(int charCount)
		{

			return E.GetMaxByteCount(charCount);
		}

		public override int GetMaxCharCount(int byteCount)
		{
			return E.GetMaxCharCount(byteCount);
		}

		/// <summary>
		/// The exception fallbacks make failures throw instead of being replaced silently, which is
		/// what the catch blocks rely on.
		/// </summary>
		private static readonly Encoding E = Encoding.GetEncoding("windows-1250",
				new EncoderExceptionFallback(), new DecoderExceptionFallback());
	}
}
