/*
 * Encodes text through a fixed inner encoding and repairs characters it cannot encode instead of
 * failing. When the inner encoder throws, the offending character is swapped via MapControlChar,
 * or for '?', and the whole call is repeated. Decoding and size limits pass straight to the inner
 * encoding.
 */
using System;
using System.Text;

namespace A
{
	internal class CentralEuropeanEncoding : Encoding
	{
		/// <summary>
		/// Exception fallbacks make the encoder throw on an unencodable character, which
		/// GetByteCount and GetBytes catch to find its position; on decoding, invalid bytes throw.
		/// </summary>
		private static readonly Encoding innerEncoding = Encoding.GetEncoding(EOQ.K(19542), new EncoderExceptionFallback(), new DecoderExceptionFallback());

		public static char MapControlChar(char value)
		{
			char result = value;
			int codePoint = value;
			if (codePoint >= 128 && codePoint <= 159)
			{
				switch (value)
				{
				case '\u0080':
					result = '€';
					break;
				default:
					result = '?';
					break;
				case '\u0082':
					result = '‚';
					break;
				case '\u0084':
					result = '„';
					break;
				case '\u0085':
					result = '…';
					break;
				case '\u0086':
					result = '†';
					break;
				case '\u0087':
					result = '‡';
					break;
				case '\u0089':
					result = '‰';
					break;
				case '\u008a':
					result = 'Š';
					break;
				case '\u008b':
					result = '‹';
					break;
				case '\u008c':
					result = 'Ś';
					break;
				case '\u008d':
					result = 'Ť';
					break;
				case '\u008e':
					result = 'Ž';
					break;
				case '\u008f':
					result = 'Ź';
					break;
				case '\u0091':
					result = '‘';
					break;
				case '\u0092':
					result = '’';
					break;
				case '\u0093':
					result = '“';
					break;
				case '\u0094':
					result = '”';
					break;
				case '\u0095':
					result = '•';
					break;
				case '\u0096':
					result = '–';
					break;
				case '\u0097':
					result = '—';
					break;
				case '\u0099':
					result = '™';
					break;
				case '\u009a':
					result = 'š';
					break;
				case '\u009b':
					result = '›';
					break;
				case '\u009c':
					result = 'ś';
					break;
				case '\u009d':
					result = 'ť';
					break;
				case '\u009e':
					result = 'ž';
					break;
				case '\u009f':
					result = 'ź';
					break;
				}
			}
			return result;
		}

		private static char Replace(char value)
		{
			char replacement = MapControlChar(value);
			// MapControlChar returns an unchanged value for characters outside 128–159, so those
			// fall back to '?'.
			return replacement == value ? '?' : replacement;
		}

		public override int GetByteCount(char[] chars, int index, int count)
		{
			int result = 0;
			try
			{
				result = innerEncoding.GetByteCount(chars, index, count);
			}
			catch (EncoderFallbackException ex)
			{
				// ex.Index points into the caller's array, which is overwritten in place, so the
				// caller sees the substituted text. The call then restarts, fixing one character
				// per retry.
				chars[ex.Index] = Replace(chars[ex.Index]);
				return GetByteCount(chars, index, count);
			}
			return result;
		}

		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int result = 0;
			try
			{
				result = innerEncoding.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
			}
			catch (EncoderFallbackException ex)
			{
				chars[ex.Index] = Replace(chars[ex.Index]);
				return GetBytes(chars, charIndex, charCount, bytes, byteIndex);
			}
			return result;
		}

		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			// Decoding gets no substitution, so bytes the inner encoding rejects raise its
			// exception.
			return innerEncoding.GetCharCount(bytes, index, count);
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			return innerEncoding.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
		}

		public override int GetMaxByteCount(int charCount)
		{
			return innerEncoding.GetMaxByteCount(charCount);
		}

		public override int GetMaxCharCount(int byteCount)
		{
			return innerEncoding.GetMaxCharCount(byteCount);
		}
	}
}
