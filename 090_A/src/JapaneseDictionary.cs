/*
 * Turns typed input into a ranked list of conversion candidates drawn from dictionary files, which
 * are loaded into a sorted map from lookup keys to LexiconEntry lists. The constructor builds
 * fixed lookup tables from ResourceStrings. Entries starts empty, so LoadDictionaryFile or
 * LoadDictionaryDirectory must run before dictionary lookups can find anything. SearchCandidates
 * compares the platform's window handle with two constants to pick a path: compose one Hangul
 * syllable arithmetically, expand roman input into every reading _romanTable allows, or use the
 * input itself as the key. Keys and readings pass through NormalizeSmallKana, exact hits are
 * ranked by Cost, and a prefix search in searchPartialHit is the fallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using IxvoTran.Licensing;
using System.Linq;
using IxvoTran.UI.Wpf;

class JapaneseDictionary
{
	/// <summary>
	/// Compared, like JapaneseLayoutId, with the current platform's window handle as a 64-bit
	/// value; equality selects the syllable-composition branch in SearchCandidates.
	/// </summary>
	const long KoreanLayoutId = 0x04120412;
	/// <summary>
	/// Equality with the window handle turns on small-kana normalization of direct input, and
	/// together with the iME alternative layout it selects the roman expansion branch.
	/// </summary>
	const long JapaneseLayoutId = 0x04110411;

	/// <summary>
	/// Index tables for the syllable arithmetic in SearchCandidates: _jaBaseConsonant holds 19
	/// entries valued 0 to 18, _jaVowels 21 valued 0 to 20, and _jaEndend 27 valued 1 to 27,
	/// leaving 0 for two-character input with no final.
	/// </summary>
	Dictionary<string, int> _jaVowels;
	Dictionary<string, int> _jaBaseConsonant;
	Dictionary<string, int> _jaEndend;

	/// <summary>
	/// Maps resource strings to replacements that, judged by resource id, are keys of _jaVowels or
	/// _jaEndend; read only through GetReplacement.
	/// </summary>
	Dictionary<string, string> _jaTable;

	/// <summary>
	/// Maps each roman chunk to one or more alternative outputs; a chunk with two alternatives
	/// doubles the number of readings SearchCandidates builds.
	/// </summary>
	Dictionary<string, List<string>> _romanTable;

	/// <summary>
	/// Small-to-full-size mapping used by NormalizeSmallKana, so dictionary keys and search input
	/// compare equal whether or not they were typed with small kana.
	/// </summary>
	Dictionary<char, char> _convertCharacters;

	/// <summary>
	/// Only the fixed tables are built here; Entries stays empty until a Load method adds rows, so
	/// dictionary lookups find nothing before that.
	/// </summary>
	public JapaneseDictionary()
	{
		Entries = new SortedDictionary<string, List<LexiconEntry>>();
		MakeRomanTable();
		MakeKanaIndexTable();
		MakeConvertCharacters();
	}

	void MakeConvertCharacters()
	{
		_convertCharacters = new Dictionary<char, char>();
		_convertCharacters['ぁ'] = 'あ';
		_convertCharacters['ぃ'] = 'い';
		_convertCharacters['ぅ'] = 'う';
		_convertCharacters['ぇ'] = 'え';
		_convertCharacters['ぉ'] = 'お';
		_convertCharacters['っ'] = 'つ';
		_convertCharacters['ゃ'] = 'や';
		_convertCharacters['ゅ'] = 'ゆ';
		_convertCharacters['ょ'] = 'よ';
		_convertCharacters['ゎ'] = 'わ';
	}

	/// <summary>
	/// Builds a new string, replacing each of the ten small kana with its full-size form and
	/// copying every other character; for example ちょっと becomes ちよつと. A null argument throws when it
	/// is enumerated.
	/// </summary>
	internal string NormalizeSmallKana (string pSlll)
	{
		string procc_slll = "";
		foreach (var ch in pSlll) {
			if (_convertCharacters.ContainsKey (ch)) {
				procc_slll += _convertCharacters [ch];
			} else {
				procc_slll += ch;;
			}
		}
		return procc_slll;
	}

	/// <summary>
	/// Returns the _jaTable replacement for the key, or an empty string when there is none; a null
	/// key throws from ContainsKey.
	/// </summary>
	public string GetReplacement(string pRomanText)
	{
		if (_jaTable.ContainsKey(pRomanText)) {
			return _jaTable[pRomanText];
		} else {
			return "";
		}
	}

	/// <summary>
	/// True only when GetReplacement finds a mapping, because the empty string doubles as its
	/// not-found result.
	/// </summary>
	internal bool HasReplacement(string pRomanText)
	{
		return GetReplacement(pRomanText) != "";
	}

	/// <summary>
	/// Returns distinct candidate values in ranking order; null or empty input gives an empty list.
	/// The window handle is read again on every call, so the branch taken can change between calls.
	/// </summary>
	internal List<string> SearchCandidates(string _indexStrConvert) {

		List<string> ret = new List<string>();

		if (string.IsNullOrEmpty(_indexStrConvert)) {
			return ret;
		}

		// With the Korean constant and at least two characters, only syllable composition is tried
		// and the method returns without touching Entries; single-character input falls through to
		// the later paths.
		if (KeyboardPlatform.CurrentPlatform.GetWindowHandle().ToInt64() == KoreanLayoutId && _indexStrConvert.Length >= 2)
		{

			// The first character must be an initial and the second a vowel; a third character, if
			// present, must be a final, and characters after the third are ignored.
			if (_jaBaseConsonant.ContainsKey(_indexStrConvert[0].ToString ())
			    && _jaVowels.ContainsKey(_indexStrConvert[1].ToString ()) 
			    && (_indexStrConvert.Length == 2 || _jaEndend.ContainsKey(_indexStrConvert[2].ToString ()))) {
				// Unicode Hangul composition: 0xAC00 + (initial × 21 + vowel) × 28 + final. For
				// example initial 1, vowel 0, final 1 gives (21 × 28) + 1 = 589, so 0xAC00 + 589 =
				// 0xAE4D; two-character input uses final 0.
				int hangulNum = ((((_jaBaseConsonant [_indexStrConvert [0].ToString ()] * 21) + _jaVowels [_indexStrConvert [1].ToString ()]) * 28) + ((_indexStrConvert.Length==2)?0:_jaEndend [_indexStrConvert [2].ToString ()])) + 0xAC00;
				ret.Add (char.ConvertFromUtf32 (hangulNum));
			}
			return ret;

		}


		// Stays null unless the roman branch runs; null later means the input itself is the lookup
		// key, while a list, even an empty one, means its readings are looked up instead.
		List<string> idValue = null;

		// The input is split into roman chunks only with the Japanese constant and the iME
		// alternative layout.
		if (KeyboardPlatform.CurrentPlatform.GetWindowHandle().ToInt64() == JapaneseLayoutId &&
			KeyboardLayout.AlternativeLayout == KeyboardLayout.Alternative.iME
		) {

			idValue = new List<string>();
			// i is where the next chunk starts and le is its trial length; chunks are matched
			// shortest first.
			int i = 0;
			int le = 1;
			while (i < _indexStrConvert.Length) {
				string subStr = (i + le <= _indexStrConvert.Length) ? _indexStrConvert.Substring (i, le) : null;
				// A lone n is first tried together with the next character and kept as a
				// two-character chunk only if that character is a, i, u, e or o; so na is tried as
				// one chunk, while nk or a trailing n falls back to n alone.
				if (le == 1 && subStr == "n") {
					le++;
					subStr = (i + le <= _indexStrConvert.Length)
						? _indexStrConvert.Substring (i, le)
						: null;
					if (subStr == null || (subStr[1] != 'a' && subStr[1] != 'o'  && subStr[1] != 'u' && subStr[1] != 'e' && subStr[1] != 'i' 
					)) {
						le--;
						subStr = (i + le <= _indexStrConvert.Length) ? _indexStrConvert.Substring(i, le) : null;
					}
				}
				bool matched = false;
				if (subStr != null) {
					matched = true;
					// Grows the chunk one character at a time until _romanTable knows it; running
					// past the end leaves matched false and stops the outer loop, so characters
					// from that point on add nothing to the readings.
					while (!_romanTable.ContainsKey(subStr)) {
						le++;
						if (i + le <= _indexStrConvert.Length) {

							subStr = _indexStrConvert.Substring (i, le);
						} else {
							matched = false;
							break;
						}
					}
				}
				if (!matched) break;
				// The first chunk seeds one reading per alternative.
				if (idValue.Count == 0) {
					List<string> roman = _romanTable [subStr];
					if (roman.Count == 1) {

						idValue.Add (roman [0]);

					} else {
						for (int v = 0; v < roman.Count; v++) {
							idValue.Add (roman [v]);
						}
					}
				} else {
					List<string> roman = _romanTable [subStr];
					// Each later chunk multiplies the readings: the current list is copied once
					// per extra alternative, then block y of the list gets alternative y appended.
					// For example readings [A, B] with alternatives [x, y] become [A, B, A, B],
					// then [Ax, Bx, Ay, By].
					if (roman.Count > 1) {
						int convCount = idValue.Count;
						for (int x = 0; x < roman.Count - 1; x++) {
							for (int v = 0; v < convCount; v++) {
								idValue.Add (idValue [v]);
							}
						}
					}
					for (int y = 0; y < roman.Count; y++) {

						// The block size idValue.Count / roman.Count equals the count before
						// duplication, because the list was grown to exactly that multiple.
						int startIdx = ((idValue.Count / roman.Count) * y);
						int endIdx = ((idValue.Count / roman.Count) * (y + 1));
						for (int ix = startIdx; ix < endIdx; ix++) {
							idValue [ix] += roman [y];
						}

					}
				}
				// Moves past the matched chunk and restarts with a one-character trial.
				i += le;
				le = 1;
			}


		}

		if (idValue == null)
		{


			// Keys loaded from the header, five- and four-column formats are normalized, so input
			// is normalized the same way before an exact lookup.
			if (KeyboardPlatform.CurrentPlatform.GetWindowHandle().ToInt64() == JapaneseLayoutId) {
				// Other handles skip this step, so their input is looked up exactly as typed.
				_indexStrConvert = NormalizeSmallKana (_indexStrConvert);					
			}					
			if (Entries.ContainsKey(_indexStrConvert)) {
				// Sorts the stored list in place by descending Cost, so a higher Cost ranks first
				// and the stored order stays changed for later calls; values already in ret are
				// skipped, which keeps the first, highest-Cost occurrence.
				Entries[_indexStrConvert].Sort((a, b) => b.Cost - a.Cost);
				foreach (LexiconEntry entry in Entries[_indexStrConvert]) {
					if (ret.Contains(entry.Value) == false) {
						ret.Add(entry.Value);
					}
				}
			} else {
				// Inputs shorter than two characters get only exact hits, never a prefix search.
				if (_indexStrConvert.Length < 2) return ret;
				searchPartialHit(_indexStrConvert, ret);
			}
		}
		else
		{
			// Readings are searched in the order they were built, so candidates from an earlier
			// reading come before those of later ones; a value reached through two readings is
			// listed once.
			foreach (string idStr in idValue) {
				string convJaIndex = NormalizeSmallKana (idStr);

				if (Entries.ContainsKey(convJaIndex)) {
					Entries[convJaIndex].Sort((a, b) => b.Cost - a.Cost);
					foreach (LexiconEntry entry in Entries[convJaIndex]) {
						if (ret.Contains(entry.Value) == false) {
							ret.Add(entry.Value);
						}
					}
				} else {
					// This tests the raw input length, not the reading; for input under two
					// characters, a missing reading ends the whole search and returns what earlier
					// readings found.
					if (_indexStrConvert.Length < 2) return ret;
					searchPartialHit(convJaIndex, ret);
				}
			}
		}

		return ret;

	}

	/// <summary>
	/// Appends to ret up to ten distinct values from entries whose key starts with the given
	/// prefix, highest Cost first, and stops once ret holds ten, counting anything already in it.
	/// Every key is copied on each call, and the search relies on SortedDictionary order so that
	/// matching keys sit next to each other.
	/// </summary>
	void searchPartialHit (string _indexStrConvert, List<string> ret) {

		string[] sortedKeys = new string[Entries.Count];

		sortedKeys = System.Linq.Enumerable.ToArray<string>(Entries.Keys);

		int low = 0;
		int high = sortedKeys.Length - 1;


		Dictionary<string, List<LexiconEntry>> found = null;

		// Binary search for any key with the prefix; a key that fails the test steers the search
		// by comparison with the prefix, and the loop ends with found still null when nothing
		// matches.
		while (high >= low) {
			int middle = low + (high - low) / 2;

			if (sortedKeys [middle].StartsWith (_indexStrConvert)) {

				// From the hit, widens in both directions across the run of prefixed keys, then
				// steps back one place at each side so start and end are the first and last
				// matching indices.
				int start = middle - 1;
				int end = middle + 1;
				while ((start >= 0) && (sortedKeys [start].StartsWith (_indexStrConvert))) {
					start--;
				}
				while ((end < sortedKeys.Length) && (sortedKeys [end].StartsWith (_indexStrConvert))) {
					end++;
				}
				start++;
				end--;

				// Caps the run at ten keys; for matches at indices 5 through 20, end becomes 14.
				if (start + 9 < end)
					end = start + 9;

				found = new Dictionary<string, List<LexiconEntry>> ();
				for (int i = start; i <= end; i++) {
					found.Add (sortedKeys [i], Entries [sortedKeys [i]]);
				}

				break;

			} else {
				if (sortedKeys [middle].CompareTo (_indexStrConvert) > 0)
					high = middle - 1;
				if (sortedKeys [middle].CompareTo (_indexStrConvert) < 0)
					low = middle + 1;
			}
		}
			


		// When no key has the prefix, found is null and ret is left unchanged.
		if (found != null) {
			// Entries from all chosen keys are merged before sorting, so ranking is by Cost across
			// keys rather than key by key.
			List<LexiconEntry> oneList = new List<LexiconEntry>();
			foreach (List<LexiconEntry> entries in found.Values) {
				oneList.AddRange (entries);

			}					
			oneList.Sort((a, b) => b.Cost - a.Cost);

			foreach (LexiconEntry entry in oneList) {
				if (ret.Contains(entry.Value) == false) {
					ret.Add(entry.Value);
				}
				// The ten-value limit also counts values added before this call, since ret is
				// shared with the caller's earlier readings.
				if (ret.Count >= 10) {
					return;
				}
			}
		}


	}

	/// <summary>
	/// Lookup key to every entry loaded for it, kept in key order so searchPartialHit can binary
	/// search; entries for the same key from several files share one list.
	/// </summary>
	SortedDictionary<string, List<LexiconEntry>> Entries { get; set; }

	/// <summary>
	/// Detects the format from the first line and adds rows to Entries. Any exception, such as a
	/// missing file, an empty file, a blank first line or a number that fails to parse, is
	/// swallowed, and rows added before it stay in place.
	/// </summary>
	public void LoadDictionaryFile(string filename)
	{

		// Four-column format test, applied to the first line only: lowercase letters, a space,
		// digits or dots, a space, lowercase letters.
		System.Text.RegularExpressions.Regex regex0 = new System.Text.RegularExpressions.Regex("^[a-z]+ [0-9.]+ [a-z]+");
		// Five-column format test: the first line begins with a character in the range ぁ to ん.
		System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex (@"^[ぁ-ん]");
		try
		{
			var rows = System.IO.File.ReadAllLines(filename);
			// The header format is checked first, so a leading # wins over the other tests.
			if (rows[0].Trim().StartsWith("#"))
			{
				bool continue2gram = false;
				for (int i = 0; i < rows.Length; i++)
				{
					string row = rows[i].Trim();
					if (row.StartsWith("#"))
						continue;
					// Rows before the first line starting with { are ignored; from then on every
					// non-# row is read, and the { line itself is skipped.
					if (row.StartsWith("{") || continue2gram)
					{
						if (row.StartsWith("{"))
							continue2gram = true;
						else
						{
							var cols = row.Split(new[] { ' ', '\t', });
							// Rows that split on spaces or tabs into other than three fields are
							// skipped silently, while the other formats stop at the first bad row.
							if (cols.Length == 3)
							{
								cols[0] = NormalizeSmallKana(cols[0]);
								if (!Entries.ContainsKey(cols[0]))
								{
									Entries.Add(cols[0], new List<LexiconEntry>());
								}
								LexiconEntry entry = new LexiconEntry();
								entry.Key = cols[0];
								entry.Value = cols[1];
								// Parsed with the current culture, unlike the invariant culture
								// used by the tab format.
								entry.Cost = int.Parse(cols[2]);

								Entries[entry.Key].Add(entry);
							}
						}
					}
				}
			}
			else if (regex1.IsMatch (rows[0].Trim()[0].ToString ())){
				foreach(string row in rows) {
					var cols = row.Split('\t');
					// The first row without exactly five tab fields ends loading for this file;
					// earlier rows stay loaded.
					if (cols.Length != 5) {
						return;
					}
					// Lid and Rid are set only by this format; the other formats leave them 0.
					LexiconEntry entry = new LexiconEntry () {
						Key = NormalizeSmallKana( cols [0] ),
						Lid=int.Parse(cols [1]),
						Rid=int.Parse(cols [2]),
						Cost = int.Parse(cols[3]),
						Value = cols[4]
					};

					if (!Entries.ContainsKey(entry.Key))
					{
						Entries[entry.Key] = new List<LexiconEntry>();
					}
					Entries[entry.Key].Add(entry);

				}
			}
			else if (regex0.IsMatch (rows[0].Trim())){
				foreach(string row in rows) {
					var cols = row.Split(new[] { ' ', '\t', });
					if (cols.Length != 4) {
						return;
					}
					// Fields are value, score, an unread third field, and key; Cost is the score
					// times 100000, truncated, so 0.25 gives 25000.
					LexiconEntry entry = new LexiconEntry () {
						Key = NormalizeSmallKana( cols [3] ),
						Cost = (int)(double.Parse(cols[1],CultureInfo.InvariantCulture)*100000),
						Value = cols[0]
					};

					if (!Entries.ContainsKey(entry.Key))
					{
						Entries[entry.Key] = new List<LexiconEntry>();
					}
					Entries[entry.Key].Add(entry);

				}



			}
			else
			{
				// Fallback for any other first line: three tab fields holding key, value and cost,
				// with keys stored without small-kana normalization.
				foreach (string row in rows)
				{
					var cols = row.Split(new[] { '\t', });
					if (cols.Length != 3)
					{
						return;
					}
					LexiconEntry entry = new LexiconEntry();
					entry.Key = cols[0];
					entry.Value = cols[1];
					entry.Cost = int.Parse(cols[2], CultureInfo.InvariantCulture);

					if (!Entries.ContainsKey(entry.Key))
					{
						Entries[entry.Key] = new List<LexiconEntry>();
					}
					Entries[entry.Key].Add(entry);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Loads each file directly in the directory, not in subfolders, in the order GetFiles returns
	/// them. Each file's failures are caught inside LoadDictionaryFile, so one bad file does not
	/// stop the rest, but a missing directory throws from GetFiles.
	/// </summary>
	public void LoadDictionaryDirectory(string directoryPath)
	{
		DirectoryInfo search_dir = new DirectoryInfo(directoryPath);
		

		foreach(System.IO.FileInfo mozc_file in search_dir.GetFiles()){
			LoadDictionaryFile (mozc_file.FullName);
		}

	}

	/// <summary>
	/// Fills _romanTable from resource strings. Some outputs are computed as the first character of
	/// an earlier entry's first output plus 1 or 2, so each such line must stay after the line that
	/// sets the key it reads, or the indexer throws KeyNotFoundException.
	/// </summary>
	void MakeRomanTable()
	{

		_romanTable = new Dictionary<string, List<string>>();
		_romanTable[ResourceStrings.LookupString(15806)] = (new List<string>() { ResourceStrings.LookupString(15752) });
		_romanTable[ResourceStrings.LookupString(15761)] = (new List<string>() { ResourceStrings.LookupString(15769) });
		_romanTable[ResourceStrings.LookupString(15844)] = (new List<string>() { ResourceStrings.LookupString(15848) });
		_romanTable[ResourceStrings.LookupString(13118)] = (new List<string>() { ResourceStrings.LookupString(13066) });
		_romanTable[ResourceStrings.LookupString(13169)] = (new List<string>() { ResourceStrings.LookupString(13173) });
		_romanTable[ResourceStrings.LookupString(13182)] = (new List<string>() { ResourceStrings.LookupString(13124) });
		_romanTable[ResourceStrings.LookupString(13133)] = (new List<string>() { ResourceStrings.LookupString(13137) });
		_romanTable[ResourceStrings.LookupString(13146)] = (new List<string>() { ResourceStrings.LookupString(13150) });
		_romanTable[ResourceStrings.LookupString(12967)] = (new List<string>() { ResourceStrings.LookupString(12971) });
		_romanTable[ResourceStrings.LookupString(12972)] = (new List<string>() { ResourceStrings.LookupString(12976) });
		_romanTable[ResourceStrings.LookupString(12985)] = (new List<string>() { ResourceStrings.LookupString(12989) });
		_romanTable[ResourceStrings.LookupString(12934)] = (new List<string>() { ResourceStrings.LookupString(12938) });
		_romanTable[ResourceStrings.LookupString(12947)] = (new List<string>() { ResourceStrings.LookupString(12951) });
		_romanTable[ResourceStrings.LookupString(12952)] = (new List<string>() { ResourceStrings.LookupString(12956) });
		_romanTable[ResourceStrings.LookupString(13029)] = (new List<string>() { ResourceStrings.LookupString(13033) });
		_romanTable[ResourceStrings.LookupString(13042)] = (new List<string>() { ResourceStrings.LookupString(13046) });
		_romanTable[ResourceStrings.LookupString(13055)] = (new List<string>() { ResourceStrings.LookupString(12995) });
		_romanTable[ResourceStrings.LookupString(12996)] = (new List<string>() { ResourceStrings.LookupString(13000) });
		_romanTable[ResourceStrings.LookupString(13009)] = (new List<string>() { ResourceStrings.LookupString(13013) });
		_romanTable[ResourceStrings.LookupString(13022)] = (new List<string>() { ResourceStrings.LookupString(12834) });
		_romanTable[ResourceStrings.LookupString(12843)] = (new List<string>() { ResourceStrings.LookupString(12847) });
		_romanTable[ResourceStrings.LookupString(12848)] = (new List<string>() { ResourceStrings.LookupString(12852) });
		_romanTable[ResourceStrings.LookupString(12861)] = (new List<string>() { ResourceStrings.LookupString(12801) });
		_romanTable[ResourceStrings.LookupString(12810)] = (new List<string>() { ResourceStrings.LookupString(12814) });
		_romanTable[ResourceStrings.LookupString(12823)] = (new List<string>() { ResourceStrings.LookupString(12820), ResourceStrings.LookupString(12829) });
		_romanTable[ResourceStrings.LookupString(12902)] = (new List<string>() { ResourceStrings.LookupString(12907), ResourceStrings.LookupString(12908) });
		_romanTable[ResourceStrings.LookupString(12917)] = (new List<string>() { ResourceStrings.LookupString(12922), ResourceStrings.LookupString(12867) });
		_romanTable[ResourceStrings.LookupString(12868)] = (new List<string>() { ResourceStrings.LookupString(12872) });
		_romanTable[ResourceStrings.LookupString(12881)] = (new List<string>() { ResourceStrings.LookupString(12885) });
		_romanTable[ResourceStrings.LookupString(12894)] = (new List<string>() { ResourceStrings.LookupString(12706) });
		_romanTable[ResourceStrings.LookupString(12715)] = (new List<string>() { ResourceStrings.LookupString(12719) });
		_romanTable[ResourceStrings.LookupString(12720)] = (new List<string>() { ResourceStrings.LookupString(12724) });
		_romanTable[ResourceStrings.LookupString(12733)] = (new List<string>() { ResourceStrings.LookupString(12673) });
		_romanTable[ResourceStrings.LookupString(12682)] = (new List<string>() { ResourceStrings.LookupString(12687) });
		_romanTable[ResourceStrings.LookupString(12691)] = (new List<string>() { ResourceStrings.LookupString(12688), ResourceStrings.LookupString(12692) });
		_romanTable[ResourceStrings.LookupString(12701)] = (new List<string>() { ResourceStrings.LookupString(12770) });
		_romanTable[ResourceStrings.LookupString(12774)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12701)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12779)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12701)][0][0] + 2)).ToString() });
		_romanTable[ResourceStrings.LookupString(12776)] = (new List<string>() { ResourceStrings.LookupString(12782) });
		_romanTable[ResourceStrings.LookupString(12786)] = (new List<string>() { ResourceStrings.LookupString(12784) });
		_romanTable[ResourceStrings.LookupString(12788)] = (new List<string>() { ResourceStrings.LookupString(12794) });
		_romanTable[ResourceStrings.LookupString(12798)] = (new List<string>() { ResourceStrings.LookupString(12796) });
		_romanTable[ResourceStrings.LookupString(12736)] = (new List<string>() { ResourceStrings.LookupString(12741) });
		_romanTable[ResourceStrings.LookupString(12745)] = (new List<string>() { ResourceStrings.LookupString(12750) });
		_romanTable[ResourceStrings.LookupString(12754)] = (new List<string>() { ResourceStrings.LookupString(12759) });
		_romanTable[ResourceStrings.LookupString(12763)] = (new List<string>() { ResourceStrings.LookupString(12760) });
		_romanTable[ResourceStrings.LookupString(12764)] = (new List<string>() { ResourceStrings.LookupString(12577) });
		_romanTable[ResourceStrings.LookupString(12581)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12764)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12586)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12764)][0][0] + 2)).ToString() });
		_romanTable[ResourceStrings.LookupString(12591)] = (new List<string>() { ResourceStrings.LookupString(12588) });
		_romanTable[ResourceStrings.LookupString(12592)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12591)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12597)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12591)][0][0] + 2)).ToString() });
		_romanTable[ResourceStrings.LookupString(12602)] = (new List<string>() { ResourceStrings.LookupString(12607) });
		_romanTable[ResourceStrings.LookupString(12547)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12602)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12544)] = (new List<string>() { ResourceStrings.LookupString(12549) });
		_romanTable[ResourceStrings.LookupString(12553)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12544)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12558)] = (new List<string>() { ResourceStrings.LookupString(12556) });
		_romanTable[ResourceStrings.LookupString(12560)] = (new List<string>() { ResourceStrings.LookupString(12565) });
		// This key has two outputs, one computed and one shared with the key set on the next line.
		_romanTable[ResourceStrings.LookupString(12569)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12560)][0][0] + 1)).ToString(), ResourceStrings.LookupString(12574) });
		_romanTable[ResourceStrings.LookupString(12642)] = (new List<string>() { ResourceStrings.LookupString(12574) });
		_romanTable[ResourceStrings.LookupString(12646)] = (new List<string>() { ResourceStrings.LookupString(12651) });
		_romanTable[ResourceStrings.LookupString(12655)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12646)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12652)] = (new List<string>() { ResourceStrings.LookupString(12658) });
		_romanTable[ResourceStrings.LookupString(12662)] = (new List<string>() { ResourceStrings.LookupString(12667), ResourceStrings.LookupString(12671) });
		_romanTable[ResourceStrings.LookupString(12608)] = (new List<string>() { ResourceStrings.LookupString(12613), ResourceStrings.LookupString(12617) });
		_romanTable[ResourceStrings.LookupString(12626)] = (new List<string>() { ResourceStrings.LookupString(12631) });
		_romanTable[ResourceStrings.LookupString(12635)] = (new List<string>() { ResourceStrings.LookupString(12632) });
		_romanTable[ResourceStrings.LookupString(12636)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12635)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12449)] = (new List<string>() { ResourceStrings.LookupString(12454) });
		_romanTable[ResourceStrings.LookupString(12458)] = (new List<string>() { ResourceStrings.LookupString(12462) });
		_romanTable[ResourceStrings.LookupString(12466)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12458)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12471)] = (new List<string>() { ResourceStrings.LookupString(12468) });
		_romanTable[ResourceStrings.LookupString(12472)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12471)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12477)] = (new List<string>() { ResourceStrings.LookupString(12417) });
		_romanTable[ResourceStrings.LookupString(12421)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12477)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12426)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12477)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12431)] = (new List<string>() { ResourceStrings.LookupString(12428) });
		_romanTable[ResourceStrings.LookupString(12432)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12431)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12437)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12431)][0][0] + 2)).ToString() });
		_romanTable[ResourceStrings.LookupString(12442)] = (new List<string>() { ResourceStrings.LookupString(12447) });
		_romanTable[ResourceStrings.LookupString(12515)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12442)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12512)] = (new List<string>() { ResourceStrings.LookupString(12517) });
		_romanTable[ResourceStrings.LookupString(12521)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12512)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12526)] = (new List<string>() { ResourceStrings.LookupString(12531) });
		_romanTable[ResourceStrings.LookupString(12535)] = (new List<string>() { ResourceStrings.LookupString(12532), ResourceStrings.LookupString(12536) });
		_romanTable[ResourceStrings.LookupString(12481)] = (new List<string>() { ResourceStrings.LookupString(12486) });
		_romanTable[ResourceStrings.LookupString(12490)] = (new List<string>() { ResourceStrings.LookupString(12495) });
		_romanTable[ResourceStrings.LookupString(12499)] = (new List<string>() { ResourceStrings.LookupString(12496) });
		_romanTable[ResourceStrings.LookupString(12500)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12499)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12505)] = (new List<string>() { ResourceStrings.LookupString(12509) });
		_romanTable[ResourceStrings.LookupString(12321)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12505)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12326)] = (new List<string>() { ResourceStrings.LookupString(12331) });
		_romanTable[ResourceStrings.LookupString(12335)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12326)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12332)] = (new List<string>() { ResourceStrings.LookupString(12337) });
		_romanTable[ResourceStrings.LookupString(12341)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12332)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12346)] = (new List<string>() { ResourceStrings.LookupString(12351) });
		_romanTable[ResourceStrings.LookupString(12291)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12346)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12288)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12346)][0][0] + 2)).ToString() });
		_romanTable[ResourceStrings.LookupString(12293)] = (new List<string>() { ResourceStrings.LookupString(12298) });
		_romanTable[ResourceStrings.LookupString(12302)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12293)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12307)] = (new List<string>() { ResourceStrings.LookupString(12304) });
		_romanTable[ResourceStrings.LookupString(12308)] = (new List<string>() { ResourceStrings.LookupString(12313) });
		_romanTable[ResourceStrings.LookupString(12317)] = (new List<string>() { ResourceStrings.LookupString(12386), ResourceStrings.LookupString(12390) });
		_romanTable[ResourceStrings.LookupString(12399)] = (new List<string>() { ResourceStrings.LookupString(12396) });
		_romanTable[ResourceStrings.LookupString(12400)] = (new List<string>() { ResourceStrings.LookupString(12405) });
		_romanTable[ResourceStrings.LookupString(12409)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12477)][0][0] + 1)).ToString() });
		_romanTable[ResourceStrings.LookupString(12413)] = (new List<string>() { ((char)(_romanTable[ResourceStrings.LookupString(12477)][0][0] + 1)).ToString() });

	}


	/// <summary>
	/// Several resource ids serve as both initials and finals with different indices; for example
	/// 12353 is initial 0 and final 1, so the same character reads differently depending on its
	/// position.
	/// </summary>
	void MakeKanaIndexTable()
	{
		_jaBaseConsonant = new Dictionary<string, int>();
		_jaVowels = new Dictionary<string, int>();
		_jaEndend = new Dictionary<string, int>();
		_jaTable = new Dictionary<string, string>();



		_jaBaseConsonant[ResourceStrings.LookupString(12353)] = 0;
		_jaBaseConsonant[ResourceStrings.LookupString(12357)] = 1;
		_jaBaseConsonant[ResourceStrings.LookupString(12361)] = 2;
		_jaBaseConsonant[ResourceStrings.LookupString(12365)] = 3;
		_jaBaseConsonant[ResourceStrings.LookupString(12369)] = 4;
		_jaBaseConsonant[ResourceStrings.LookupString(12373)] = 5;
		_jaBaseConsonant[ResourceStrings.LookupString(12377)] = 6;
		_jaBaseConsonant[ResourceStrings.LookupString(12381)] = 7;
		_jaBaseConsonant[ResourceStrings.LookupString(14241)] = 8;
		_jaBaseConsonant[ResourceStrings.LookupString(14245)] = 9;
		_jaBaseConsonant[ResourceStrings.LookupString(14249)] = 10;
		_jaBaseConsonant[ResourceStrings.LookupString(14253)] = 11;
		_jaBaseConsonant[ResourceStrings.LookupString(14257)] = 12;
		_jaBaseConsonant[ResourceStrings.LookupString(14261)] = 13;
		_jaBaseConsonant[ResourceStrings.LookupString(14265)] = 14;
		_jaBaseConsonant[ResourceStrings.LookupString(14269)] = 15;
		_jaBaseConsonant[ResourceStrings.LookupString(14209)] = 16;
		_jaBaseConsonant[ResourceStrings.LookupString(14213)] = 17;
		_jaBaseConsonant[ResourceStrings.LookupString(14217)] = 18;

		_jaVowels[ResourceStrings.LookupString(14221)] = 0;
		_jaVowels[ResourceStrings.LookupString(14225)] = 1;
		_jaVowels[ResourceStrings.LookupString(14229)] = 2;
		_jaVowels[ResourceStrings.LookupString(14233)] = 3;
		_jaVowels[ResourceStrings.LookupString(14237)] = 4;
		_jaVowels[ResourceStrings.LookupString(14305)] = 5;
		_jaVowels[ResourceStrings.LookupString(14309)] = 6;
		_jaVowels[ResourceStrings.LookupString(14313)] = 7;
		_jaVowels[ResourceStrings.LookupString(14317)] = 8;
		_jaVowels[ResourceStrings.LookupString(14321)] = 9;
		_jaVowels[ResourceStrings.LookupString(14325)] = 10;
		_jaVowels[ResourceStrings.LookupString(14329)] = 11;
		_jaVowels[ResourceStrings.LookupString(14333)] = 12;
		_jaVowels[ResourceStrings.LookupString(14273)] = 13;
		_jaVowels[ResourceStrings.LookupString(14277)] = 14;
		_jaVowels[ResourceStrings.LookupString(14281)] = 15;
		_jaVowels[ResourceStrings.LookupString(14285)] = 16;
		_jaVowels[ResourceStrings.LookupString(14289)] = 17;
		_jaVowels[ResourceStrings.LookupString(14293)] = 18;
		_jaVowels[ResourceStrings.LookupString(14297)] = 19;
		_jaVowels[ResourceStrings.LookupString(14301)] = 20;

		// Finals start at 1 because 0 in the composition means no final.
		_jaEndend[ResourceStrings.LookupString(12353)] = 1;
		_jaEndend[ResourceStrings.LookupString(12357)] = 2;
		_jaEndend[ResourceStrings.LookupString(14113)] = 3;
		_jaEndend[ResourceStrings.LookupString(12361)] = 4;
		_jaEndend[ResourceStrings.LookupString(14117)] = 5;
		_jaEndend[ResourceStrings.LookupString(14121)] = 6;
		_jaEndend[ResourceStrings.LookupString(12365)] = 7;
		_jaEndend[ResourceStrings.LookupString(12373)] = 8;
		_jaEndend[ResourceStrings.LookupString(14125)] = 9;
		_jaEndend[ResourceStrings.LookupString(14129)] = 10;
		_jaEndend[ResourceStrings.LookupString(14133)] = 11;
		_jaEndend[ResourceStrings.LookupString(14137)] = 12;
		_jaEndend[ResourceStrings.LookupString(14141)] = 13;
		_jaEndend[ResourceStrings.LookupString(14081)] = 14;
		_jaEndend[ResourceStrings.LookupString(14085)] = 15;
		_jaEndend[ResourceStrings.LookupString(12377)] = 16;
		_jaEndend[ResourceStrings.LookupString(12381)] = 17;
		_jaEndend[ResourceStrings.LookupString(14089)] = 18;
		_jaEndend[ResourceStrings.LookupString(14245)] = 19;
		_jaEndend[ResourceStrings.LookupString(14249)] = 20;
		_jaEndend[ResourceStrings.LookupString(14253)] = 21;
		_jaEndend[ResourceStrings.LookupString(14257)] = 22;
		_jaEndend[ResourceStrings.LookupString(14265)] = 23;
		_jaEndend[ResourceStrings.LookupString(14269)] = 24;
		_jaEndend[ResourceStrings.LookupString(14209)] = 25;
		_jaEndend[ResourceStrings.LookupString(14213)] = 26;
		_jaEndend[ResourceStrings.LookupString(14217)] = 27;

		// The first seven values reuse vowel resource ids and the remaining eleven reuse final
		// ids, so each replacement is a key of _jaVowels or _jaEndend.
		_jaTable[ResourceStrings.LookupString(14093)] = ResourceStrings.LookupString(14321);
		_jaTable[ResourceStrings.LookupString(14102)] = ResourceStrings.LookupString(14325);
		_jaTable[ResourceStrings.LookupString(14111)] = ResourceStrings.LookupString(14329);
		_jaTable[ResourceStrings.LookupString(14176)] = ResourceStrings.LookupString(14277);
		_jaTable[ResourceStrings.LookupString(14185)] = ResourceStrings.LookupString(14281);
		_jaTable[ResourceStrings.LookupString(14194)] = ResourceStrings.LookupString(14285);
		_jaTable[ResourceStrings.LookupString(14203)] = ResourceStrings.LookupString(14297);
		_jaTable[ResourceStrings.LookupString(14204)] = ResourceStrings.LookupString(14113);
		_jaTable[ResourceStrings.LookupString(14149)] = ResourceStrings.LookupString(14117);
		_jaTable[ResourceStrings.LookupString(14158)] = ResourceStrings.LookupString(14121);
		_jaTable[ResourceStrings.LookupString(14167)] = ResourceStrings.LookupString(14125);
		_jaTable[ResourceStrings.LookupString(14168)] = ResourceStrings.LookupString(14129);
		_jaTable[ResourceStrings.LookupString(13985)] = ResourceStrings.LookupString(14133);
		_jaTable[ResourceStrings.LookupString(13994)] = ResourceStrings.LookupString(14137);
		_jaTable[ResourceStrings.LookupString(14003)] = ResourceStrings.LookupString(14141);
		_jaTable[ResourceStrings.LookupString(14004)] = ResourceStrings.LookupString(14081);
		_jaTable[ResourceStrings.LookupString(14013)] = ResourceStrings.LookupString(14085);
		_jaTable[ResourceStrings.LookupString(13958)] = ResourceStrings.LookupString(14089);

	}
}
