/*
 * Turns typed input into ranked conversion candidates for a Korean or Japanese layout, chosen by
 * the value GTO.TG() returns. The constructor builds fixed tables: Hangul jamo indices, jamo pairs
 * that compose, romaji-to-kana alternatives and small-to-full kana folding. LoadIMEDictFile or
 * LoadIMEDictFromFolder then fills Entries with BSO phrases grouped by key. Solve either composes
 * one Hangul syllable directly, or expands romaji into every possible kana spelling and looks each
 * one up in Entries ordered by Cost. When no exact key exists, it falls back to a capped prefix
 * search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTran.UI.Wpf;

namespace A {

	// IME dictionary format
	internal class ImeDictionary {
		/// <summary>
		/// Keyed by reading, each list holding every phrase loaded for that key, duplicates
		/// included. The sorted key order is what lets FindAsteriskCandidates binary-search for a
		/// prefix, because keys sharing a prefix are adjacent.
		/// </summary>
		private SortedDictionary<string, List<BSO>> Entries { get; set; }

		/// <summary>
		/// Both constants are compared with GTO.TG().ToInt64() in Solve; any other value skips the
		/// Korean and romaji paths and goes straight to the dictionary lookup.
		/// </summary>
		private const long KoreanLayout = 0x04120412;
		private const long JapaneseLayout = 0x04110411;

		/// <summary>
		/// Initial consonant index 0–18, the leading term of the syllable formula in Solve.
		/// </summary>
		private Dictionary<string, int> consonants;
		/// <summary>
		/// Medial vowel index 0–20; finals below start at 1 because a two-jamo input adds 0 for "no
		/// final".
		/// </summary>
		private Dictionary<string, int> vowels;

		//!FINAL
		private Dictionary<string, int> finals;
		
		/// <summary>
		/// Maps a pair key from TTO.O to a compound vowel or consonant cluster; every result also
		/// appears in vowels or finals, so it can be fed back into Solve.
		/// </summary>
		private Dictionary<string, string> composedJamo;
		/// <summary>
		/// Each romaji key maps to one or more kana spellings; Solve branches into every
		/// alternative.
		/// </summary>
		private Dictionary<string, List<string>> romajiToKana;
		/// <summary>
		/// Small kana to full-size kana, used by removeDiacritics.
		/// </summary>
		private Dictionary<char, char> smallKana;
		
		
		
		/// <summary>
		/// Order matters: InitKeyboard fills romajiToKana first, and smallKana is filled last.
		/// Because of that, removeDiacritics and the Load methods must not run until construction
		/// finishes.
		/// </summary>
		public ImeDictionary() {
			Entries = new SortedDictionary<string, List<BSO>>();
			
			InitKeyboard();
			
			writeDictionaries();

			smallKana=new Dictionary<char, char>();
			smallKana['ぁ']='あ';
			smallKana['ぃ']='い';
			smallKana['ぅ']='う';
			smallKana['ぇ']='え';
			smallKana['ぉ']='お';
			smallKana['っ']='つ';
			smallKana['ゃ']='や';
			smallKana['ゅ']='ゆ';
			smallKana['ょ']='よ';
			smallKana['ゎ']='わ';
		}

		private void writeDictionaries() {
			consonants = new Dictionary<string, int>();
			vowels = new Dictionary<string, int>();
			finals = new Dictionary<string, int>();
			
			composedJamo = new Dictionary<string, string>();

			//!hangul

			consonants["ㄱ"] = 0;
			consonants["ㄲ"] = 1;
			consonants["ㄴ"] = 2;
			consonants["ㄷ"] = 3;
			consonants["ㄸ"] = 4;
			consonants["ㄹ"] = 5;
			consonants["ㅁ"] = 6;
			consonants["ㅂ"] = 7;
			consonants["ㅃ"] = 8;
			consonants["ㅅ"] = 9;
			consonants["ㅆ"] = 10;
			consonants["ㅇ"] = 11;
			consonants["ㅈ"] = 12;
			consonants["ㅉ"] = 13;
			consonants["ㅊ"] = 14;
			consonants["ㅋ"] = 15;
			consonants["ㅌ"] = 16;
			consonants["ㅍ"] = 17;
			consonants["ㅎ"] = 18;

			vowels["ㅏ"] = 0;
			vowels["ㅐ"] = 1;
			vowels["ㅑ"] = 2;
			vowels["ㅒ"] = 3;
			vowels["ㅓ"] = 4;
			vowels["ㅔ"] = 5;
			vowels["ㅕ"] = 6;
			vowels["ㅖ"] = 7;
			vowels["ㅗ"] = 8;
			vowels["ㅘ"] = 9;
			vowels["ㅙ"] = 10;
			vowels["ㅚ"] = 11;
			vowels["ㅛ"] = 12;
			vowels["ㅜ"] = 13;
			vowels["ㅝ"] = 14;
			vowels["ㅞ"] = 15;
			vowels["ㅟ"] = 16;
			vowels["ㅠ"] = 17;
			vowels["ㅡ"] = 18;
			vowels["ㅢ"] = 19;
			vowels["ㅣ"] = 20;

			finals["ㄱ"] = 1;
			finals["ㄲ"] = 2;
			finals["ㄳ"] = 3;
			finals["ㄴ"] = 4;
			finals["ㄵ"] = 5;
			finals["ㄶ"] = 6;
			finals["ㄷ"] = 7;
			finals["ㄹ"] = 8;
			finals["ㄺ"] = 9;
			finals["ㄻ"] = 10;
			finals["ㄼ"] = 11;
			finals["ㄽ"] = 12;
			finals["ㄾ"] = 13;
			finals["ㄿ"] = 14;
			finals["ㅀ"] = 15;
			finals["ㅁ"] = 16;
			finals["ㅂ"] = 17;
			finals["ㅄ"] = 18;
			finals["ㅅ"] = 19;
			finals["ㅆ"] = 20;
			finals["ㅇ"] = 21;
			finals["ㅈ"] = 22;
			finals["ㅊ"] = 23;
			finals["ㅋ"] = 24;
			finals["ㅌ"] = 25;
			finals["ㅍ"] = 26;
			finals["ㅎ"] = 27;

			composedJamo[TTO.O(1856)] = "ㅘ";
			composedJamo[TTO.O(1861)] = "ㅙ";
			composedJamo[TTO.O(1866)] = "ㅚ";
			composedJamo[TTO.O(1871)] = "ㅝ";
			composedJamo[TTO.O(1876)] = "ㅞ";
			composedJamo[TTO.O(1881)] = "ㅟ";
			composedJamo[TTO.O(1886)] = "ㅢ";
			composedJamo[TTO.O(1891)] = "ㄳ";
			composedJamo[TTO.O(1896)] = "ㄵ";
			composedJamo[TTO.O(1901)] = "ㄶ";
			composedJamo[TTO.O(1906)] = "ㄺ";
			composedJamo[TTO.O(1911)] = "ㄻ";
			composedJamo[TTO.O(1916)] = "ㄼ";
			composedJamo[TTO.O(1921)] = "ㄽ";
			composedJamo[TTO.O(1926)] = "ㄾ";
			composedJamo[TTO.O(1931)] = "ㄿ";
			composedJamo[TTO.O(1936)] = "ㅀ";
			composedJamo[TTO.O(1941)] = "ㅄ";
		}


		/// <summary>
		/// Folds each small kana to its full-size form, e.g. "きゃ" becomes "きや", and copies every
		/// other character unchanged. Keys from every loader except ParseTabPhraseList are stored
		/// folded, so Solve folds its input the same way before lookup.
		/// </summary>
		internal string removeDiacritics(string s) {
			string str="";
			foreach(char c in s) {
				if(smallKana.ContainsKey(c)) {
				  str+=smallKana[c];
				} else {
					str += c;
				}
			}
			
			return str;
		}

		/// <summary>
		/// Returns the composed jamo for a pair key, or an empty string when there is none;
		/// CanSolveNext treats that empty string as not-found.
		/// </summary>
		public string GetNext(string str) {
			if (composedJamo.ContainsKey(str))
				return composedJamo[str];
			return "";
		}

		internal bool CanSolveNext(string str) {
			return GetNext(str) != "";
		}

		/// <summary>
		/// Returns candidate strings with no duplicates, best Cost first for each key looked up;
		/// null or empty input yields an empty list.
		/// </summary>
		internal List<string> Solve(string out_str) {
			List<string> resolve = new List<string>();

			if (string.IsNullOrEmpty(out_str))
				return resolve;

			// Korean: only the first three characters are checked, as initial consonant, vowel and
			// optional final.
			if (GTO.TG().ToInt64() == KoreanLayout) {
				if (out_str.Length >= 2) {
					if (consonants.ContainsKey(out_str[0].ToString())) {
						if (vowels.ContainsKey(out_str[1].ToString())) {
							if (out_str.Length == 2 || finals.ContainsKey(out_str[2].ToString())) {
								// Unicode Hangul composition, where 588 is 21 vowels times 28
								// finals. For example, ㄱ(0)+ㅏ(0)+ㄴ(4) gives 0+0+4+44032 = 44036,
								// which is 간; ㄱ+ㅏ alone gives 44032, which is 가.
								int codePoint = consonants[out_str[0].ToString()] * 588
									+ vowels[out_str[1].ToString()] * 28 + (out_str.Length == 2 ? 0 : finals[out_str[2].ToString()])
									+ 44032;
								resolve.Add(char.ConvertFromUtf32(codePoint));
							}
						}
					}
					// In the Korean layout, any input of two or more characters returns here even
					// when no syllable formed, so only single characters reach the dictionary.
					return resolve;
				}
			}
			// Holds every kana spelling of the input; it stays null unless the romaji path runs,
			// and null selects the single-key lookup below.
			List<string> ints = null;

			if (GTO.TG().ToInt64() == JapaneseLayout) {
				if (KeyboardLayout.AlternativeLayout == 1) {
					ints = new List<string>();

					// The body adds j-1 to i and resets j, and the loop header then adds 1, so
					// each pass moves i past exactly the characters just consumed.
					for (int i = 0, j = 1; i < out_str.Length; i += j, j = 1) {
						string s = ((i + j) <= out_str.Length) ? out_str.Substring(i, j) : null;

						if( j == 1) {
							// "n" followed by a, i, u, e or o is read as a two-letter token.
							// Otherwise it stays a single "n", which maps to ん, including at the
							// end of the input.
							if (s == "n") {
								++j;
								s = ((i + j) <= out_str.Length) ? out_str.Substring(i, j) : null;
								if (s == null || s[1] != 'a' && s[1] != 'o' && s[1] != 'u' && s[1] != 'e' && s[1] != 'i') {
									--j;
									s = ((i + j) <= out_str.Length) ? out_str.Substring(i, j) : null;
								}
							}
						}

						bool any = false;
						if (s != null) {
							any = true;
							// Grows the token one character at a time until it matches a romaji
							// key. For example, a consonant alone is extended with the following
							// vowel.
							while (!romajiToKana.ContainsKey(s)) {
								++j;
								if ((i + j) <= out_str.Length)
									s = out_str.Substring(i, j);
								else {
									any = false;
									break;
								}

							}
						}

						// No key could be formed before the input ran out, so the trailing
						// characters are dropped and only the tokens read so far are kept.
						if (!any)
							break;
						
						// The first token seeds one combination per alternative.
						if (ints.Count == 0) {
							var next = romajiToKana[s];
							if (next.Count == 1) {
								ints.Add(next[0]);
							} else {
								for (int j1 = 0; j1 < next.Count; j1++) {
									ints.Add(next[j1]);
								}
							}
						} else {
							var next = romajiToKana[s];
							// Copies the current combinations once per extra alternative. For
							// example, [A,B] with next [x,y] becomes [A,B,A,B], and the block loop
							// below appends x to the first half and y to the second, giving
							// [Ax,Bx,Ay,By].
							if (next.Count > 1) {
								int cnt = ints.Count;
								for (int j1 = 0; j1 < next.Count - 1; j1++) {
									for (int k = 0; k < cnt; k++) {
										ints.Add(ints[k]);
									}
								}
							}
							for (int j1 = 0; j1 < next.Count; j1++) {
								// Blocks are equal in size because the list length is now a
								// multiple of next.Count.
								int start = j1 * (ints.Count / next.Count);
								int end = (j1 + 1) * (ints.Count / next.Count);
								for (int k = start; k < end; k++) {
									ints[k] += next[j1];
								}
							}
						}

						// Together with the loop header, this advances i by the full token length
						// j.
						i += j - 1;
						j = 1;
					}
				}
			}

			if (ints == null) {
				if (GTO.TG().ToInt64() == JapaneseLayout) {
					// Small kana are folded only in the Japanese layout, matching how most loaders
					// store keys.
					out_str = removeDiacritics(out_str);
				}
				if (Entries.ContainsKey(out_str)) {
					// Sorts the stored list in place with the higher Cost first, so later lookups
					// see it already ordered.
					Entries[out_str].Sort(delegate (BSO i1, BSO i2) {
						return i2.Cost - i1.Cost;
					});
					var next = Entries[out_str];
					foreach (var pair in next) {
						if (!resolve.Contains(pair.Value)) {
							resolve.Add(pair.Value);
						}
					}
				}
				else {
					// Single characters get no prefix search, since too many keys would match.
					if (out_str.Length < 2)
						return resolve;
					FindAsteriskCandidates(out_str, resolve);
				}
			}
			else {
				foreach (string s in ints) {
					string cv=removeDiacritics(s);
					if (Entries.ContainsKey(cv)) {
						Entries[cv].Sort(delegate (BSO i1, BSO i2) {
							return i2.Cost - i1.Cost;
						});
						var next = Entries[cv];
						foreach (var pair in next) {
							if (!resolve.Contains(pair.Value)) {
								resolve.Add(pair.Value);
							}
						}
					}
					else {
						// The length test reads the raw input, and returning here also skips every
						// remaining combination.
						if (out_str.Length < 2)
							return resolve;
						FindAsteriskCandidates(cv, resolve);
					}
				}
			}
			return resolve;
		}

		/// <summary>
		/// Finds a key starting with out_str by binary search, then widens to the whole adjacent
		/// run of matching keys. It takes at most the first ten of those keys, merges their
		/// phrases, sorts them by Cost descending and appends distinct values to resolve.
		/// </summary>
		private void FindAsteriskCandidates(string out_str, List<string> resolve) {
			string[] keys= new string[Entries.Count];
			keys = Entries.Keys.ToArray();
			int start = 0, end = keys.Length - 1;
			
			Dictionary<string, List<BSO>> subEntries = null;

			while (end >= start) {
				int middle = start + (end - start) / 2;

				// For example, with keys [ab, abc, abd, b] and prefix "ab", middle 1 matches. The
				// scan back stops at -1 and the scan forward stops at 3, and adjusting both ends
				// gives the range 0..2.
				if (keys[middle].StartsWith(out_str)) {
					int forwardCount = middle - 1, backCount = middle + 1;
					
					while (forwardCount >= 0 && keys[forwardCount].StartsWith(out_str)) {
						--forwardCount;
					}
					
					while (backCount < keys.Length && keys[backCount].StartsWith(out_str)) {
						++backCount;
					}
					
					++forwardCount;
					--backCount;
					
					// Caps the run at ten keys, indices forwardCount through forwardCount+9.
					if (forwardCount + 9 < backCount)
						backCount = forwardCount + 9;
					
					subEntries = new Dictionary<string, List<BSO>>();
					for (int i = forwardCount; i <= backCount; ++i) {
						subEntries.Add(keys[i], Entries[keys[i]]);
					}
					break;
				}
				// A key that does not start with out_str cannot compare equal to it, so exactly
				// one of these branches narrows the range and the loop always ends.
				if (keys[middle].CompareTo(out_str) > 0) {
					end = middle - 1;
				}
				if (keys[middle].CompareTo(out_str) < 0) {
					start = middle + 1;
				}
			}
			
			if (subEntries != null) {
				List<BSO> items = new List<BSO>();
				foreach (List<BSO> s in subEntries.Values) {
					items.AddRange(s);
				}
				items.Sort(delegate (BSO i1, BSO i2) {
					return i2.Cost - i1.Cost;
				});
				foreach (var pair in items) {
					if (!resolve.Contains(pair.Value))
						resolve.Add(pair.Value);
					// The count includes values added by earlier calls for other combinations, so
					// the list is cut off near ten in total.
					if (resolve.Count >= 10)
						break;
				}
			}
		}

		/// <summary>
		/// Creates the key's list on first use, then appends; the same value can be stored more
		/// than once.
		/// </summary>
		private void AddPhrase(BSO phrase) {
			if (!Entries.ContainsKey(phrase.Key)) {
				Entries[phrase.Key] = new List<BSO>();
			}
			Entries[phrase.Key].Add(phrase);
		}
		
		/// <summary>
		/// Reads lines of five tab-separated fields: key, Lid, Rid, Cost and value. The key is
		/// folded by removeDiacritics.
		/// </summary>
		private void ParsePhraseList(string[] fileLines) {
			foreach (var line in fileLines) {
				var parts = line.Split(new char[] { '\t' });
				// The first line with a different field count ends parsing of the whole file, not
				// just that line.
				if (parts.Length != 5) return;
				BSO phrase = new BSO {
					Key = removeDiacritics(parts[0]),
					Lid = int.Parse(parts[1]),
					Rid = int.Parse(parts[2]),
					Cost = int.Parse(parts[3]),
					Value = parts[4],
				};
				AddPhrase(phrase);
			}
		}
		
		/// <summary>
		/// Reads lines of four fields split on spaces or tabs: value, a decimal score, an unused
		/// field, and the key, which is folded by removeDiacritics.
		/// </summary>
		private void ParseGoogleJapanesePharseList(string[] fileLines) {
			foreach (var line in fileLines) {
				var parts = line.Split(new char[] {' ', '\t'});
				if (parts.Length != 4) return;
				BSO phrase = new BSO();
				phrase.Key = removeDiacritics(parts[3]);
				// The score is parsed with the invariant culture, scaled and truncated, so "0.5"
				// becomes a Cost of 50000.
				phrase.Cost = ((int)(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)*100000));
				phrase.Value = parts[0];
				AddPhrase(phrase);
			}
		}

		/// <summary>
		/// Reads lines of three tab-separated fields: key, value and integer Cost. Unlike the other
		/// loaders, it stores the key without folding small kana.
		/// </summary>
		private void ParseTabPhraseList(string[] fileLines) {
			foreach (var line in fileLines) {
				var parts = line.Split(new char[] { '\t' });
				if (parts.Length != 3) return;
				BSO phrase = new BSO();
				phrase.Key = parts[0];
				phrase.Value = parts[1];
				phrase.Cost = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
				AddPhrase(phrase);
			}
		}

		/// <summary>
		/// Picks the format from the first line and adds its phrases to Entries. Each load adds to
		/// what is already there.
		/// </summary>
		public void LoadIMEDictFile(string file) {
			var noHex = new Regex("^[0-9a-fA-F]+$");
			// Inside the class, ' -~' is the range from space to tilde, so any printable ASCII
			// first character matches. That means ParseTabPhraseList is reached only for a first
			// character outside that set, such as kana or kanji.
			var isCSV = new Regex("^[ichk' -~ァアィイゥウェエォオヴカガキギクグケゲコゴサザシジスズセゼソゾタダチヂッツヅテデトドナニヌネノハバパヒビピフブプヘベペホボポマミムメモャヤュユョヨラリルレロワヰヱヲンa-zA-Z]+$");
			
			// Any exception, such as a missing file, an empty file, a blank first line or a failed
			// int.Parse, is swallowed. Phrases added before the failure stay in Entries.
			try {
				var lines = File.ReadAllLines(file);
				// Header format: lines starting with ";" are skipped everywhere, other lines are
				// ignored until a line starting with "EOF", and after that each line is split on
				// spaces or tabs into key, value and Cost.
				if (lines[0].Trim().StartsWith(";")) {
				  
					bool headerDone = false;
					for (int i = 0; i < lines.Length; i++) {
						var line = lines[i].Trim();
						if (!line.StartsWith(";")) {
							if (line.StartsWith("EOF") || headerDone) {
								if (line.StartsWith("EOF")) {
									headerDone = true;
									continue;
								} else {
									var parts = line.Split(new char[] { ' ', '\t' });
									// Lines that do not split into exactly three fields are
									// skipped, and parsing goes on.
									if (parts.Length != 3) continue;
									parts[0] = removeDiacritics(parts[0]);
									
									if (!Entries.ContainsKey(parts[0])) {
										Entries.Add(parts[0], new List<BSO>());
									}
									
									BSO phrase = new BSO();
									phrase.Key = parts[0];
									phrase.Value = parts[1];
									phrase.Cost = int.Parse(parts[2]);
									
									Entries[phrase.Key].Add(phrase);
								}
							} else {
								continue;
							}
						}
					}
				} else {
					// The hex check runs first, so a file whose first character is a digit or a–f
					// goes to the five-field parser even if it fits another pattern.
					if (noHex.IsMatch(lines[0].Trim()[0].ToString())) {
						ParsePhraseList(lines);
					} else if (isCSV.IsMatch(lines[0].Trim()[0].ToString())) {
						ParseGoogleJapanesePharseList(lines);
					} else {
						ParseTabPhraseList(lines);
					}
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Loads every file directly in the folder, with no name filter and no subfolders. A
		/// missing folder throws here because this method does not catch it, while errors inside
		/// each file are swallowed per file.
		/// </summary>
		public void LoadIMEDictFromFolder(string folder) {
			DirectoryInfo di= new DirectoryInfo(folder);
			foreach (var file in di.GetFiles()) {
				LoadIMEDictFile(file.FullName);
			}
		}

		/// <summary>
		/// Takes the first character of the key's first kana and moves its code point by offset;
		/// for example, offset 1 yields the next character. The key must already be in
		/// romajiToKana, or this throws KeyNotFoundException.
		/// </summary>
		private string ShiftKana(string key, int offset) {
			return ((char)(romajiToKana[key][0][0] + offset)).ToString();
		}

		/// <summary>
		/// Entries built with ShiftKana read keys set earlier in this method, so reordering these
		/// lines can make construction throw.
		/// </summary>
		private void InitKeyboard() {
			romajiToKana = new Dictionary<string, List<string>>();
			romajiToKana[TTO.O(768)] = new List<string> { TTO.O(775) };
			romajiToKana[TTO.O(780)] = new List<string> { TTO.O(787) };
			romajiToKana[TTO.O(792)] = new List<string> { TTO.O(799) };
			romajiToKana[TTO.O(804)] = new List<string> { TTO.O(811) };
			romajiToKana[TTO.O(816)] = new List<string> { TTO.O(823) };
			romajiToKana[TTO.O(828)] = new List<string> { TTO.O(835) };
			romajiToKana[TTO.O(840)] = new List<string> { TTO.O(847) };
			romajiToKana[TTO.O(852)] = new List<string> { TTO.O(859) };
			romajiToKana[TTO.O(864)] = new List<string> { TTO.O(871) };
			romajiToKana[TTO.O(876)] = new List<string> { TTO.O(883) };
			romajiToKana[TTO.O(888)] = new List<string> { TTO.O(895) };
			romajiToKana[TTO.O(900)] = new List<string> { TTO.O(907) };
			romajiToKana[TTO.O(912)] = new List<string> { TTO.O(919) };
			romajiToKana[TTO.O(924)] = new List<string> { TTO.O(931) };
			romajiToKana[TTO.O(936)] = new List<string> { TTO.O(943) };
			romajiToKana[TTO.O(948)] = new List<string> { TTO.O(955) };
			romajiToKana[TTO.O(960)] = new List<string> { TTO.O(967) };
			romajiToKana[TTO.O(972)] = new List<string> { TTO.O(979) };
			romajiToKana[TTO.O(984)] = new List<string> { TTO.O(991) };
			romajiToKana[TTO.O(996)] = new List<string> { TTO.O(1003) };
			romajiToKana[TTO.O(1008)] = new List<string> { TTO.O(1015) };
			romajiToKana[TTO.O(1020)] = new List<string> { TTO.O(1027) };
			romajiToKana[TTO.O(1032)] = new List<string> { TTO.O(1039) };
			romajiToKana[TTO.O(1044)] = new List<string> { TTO.O(1051) };
			// Keys with several kana give Solve one combination per alternative, in the order
			// listed here.
			romajiToKana[TTO.O(1056)] = new List<string> { TTO.O(1061), TTO.O(1066) };
			romajiToKana[TTO.O(1071)] = new List<string> { TTO.O(1076), TTO.O(1081) };
			romajiToKana[TTO.O(1086)] = new List<string> { TTO.O(1091), TTO.O(1096) };
			romajiToKana[TTO.O(1101)] = new List<string> { TTO.O(1108) };
			romajiToKana[TTO.O(1113)] = new List<string> { TTO.O(1120) };
			romajiToKana[TTO.O(1125)] = new List<string> { TTO.O(1132) };
			romajiToKana[TTO.O(1137)] = new List<string> { TTO.O(1144) };
			romajiToKana[TTO.O(1149)] = new List<string> { TTO.O(1156) };
			romajiToKana[TTO.O(1161)] = new List<string> { TTO.O(1168) };
			romajiToKana[TTO.O(1173)] = new List<string> { TTO.O(1178) };
			romajiToKana[TTO.O(1181)] = new List<string> { TTO.O(1186), TTO.O(1189) };
			romajiToKana[TTO.O(1194)] = new List<string> { TTO.O(1199) };
			romajiToKana[TTO.O(1202)] = new List<string> { ShiftKana(TTO.O(1194), 1) };
			romajiToKana[TTO.O(1207)] = new List<string> { ShiftKana(TTO.O(1194), 2) };
			romajiToKana[TTO.O(1212)] = new List<string> { TTO.O(1215) };
			romajiToKana[TTO.O(1218)] = new List<string> { TTO.O(1221) };
			romajiToKana[TTO.O(1224)] = new List<string> { TTO.O(1227) };
			romajiToKana[TTO.O(1230)] = new List<string> { TTO.O(1233) };
			romajiToKana[TTO.O(1236)] = new List<string> { TTO.O(1241) };
			romajiToKana[TTO.O(1244)] = new List<string> { TTO.O(1249) };
			romajiToKana[TTO.O(1252)] = new List<string> { TTO.O(1257) };
			romajiToKana[TTO.O(1260)] = new List<string> { TTO.O(1265) };
			romajiToKana[TTO.O(1268)] = new List<string> { TTO.O(1273) };
			romajiToKana[TTO.O(1276)] = new List<string> { ShiftKana(TTO.O(1268), 1) };
			romajiToKana[TTO.O(1281)] = new List<string> { ShiftKana(TTO.O(1268), 2) };
			romajiToKana[TTO.O(1286)] = new List<string> { TTO.O(1291) };
			romajiToKana[TTO.O(1294)] = new List<string> { ShiftKana(TTO.O(1286), 1) };
			romajiToKana[TTO.O(1299)] = new List<string> { ShiftKana(TTO.O(1286), 2) };
			romajiToKana[TTO.O(1304)] = new List<string> { TTO.O(1309) };
			romajiToKana[TTO.O(1312)] = new List<string> { ShiftKana(TTO.O(1304), 1) };
			romajiToKana[TTO.O(1317)] = new List<string> { TTO.O(1322) };
			romajiToKana[TTO.O(1325)] = new List<string> { ShiftKana(TTO.O(1317), 1) };
			romajiToKana[TTO.O(1330)] = new List<string> { TTO.O(1333) };
			romajiToKana[TTO.O(1336)] = new List<string> { TTO.O(1341) };
			romajiToKana[TTO.O(1344)] = new List<string> { ShiftKana(TTO.O(1336), 1), TTO.O(1349) };
			romajiToKana[TTO.O(1352)] = new List<string> { TTO.O(1349) };
			romajiToKana[TTO.O(1359)] = new List<string> { TTO.O(1364) };
			romajiToKana[TTO.O(1367)] = new List<string> { ShiftKana(TTO.O(1359), 1) };
			// Must exist so that a lone "n" resolves in Solve without being extended.
			romajiToKana["n"] = new List<string> { "ん" };
			romajiToKana[TTO.O(1375)] = new List<string> { TTO.O(1380), TTO.O(1383) };
			romajiToKana[TTO.O(1388)] = new List<string> { TTO.O(1393), TTO.O(1396) };
			romajiToKana[TTO.O(1401)] = new List<string> { TTO.O(1406) };
			romajiToKana[TTO.O(1409)] = new List<string> { TTO.O(1414) };
			romajiToKana[TTO.O(1417)] = new List<string> { ShiftKana(TTO.O(1409), 1) };
			romajiToKana[TTO.O(1422)] = new List<string> { TTO.O(1427) };
			romajiToKana[TTO.O(1430)] = new List<string> { TTO.O(1437) };
			romajiToKana[TTO.O(1440)] = new List<string> { ShiftKana(TTO.O(1430), 1) };
			romajiToKana[TTO.O(1445)] = new List<string> { TTO.O(1450) };
			romajiToKana[TTO.O(1453)] = new List<string> { ShiftKana(TTO.O(1445), 1) };
			romajiToKana[TTO.O(1458)] = new List<string> { TTO.O(1465) };
			romajiToKana[TTO.O(1468)] = new List<string> { ShiftKana(TTO.O(1458), 1) };
			romajiToKana[TTO.O(1473)] = new List<string> { ShiftKana(TTO.O(1458), 1) };
			romajiToKana[TTO.O(1478)] = new List<string> { TTO.O(1483) };
			romajiToKana[TTO.O(1486)] = new List<string> { ShiftKana(TTO.O(1478), 1) };
			romajiToKana[TTO.O(1491)] = new List<string> { ShiftKana(TTO.O(1478), 2) };
			romajiToKana[TTO.O(1496)] = new List<string> { TTO.O(1501) };
			romajiToKana[TTO.O(1504)] = new List<string> { ShiftKana(TTO.O(1496), 1) };
			romajiToKana[TTO.O(1509)] = new List<string> { TTO.O(1514) };
			romajiToKana[TTO.O(1517)] = new List<string> { ShiftKana(TTO.O(1509), 1) };
			romajiToKana[TTO.O(1522)] = new List<string> { TTO.O(1527) };
			romajiToKana[TTO.O(1530)] = new List<string> { TTO.O(1535), TTO.O(1538) };
			romajiToKana[TTO.O(1543)] = new List<string> { TTO.O(1548) };
			romajiToKana[TTO.O(1551)] = new List<string> { TTO.O(1556) };
			romajiToKana[TTO.O(1559)] = new List<string> { TTO.O(1564) };
			romajiToKana[TTO.O(1567)] = new List<string> { ShiftKana(TTO.O(1559), 1) };
			romajiToKana[TTO.O(1572)] = new List<string> { TTO.O(1579) };
			romajiToKana[TTO.O(1582)] = new List<string> { ShiftKana(TTO.O(1572), 1) };
			romajiToKana[TTO.O(1587)] = new List<string> { TTO.O(1592) };
			romajiToKana[TTO.O(1595)] = new List<string> { ShiftKana(TTO.O(1587), 1) };
			romajiToKana[TTO.O(1600)] = new List<string> { TTO.O(1605) };
			romajiToKana[TTO.O(1608)] = new List<string> { ShiftKana(TTO.O(1600), 1) };
			romajiToKana[TTO.O(1613)] = new List<string> { TTO.O(1618) };
			romajiToKana[TTO.O(1621)] = new List<string> { ShiftKana(TTO.O(1613), 1) };
			romajiToKana[TTO.O(1626)] = new List<string> { ShiftKana(TTO.O(1613), 2) };
			romajiToKana[TTO.O(1631)] = new List<string> { TTO.O(1636) };
			romajiToKana[TTO.O(1639)] = new List<string> { ShiftKana(TTO.O(1631), 1) };
			romajiToKana[TTO.O(1644)] = new List<string> { TTO.O(1649) };
			romajiToKana[TTO.O(1652)] = new List<string> { TTO.O(1657) };
			romajiToKana[TTO.O(1660)] = new List<string> { TTO.O(1665), TTO.O(1668) };
			romajiToKana[TTO.O(1673)] = new List<string> { TTO.O(1678) };
			romajiToKana[TTO.O(1681)] = new List<string> { TTO.O(1686) };
			romajiToKana[TTO.O(1689)] = new List<string> { ShiftKana(TTO.O(1458), 1) };
			romajiToKana[TTO.O(1696)] = new List<string> { ShiftKana(TTO.O(1458), 1) };
		}
	}
}
