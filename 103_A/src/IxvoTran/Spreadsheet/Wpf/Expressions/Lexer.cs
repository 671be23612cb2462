/*
 * Splits a spreadsheet formula string into typed tokens on demand, using a position cursor into
 * the input. GetNext tries a fixed sequence of recognisers at the cursor. Each recogniser either
 * appends one token and advances the cursor, or returns false and leaves the cursor unchanged.
 * Tokens go into two lists: one holds every token in source order, and the other holds only the
 * tokens a parser needs. TokenList and its Enumerator drive GetNext lazily, so the input is lexed
 * only as far as someone indexes. Transform and ToString both need the whole input lexed first.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;

	using IxvoTran.Spreadsheet;

	/// <summary>
	/// Holds per-input state (cursor, token lists and culture) and is not shared between inputs.
	/// The compiled regexes and the decimal-regex cache are static and shared by every instance.
	/// </summary>
	internal class Lexer
	{

		/// <summary>
		/// Matches the literal "#REF!". It is consulted only before any other token has been lexed;
		/// see needWs.
		/// </summary>
		private static readonly Regex SheetRefRegex1;
		private static readonly Regex SheetRefRegex2;
		/// <summary>
		/// Used by DecimalId, the last-but-one recogniser, for any name that no earlier recogniser
		/// claimed.
		/// </summary>
		private static readonly Regex IdentifierRegex;
		private static readonly Regex StringRegex;
		private static readonly Regex IntRegex;
		private static readonly Regex ErrorRegex;
		private static readonly Regex CellIndexRegex;
		private static readonly Regex ColumnIndexRegex;
		private static readonly Regex RowIndexRegex;
		private static readonly Regex FunctionRegex;
		/// <summary>
		/// Cache of decimal-number regexes keyed by the culture's decimal separator string, filled
		/// by GetDecimalRegex. Access is guarded by locking the dictionary itself.
		/// </summary>
		private static readonly Dictionary<string, Regex> decimalRegex;
		/// <summary>
		/// Used by WhiteSpace; whitespace becomes a Ws token rather than being skipped, so ToString
		/// can rebuild the input.
		/// </summary>
		private static readonly Regex WsRegex;
		private static readonly Regex ColumnRefRegex;

		/// <summary>
		/// Kept so that Transform can build its result with the same culture.
		/// </summary>
		private CultureInfo culture;
		/// <summary>
		/// Float pattern for this instance's culture; with a "," separator, "1,5" lexes as one
		/// float because Float runs before Comma.
		/// </summary>
		private Regex decimalNumberRegex;
		/// <summary>
		/// Significant tokens only: every token except Ws and Special, in source order. TokenList
		/// indexes into this list.
		/// </summary>
		private List<Token> tokens;
		/// <summary>
		/// Every token produced, including whitespace and Special tokens, in source order. ToString
		/// and Transform walk this list.
		/// </summary>
		private List<Token> whiteSpaceTokens;
		/// <summary>
		/// Index of the next unlexed character; Done compares it with the input length.
		/// </summary>
		private int ip;
		private string input;
		/// <summary>
		/// Stays false while leading "#REF!" prefixes are being consumed. It becomes true on the
		/// first GetNext call that does not start with one, so the check never runs again after
		/// that.
		/// </summary>
		private bool needWs;

		/// <summary>
		/// Every pattern is built with RegexOptions.Compiled once per process; the
		/// culture-dependent float pattern is built later in GetDecimalRegex.
		/// </summary>
		static Lexer()
		{
			var options = RegexOptions.None;

			options |= RegexOptions.Compiled;

			SheetRefRegex1 = new Regex("^#REF!", options);

			// A single-quoted name, with '' standing for one quote inside it, followed by '!'. The
			// name without its quotes is captured in the "quoted" group that SheetRef reads.
			SheetRefRegex2 = new Regex(@"^(?:'(?<quoted>(?>[^']|'')*)')!", options);

			// The pattern matches one or more characters from an explicit code-point set, or
			// letter, number, mark and connector categories that are not whitespace or
			// punctuation. Further runs may follow, each after a whitespace run, and the match
			// must end on at least one letter-or-number-category character, so trailing whitespace
			// is never included.
			IdentifierRegex = new Regex(@"^(?:(?>[\u0024\u002B\u003C-\u003E\u005E\u007C\u00A2-" +
				@"\u00A6\u00AC\u00AF-\u00B1\u00B4\u00B6-\u00B8\u00D7\u00F7\u02C2-\u02C5\u02D2-" +
				@"\u02DF\u02E5-\u02EB\u02ED\u02EF-\u02FF\u0375\u0384-\u0385\u03F6\u0482\u058F" +
				@"\u05BE\u05C0\u05C3\u05C6\u060B\u06DE\u06E9\u07F6\u07FE-\u07FF\u0888\u09F2-" +
				@"\u09F3\u0A76\u0AF1\u0B70\u0BF3-\u0BFA\u0C7F\u0D79\u0E2F\u0E3F\u0F01-\u0F03" +
				@"\u0F13-\u0F17\u0F1A-\u0F1F\u0F34\u0F36\u0F38\u0FBE-\u0FC5\u0FC7-\u0FCC\u0FCE-" +
				@"\u0FDA\u109E-\u109F\u1390-\u1399\u1940\u19DE-\u19FF\u1B61-\u1B6A\u1B74-\u1B7C" +
				@"\u1FBD\u1FBF-\u1FC1\u1FCD-\u1FCF\u1FDD-\u1FDF\u1FED-\u1FEF\u1FFD-\u1FFE\u2044" +
				@"\u2052\u207A-\u207C\u208A-\u208C\u20A0-\u20C0\u2100-\u214F\u2190-\u2426\u2428-" +
				@"\u244A\u249C-\u24E9\u2500-\u2775\u2794-\u2B73\u2B76-\u2B95\u2B98-\u2BFF\u2CE5-" +
				@"\u2CEA\u2E80-\u2E99\u2E9B-\u2EF3\u2F00-\u2FD5\u2FF0-\u2FFF\u3004\u3012-\u3013" +
				@"\u3020\u3036-\u3037\u303E-\u303F\u309B-\u309C\u3190-\u3191\u3196-\u319F\u31C0-" +
				@"\u31E3\u3200-\u321E\u322A-\u3247\u3250\u3260-\u327F\u328A-\u32B0\u32C0-\u33FF" +
				@"\u4DC0-\u4DFF\uA490-\uA4C6\uA700-\uA716\uA720-\uA721\uA789-\uA78A\uA828-\uA82B" +
				@"\uA836-\uA839\uAA77-\uAA79\uAB5B\uAB6A-\uAB6B\uFB29\uFBB2-\uFBC2\uFD40-\uFD4F" +
				@"\uFDCF\uFDFC-\uFDFF\uFE62\uFE64-\uFE66\uFE69\uFF04\uFF0B\uFF1C-\uFF1E\uFF3E" +
				@"\uFF5C\uFF5E\uFFE0-\uFFE6\uFFE8-\uFFEE\uFFFC-\uFFFD\u{10137}-\u{1013F}\u{10179}" +
				@"-\u{10189}\u{10190}-\u{1019C}\u{101D0}-\u{101FC}\u{1039F}\u{103D0}\u{1056F}\u" +
				@"{1057B}\u{105A1}\u{105B1}\u{105B3}\u{105B9}\u{105BB}-\u{105BC}\u{1085F}\u{10877}" +
				@"-\u{1087F}\u{10AC8}\u{1193E}\u{11943}\u{119E2}\u{11A3F}-\u{11A46}\u{11A9A}-" +
				@"\u{11A9C}\u{11A9E}-\u{11AA2}\u{11FD5}-\u{11FF1}\u{16B3C}-\u{16B3F}\u{16B45}" +
				@"\u{1BC9C}\u{1CF50}-\u{1CFC3}\u{1D000}-\u{1D0F5}\u{1D100}-\u{1D126}\u{1D129}-" +
				@"\u{1D164}\u{1D16A}-\u{1D16C}\u{1D183}-\u{1D184}\u{1D18C}-\u{1D1A9}\u{1D1AE}-" +
				@"\u{1D1E8}\u{1D200}-\u{1D241}\u{1D245}\u{1D300}-\u{1D356}\u{1D6C1}\u{1D6DB}\u" +
				@"{1D6FB}\u{1D715}\u{1D735}\u{1D74F}\u{1D76F}\u{1D789}\u{1D7A9}\u{1D7C3}\u{1D800}-" +
				@"\u{1D9FF}\u{1DA37}-\u{1DA3A}\u{1DA6D}-\u{1DA74}\u{1DA76}-\u{1DA83}\u{1DA85}-" +
				@"\u{1DA86}\u{1E14F}\u{1E2FF}\u{1ECAC}\u{1ECB0}\u{1ED2E}\u{1EEF0}-\u{1EEF1}\u{1F000}" +
				@"-\u{1F02B}\u{1F030}-\u{1F093}\u{1F0A0}-\u{1F0AE}\u{1F0B1}-\u{1F0BF}\u{1F0C1}-" +
				@"\u{1F0CF}\u{1F0D1}-\u{1F0F5}\u{1F10D}-\u{1F1AD}\u{1F1E6}-\u{1F202}\u{1F210}-" +
				@"\u{1F23B}\u{1F240}-\u{1F248}\u{1F250}-\u{1F251}\u{1F260}-\u{1F265}\u{1F300}-" +
				@"\u{1F6D7}\u{1F6DC}-\u{1F6EC}\u{1F6F0}-\u{1F6FC}\u{1F700}-\u{1F776}\u{1F77B}-" +
				@"\u{1F7D9}\u{1F7E0}-\u{1F7EB}\u{1F800}-\u{1F80B}\u{1F810}-\u{1F847}\u{1F850}-" +
				@"\u{1F859}\u{1F860}-\u{1F887}\u{1F890}-\u{1F8AD}\u{1F8B0}-\u{1F8BB}\u{1F8C0}-" +
				@"\u{1F8C1}\u{1F900}-\u{1FA53}\u{1FA60}-\u{1FA6D}\u{1FA70}-\u{1FA7C}\u{1FA80}-" +
				@"\u{1FA88}\u{1FA90}-\u{1FABD}\u{1FABF}-\u{1FAC5}\u{1FACE}-\u{1FADB}\u{1FAE0}-" +
				@"\u{1FAE8}\u{1FAF0}-\u{1FAF8}\u{1FB00}-\u{1FB92}\u{1FB94}-\u{1FBCA}]|" +
				@"(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}\p{Lm}\p{Nl}\p{Nd}\p{Mn}\p{Pc}])+" +
				@"(?>(?>(?>[\u0009-\u000D\u0020\u0085\u00A0\u1680\u2000-\u200A\u2028-\u2029" +
				@"\u202F\u205F-\u3000\r]+|\t+|\n+)(?>(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}" +
				@"\p{Lm}\p{Nl}\p{Nd}\p{Mn}\p{Pc}]|(?=[\u0024\u002B\u003C-\u003E\u005E\u007C\u00A2-" +
				@"\u00A6\u00AC\u00AF-\u00B1\u00B4\u00B6-\u00B8\u00D7\u00F7\u02C2-\u02C5\u02D2-" +
				@"\u02DF\u02E5-\u02EB\u02ED\u02EF-\u02FF\u0375\u0384-\u0385\u03F6\u0482\u058F" +
				@"\u05BE\u05C0\u05C3\u05C6\u060B\u06DE\u06E9\u07F6\u07FE-\u07FF\u0888\u09F2-" +
				@"\u09F3\u0A76\u0AF1\u0B70\u0BF3-\u0BFA\u0C7F\u0D79\u0E2F\u0E3F\u0F01-\u0F03" +
				@"\u0F13-\u0F17\u0F1A-\u0F1F\u0F34\u0F36\u0F38\u0FBE-\u0FC5\u0FC7-\u0FCC\u0FCE-" +
				@"\u0FDA\u109E-\u109F\u1390-\u1399\u1940\u19DE-\u19FF\u1B61-\u1B6A\u1B74-\u1B7C" +
				@"\u1FBD\u1FBF-\u1FC1\u1FCD-\u1FCF\u1FDD-\u1FDF\u1FED-\u1FEF\u1FFD-\u1FFE\u2044" +
				@"\u2052\u207A-\u207C\u208A-\u208C\u20A0-\u20C0\u2100-\u214F\u2190-\u2426\u2428-" +
				@"\u244A\u249C-\u24E9\u2500-\u2775\u2794-\u2B73\u2B76-\u2B95\u2B98-\u2BFF\u2CE5-" +
				@"\u2CEA\u2E80-\u2E99\u2E9B-\u2EF3\u2F00-\u2FD5\u2FF0-\u2FFF\u3004\u3012-\u3013" +
				@"\u3020\u3036-\u3037\u303E-\u303F\u309B-\u309C\u3190-\u3191\u3196-\u319F\u31C0-" +
				@"\u31E3\u3200-\u321E\u322A-\u3247\u3250\u3260-\u327F\u328A-\u32B0\u32C0-\u33FF" +
				@"\u4DC0-\u4DFF\uA490-\uA4C6\uA700-\uA716\uA720-\uA721\uA789-\uA78A\uA828-\uA82B" +
				@"\uA836-\uA839\uAA77-\uAA79\uAB5B\uAB6A-\uAB6B\uFB29\uFBB2-\uFBC2\uFD40-\uFD4F" +
				@"\uFDCF\uFDFC-\uFDFF\uFE62\uFE64-\uFE66\uFE69\uFF04\uFF0B\uFF1C-\uFF1E\uFF3E" +
				@"\uFF5C\uFF5E\uFFE0-\uFFE6\uFFE8-\uFFEE\uFFFC-\uFFFD\u{10137}-\u{1013F}\u{10179}" +
				@"-\u{10189}\u{10190}-\u{1019C}\u{101D0}-\u{101FC}\u{1039F}\u{103D0}\u{1056F}\u" +
				@"{1057B}\u{105A1}\u{105B1}\u{105B3}\u{105B9}\u{105BB}-\u{105BC}\u{1085F}\u{10877}" +
				@"-\u{1087F}\u{10AC8}\u{1193E}\u{11943}\u{119E2}\u{11A3F}-\u{11A46}\u{11A9A}-" +
				@"\u{11A9C}\u{11A9E}-\u{11AA2}\u{11FD5}-\u{11FF1}\u{16B3C}-\u{16B3F}\u{16B45}" +
				@"\u{1BC9C}\u{1CF50}-\u{1CFC3}\u{1D000}-\u{1D0F5}\u{1D100}-\u{1D126}\u{1D129}-" +
				@"\u{1D164}\u{1D16A}-\u{1D16C}\u{1D183}-\u{1D184}\u{1D18C}-\u{1D1A9}\u{1D1AE}-" +
				@"\u{1D1E8}\u{1D200}-\u{1D241}\u{1D245}\u{1D300}-\u{1D356}\u{1D6C1}\u{1D6DB}\u" +
				@"{1D6FB}\u{1D715}\u{1D735}\u{1D74F}\u{1D76F}\u{1D789}\u{1D7A9}\u{1D7C3}\u{1D800}-" +
				@"\u{1D9FF}\u{1DA37}-\u{1DA3A}\u{1DA6D}-\u{1DA74}\u{1DA76}-\u{1DA83}\u{1DA85}-" +
				@"\u{1DA86}\u{1E14F}\u{1E2FF}\u{1ECAC}\u{1ECB0}\u{1ED2E}\u{1EEF0}-\u{1EEF1}\u{1F000}" +
				@"-\u{1F02B}\u{1F030}-\u{1F093}\u{1F0A0}-\u{1F0AE}\u{1F0B1}-\u{1F0BF}\u{1F0C1}-" +
				@"\u{1F0CF}\u{1F0D1}-\u{1F0F5}\u{1F10D}-\u{1F1AD}\u{1F1E6}-\u{1F202}\u{1F210}}-" +
				@"\u{1F23B}\u{1F240}-\u{1F248}\u{1F250}-\u{1F251}\u{1F260}-\u{1F265}\u{1F300}-" +
				@"\u{1F6D7}\u{1F6DC}-\u{1F6EC}\u{1F6F0}-\u{1F6FC}\u{1F700}-\u{1F776}\u{1F77B}-" +
				@"\u{1F7D9}\u{1F7E0}-\u{1F7EB}\u{1F800}-\u{1F80B}\u{1F810}-\u{1F847}\u{1F850}-" +
				@"\u{1F859}\u{1F860}-\u{1F887}\u{1F890}-\u{1F8AD}\u{1F8B0}-\u{1F8BB}\u{1F8C0}-" +
				@"\u{1F8C1}\u{1F900}-\u{1FA53}\u{1FA60}-\u{1FA6D}\u{1FA70}-\u{1FA7C}\u{1FA80}-" +
				@"\u{1FA88}\u{1FA90}-\u{1FABD}\u{1FABF}-\u{1FAC5}\u{1FACE}-\u{1FADB}\u{1FAE0}-" +
				@"\u{1FAE8}\u{1FAF0}-\u{1FAF8}\u{1FB00}-\u{1FB92}\u{1FB94}-\u{1FBCA}])))*" +
				@"(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}\p{Lm}\p{Nl}\p{Nd}\p{Mn}\p{Pc}]+)", options);

			// Double-quoted text in which "" and a backslash followed by a letter, digit,
			// underscore or whitespace are accepted inside the quotes.
			StringRegex = new Regex(@"^(?:""(?>(?:""""|\\[_\d\p{L}\s]|(?:.(?!\\[_\d\p{L}\s])))*)"")", options);

			// The integer part may contain the Arabic thousands separator after its first digit;
			// ',' separates arguments. This only decides how much text the token spans; the value
			// is not parsed here.
			IntRegex = new Regex(@"^(?:(?>-?(?:(?>0)|(?>[1-9](?:\d|٬)*))))", options);

			// A '#', then any characters except '!' and '#', ended by '!' or '#'.
			ErrorRegex = new Regex(@"^(?:#[^!#]*[!#])", options);

			// Column letters with optional '$' markers and a row number. The final negative
			// lookahead allows the match only at end of input or before whitespace or one of the
			// listed operator, quote and bracket characters, so a longer name is not cut into a
			// cell address.
			CellIndexRegex = new Regex(@"^(?:(?>(?:(?:(?>(?>(?:(?>\$?+" +
				@"(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z]))(?>\$))|(?>(?:(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])" +
				@"[A-Z])))(?![A-Z])))(?>[1-4]\d{0,5}|[8-9]\d{0,4}|7[O0-9]\d\d\d|652[O0-9]\d|" +
				@"65[0-1][O0-9]\d|6[0-4][O0-9]{2}\d|5[89][O0-9]{3}\d|5[0-7][O0-9]{4}\d|0[O0-9]{5}" +
				@"\d|[1-9][O0-9]{5,}))|(?>(?>(?>(?:(?>(?>(?:(?>\$?+(?>(?>" +
				@"[A-I]?+[G-Z]|[G-I])[A-Z]))(?>\$))|(?>(?:(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z])))(?!" +
				@"\p{L}))))(?>[1-6]\d{0,4}|[8-9]\d{0,3}|7[O0-9]\d\d|650[O0-9][O0-9]|65[0-5]" +
				@"[O0-9]\d|6[0-4][O0-9]{2}|0[O0-9]{4}\d|1[O0-9]{4,}))))(?![^\s!'\#\&+,\-:<->\^" +
				@"\|[\]{\}])))))", options);

			ColumnIndexRegex = new Regex(@"^(?:(?>(?>(?>(?>(?:(?>(?>(?:(?>\$?+" +
				@"(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z]))(?>\$))|(?>(?:(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])[" +
				@"A-Z]))))))(?![^\s\$&'\+\-!:<-\^\|])))\! ?+\n?)|(?>(?>(?>(?:(?>(?>(?:(?>\$?+(?>" +
				@"(?>[A-I]?+[G-Z]|[G-I])[A-Z]))(?>\$))|(?>(?:(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z]" +
				@")))))(?![1-6]\d{0,4}|[8-9]\d{0,3}|7[O0-9]\d\d|650[O0-9][O0-9]|65[0-5][O0-9]\d|" +
				@"6[0-4][O0-9]{2}|0[O0-9]{4}\d|1[O0-9]{4,}))))(?![^\s\$&'\+\-!:<-\^\|]))))(?>(?:(" +
				@"?>(?>:)(?>(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z]))(?>(?>\$?+(?>\d+|O+)))))))?+" +
				@")", options);

			RowIndexRegex = new Regex(@"^(?:(?>(?>(?>\$?+(?>[1-2]\d{0,3}" +
				@"|[3-9]\d{0,2}|0[O0-9]{3}|1[O0-9]{3,}|O+))(?>(?>(?>(?:(?>(?>(?:(?>\$?+(?>(?>[A-I]" +
				@"?+[G-Z]|[G-I])[A-Z]))(?>\$))|(?>(?:(?>\$?+(?>(?>[A-I]?+[G-Z]|[G-I])[A-Z])))))(?![" +
				@"1-6]\d{0,4}|[8-9]\d{0,3}|7[O0-9]\d\d|650[O0-9][O0-9]|65[0-5][O0-9]\d|6[0-4][" +
				@"O0-9]{2}|0[O0-9]{4}\d|1[O0-9]{4,}))))(?![^\s\$&'\+\-!:<-\^\|])))|(?>(?>" +
				@":)\b)))))", options);

			// The "simple" group takes an optional leading '=' and then the same name shape as
			// IdentifierRegex, also allowing a backslash before ASCII punctuation. The final
			// lookahead requires optional spaces or tabs and then '('. That lookahead is not
			// consumed, so the spaces and the parenthesis are lexed separately afterwards.
			FunctionRegex = new Regex(@"^(?:=?(?<simple>(?>(?!=)(?>(?:(?>\\[\!-/\:-" +
				@"@\[-`\{-~¡-¿×÷]|(?>(?:(?>[\u0024\u002B\u003C-\u003E\u005E\u007C\u00A2-" +
				@"\u00A6\u00AC\u00AF-\u00B1\u00B4\u00B6-\u00B8\u00D7\u00F7\u02C2-\u02C5\u02D2-" +
				@"\u02DF\u02E5-\u02EB\u02ED\u02EF-\u02FF\u0375\u0384-\u0385\u03F6\u0482\u058F" +
				@"\u05BE\u05C0\u05C3\u05C6\u060B\u06DE\u06E9\u07F6\u07FE-\u07FF\u0888\u09F2-" +
				@"\u09F3\u0A76\u0AF1\u0B70\u0BF3-\u0BFA\u0C7F\u0D79\u0E2F\u0E3F\u0F01-\u0F03" +
				@"\u0F13-\u0F17\u0F1A-\u0F1F\u0F34\u0F36\u0F38\u0FBE-\u0FC5\u0FC7-\u0FCC\u0FCE-" +
				@"\u0FDA\u109E-\u109F\u1390-\u1399\u1940\u19DE-\u19FF\u1B61-\u1B6A\u1B74-\u1B7C" +
				@"\u1FBD\u1FBF-\u1FC1\u1FCD-\u1FCF\u1FDD-\u1FDF\u1FED-\u1FEF\u1FFD-\u1FFE\u2044" +
				@"\u2052\u207A-\u207C\u208A-\u208C\u20A0-\u20C0\u2100-\u214F\u2190-\u2426\u2428-" +
				@"\u244A\u249C-\u24E9\u2500-\u2775\u2794-\u2B73\u2B76-\u2B95\u2B98-\u2BFF\u2CE5-" +
				@"\u2CEA\u2E80-\u2E99\u2E9B-\u2EF3\u2F00-\u2FD5\u2FF0-\u2FFF\u3004\u3012-\u3013" +
				@"\u3020\u3036-\u3037\u303E-\u303F\u309B-\u309C\u3190-\u3191\u3196-\u319F\u31C0-" +
				@"\u31E3\u3200-\u321E\u322A-\u3247\u3250\u3260-\u327F\u328A-\u32B0\u32C0-\u33FF" +
				@"\u4DC0-\u4DFF\uA490-\uA4C6\uA700-\uA716\uA720-\uA721\uA789-\uA78A\uA828-\uA82B" +
				@"\uA836-\uA839\uAA77-\uAA79\uAB5B\uAB6A-\uAB6B\uFB29\uFBB2-\uFBC2\uFD40-\uFD4F" +
				@"\uFDCF\uFDFC-\uFDFF\uFE62\uFE64-\uFE66\uFE69\uFF04\uFF0B\uFF1C-\uFF1E\uFF3E" +
				@"\uFF5C\uFF5E\uFFE0-\uFFE6\uFFE8-\uFFEE\uFFFC-\uFFFD\u{10137}-\u{1013F}\u{10179}" +
				@"-\u{10189}\u{10190}-\u{1019C}\u{101D0}-\u{101FC}\u{1039F}\u{103D0}\u{1056F}\u" +
				@"{1057B}\u{105A1}\u{105B1}\u{105B3}\u{105B9}\u{105BB}-\u{105BC}\u{1085F}\u{10877}" +
				@"-\u{1087F}\u{10AC8}\u{1193E}\u{11943}\u{119E2}\u{11A3F}-\u{11A46}\u{11A9A}-" +
				@"\u{11A9C}\u{11A9E}-\u{11AA2}\u{11FD5}-\u{11FF1}\u{16B3C}-\u{16B3F}\u{16B45}" +
				@"\u{1BC9C}\u{1CF50}-\u{1CFC3}\u{1D000}-\u{1D0F5}\u{1D100}-\u{1D126}\u{1D129}-" +
				@"\u{1D164}\u{1D16A}-\u{1D16C}\u{1D183}-\u{1D184}\u{1D18C}-\u{1D1A9}\u{1D1AE}-" +
				@"\u{1D1E8}\u{1D200}-\u{1D241}\u{1D245}\u{1D300}-\u{1D356}\u{1D6C1}\u{1D6DB}\u" +
				@"{1D6FB}\u{1D715}\u{1D735}\u{1D74F}\u{1D76F}\u{1D789}\u{1D7A9}\u{1D7C3}\u{1D800}-" +
				@"\u{1D9FF}\u{1DA37}-\u{1DA3A}\u{1DA6D}-\u{1DA74}\u{1DA76}-\u{1DA83}\u{1DA85}-" +
				@"\u{1DA86}\u{1E14F}\u{1E2FF}\u{1ECAC}\u{1ECB0}\u{1ED2E}\u{1EEF0}-\u{1EEF1}\u{1F000}" +
				@"-\u{1F02B}\u{1F030}-\u{1F093}\u{1F0A0}-\u{1F0AE}\u{1F0B1}-\u{1F0BF}\u{1F0C1}-" +
				@"\u{1F0CF}\u{1F0D1}-\u{1F0F5}\u{1F10D}-\u{1F1AD}\u{1F1E6}-\u{1F202}\u{1F210}-" +
				@"\u{1F23B}\u{1F240}-\u{1F248}\u{1F250}-\u{1F251}\u{1F260}-\u{1F265}\u{1F300}-" +
				@"\u{1F6D7}\u{1F6DC}-\u{1F6EC}\u{1F6F0}-\u{1F6FC}\u{1F700}-\u{1F776}\u{1F77B}-" +
				@"\u{1F7D9}\u{1F7E0}-\u{1F7EB}\u{1F800}-\u{1F80B}\u{1F810}-\u{1F847}\u{1F850}-" +
				@"\u{1F859}\u{1F860}-\u{1F887}\u{1F890}-\u{1F8AD}\u{1F8B0}-\u{1F8BB}\u{1F8C0}-" +
				@"\u{1F8C1}\u{1F900}-\u{1FA53}\u{1FA60}-\u{1FA6D}\u{1FA70}-\u{1FA7C}\u{1FA80}-" +
				@"\u{1FA88}\u{1FA90}-\u{1FABD}\u{1FABF}-\u{1FAC5}\u{1FACE}-\u{1FADB}\u{1FAE0}-" +
				@"\u{1FAE8}\u{1FAF0}-\u{1FAF8}\u{1FB00}-\u{1FB92}\u{1FB94}-\u{1FBCA}]|" +
				@"(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}\p{Lm}\p{Nl}\p{Nd}\p{Mn}\p{Pc}])+(?>" +
				@"(?>(?>[\u0009-\u000D\u0020\u0085\u00A0\u1680\u2000-\u200A\u2028-\u2029\u202F\u" +
				@"205F-\u3000\r]+|\t+|\n+)(?>(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}\p{Lm}\p{" +
				@"Nl}\p{Nd}\p{Mn}\p{Pc}]|(?=[\u0024\u002B\u003C-\u003E\u005E\u007C\u00A2-\u00A6" +
				@"\u00AC\u00AF-\u00B1\u00B4\u00B6-\u00B8\u00D7\u00F7\u02C2-\u02C5\u02D2-\u02DF\u" +
				@"02E5-\u02EB\u02ED\u02EF-\u02FF\u0375\u0384-\u0385\u03F6\u0482\u058F\u05BE\u05C" +
				@"0\u05C3\u05C6\u060B\u06DE\u06E9\u07F6\u07FE-\u07FF\u0888\u09F2-\u09F3\u0A76\u0" +
				@"AF1\u0B70\u0BF3-\u0BFA\u0C7F\u0D79\u0E2F\u0E3F\u0F01-\u0F03\u0F13-\u0F17\u0F1A-" +
				@"\u0F1F\u0F34\u0F36\u0F38\u0FBE-\u0FC5\u0FC7-\u0FCC\u0FCE-\u0FDA\u109E-\u109F\u" +
				@"1390-\u1399\u1940\u19DE-\u19FF\u1B61-\u1B6A\u1B74-\u1B7C\u1FBD\u1FBF-\u1FC1\u1F" +
				@"CD-\u1FCF\u1FDD-\u1FDF\u1FED-\u1FEF\u1FFD-\u1FFE\u2044\u2052\u207A-\u207C\u208A" +
				@"-\u208C\u20A0-\u20C0\u2100-\u214F\u2190-\u2426\u2428-\u244A\u249C-\u24E9\u2500" +
				@"-\u2775\u2794-\u2B73\u2B76-\u2B95\u2B98-\u2BFF\u2CE5-\u2CEA\u2E80-\u2E99\u2E9B" +
				@"-\u2EF3\u2F00-\u2FD5\u2FF0-\u2FFF\u3004\u3012-\u3013\u3020\u3036-\u3037\u303E-" +
				@"\u303F\u309B-\u309C\u3190-\u3191\u3196-\u319F\u31C0-\u31E3\u3200-\u321E\u322A-" +
				@"\u3247\u3250\u3260-\u327F\u328A-\u32B0\u32C0-\u33FF\u4DC0-\u4DFF\uA490-\uA4C6" +
				@"\uA700-\uA716\uA720-\uA721\uA789-\uA78A\uA828-\uA82B\uA836-\uA839\uAA77-\uAA79" +
				@"\uAB5B\uAB6A-\uAB6B\uFB29\uFBB2-\uFBC2\uFD40-\uFD4F\uFDCF\uFDFC-\uFDFF\uFE62\u" +
				@"FE64-\uFE66\uFE69\uFF04\uFF0B\uFF1C-\uFF1E\uFF3E\uFF5C\uFF5E\uFFE0-\uFFE6\uFFE8" +
				@"-\uFFEE\uFFFC-\uFFFD\u{10137}-\u{1013F}\u{10179}-\u{10189}\u{10190}-\u{1019C}" +
				@"\u{101D0}-\u{101FC}\u{1039F}\u{103D0}\u{1056F}\u{1057B}\u{105A1}\u{105B1}\u{105" +
				@"B3}\u{105B9}\u{105BB}-\u{105BC}\u{1085F}\u{10877}-\u{1087F}\u{10AC8}\u{1193E}" +
				@"\u{11943}\u{119E2}\u{11A3F}-\u{11A46}\u{11A9A}-\u{11A9C}\u{11A9E}-\u{11AA2}" +
				@"\u{11FD5}-\u{11FF1}\u{16B3C}-\u{16B3F}\u{16B45}\u{1BC9C}\u{1CF50}-\u{1CFC3}" +
				@"\u{1D000}-\u{1D0F5}\u{1D100}-\u{1D126}\u{1D129}-\u{1D164}\u{1D16A}-\u{1D16C}" +
				@"\u{1D183}-\u{1D184}\u{1D18C}-\u{1D1A9}\u{1D1AE}-\u{1D1E8}\u{1D200}-\u{1D241}" +
				@"\u{1D245}\u{1D300}-\u{1D356}\u{1D6C1}\u{1D6DB}\u{1D6FB}\u{1D715}\u{1D735}\u{1D" +
				@"74F}\u{1D76F}\u{1D789}\u{1D7A9}\u{1D7C3}\u{1D800}-\u{1D9FF}\u{1DA37}-\u{1DA3A}" +
				@"\u{1DA6D}-\u{1DA74}\u{1DA76}-\u{1DA83}\u{1DA85}-\u{1DA86}\u{1E14F}\u{1E2FF}\u{1E" +
				@"CAC}\u{1ECB0}\u{1ED2E}\u{1EEF0}-\u{1EEF1}\u{1F000}-\u{1F02B}\u{1F030}-\u{1F093}" +
				@"\u{1F0A0}-\u{1F0AE}\u{1F0B1}-\u{1F0BF}\u{1F0C1}-\u{1F0CF}\u{1F0D1}-\u{1F0F5}\u{1" +
				@"F10D}-\u{1F1AD}\u{1F1E6}-\u{1F202}\u{1F210}-\u{1F23B}\u{1F240}-\u{1F248}\u{1F250" +
				@"}-\u{1F251}\u{1F260}-\u{1F265}\u{1F300}-\u{1F6D7}\u{1F6DC}-\u{1F6EC}\u{1F6F0}-" +
				@"\u{1F6FC}\u{1F700}-\u{1F776}\u{1F77B}-\u{1F7D9}\u{1F7E0}-\u{1F7EB}\u{1F800}-" +
				@"\u{1F80B}\u{1F810}-\u{1F847}\u{1F850}-\u{1F859}\u{1F860}-\u{1F887}\u{1F890}-" +
				@"\u{1F8AD}\u{1F8B0}-\u{1F8BB}\u{1F8C0}-\u{1F8C1}\u{1F900}-\u{1FA53}\u{1FA60}-" +
				@"\u{1FA6D}\u{1FA70}-\u{1FA7C}\u{1FA80}-\u{1FA88}\u{1FA90}-\u{1FABD}\u{1FABF}-" +
				@"\u{1FAC5}\u{1FACE}-\u{1FADB}\u{1FAE0}-\u{1FAE8}\u{1FAF0}-\u{1FAF8}\u{1FB00}-" +
				@"\u{1FB92}\u{1FB94}-\u{1FBCA}])))*(?![\s\p{P}\p{Z}])[\p{Ll}\p{Lu}\p{Lt}\p{Lo}\p{" +
				@"Lm}\p{Nl}\p{Nd}\p{Mn}\p{Pc}]+)))(?=[ \t]*[(]))", options);

			// An optionally signed integer part that may also contain ',' or the Arabic thousands
			// separator, then '.', not followed by a second '.', then optional digits and an
			// exponent allowed only after a digit.
			ColumnRefRegex = new Regex(@"^(?:(?>-?(?:(?>0)|(?>[1-9,٬](?:" +
				@"\d|,|٬)*)))\.(?!\.)(?>\d*(?>(?<=\d)[eE][+-]?\d+)?))", options);

			decimalRegex = new Dictionary<string, Regex>();

			// One or more characters from the listed whitespace code points; the run ends at the
			// first other character.
			WsRegex = new Regex(@"^(?:[\u0009-\u000D\u0020\u0085\u00A0\u1680\u2000-\u200A\u2028" +
				@"-\u2029\u202F\u205F-\u3000]+)", options);
		}

		/// <summary>
		/// Used only by Transform. The input is left empty, so the new lexer reports Done at once
		/// and never lexes. It only serves the token lists Transform fills in, which are presized
		/// to the source lexer's counts.
		/// </summary>
		private Lexer(int tokenCapacity, int allTokenCapacity, CultureInfo culture)
		{
			this.input = "";

			this.culture = culture;
			decimalNumberRegex = GetDecimalRegex(culture.NumberFormat.NumberDecimalSeparator);
			tokens = new List<Token>(tokenCapacity);
			whiteSpaceTokens = new List<Token>(allTokenCapacity);
		}

		/// <summary>
		/// Lexing is lazy, so the constructor only stores the input and picks the float pattern for
		/// the locale's decimal separator; nothing is matched until tokens are requested.
		/// </summary>
		public Lexer(string input, CultureInfo locale)
		{
			this.ip = 0;
			this.input = input;
			this.culture = locale;
			decimalNumberRegex = GetDecimalRegex(locale.NumberFormat.NumberDecimalSeparator);
			tokens = new List<Token>();
			whiteSpaceTokens = new List<Token>();
		}

		/// <summary>
		/// Lexes one token at ip and returns true, or returns false only when the input is
		/// exhausted. Returning true does not guarantee a new significant token, because whitespace
		/// and Special tokens go only to whiteSpaceTokens.
		/// </summary>
		private bool GetNext()
		{
			if(Done)
				return false;

			// A run of "#REF!" at the very start is consumed as Special tokens, one per call,
			// before normal lexing begins.
			if(!needWs)
			{
				int length;
				if(MatchLength(SheetRefRegex1, out length))
				{
					AddToken(new Token(input.Substring(ip, length), TokenType.Special, ip));

					ip += length;
					return true;
				}

				this.needWs = true;
			}

			// Order decides ties. Float runs before Int so "1.5" is not split, and Int runs before
			// OpMinus so a '-' directly before a digit joins the number: "3-5" gives "3" and "-5".
			// The two-character comparisons run before '<', '>' and '='. FunctionCall runs before
			// DecimalId so a name followed by '(' becomes a call.
			if(WhiteSpace())
				return true;
			else if(OpenParen())
				return true;
			else if(CloseParen())
				return true;
			else if(OpenCurlyBlock())
				return true;
			else if(CloseCurlyBlock())
				return true;
			else if(VerticalLine())
				return true;
			else if(Float())
				return true;
			else if(Int())
				return true;
			else if(String())
				return true;
			else if(OpConcat())
				return true;
			else if(OpExponent())
				return true;
			else if(OpPlus())
				return true;
			else if(OpMinus())
				return true;
			else if(OpMultiply())
				return true;
			else if(OpDivide())
				return true;
			else if(OpPercent())
				return true;
			else if(OpLessOrEqual())
				return true;
			else if(OpGreaterOrEqual())
				return true;
			else if(OpNotEqual())
				return true;
			else if(OpLess())
				return true;
			else if(OpGreater())
				return true;
			else if(OpEqual())
				return true;
			else if(OpSheetRef())
				return true;
			else if(OpCellRange())
				return true;
			else if(Comma())
				return true;
			else if(Semicolon())
				return true;
			else if(CellAddress())
				return true;
			else if(ColumnIndex())
				return true;
			else if(RowIndex())
				return true;
			else if(FunctionCall())
				return true;
			else if(SheetRef())
				return true;
			else if(DecimalId())
				return true;
			else if(Error())
				return true;

			// No recogniser matched at ip. The message receives the offending character, its
			// position and the whole input, and the lexer stays at that position.
			throw new ExpressionException(string.Format(
				Strings.UnrecognizedLexemeFormat,
				input[ip],
				ip,
				input));
		}

		/// <summary>
		/// Returns a new lexer whose tokens are t's results for each token of this one, in the same
		/// order. This lexer is left unchanged.
		/// </summary>
		public Lexer Transform(Func<Token, Token> t)
		{
			// Enumerating to the end forces GetNext to run until Done, so both lists are complete
			// before they are copied.
			if(!this.Done)
				this.GetTokens().ToList();

			Lexer lexer = new Lexer(
				this.tokens.Count,
				this.whiteSpaceTokens.Count,
				this.culture);

			foreach(Token j in this.whiteSpaceTokens)
			{
				Token u = t(j);
				// t must return a fresh object, because Index is reassigned on the results below
				// and that must not alter this lexer's tokens.
				if(ReferenceEquals(u, j))
					throw new InvalidOperationException(Strings.TransformerShouldNotReturnTheSameTokenObject);

				lexer.whiteSpaceTokens.Add(u);
				// A result joins the significant list only if its source token was significant
				// here, so Ws and Special tokens stay whitespace-only after the transform.
				if(this.tokens.Contains(j))
					lexer.tokens.Add(u);
			}

			// Indexes are recomputed as running sums of token lengths, because replacements may
			// change a token's length. For example, "A1", " " and "+" get indexes 0, 2 and 3.
			int num = 0;

			foreach(Token l in lexer.whiteSpaceTokens)
			{
				l.Index = num;
				num += l.Length;
			}

			return lexer;
		}

		/// <summary>
		/// Rebuilds formula text from every token, whitespace and Special tokens included, so the
		/// output follows the lexed layout.
		/// </summary>
		public override string ToString()
		{
			// A partly lexed lexer returns a fixed message instead of partial text.
			if(!this.Done)
				return "Lex all tokens first";

			StringBuilder sb = new StringBuilder();
			foreach(Token token in this.whiteSpaceTokens)
			{
				// String tokens store their text without the surrounding double quotes, so the
				// quotes are added back here.
				if(token.Type == TokenType.String)
					sb.Append('\"');

				sb.Append(token.Text);

				if(token.Type == TokenType.String)
					sb.Append('\"');
			}

			return sb.ToString();
		}

		/// <summary>
		/// Ws and Special tokens are recorded only in whiteSpaceTokens; every other type goes into
		/// both lists.
		/// </summary>
		private void AddToken(Token token)
		{
			if(token.Type != TokenType.Ws)
			{
				if(token.Type != TokenType.Special)
					this.tokens.Add(token);
			}

			this.whiteSpaceTokens.Add(token);
		}

		/// <summary>
		/// Peeks at ip without advancing. It returns false at end of input, so callers need no
		/// bounds check.
		/// </summary>
		private bool Match(char ch)
		{
			if(ip >= input.Length)
				return false;

			return input[ip] == ch;
		}

		/// <summary>
		/// Compares str character by character at ip, ordinally. It returns false if str would run
		/// past the end of the input.
		/// </summary>
		private bool Match(string str)
		{
			if(ip + str.Length > input.Length)
				return false;

			for(int i = 0; i < str.Length; i++)
			{
				if(input[ip + i] != str[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a match only if it is non-empty and begins exactly at ip. A match found further
		/// along the input is rejected, so no recogniser can skip characters.
		/// </summary>
		private Match Match(Regex regex)
		{
			var match = regex.Match(input, ip);

			if(match == null)
				return null;

			// An empty match would add a zero-length token and leave ip unchanged, which would
			// stall lexing.
			if(match.Length == 0)
				return null;

			if(match.Index != ip)
				return null;

			return match;
		}

		/// <summary>
		/// Wraps Match(Regex) for recognisers that only need the span. length is 0 whenever the
		/// result is false.
		/// </summary>
		private bool MatchLength(Regex regex, out int length)
		{
			length = 0;

			var match = Match(regex);
			if(match == null)
				return false;

			length = match.Length;
			return true;
		}

		/// <summary>
		/// Whitespace becomes a token, so positions and ToString stay faithful to the input.
		/// </summary>
		private bool WhiteSpace()
		{
			int length = 0;
			if(MatchLength(WsRegex, out length))
			{
				AddToken(new Token(input.Substring(ip, length), TokenType.Ws, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The single-character recognisers below share one shape: match one character at ip, add a
		/// token of that character with its type and position, and advance ip by one.
		/// </summary>
		private bool OpenParen()
		{
			if(Match('('))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Ob, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool CloseParen()
		{
			if(Match(')'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Cb, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpenCurlyBlock()
		{
			if(Match('{'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Ocb, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool CloseCurlyBlock()
		{
			if(Match('}'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Ccb, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool VerticalLine()
		{
			if(Match('|'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Vline, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpConcat()
		{
			if(Match('&'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpConcat, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpExponent()
		{
			if(Match('^'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpExponent, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpPlus()
		{
			if(Match('+'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpPlus, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpMinus()
		{
			if(Match('-'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpMinus, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpMultiply()
		{
			if(Match('*'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpMultiply, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpDivide()
		{
			if(Match('/'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpDivide, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpPercent()
		{
			if(Match('%'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpPercent, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpLess()
		{
			if(Match('<'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpLess, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpGreater()
		{
			if(Match('>'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpGreater, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpEqual()
		{
			if(Match('='))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpEqual, ip));

				ip++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The two-character operators advance ip by two. GetNext tries them before '&lt;', '&gt;'
		/// and '=' so "&lt;&gt;" is not lexed as '&lt;' then '&gt;'.
		/// </summary>
		private bool OpNotEqual()
		{
			if(Match("<>"))
			{
				AddToken(new Token(input.Substring(ip, 2), TokenType.OpNotEqual, ip));

				ip += 2;
				return true;
			}

			return false;
		}

		private bool OpLessOrEqual()
		{
			if(Match("<="))
			{
				AddToken(new Token(input.Substring(ip, 2), TokenType.OpLessOrEqual, ip));

				ip += 2;
				return true;
			}

			return false;
		}

		private bool OpGreaterOrEqual()
		{
			if(Match(">="))
			{
				AddToken(new Token(input.Substring(ip, 2), TokenType.OpGreaterOrEqual, ip));

				ip += 2;
				return true;
			}

			return false;
		}

		private bool OpDot()
		{
			if(Match('.'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpDot, ip));

				ip++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Both '!' and '.' produce OpSheetRef. A '.' inside a number never reaches this check,
		/// because Float runs earlier.
		/// </summary>
		private bool OpSheetRef()
		{
			if(Match('!') || Match('.'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpSheetRef, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool OpCellRange()
		{
			if(Match(':'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.OpCellRange, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool Comma()
		{
			if(Match(','))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Comma, ip));

				ip++;
				return true;
			}

			return false;
		}

		private bool Semicolon()
		{
			if(Match(';'))
			{
				AddToken(new Token(input.Substring(ip, 1), TokenType.Semicolon, ip));

				ip++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// For "'a''b'!A1", the quoted group is "a''b" and the token text is "a'b". ip advances by
		/// 6, leaving "!A1", whose '!' becomes OpSheetRef on the next call.
		/// </summary>
		private bool SheetRef()
		{
			var match = Match(SheetRefRegex2);

			if(match != null)
			{
				int ll = 0;
				string str = null;

				var group = match.Groups["simple"];
				if(group.Success)
				{
					str = group.Value;
					ll = group.Length;
				}
				else
				{
					group = match.Groups["quoted"];
					if(group.Success)
					{
						str = group.Value.Replace("''", "'");
						// The two added characters are the enclosing quotes, which the group
						// excludes.
						ll = group.Length + 2;
					}
				}

				// An empty name such as "''!" returns false without consuming input, so later
				// recognisers get the position.
				if(!string.IsNullOrEmpty(str))
				{
					this.AddToken(new Token(str, TokenType.SheetRef, ip));

					ip += ll;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The token text is only the function name. ip stops before any spaces and the '(', which
		/// later calls lex as Ws and Ob tokens.
		/// </summary>
		private bool FunctionCall()
		{
			var match = Match(FunctionRegex);

			if(match != null)
			{
				int ll = 0;
				string str = null;

				var group = match.Groups["simple"];
				if(group.Success)
				{
					str = group.Value;
					ll = group.Length;
				}
				else
				{
					group = match.Groups["quoted"];
					if(group.Success)
					{
						str = group.Value.Replace(@"\ ", " ");
						ll = group.Length + 2;
					}
				}

				// A leading '=' is part of the match but not of the "simple" group, so one is
				// added to the advance.
				if(match.Value.StartsWith("="))
					ll++;

				if(!string.IsNullOrEmpty(str))
				{
					AddToken(new Token(str, TokenType.FunctionCall, ip));

					ip += ll;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Tries the full cell pattern first, then the column pattern. Either way the token text
		/// has trailing whitespace trimmed, while ip advances over the whole match.
		/// </summary>
		private bool CellAddress()
		{
			var match = Match(CellIndexRegex);

			if(match != null)
			{
				AddToken(new Token(match.Value.TrimEnd(), TokenType.CellIndex, ip));

				ip += match.Length;
				return true;
			}

			match = Match(ColumnIndexRegex);
			if(match != null)
			{
				// Returns false without consuming input when CellIndex.GetColumnIndex of the "col"
				// group reaches Constants.MaxColumn. It also returns false when the "row" group is
				// not an int or is above Constants.MaxRow.
				if(CellIndex.GetColumnIndex(match.Groups["col"].Value) >= Constants.MaxColumn)
					return false;

				if(!int.TryParse(match.Groups["row"].Value, out int row) || row > Constants.MaxRow)
					return false;

				AddToken(new Token(match.Value.TrimEnd(), TokenType.CellIndex, ip));
				ip += match.Length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Passes the matched text without its first character to CellIndex.GetColumnIndex. Values
		/// at or above Constants.MaxColumn return false without consuming input.
		/// </summary>
		private bool ColumnIndex()
		{
			var match = Match(ColumnRefRegex);
			if(match != null)
			{
				if(CellIndex.GetColumnIndex(match.Value.Substring(1)) >= Constants.MaxColumn)
					return false;

				AddToken(new Token(match.Value.TrimEnd(), TokenType.ColumnIndex, ip));

				ip += match.Length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The text after the first character must parse as an int from 1 to Constants.MaxRow, or
		/// the match is refused and ip is left unchanged.
		/// </summary>
		private bool RowIndex()
		{
			var match = Match(RowIndexRegex);

			if(match != null)
			{
				if(!int.TryParse(match.Value.Substring(1), out int index) || index < 1 || index > Constants.MaxRow)
					return false;

				AddToken(new Token(match.Value.TrimEnd(), TokenType.RowIndex, ip));

				ip += match.Length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Last resort before Error: any text fitting IdentifierRegex becomes an Identifier token,
		/// with its text kept exactly as written.
		/// </summary>
		private bool DecimalId()
		{
			int length = 0;
			if(MatchLength(IdentifierRegex, out length))
			{
				AddToken(new Token(input.Substring(ip, length), TokenType.Identifier, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The token text drops the enclosing double quotes and collapses each doubled backslash
		/// into one. Doubled quotes are left as written. The token's position is still that of the
		/// opening quote.
		/// </summary>
		private bool String()
		{
			int length = 0;
			if(MatchLength(StringRegex, out length))
			{
				var s = input.Substring(ip, length);
				s = s.Substring(1, s.Length - 2);
				s = s.Replace(@"\\", @"\");

				AddToken(new Token(s, TokenType.String, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The token keeps its source text, including a leading '-' and any Arabic thousands
		/// separators; parsing the value is left to later code.
		/// </summary>
		private bool Int()
		{
			int length = 0;
			if(MatchLength(IntRegex, out length))
			{
				AddToken(new Token(input.Substring(ip, length), TokenType.IntNumber, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Error text is upper-cased with the invariant culture, so "#div/0!" becomes "#DIV/0!";
		/// the advance still uses the source length.
		/// </summary>
		private bool Error()
		{
			int length = 0;
			if(MatchLength(ErrorRegex, out length))
			{
				AddToken(new Token(input.Substring(ip, length).ToUpperInvariant(), TokenType.Error, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The pattern depends on the culture. With "." as the separator, "1.5e3" is one token,
		/// while "1.e5" stops after "1." because the exponent needs a preceding digit.
		/// </summary>
		private bool Float()
		{
			int length = 0;
			if(MatchLength(decimalNumberRegex, out length))
			{
				AddToken(new Token(input.Substring(ip, length), TokenType.FloatNumber, ip));

				ip += length;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds one compiled pattern per distinct separator and returns the cached instance
		/// afterwards. Lexers for the same culture therefore share one Regex.
		/// </summary>
		private static Regex GetDecimalRegex(string separator)
		{
			// The dictionary is static and shared by all instances, so lookups and inserts are
			// serialised on it.
			lock(decimalRegex)
			{
				if(decimalRegex.TryGetValue(separator, out var regex))
					return regex;

				var options = RegexOptions.None;

				options |= RegexOptions.Compiled;

				// Same integer part as IntRegex, then the escaped separator, so a separator such
				// as "." matches only literally. A following '.' is refused, and an exponent is
				// allowed only after a digit.
				regex = new Regex($@"^(?:(?>-?(?:(?>0)|(?>[1-9](?:\d|٬)*))){Regex.Escape(separator)}(?!\.)(?>\d*(?>(?<=\d)[eE][+-]?\d+)?))", options);

				decimalRegex.Add(separator, regex);
				return regex;
			}
		}

		/// <summary>
		/// Each call returns a new view over this lexer. Views share the lexer's cursor and lists,
		/// so tokens lexed through one are visible to all.
		/// </summary>
		public Lexer.TokenList GetTokens() => 
			new Lexer.TokenList(this);

		/// <summary>
		/// True once ip has reached the end; an empty input is Done before any lexing.
		/// </summary>
		public bool Done
		{
			get => this.ip >= this.input.Length;
		}

		/// <summary>
		/// A lazily filled, read-only view of the significant tokens. Indexing past what has been
		/// lexed drives GetNext forward.
		/// </summary>
		public class TokenList : IEnumerable<Token>, IEnumerable
		{
			private Lexer m_lexer;

			public TokenList(Lexer lexer) => 
				this.m_lexer = lexer;

			public IEnumerator<Token> GetEnumerator() => 
				new Lexer.TokenList.Enumerator(this);

			IEnumerator IEnumerable.GetEnumerator() => 
				this.GetEnumerator();

			/// <summary>
			/// Lexes until the list has more than index entries. It returns null once the input is
			/// exhausted first, so null marks the end rather than an error.
			/// </summary>
			public Token this[int index]
			{
				get
				{
					// A loop is needed because a single GetNext call may add only a Ws or Special
					// token, which does not grow this list.
					while(index >= this.m_lexer.tokens.Count)
					{
						if(!this.m_lexer.GetNext())
							return null;
					}

					return this.m_lexer.tokens[index];
				}
			}

			public bool Done
			{
				get => this.m_lexer.Done;
			}

			/// <summary>
			/// Walks the view by position. Two enumerators over the same lexer both see the shared
			/// list and never lex a token twice.
			/// </summary>
			internal class Enumerator : IEnumerator<Token>, IEnumerator, IDisposable
			{
				private Lexer.TokenList m_lexerTokenList;
				private int m_current;

				public Enumerator(Lexer.TokenList lexerTokenList)
				{
					this.m_lexerTokenList = lexerTokenList;
					this.m_current = -1;
				}

				public void Dispose()
				{
				}

				/// <summary>
				/// Ends the enumeration when the indexer returns null, which happens only after the
				/// whole input has been lexed.
				/// </summary>
				public bool MoveNext()
				{
					++this.m_current;
					return this.m_lexerTokenList[this.m_current] != null;
				}

				/// <summary>
				/// Restarting only resets the position; tokens already lexed are reused, not lexed
				/// again.
				/// </summary>
				public void Reset() => 
					this.m_current = -1;

				/// <summary>
				/// Re-reads through the indexer; after a successful MoveNext the token already
				/// exists, so no lexing happens here.
				/// </summary>
				public Token Current => 
					this.m_lexerTokenList[this.m_current];

				object IEnumerator.Current => 
					this.Current;
			}
		}
	}
}
