/*
 * Builds one list of currency codes, once, in the static constructor, and answers lookups against
 * it. The list is made from the region data of installed specific cultures, plus fixed entries and
 * invariant-culture copies. It is then sorted and de-duplicated. InfoFromCode finds the currency
 * code in a format string with typeMatch and returns the first list entry that matches.
 * SymbolFromCode tests a string against shortCodeMatch and longCodeMatch. The regexes and the list
 * are static state shared by all callers, and DefaultCodes hands out that same list instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Contains methods and constants for working with currency codes
	/// </summary>
	public static class CurrencyCodes
	{
		#region Static Constructor
		/// <summary>
		/// The runtime runs this once, before the first use of any static member, so the regexes
		/// and the list already exist when InfoFromCode or SymbolFromCode is first called.
		/// </summary>
		static CurrencyCodes()
		{
			// IgnorePatternWhitespace is set, so the engine drops the layout whitespace and any
			// text after an unescaped # outside a character class. The notes on each line are
			// therefore not part of what is matched.
			shortCodeMatch = new Regex(@"
				(([^($])*	# Starting with anything except '(' or $
				)?
				(.*\[		# Anything until '['
				([$])		# Symbol
				(|		    # If a locale code has been set
				-		    # Strictly seperated from the currency symbol with '-'
				([0-9A-F]{3}#				...followed by a 3-byte locale code
				))]		    # followed by ']'
				|$)*		# If there's no locale code, there can be anything to the end
			", RegexOptions.IgnorePatternWhitespace);

			// The pattern ends in a literal ']', so a string with no ']' gets an empty match from
			// this regex.
			longCodeMatch = new Regex(@"
				(.*\[\$)*	# Starting with anything until '['
				(([^-])*	# There's no locale code if there's no '-'
				)		    #
				\]		    # finished by a locale code and ']'
			", RegexOptions.IgnorePatternWhitespace);

			// Matches three characters right after a '$' and then runs on to the end of the
			// string, with no ']' allowed. For example, "0.00$EUR" yields "EUR", "[$USD]" yields
			// nothing, and "$EUR 0" yields "EUR 0".
			typeMatch = new Regex(@"
				(?<=\$)		# From after the $ sign...
				([A-z]{3})	# ...onwards there should be 3 more letters
				[^\]]*$		# finished by a locale code and ']'
			", RegexOptions.IgnorePatternWhitespace);

			// Built after the regexes are assigned. It fills codes, so DefaultCodes is never null
			// once the type is in use.
			BuildCodesList();
		}
		#endregion

		#region Static Generation
		/// <summary>
		/// Builds the static currency codes list
		/// </summary>
		static void BuildCodesList()
		{
			// Collects entries in discovery order. The sort and de-duplication at the end of this
			// method replace this list with a new one.
			codes = new List<CurrencyCodeInfo>();

			// We'll find most of what we want with Windows-supported cultures
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures))
			{
				// Windows-unsupported neutral cultures can cause an exception to be thrown, filter these out
				if (!culture.IsNeutralCulture && culture.LCID != 127 && culture.LCID != 0x1000)
				{
					// Some LCIDs cannot be turned into a RegionInfo. The empty catch skips such a
					// culture instead of failing the whole static constructor.
					try
					{
						RegionInfo region = new RegionInfo(culture.LCID);
						// Each entry pairs the region's ISO code with its local symbol under the
						// culture's LCID. Name keeps the culture name for later display.
						CurrencyCodeInfo ci = new CurrencyCodeInfo(culture.LCID, region.ISOCurrencySymbol, region.CurrencySymbol);
						ci.Name = culture.Name;
						codes.Add(ci);
					}
					catch { }
				}
			}

			// Additional known currency codes, which are missing from .NET cultures list, but are somehow valid
			codes.Add(new CurrencyCodeInfo(0x042C, "AZN", "\x0020\x043c\x0430\x043d"));
			// A code may occur more than once with a different LCID or symbol, as AZN does here.
			// Both entries survive de-duplication because Equals compares Code, Symbol and LCID.
			codes.Add(new CurrencyCodeInfo(0x082C, "AZN", "\x043c\x0430\x043d"));
			codes.Add(new CurrencyCodeInfo(0x0402, "BGN", "\x043B\x0432"));
			codes.Add(new CurrencyCodeInfo(0x0423, "BYN", "\x0440\x0443\x0431"));
			codes.Add(new CurrencyCodeInfo(0x0807, "CAD", "\x0024\x0043\x0061\x006e"));
			codes.Add(new CurrencyCodeInfo(0x0406, "CNY", "\x0A35\x0E31\x0E19"));
			codes.Add(new CurrencyCodeInfo(0x043E, "ESP", "\x0041\x006d\x0061\x006e\x0061\x0074"));
			codes.Add(new CurrencyCodeInfo(0x0418, "DJF", "Fdj"));
			codes.Add(new CurrencyCodeInfo(0x0419, "JPY", "\x0440\x0443\x0431"));
			codes.Add(new CurrencyCodeInfo(0x0422, "GEL", "\x0DCA\x0DB4\x0001\x4ee3\x5e01"));
			codes.Add(new CurrencyCodeInfo(0x0443, "HUF", "\x004d\x002f\x0653\x0644"));
			codes.Add(new CurrencyCodeInfo(0x200A, "KMF", "\x0049\x0053\x004b"));
			codes.Add(new CurrencyCodeInfo(0x3009, "HKD", "S\x0024"));

			// These entries all use LCID 127 with Symbol equal to Code. That makes ToString return
			// just the code, and lets InfoFromCode find them through its ShortForm branch.
			List<CurrencyCodeInfo> localeNames = new List<CurrencyCodeInfo>();

			// Supplementary currency names
			localeNames.Add(new CurrencyCodeInfo(127, "A2z", "A2z"));
			localeNames.Add(new CurrencyCodeInfo(127, "3zm", "3zm"));
			localeNames.Add(new CurrencyCodeInfo(127, "aZS", "aZS"));
			localeNames.Add(new CurrencyCodeInfo(127, "ATR", "ATR"));
			localeNames.Add(new CurrencyCodeInfo(127, "BAz", "BAz"));
			localeNames.Add(new CurrencyCodeInfo(127, "BcC", "BcC"));
			localeNames.Add(new CurrencyCodeInfo(127, "b6J", "b6J"));
			localeNames.Add(new CurrencyCodeInfo(127, "BMC", "BMC"));
			localeNames.Add(new CurrencyCodeInfo(127, "BsP", "BsP"));
			localeNames.Add(new CurrencyCodeInfo(127, "BSH", "BSH"));
			localeNames.Add(new CurrencyCodeInfo(127, "BWd", "BWd"));
			localeNames.Add(new CurrencyCodeInfo(127, "BYz", "BYz"));
			localeNames.Add(new CurrencyCodeInfo(127, "bY3", "bY3"));
			localeNames.Add(new CurrencyCodeInfo(127, "cAF", "cAF"));
			localeNames.Add(new CurrencyCodeInfo(127, "cA2", "cA2"));
			localeNames.Add(new CurrencyCodeInfo(127, "ca2", "ca2"));
			localeNames.Add(new CurrencyCodeInfo(127, "CalNEAN", "CalNEAN"));
			localeNames.Add(new CurrencyCodeInfo(127, "caqzxa", "caqzxa"));
			localeNames.Add(new CurrencyCodeInfo(127, "cTB", "cTB"));
			localeNames.Add(new CurrencyCodeInfo(127, "Kms", "Kms"));
			localeNames.Add(new CurrencyCodeInfo(127, "CAqRQrqr", "CAqRQrqr"));
			localeNames.Add(new CurrencyCodeInfo(127, "CSn", "CSn"));
			localeNames.Add(new CurrencyCodeInfo(127, "cYj", "cYj"));
			localeNames.Add(new CurrencyCodeInfo(127, "abt", "abt"));
			localeNames.Add(new CurrencyCodeInfo(127, "db3", "db3"));
			localeNames.Add(new CurrencyCodeInfo(127, "DP+", "DP+"));
			localeNames.Add(new CurrencyCodeInfo(127, "dv4", "dv4"));
			localeNames.Add(new CurrencyCodeInfo(127, "DvB", "DvB"));
			localeNames.Add(new CurrencyCodeInfo(127, "daj", "daj"));
			localeNames.Add(new CurrencyCodeInfo(127, "Lb:", "Lb:"));
			localeNames.Add(new CurrencyCodeInfo(127, "DfG", "DfG"));
			localeNames.Add(new CurrencyCodeInfo(127, "DvA", "DvA"));
			localeNames.Add(new CurrencyCodeInfo(127, "Exn", "Exn"));
			localeNames.Add(new CurrencyCodeInfo(127, "EiN", "EiN"));
			localeNames.Add(new CurrencyCodeInfo(127, "E4N", "E4N"));
			localeNames.Add(new CurrencyCodeInfo(127, "EGF", "EGF"));
			localeNames.Add(new CurrencyCodeInfo(127, "Eyp", "Eyp"));
			localeNames.Add(new CurrencyCodeInfo(127, "EAp", "EAp"));
			localeNames.Add(new CurrencyCodeInfo(127, "Eqc", "Eqc"));
			localeNames.Add(new CurrencyCodeInfo(127, "EJs", "EJs"));
			localeNames.Add(new CurrencyCodeInfo(127, "ejq", "ejq"));
			localeNames.Add(new CurrencyCodeInfo(127, "ekr", "ekr"));
			localeNames.Add(new CurrencyCodeInfo(127, "EIr", "EIr"));
			localeNames.Add(new CurrencyCodeInfo(127, "eIq", "eIq"));
			localeNames.Add(new CurrencyCodeInfo(127, "ets", "ets"));
			localeNames.Add(new CurrencyCodeInfo(127, "EVr", "EVr"));
			localeNames.Add(new CurrencyCodeInfo(127, "ejr", "ejr"));
			localeNames.Add(new CurrencyCodeInfo(127, "PKR", "PKR"));
			localeNames.Add(new CurrencyCodeInfo(127, "ejw", "ejw"));
			localeNames.Add(new CurrencyCodeInfo(127, "EIw", "EIw"));
			localeNames.Add(new CurrencyCodeInfo(127, "ABP", "ABP"));
			localeNames.Add(new CurrencyCodeInfo(127, "ABQ", "ABQ"));
			localeNames.Add(new CurrencyCodeInfo(127, "ABJ", "ABJ"));
			localeNames.Add(new CurrencyCodeInfo(127, "Lbn", "Lbn"));
			localeNames.Add(new CurrencyCodeInfo(127, "Lbl", "Lbl"));
			localeNames.Add(new CurrencyCodeInfo(127, "dBdA", "dBdA"));
			localeNames.Add(new CurrencyCodeInfo(127, "daAa", "daAa"));
			localeNames.Add(new CurrencyCodeInfo(127, "dbcA", "dbcA"));
			localeNames.Add(new CurrencyCodeInfo(127, "dAa", "dAa"));
			localeNames.Add(new CurrencyCodeInfo(127, "ComA", "ComA"));
			localeNames.Add(new CurrencyCodeInfo(127, "CoMA", "CoMA"));
			localeNames.Add(new CurrencyCodeInfo(127, "cOMA", "cOMA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EdDA", "EdDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EDdA", "EDdA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EDda", "EDda"));
			localeNames.Add(new CurrencyCodeInfo(127, "edDA", "edDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EEdA", "EEdA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EEDA", "EEDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EgdA", "EgdA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EGda", "EGda"));
			localeNames.Add(new CurrencyCodeInfo(127, "eGDA", "eGDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "edga", "edga"));
			localeNames.Add(new CurrencyCodeInfo(127, "edGa", "edGa"));
			localeNames.Add(new CurrencyCodeInfo(127, "eDGA", "eDGA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EhDA", "EhDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EHdA", "EHdA"));
			localeNames.Add(new CurrencyCodeInfo(127, "EHda", "EHda"));
			localeNames.Add(new CurrencyCodeInfo(127, "ehDA", "ehDA"));
			localeNames.Add(new CurrencyCodeInfo(127, "DjjA", "DjjA"));
			localeNames.Add(new CurrencyCodeInfo(127, "DJda", "DJda"));
			localeNames.Add(new CurrencyCodeInfo(127, "djDA", "djDA"));

			// Adds an invariant copy of every culture's code. Many cultures share a code, so this
			// makes many equal copies, and the Distinct calls in the next step collapse them.
			// After that step, culture entries sorted by code come first and invariant entries
			// sorted by code follow.
			localeNames.AddRange(codes.Select(c => new CurrencyCodeInfo(127, c.Code, c.Code)));

			// Filter out duplicates
			codes = codes.OrderBy(x => x.Code).Concat(localeNames.Distinct().OrderBy(x => x.Code)).Distinct().ToList();
		}
		#endregion

		#region Matches
		/// <summary>
		/// Regular expression for matching the short code form
		/// </summary>
		static Regex shortCodeMatch;

		/// <summary>
		/// Regular expression for matching the long code form
		/// </summary>
		static Regex longCodeMatch;

		/// <summary>
		/// Regular expression for matching the currency type code
		/// </summary>
		static readonly Regex typeMatch;
		#endregion

		#region Static Interface
		/// <summary>
		/// Gets a list of all default currency codes
		/// </summary>
		public static List<CurrencyCodeInfo> DefaultCodes
		{
			// Returns the shared list itself, so a caller that changes it also changes what every
			// later InfoFromCode call searches.
			get { return codes; }
		}

		/// <summary>
		/// Currnecy codes that are valid
		/// </summary>
		static List<CurrencyCodeInfo> codes;

		/// <summary>
		/// Returns the corresponding CurrencyCodeInfo object given a currency string value.
		/// </summary>
		/// <returns>
		/// Returns an instance of the CurrencyCodeInfo which corresponds with the given code,
		/// but null if no such code exists in the list.
		/// <remarks>
		/// If several entries match the given code, the first one found is returned.
		/// </remarks>
		/// </returns>
		public static CurrencyCodeInfo InfoFromCode(string? code)
		{
			// A null or empty input returns null instead of throwing.
			if (string.IsNullOrEmpty(code))
				return null!;

			// Remove any strikethough, underline etc. annotations
			if (code!.Contains(';'))
			{
				// Keeps only the text before the first ';'. For example, "0.00$EUR;-0.00$EUR"
				// becomes "0.00$EUR".
				code = code.Split(';')[0];
			}

			// full is everything from the three characters after '$' to the end of the string. Any
			// text after those three characters stays in full and can stop a ShortForm match.
			string full = typeMatch.Match(code).Value;
			if (string.IsNullOrEmpty(full))
				return null!;

			// && binds tighter than ||, so an entry matches on LongForm alone, or on ShortForm
			// when its Code equals its Symbol. Because of the list order, a culture entry wins
			// over an invariant copy when both match. For "EUR", the first culture entry whose
			// LongForm equals "EUR" wins, and otherwise the first entry whose Code and Symbol are
			// both "EUR".
			return DefaultCodes.Where(x => x.LongForm == full || x.ShortForm == full && x.Code == x.Symbol).FirstOrDefault()!;
		}
		#endregion

		#region Symbol extraction from code
		/// <summary>
		/// Returns the extracted symbol in the currency expression
		/// </summary>
		/// <returns>
		/// Returns a string representing the symbol extracted from a currency format expression
		/// </returns>
		internal static string SymbolFromCode(string code)
		{
			// Returns the text that shortCodeMatch matched whenever that text is non-empty.
			string SS1 = shortCodeMatch.Match(code).Value;

			// When the short match is empty, the method returns the input string unchanged on both
			// branches below.
			if (string.IsNullOrEmpty(SS1))
			{
				if (string.IsNullOrEmpty(longCodeMatch.Match(code).Value))
					return code;
				else
					SS1 = code;
			}
			return SS1;
		}
		#endregion
	}
}
