/*
 * Turns typed input into ranked candidate strings drawn from loaded dictionary files, and picks
 * the conversion path from the current keyboard layout. LoadFile and LoadDirectory fill Entries, a
 * sorted map from a reading key to its DictionaryEntry records. LookupCandidates reads that map in
 * one of three ways. Under KoreanLayout it builds one Hangul syllable by arithmetic. Under
 * JapaneseLayout with the alternative-layout flag it splits the input into romajiMap segments and
 * expands every combination of their outputs. Otherwise it uses the input itself as the key. An
 * exact key match returns all values by descending Cost, and a miss falls back to a prefix search
 * that stops adding at ten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxvoTran.UI.WinForms;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
	class HangulDictionary
	{
		/// <summary>
		/// Both constants are compared with GetCurrentKeyboardLayout().ToInt64() in
		/// LookupCandidates to choose the Korean or Japanese path; any other value takes the plain
		/// key lookup.
		/// </summary>
		const long KoreanLayout = 0x04120412;
		const long JapaneseLayout = 0x04110411;

		/// <summary>
		/// initialIndices, medialIndices and finalIndices hold each jamo string's position for
		/// Hangul syllable composition: 19 initials numbered 0–18, 21 medials numbered 0–20, and 27
		/// finals numbered 1–27, with 0 left to mean no final.
		/// </summary>
		Dictionary<string, int> initialIndices;
		Dictionary<string, int> medialIndices;
		Dictionary<string, int> finalIndices;
		/// <summary>
		/// keyMap has 18 entries, and every value is a string that is also a medial or final key;
		/// LookupKeyMap and HasKeyMapping read it.
		/// </summary>
		Dictionary<string, string> keyMap;
		/// <summary>
		/// romajiMap sends each input segment to one or more output strings; a segment with several
		/// outputs makes LookupCandidates branch into alternative keys.
		/// </summary>
		Dictionary<string, List<string>> romajiMap;
		/// <summary>
		/// smallKanaMap turns each of ten small kana into its full-size form, so keys and queries
		/// compare equal whatever the kana size.
		/// </summary>
		Dictionary<char, char> smallKanaMap;

		/// <summary>
		/// Builds the lookup tables but leaves Entries empty, so LookupCandidates finds nothing
		/// until LoadFile or LoadDirectory has run. smallKanaMap must exist before a file in the
		/// five-field tab format is loaded, because that loader calls ReplaceSmallKana.
		/// </summary>
		public HangulDictionary()
		{
			Entries = new SortedDictionary<string, List<DictionaryEntry>>();
			InitializeRomajiMap();
			InitializeJamoMaps();
			LoadSmallWithDash();
		}		
		
		void LoadSmallWithDash()
		{
			smallKanaMap = new Dictionary<char, char>();

			smallKanaMap['ぁ'] = 'あ';
			smallKanaMap['ぃ'] = 'い';
			smallKanaMap['ぅ'] = 'う';
			smallKanaMap['ぇ'] = 'え';
			smallKanaMap['ぉ'] = 'お';
			smallKanaMap['っ'] = 'つ';
			smallKanaMap['ゃ'] = 'や';
			smallKanaMap['ゅ'] = 'ゆ';
			smallKanaMap['ょ'] = 'よ';
			smallKanaMap['ゎ'] = 'わ';
		}

		/// <summary>
		/// Copies text one char at a time, swapping any small kana found in smallKanaMap for its
		/// full-size form and keeping every other char; for example きゃっ becomes きやつ, and an empty
		/// string stays empty.
		/// </summary>
		internal string ReplaceSmallKana(string text)
		{
			string result = "";
			foreach (char ch in text)
			{
				if (smallKanaMap.ContainsKey(ch))
				    result += smallKanaMap[ch];
				else
				    result += ch;
			}

			return result;
		}

		/// <summary>
		/// Returns the mapped string for an exact key match, or the empty string for any key that
		/// keyMap lacks.
		/// </summary>
		public string LookupKeyMap(string str)
		{
			if (keyMap.ContainsKey(str))
			{
				return keyMap[str];
			}

			return "";
		}
		
		
		/// <summary>
		/// True when LookupKeyMap gives anything other than the empty string, which is what it
		/// returns for a missing key.
		/// </summary>
		internal bool HasKeyMapping(string str)
		{
			return LookupKeyMap(str) != "";
		}
		
		/// <summary>
		/// Returns candidate strings for str without duplicates, in the order the paths below add
		/// them; null or empty input gives an empty list.
		/// </summary>
		internal List<string> LookupCandidates(string str)
		{
			List<string> ret = new List<string>();

			if (string.IsNullOrEmpty(str))
				return ret;

			// The Korean path needs at least an initial and a medial. It always returns here, even
			// with no match, so the dictionary is never consulted under this layout.
			if (NativeMethods.GetCurrentKeyboardLayout().ToInt64() == KoreanLayout && str.Length >= 2)
			{
				// Characters after the third are not checked and do not affect the result.
				if (initialIndices.ContainsKey(str[0].ToString())
					&& medialIndices.ContainsKey(str[1].ToString())
					&& (str.Length == 2 || finalIndices.ContainsKey(str[2].ToString())))
				{
					// Unicode Hangul composition: 0xAC00 + (initial × 21 + medial) × 28 + final,
					// where 588 = 21 × 28. For initial 1, medial 2 and final 3 this gives 0xAC00 +
					// 588 + 56 + 3 = 0xAE87; with two characters the final part is 0.
					var l = initialIndices[str[0].ToString()] * 588 + medialIndices[str[1].ToString()] * 28 + (str.Length != 2 ? finalIndices[str[2].ToString()] : 0) + 0xAC00;

					ret.Add(char.ConvertFromUtf32(l));
				}

				return ret;
			}

			// codes stays null unless the romaji path runs; the branch below uses null, not
			// emptiness, to choose between looking up str itself and looking up each generated
			// code.
			List<string> codes = null;
			// Splits str left to right into the shortest segments romajiMap knows, and builds in
			// codes every combination of those segments' outputs.
			if (NativeMethods.GetCurrentKeyboardLayout().ToInt64() == JapaneseLayout && KeyboardLayout.AlternativeLayout == 1)
			{
				codes = new List<string>();

				int start = 0;
				int length = 1;

				while (start < str.Length)
				{
					string s = (start + length <= str.Length) ? str.Substring(start, length) : null;

					// A lone char equal to this string is joined with the next char only when that
					// next char is a, o, u, e or i; otherwise it is tried alone. At the end of str
					// the two-char substring is null, so it stays single.
					if (length == 1 && s == StringLookup.GetString(23604))
					{
						length++;
						s = (start + length <= str.Length) ? str.Substring(start, length) : null;

						if (s == null || (s[1] != 'a' && s[1] != 'o' && s[1] != 'u' && s[1] != 'e' && s[1] != 'i'))
						{
							length--;
							s = (start + length <= str.Length) ? str.Substring(start, length) : null;
						}
					}

					// bCont ends true only when some substring starting at start, no shorter than
					// the current length, is a romajiMap key.
					bool bCont = false;
					if (s != null)
					{
						bCont = true;

						// Grows the segment one char at a time until it is a key; if only a
						// two-char string matches, length goes 1 → 2.
						while (!romajiMap.ContainsKey(s))
						{
							length++;

							if (start + length <= str.Length)
							{	
								s = str.Substring(start, length);
							}
							else
							{
								bCont = false;
								break;
							}
						}
					}

					// When no segment matches from start, the rest of str is dropped and codes
					// keeps what was built so far. If this happens on the first segment, codes is
					// empty and the lookup below adds nothing.
					if (bCont == false)
						break;

					// The first segment seeds codes with each of its outputs.
					if (codes.Count == 0)
					{
						List<string> sl = romajiMap[s];

						if (sl.Count == 1)
						{
							codes.Add(sl[0]);
						}
						else
						{
							for (int j = 0; j < sl.Count; j++)
							{
								string c = sl[j];

								codes.Add(c);
							}
						}
					}
					else
					{
						// Later segments form a cross product: codes is first copied sl.Count − 1
						// more times, and then the j-th equal block of codes gets sl[j] appended.
						List<string> sl = romajiMap[s];

						if (sl.Count > 1)
						{
							int pos = codes.Count;

							for (int j = 0; j < (sl.Count - 1); j++)
							{
								for (int k = 0; k < pos; k++)
								{
									codes.Add(codes[k]);
								}
							}
						}

						for (int j = 0; j < sl.Count; j++)
						{
							// With codes [A, B] and sl [x, y], codes becomes [A, B, A, B] with
							// blocks 0–1 and 2–3, giving [Ax, Bx, Ay, By]; with a single output,
							// every code gets it.
							int begin = j * (int)(codes.Count / sl.Count);
							int end = (j + 1) * (int)(codes.Count / sl.Count);

							for (int k = begin; k < end; k++)
							{
								codes[k] += sl[j];
							}
						}
					}

					// Moves past the matched segment and restarts with one char.
					start += length;
					length = 1;
				}
			}

			if (codes == null)
			{
				// On the Japanese layout without the romaji path, small kana in the query are made
				// full size to match keys that ReplaceSmallKana normalized at load.
				if (NativeMethods.GetCurrentKeyboardLayout().ToInt64() == JapaneseLayout)
				{
					str = ReplaceSmallKana(str);
				}

				if (Entries.ContainsKey(str))
				{
					// Sorts the stored list in place by Cost, highest first, so later lookups see
					// it already reordered. A value that appears more than once keeps only its
					// first, highest-cost place.
					Entries[str].Sort((a, b) => { return b.Cost - a.Cost; });
					foreach (var e in Entries[str])
					{
						if (!ret.Contains(e.Value))
						{
							ret.Add(e.Value);
						}
					}
				}
				else
				{
					// A one-char miss gets no prefix search.
					if (str.Length < 2)
					{
						return ret;
					}
					// Starting from an empty ret, the prefix search adds at most ten candidates.
					BinarySearchFind(str, ret);
				}
			}
			else
			{
				// Each code is normalized and looked up in turn, so candidates for earlier codes
				// come first in ret.
				foreach (string code in codes)
				{
					string normalizedCode = ReplaceSmallKana(code);

					if (Entries.ContainsKey(normalizedCode))
					{
						Entries[normalizedCode].Sort((a, b) => { return b.Cost - a.Cost; });
						foreach (var e in Entries[normalizedCode])
						{
							if (!ret.Contains(e.Value))
							{
								ret.Add(e.Value);
							}
						}
					}
					else
					{
						// The guard tests the typed input's length, so a one-char input returns as
						// soon as one code misses, skipping any remaining codes.
						if (str.Length < 2)
						{
							return ret;
						}
						// Each prefix search stops once ret reaches ten; after earlier codes have
						// filled it, at most one new value is added.
						BinarySearchFind(normalizedCode, ret);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Binary-searches the sorted keys for any key that starts with str, then widens to the run
		/// of neighbouring keys that share that prefix. Up to ten keys from the start of the run
		/// are merged and ranked by Cost, highest first, and their distinct values are appended to
		/// ret until it holds ten. When no key has the prefix, ret is unchanged.
		/// </summary>
		void BinarySearchFind(string str, List<string> ret)
		{
			string[] keys = new string[Entries.Count];
			// Entries is a SortedDictionary, so the array is in the dictionary's key order, which
			// the halving below relies on.
			keys = Entries.Keys.ToArray();

			int l = 0, r = keys.Length - 1;

			SortedDictionary<string, List<DictionaryEntry>> search = null;

			while (r >= l)
			{
				int mid = l + (r - l) / 2;

				// Any key with the prefix ends the search. Keys sharing a prefix sit next to each
				// other in sorted order, so scanning both ways from mid finds the whole run.
				if (keys[mid].StartsWith(str))
				{
					int b = mid - 1, e = mid + 1;

					while (b >= 0 && keys[b].StartsWith(str))
						b--;
					while (e < keys.Length && keys[e].StartsWith(str))
						e++;

					// The scans stop one step past the run, so b and e are moved back to the first
					// and last matching keys.
					b++;
					e--;

					// Caps the run at ten keys, b through b + 9; a run from index 40 to 60 is cut
					// to 40–49, the first ten in key order.
					if (b + 9 < e)
						e = b + 9;

					search = new SortedDictionary<string, List<DictionaryEntry>>();

					for (int i = b; i <= e; i++)
					{
						search.Add(keys[i], Entries[keys[i]]);
					}

					break;
				}

				// A key without the prefix differs from str, so one of these two tests narrows the
				// range. mid is computed as l + (r − l) / 2.
				if (keys[mid].CompareTo(str) > 0)
					r = mid - 1;
				if (keys[mid].CompareTo(str) < 0)
					l = mid + 1;
			}

			if (search != null)
			{
				List<DictionaryEntry> mergedList = new List<DictionaryEntry>();

				foreach (var item in search.Values)
				{
					mergedList.AddRange(item);
				}

				// Entries from all chosen keys are ranked together by Cost, highest first.
				mergedList.Sort((a, b) => { return b.Cost - a.Cost; });
				foreach (var item in mergedList)
				{
					if (!ret.Contains(item.Value))
					{
						ret.Add(item.Value);
					}

					// Checked after each item, so ret stops growing at ten unless it already held
					// ten or more on entry.
					if (ret.Count >= 10)
						break;
				}
			}
		}

		/// <summary>
		/// Maps each reading key to every DictionaryEntry loaded under it, ordered by the default
		/// string comparer; the lists only grow as files load.
		/// </summary>
		SortedDictionary<string, List<DictionaryEntry>> Entries { get; set; }

		/// <summary>
		/// Appends entries from one file and picks its format from the first line. Every branch
		/// adds to any existing list for a key, so loading a file twice doubles its entries. Any
		/// exception, such as an empty file, a blank first line or a number that fails to parse, is
		/// caught and ignored, and entries added before it remain.
		/// </summary>
		public void LoadFile(string filePath)
		{
			var reNumber = new System.Text.RegularExpressions.Regex(StringLookup.GetString(22537), System.Text.RegularExpressions.RegexOptions.Compiled);
			var reAlphabets = new System.Text.RegularExpressions.Regex(StringLookup.GetString(22570), System.Text.RegularExpressions.RegexOptions.Compiled);

			try
			{
				var lines = System.IO.File.ReadAllLines(filePath);

				// Header format: lines starting with the header string are skipped, and nothing is
				// read until a line starting with the start marker. After that, each line with
				// exactly three space- or tab-separated fields becomes key, value and cost. Other
				// lines, including ones with a doubled separator that yields empty fields, are
				// skipped rather than ending the load.
				if (lines[0].Trim().StartsWith(StringLookup.GetString(22619)))
				{
					bool Started = false;

					for (int i = 0; i < lines.Length; i++)
					{
						string line = lines[i].Trim();

						if (line.StartsWith(StringLookup.GetString(22619)))
							continue;

						if (line.StartsWith(StringLookup.GetString(22617)) || Started)
						{

							if (line.StartsWith(StringLookup.GetString(22617)))
							{
								Started = true;
								continue;
							}

							var kv = line.Split(new char[] { ' ', '\t' });

							if (kv.Length != 3)
								continue;

							if (!Entries.ContainsKey(kv[0]))
								Entries.Add(kv[0], new List<DictionaryEntry>());

							DictionaryEntry de = new DictionaryEntry();
							de.Key = kv[0];
							de.Value = kv[1];
							de.Cost =int.Parse(kv[2]);

							Entries[de.Key].Add(de);
						}				
					}
				}
				else if (reAlphabets.IsMatch(lines[0].Trim()[0].ToString()))
				{
					// Chosen when the first char of the trimmed first line matches reAlphabets:
					// five tab-separated fields give key, Lid, Rid, Cost and Value, and the key is
					// made full size by ReplaceSmallKana. The first line with another field count
					// ends this file, and earlier lines are kept.
					foreach (var line in lines)
					{
						var kv = line.Split('\t');
						if (kv.Length != 5)
							return;

						DictionaryEntry de = new DictionaryEntry() { Key = ReplaceSmallKana(kv[0]), Lid = int.Parse(kv[1]), Rid = int.Parse(kv[2]), Cost = int.Parse(kv[3]), Value = kv[4] };

						if (!Entries.ContainsKey(de.Key))
						{
							Entries[de.Key] = new List<DictionaryEntry>();
						}
						Entries[de.Key].Add(de);
					}
				}
				else if (reNumber.IsMatch(lines[0].Trim()[0].ToString()))
				{
					// Chosen by reNumber: four space- or tab-separated fields are read as value,
					// cost, an unused field and key. Cost is parsed with the invariant culture,
					// scaled by 100000 and truncated, so 0.5 becomes 50000. A wrong field count
					// ends this file.
					foreach (var line in lines)
					{
						var kv = line.Split(new char[] { ' ', '\t' });

						if (kv.Length != 4)
							return;

						DictionaryEntry de = new DictionaryEntry();
						de.Key = kv[3];
						de.Cost = (int)(double.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture) * 100000);
						de.Value = kv[0];

						if (!Entries.ContainsKey(de.Key))
						{
							Entries[de.Key] = new List<DictionaryEntry>();
						}
						Entries[de.Key].Add(de);
					}
				}
				else
				{
					// Fallback format: three tab-separated fields give key, value and an integer
					// cost; a wrong field count ends this file.
					foreach (var line in lines)
					{
						var kv = line.Split(new char[] { '\t' });
						if (kv.Length != 3)
							return;

						DictionaryEntry de = new DictionaryEntry();
						de.Key = kv[0];
						de.Value = kv[1];
						de.Cost = int.Parse(kv[2], System.Globalization.CultureInfo.InvariantCulture);

						if (!Entries.ContainsKey(de.Key))
						{
							Entries[de.Key] = new List<DictionaryEntry>();
						}
						Entries[de.Key].Add(de);
					}
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Loads every file directly inside path, not in subfolders, in the order GetFiles returns
		/// them. A file that fails part-way keeps the entries read before the failure.
		/// </summary>
		public void LoadDirectory(string path)
		{
			System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);

			foreach (var file in info.GetFiles())
			{
				LoadFile(file.FullName);
			}
		}
		
		/// <summary>
		/// Fills the three jamo index maps and keyMap from StringLookup strings. A string can hold
		/// one index as an initial and another as a final; for example, the string for initial 0 is
		/// final 1.
		/// </summary>
		void InitializeJamoMaps()
		{
			initialIndices = new Dictionary<string, int>();
			medialIndices = new Dictionary<string, int>();
			finalIndices = new Dictionary<string, int>();
			keyMap = new Dictionary<string, string>();
			initialIndices[StringLookup.GetString(22290)] = 0;
			initialIndices[StringLookup.GetString(22294)] = 1;
			initialIndices[StringLookup.GetString(22298)] = 2;
			initialIndices[StringLookup.GetString(22302)] = 3;
			initialIndices[StringLookup.GetString(22274)] = 4;
			initialIndices[StringLookup.GetString(22278)] = 5;
			initialIndices[StringLookup.GetString(22282)] = 6;
			initialIndices[StringLookup.GetString(22286)] = 7;
			initialIndices[StringLookup.GetString(22322)] = 8;
			initialIndices[StringLookup.GetString(22326)] = 9;
			initialIndices[StringLookup.GetString(22330)] = 10;
			initialIndices[StringLookup.GetString(22334)] = 11;
			initialIndices[StringLookup.GetString(22306)] = 12;
			initialIndices[StringLookup.GetString(22310)] = 13;
			initialIndices[StringLookup.GetString(22314)] = 14;
			initialIndices[StringLookup.GetString(22318)] = 15;
			initialIndices[StringLookup.GetString(22354)] = 16;
			initialIndices[StringLookup.GetString(22358)] = 17;
			initialIndices[StringLookup.GetString(22362)] = 18;
			medialIndices[StringLookup.GetString(22366)] = 0;
			medialIndices[StringLookup.GetString(22338)] = 1;
			medialIndices[StringLookup.GetString(22342)] = 2;
			medialIndices[StringLookup.GetString(22346)] = 3;
			medialIndices[StringLookup.GetString(22350)] = 4;
			medialIndices[StringLookup.GetString(22386)] = 5;
			medialIndices[StringLookup.GetString(22390)] = 6;
			medialIndices[StringLookup.GetString(22394)] = 7;
			medialIndices[StringLookup.GetString(22398)] = 8;
			medialIndices[StringLookup.GetString(22370)] = 9;
			medialIndices[StringLookup.GetString(22374)] = 10;
			medialIndices[StringLookup.GetString(22378)] = 11;
			medialIndices[StringLookup.GetString(22382)] = 12;
			medialIndices[StringLookup.GetString(20626)] = 13;
			medialIndices[StringLookup.GetString(20630)] = 14;
			medialIndices[StringLookup.GetString(20634)] = 15;
			medialIndices[StringLookup.GetString(20638)] = 16;
			medialIndices[StringLookup.GetString(20610)] = 17;
			medialIndices[StringLookup.GetString(20614)] = 18;
			medialIndices[StringLookup.GetString(20618)] = 19;
			medialIndices[StringLookup.GetString(20622)] = 20;

			// Finals start at 1 because 0 in the composition formula means no final.
			finalIndices[StringLookup.GetString(22290)] = 1;
			finalIndices[StringLookup.GetString(22294)] = 2;
			finalIndices[StringLookup.GetString(20658)] = 3;
			finalIndices[StringLookup.GetString(22298)] = 4;
			finalIndices[StringLookup.GetString(20662)] = 5;
			finalIndices[StringLookup.GetString(20666)] = 6;
			finalIndices[StringLookup.GetString(22302)] = 7;
			finalIndices[StringLookup.GetString(22278)] = 8;
			finalIndices[StringLookup.GetString(20670)] = 9;
			finalIndices[StringLookup.GetString(20642)] = 10;
			finalIndices[StringLookup.GetString(20646)] = 11;
			finalIndices[StringLookup.GetString(20650)] = 12;
			finalIndices[StringLookup.GetString(20654)] = 13;
			finalIndices[StringLookup.GetString(20690)] = 14;
			finalIndices[StringLookup.GetString(20694)] = 15;
			finalIndices[StringLookup.GetString(22282)] = 16;
			finalIndices[StringLookup.GetString(22286)] = 17;
			finalIndices[StringLookup.GetString(20698)] = 18;
			finalIndices[StringLookup.GetString(22326)] = 19;
			finalIndices[StringLookup.GetString(22330)] = 20;
			finalIndices[StringLookup.GetString(22334)] = 21;
			finalIndices[StringLookup.GetString(22306)] = 22;
			finalIndices[StringLookup.GetString(22314)] = 23;
			finalIndices[StringLookup.GetString(22318)] = 24;
			finalIndices[StringLookup.GetString(22354)] = 25;
			finalIndices[StringLookup.GetString(22358)] = 26;
			finalIndices[StringLookup.GetString(22362)] = 27;
			// keyMap values reuse the medial strings at indices 9–11, 14–16 and 19, and the final
			// strings at 3, 5, 6, 9–15 and 18.
			keyMap[StringLookup.GetString(20702)] = StringLookup.GetString(22370);
			keyMap[StringLookup.GetString(20673)] = StringLookup.GetString(22374);
			keyMap[StringLookup.GetString(20680)] = StringLookup.GetString(22378);
			keyMap[StringLookup.GetString(20723)] = StringLookup.GetString(20630);
			keyMap[StringLookup.GetString(20730)] = StringLookup.GetString(20634);
			keyMap[StringLookup.GetString(20733)] = StringLookup.GetString(20638);
			keyMap[StringLookup.GetString(20708)] = StringLookup.GetString(20618);
			keyMap[StringLookup.GetString(20719)] = StringLookup.GetString(20658);
			keyMap[StringLookup.GetString(20502)] = StringLookup.GetString(20662);
			keyMap[StringLookup.GetString(20505)] = StringLookup.GetString(20666);
			keyMap[StringLookup.GetString(20480)] = StringLookup.GetString(20670);
			keyMap[StringLookup.GetString(20491)] = StringLookup.GetString(20642);
			keyMap[StringLookup.GetString(20530)] = StringLookup.GetString(20646);
			keyMap[StringLookup.GetString(20533)] = StringLookup.GetString(20650);
			keyMap[StringLookup.GetString(20540)] = StringLookup.GetString(20654);
			keyMap[StringLookup.GetString(20519)] = StringLookup.GetString(20690);
			keyMap[StringLookup.GetString(20526)] = StringLookup.GetString(20694);
			keyMap[StringLookup.GetString(20561)] = StringLookup.GetString(20698);
		}
		
		/// <summary>
		/// Fills romajiMap from StringLookup strings. Some outputs are built from an earlier
		/// entry's first output char plus 1 or 2, so those lines must stay after the entry they
		/// read, or the indexer throws KeyNotFoundException.
		/// </summary>
		void InitializeRomajiMap()
		{
			romajiMap = new Dictionary<string, List<string>>();
			romajiMap[StringLookup.GetString(22643)] = new List<string>() { StringLookup.GetString(22627) };
			romajiMap[StringLookup.GetString(22932)] = new List<string>() { StringLookup.GetString(22936) };
			romajiMap[StringLookup.GetString(22915)] = new List<string>() { StringLookup.GetString(22990) };
			romajiMap[StringLookup.GetString(23025)] = new List<string>() { StringLookup.GetString(23036) };
			romajiMap[StringLookup.GetString(22803)] = new List<string>() { StringLookup.GetString(22807) };
			romajiMap[StringLookup.GetString(22814)] = new List<string>() { StringLookup.GetString(22786) };
			romajiMap[StringLookup.GetString(22789)] = new List<string>() { StringLookup.GetString(22836) };
			romajiMap[StringLookup.GetString(22847)] = new List<string>() { StringLookup.GetString(22819) };
			romajiMap[StringLookup.GetString(22826)] = new List<string>() { StringLookup.GetString(22868) };
			romajiMap[StringLookup.GetString(22854)] = new List<string>() { StringLookup.GetString(23281) };
			romajiMap[StringLookup.GetString(23288)] = new List<string>() { StringLookup.GetString(23292) };
			romajiMap[StringLookup.GetString(23271)] = new List<string>() { StringLookup.GetString(23275) };
			romajiMap[StringLookup.GetString(23058)] = new List<string>() { StringLookup.GetString(23062) };
			romajiMap[StringLookup.GetString(23065)] = new List<string>() { StringLookup.GetString(23069) };
			romajiMap[StringLookup.GetString(23044)] = new List<string>() { StringLookup.GetString(23048) };
			romajiMap[StringLookup.GetString(23091)] = new List<string>() { StringLookup.GetString(23095) };
			romajiMap[StringLookup.GetString(23102)] = new List<string>() { StringLookup.GetString(23074) };
			romajiMap[StringLookup.GetString(23077)] = new List<string>() { StringLookup.GetString(23081) };
			romajiMap[StringLookup.GetString(23120)] = new List<string>() { StringLookup.GetString(23124) };
			romajiMap[StringLookup.GetString(23135)] = new List<string>() { StringLookup.GetString(23107) };
			romajiMap[StringLookup.GetString(23114)] = new List<string>() { StringLookup.GetString(23337) };
			romajiMap[StringLookup.GetString(23376)] = new List<string>() { StringLookup.GetString(23380) };
			romajiMap[StringLookup.GetString(23391)] = new List<string>() { StringLookup.GetString(23363) };
			romajiMap[StringLookup.GetString(23370)] = new List<string>() { StringLookup.GetString(23374) };
			// Entries with two outputs make LookupCandidates produce one code per output.
			romajiMap[StringLookup.GetString(23409)] = new List<string>() { StringLookup.GetString(23412), StringLookup.GetString(23423) };
			romajiMap[StringLookup.GetString(23407)] = new List<string>() { StringLookup.GetString(21655), StringLookup.GetString(21637) };
			romajiMap[StringLookup.GetString(21644)] = new List<string>() { StringLookup.GetString(21683), StringLookup.GetString(21690) };
			romajiMap[StringLookup.GetString(21693)] = new List<string>() { StringLookup.GetString(21665) };
			romajiMap[StringLookup.GetString(21672)] = new List<string>() { StringLookup.GetString(21676) };
			romajiMap[StringLookup.GetString(21719)] = new List<string>() { StringLookup.GetString(21723) };
			romajiMap[StringLookup.GetString(21698)] = new List<string>() { StringLookup.GetString(21702) };
			romajiMap[StringLookup.GetString(21705)] = new List<string>() { StringLookup.GetString(21709) };
			romajiMap[StringLookup.GetString(21748)] = new List<string>() { StringLookup.GetString(21752) };
			romajiMap[StringLookup.GetString(21731)] = new List<string>() { StringLookup.GetString(21734) };
			romajiMap[StringLookup.GetString(21738)] = new List<string>() { StringLookup.GetString(21737), StringLookup.GetString(21741) };
			romajiMap[StringLookup.GetString(21524)] = new List<string>() { StringLookup.GetString(21531) };
			// Reads the entry added just before it; moving either line breaks this indexer read.
			romajiMap[StringLookup.GetString(21535)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21524)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(21506)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21524)][0][0] + 2)).ToString() };
			romajiMap[StringLookup.GetString(21505)] = new List<string>() { StringLookup.GetString(21511) };
			romajiMap[StringLookup.GetString(21515)] = new List<string>() { StringLookup.GetString(21513) };
			romajiMap[StringLookup.GetString(21517)] = new List<string>() { StringLookup.GetString(21555) };
			romajiMap[StringLookup.GetString(21559)] = new List<string>() { StringLookup.GetString(21557) };
			romajiMap[StringLookup.GetString(21561)] = new List<string>() { StringLookup.GetString(21564) };
			romajiMap[StringLookup.GetString(21536)] = new List<string>() { StringLookup.GetString(21543) };
			romajiMap[StringLookup.GetString(21547)] = new List<string>() { StringLookup.GetString(21550) };
			romajiMap[StringLookup.GetString(21586)] = new List<string>() { StringLookup.GetString(21585) };
			romajiMap[StringLookup.GetString(21589)] = new List<string>() { StringLookup.GetString(21592) };
			romajiMap[StringLookup.GetString(21596)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21589)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(21887)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21589)][0][0] + 2)).ToString() };
			romajiMap[StringLookup.GetString(21858)] = new List<string>() { StringLookup.GetString(21857) };
			romajiMap[StringLookup.GetString(21861)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21858)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(21864)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21858)][0][0] + 2)).ToString() };
			romajiMap[StringLookup.GetString(21871)] = new List<string>() { StringLookup.GetString(22162) };
			romajiMap[StringLookup.GetString(22166)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(21871)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22165)] = new List<string>() { StringLookup.GetString(22168) };
			romajiMap[StringLookup.GetString(22172)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22165)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22147)] = new List<string>() { StringLookup.GetString(22145) };
			romajiMap[StringLookup.GetString(22149)] = new List<string>() { StringLookup.GetString(22152) };
			romajiMap[StringLookup.GetString(22156)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22149)][0][0] + 1)).ToString(), StringLookup.GetString(22195) };
			romajiMap[StringLookup.GetString(22199)] = new List<string>() { StringLookup.GetString(22195) };
			romajiMap[StringLookup.GetString(22207)] = new List<string>() { StringLookup.GetString(22178) };
			romajiMap[StringLookup.GetString(22182)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22207)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22181)] = new List<string>() { StringLookup.GetString(22212) };
			romajiMap[StringLookup.GetString(22241)] = new List<string>() { StringLookup.GetString(22244), StringLookup.GetString(22248) };
			romajiMap[StringLookup.GetString(22035)] = new List<string>() { StringLookup.GetString(22038), StringLookup.GetString(22042) };
			romajiMap[StringLookup.GetString(22045)] = new List<string>() { StringLookup.GetString(22016) };
			romajiMap[StringLookup.GetString(22020)] = new List<string>() { StringLookup.GetString(22027) };
			romajiMap[StringLookup.GetString(22031)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22020)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22066)] = new List<string>() { StringLookup.GetString(22065) };
			romajiMap[StringLookup.GetString(22069)] = new List<string>() { StringLookup.GetString(22073) };
			romajiMap[StringLookup.GetString(22077)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22069)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22048)] = new List<string>() { StringLookup.GetString(22055) };
			romajiMap[StringLookup.GetString(22059)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22048)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22062)] = new List<string>() { StringLookup.GetString(22098) };
			romajiMap[StringLookup.GetString(22102)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22062)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22101)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22062)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22104)] = new List<string>() { StringLookup.GetString(22111) };
			romajiMap[StringLookup.GetString(22083)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22104)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22086)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22104)][0][0] + 2)).ToString() };
			romajiMap[StringLookup.GetString(22085)] = new List<string>() { StringLookup.GetString(22088) };
			romajiMap[StringLookup.GetString(22092)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22085)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22131)] = new List<string>() { StringLookup.GetString(22134) };
			romajiMap[StringLookup.GetString(22138)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22131)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22137)] = new List<string>() { StringLookup.GetString(22140) };
			romajiMap[StringLookup.GetString(22112)] = new List<string>() { StringLookup.GetString(22119), StringLookup.GetString(22123) };
			romajiMap[StringLookup.GetString(22418)] = new List<string>() { StringLookup.GetString(22417) };
			romajiMap[StringLookup.GetString(22421)] = new List<string>() { StringLookup.GetString(22424) };
			romajiMap[StringLookup.GetString(22428)] = new List<string>() { StringLookup.GetString(22403) };
			romajiMap[StringLookup.GetString(22407)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22428)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22410)] = new List<string>() { StringLookup.GetString(22414) };
			romajiMap[StringLookup.GetString(22450)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22410)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22449)] = new List<string>() { StringLookup.GetString(22452) };
			romajiMap[StringLookup.GetString(22456)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22449)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22463)] = new List<string>() { StringLookup.GetString(22434) };
			romajiMap[StringLookup.GetString(22438)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22463)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22437)] = new List<string>() { StringLookup.GetString(22440) };
			romajiMap[StringLookup.GetString(22444)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22437)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22483)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22437)][0][0] + 2)).ToString() };
			romajiMap[StringLookup.GetString(22486)] = new List<string>() { StringLookup.GetString(22485) };
			romajiMap[StringLookup.GetString(22489)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22486)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22492)] = new List<string>() { StringLookup.GetString(22467) };
			romajiMap[StringLookup.GetString(22471)] = new List<string>() { StringLookup.GetString(22474) };
			romajiMap[StringLookup.GetString(22478)] = new List<string>() { StringLookup.GetString(22477), StringLookup.GetString(22513) };
			romajiMap[StringLookup.GetString(22520)] = new List<string>() { StringLookup.GetString(22527) };
			romajiMap[StringLookup.GetString(22499)] = new List<string>() { StringLookup.GetString(22502) };
			// Like several lines above, these two read an entry added much earlier rather than the
			// previous line, so that entry must remain.
			romajiMap[StringLookup.GetString(22506)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22062)][0][0] + 1)).ToString() };
			romajiMap[StringLookup.GetString(22510)] = new List<string>() { ((char)(romajiMap[StringLookup.GetString(22062)][0][0] + 1)).ToString() };

		}
	}

	/// <summary>
	/// One dictionary record: Key is the reading it is filed under, Value the candidate text, and
	/// Cost its rank, with higher values listed first. Lid and Rid are set only by the five-field
	/// format and are not read anywhere shown.
	/// </summary>
	class DictionaryEntry
	{
		public string Key { get; set; }
		public int Lid { get; set; }
		public int Rid { get; set; }
		public int Cost { get; set; }
		public string Value { get; set; }
	}
}
