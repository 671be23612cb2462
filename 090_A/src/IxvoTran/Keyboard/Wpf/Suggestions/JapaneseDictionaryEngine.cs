/*
 * Produces ranked word suggestions for typed input from dictionary files loaded into a sorted map
 * keyed by reading. LoadDictionary or LoadDictionaries must run first to fill the map; each file's
 * format is chosen from its first line, and most formats pass keys through NormalizeSmallKana so
 * they match normalized lookups. GetSuggestions branches on the active keyboard layout handle:
 * under one handle it composes a single Hangul syllable from jamo index tables, under another with
 * the alternative layout set it expands romaji into every possible kana reading, and otherwise it
 * looks the input up directly. Exact key hits return their words by descending Cost, and misses
 * fall back to AddPrefixMatches, a binary search over the sorted keys. The constructor fills every
 * lookup table before any call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTran.UI.Wpf;

namespace IxvoTran.Keyboard.Wpf.Suggestions
{
    /// <summary>
    /// All tables and the loaded map are instance state, so each instance has to load its own
    /// dictionaries.
    /// </summary>
    class JapaneseDictionaryEngine
    {
        /// <summary>
        /// Initial consonant key to its index 0–18 in the Hangul composition done by
        /// GetSuggestions.
        /// </summary>
        private Dictionary<string, int> initialJamo;
        /// <summary>
        /// Vowel key to its index 0–20; 21 vowels times 28 final slots gives the step of 588 per
        /// initial.
        /// </summary>
        private Dictionary<string, int> medialJamo;
        /// <summary>
        /// Final key to its index 1–27; index 0 means no final, which GetSuggestions uses for
        /// two-character input. Several keys are shared with initialJamo but carry different
        /// indices here.
        /// </summary>
        private Dictionary<string, int> finalJamo;
        /// <summary>
        /// Maps a pair key to one combined key, read through GetJamoCombination.
        /// </summary>
        private Dictionary<string, string> jamoCombinations;

        /// <summary>
        /// Romaji key to one or more kana readings; keys with two readings make GetSuggestions
        /// branch into several candidate readings.
        /// </summary>
        private Dictionary<string, List<string>> romajiToKana;
        private Dictionary<char, char> smallKana;

        /// <summary>
        /// Reading key to every word loaded for it across all files, kept in key order so
        /// AddPrefixMatches can binary search the key array.
        /// </summary>
        private SortedDictionary<string, List<DictionaryWord>> entries;

        /// <summary>
        /// The three table builders do not read each other's tables, so their order here does not
        /// matter; the map starts empty until a load call.
        /// </summary>
        public JapaneseDictionaryEngine()
        {
            Entries = new SortedDictionary<string, List<DictionaryWord>>();
            InitializeRomajiTable();
            InitializeJamoTables();
            InitializeSmallKanaTable();
        }

        /// <summary>
        /// Only these ten characters are mapped; every other character passes through
        /// NormalizeSmallKana unchanged.
        /// </summary>
        private void InitializeSmallKanaTable()
        {
            smallKana = new Dictionary<char, char>();
            smallKana['ぁ'] = 'あ';
            smallKana['ぃ'] = 'い';
            smallKana['ぅ'] = 'う';
            smallKana['ぇ'] = 'え';
            smallKana['ぉ'] = 'お';
            smallKana['っ'] = 'つ';
            smallKana['ゃ'] = 'や';
            smallKana['ゅ'] = 'ゆ';
            smallKana['ょ'] = 'よ';
            smallKana['ゎ'] = 'わ';
        }

        /// <summary>
        /// Builds a copy with each small kana replaced by its full-size form, e.g. きゃっ becomes きやつ,
        /// so readings that differ only in kana size share one key. Applied to keys at load time
        /// and to lookups.
        /// </summary>
        internal string NormalizeSmallKana(string text)
        {
            string result = "";
            foreach (char c in text)
            {
                if (smallKana.ContainsKey(c))
                {
                    result += smallKana[c].ToString();
                }
                else
                {
                    result += c.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the combined key for a pair key, or an empty string when the pair has no entry;
        /// CanCombineJamo treats that empty result as no combination.
        /// </summary>
        public string GetJamoCombination(string jamo)
        {
            if (jamoCombinations.ContainsKey(jamo))
            {
                return jamoCombinations[jamo];
            }
            else
            {
                return "";
            }
        }

        internal bool CanCombineJamo(string jamo)
        {
            return GetJamoCombination(jamo) != "";
        }

        /// <summary>
        /// Returns a new list each call, possibly empty but never null. The layout handle is read
        /// again at each branch, so every call follows the current layout.
        /// </summary>
        internal List<string> GetSuggestions(string input)
        {
            List<string> suggestions = new List<string>();
            // Null or empty input returns the empty list before any layout or table check.
            if (string.IsNullOrEmpty(input))
            {
                return suggestions;
            }
            // Hangul branch runs only for this layout handle and input of two or more characters;
            // a one-character input falls through to the dictionary lookup below.
            if ((IntPtr)68289554 == KeyboardHelper.GetLayoutHandle())
            {
                if (input.Length >= 2)
                {
                    if (initialJamo.ContainsKey(input[0].ToString()))
                    {
                        if (medialJamo.ContainsKey(input[1].ToString()))
                        {
                            // Only the first three characters count; a third character that is not
                            // a final key yields no syllable at all rather than a two-part one.
                            if (input.Length == 2 || finalJamo.ContainsKey(input[2].ToString()))
                            {
                                // Unicode Hangul composition: base 44032 (U+AC00) plus initial×588
                                // plus medial×28 plus final. E.g. initial 1, medial 0, no final
                                // gives 588 + 0 + 0 + 44032 = 44620.
                                int code = initialJamo[input[0].ToString()] * 588 + medialJamo[input[1].ToString()] * 28 + (input.Length == 2 ? 0 : finalJamo[input[2].ToString()]) + 44032;
                                suggestions.Add(char.ConvertFromUtf32(code));
                            }
                        }
                    }

                    // Returns whether or not a syllable was built, so input of length two or more
                    // under this layout never reaches the dictionary.
                    return suggestions;
                }
            }
            // Stays null unless the romaji branch runs; null later selects a direct lookup of the
            // typed input.
            List<string> readings = null;
            if ((IntPtr)68224017 == KeyboardHelper.GetLayoutHandle())
            {
                if (KeyboardLayout.AlternativeLayout == 1)
                {
                    // Splits the input from left to right into the shortest slices that are romaji
                    // keys.
                    int position = 0;
                    readings = new List<string>();
                    int length = 1;
                    while (position < input.Length)
                    {

                        string syllable = ((position + length <= input.Length) ? input.Substring(position, length) : null);
                        // Special case for one key from the resource table: it is joined with the
                        // next character only when that character is a lowercase a, o, u, e or i;
                        // otherwise it stands alone as its own syllable.
                        if (length == 1 && syllable == StringResources.Get(133))
                        {
                            length++;
                            syllable = ((position + length <= input.Length) ? input.Substring(position, length) : null);
                            if (syllable == null || (syllable[1] != 'a' && syllable[1] != 'o' && syllable[1] != 'u' && syllable[1] != 'e' && syllable[1] != 'i'))
                            {
                                length--;
                                syllable = ((position + length <= input.Length) ? input.Substring(position, length) : null);
                            }
                        }
                        bool found = false;
                        if (syllable != null)
                        {
                            found = true;
                            // Grows the slice one character at a time until it is a romaji key; if
                            // the input ends first, the remaining tail is not converted.
                            while (!romajiToKana.ContainsKey(syllable))
                            {
                                length++;
                                if (position + length <= input.Length)
                                {
                                    syllable = input.Substring(position, length);
                                }
                                else
                                {
                                    found = false;
                                    break;
                                }
                            }
                        }
                        // An unmatched tail ends parsing and readings keep only the syllables
                        // before it; an unmatched first syllable leaves readings empty, so the
                        // call returns no suggestions.
                        if (!found)
                        {
                            break;
                        }
                        // The first syllable seeds one reading per kana alternative.
                        if (readings.Count == 0)
                        {
                            List<string> kana = romajiToKana[syllable];
                            if (kana.Count == 1)
                            {
                                readings.Add(kana[0]);
                            }
                            else
                            {
                                for (int i = 0; i < kana.Count; i++)
                                {
                                    readings.Add(kana[i]);
                                }
                            }
                        }
                        else
                        {
                            // Later syllables build the cross product: the current list is copied
                            // once per extra alternative, then each equal block gets one
                            // alternative appended.
                            List<string> kana = romajiToKana[syllable];
                            if (kana.Count > 1)
                            {
                                // E.g. readings [A, B] and kana [x, y]: count is 2, one copy pass
                                // gives [A, B, A, B]; block size 4 / 2 = 2, so x goes onto indices
                                // 0–1 and y onto 2–3, giving [Ax, Bx, Ay, By].
                                int count = readings.Count;
                                for (int copy = 0; copy < kana.Count - 1; copy++)
                                {
                                    for (int i = 0; i < count; i++)
                                    {
                                        readings.Add(readings[i]);
                                    }
                                }
                            }
                            // With a single alternative the block is the whole list, so it is
                            // appended to every reading.
                            for (int k = 0; k < kana.Count; k++)
                            {
                                for (int i = k * (readings.Count / kana.Count); i < (k + 1) * (readings.Count / kana.Count); i++)
                                {
                                    readings[i] += kana[k];
                                }
                            }
                        }
                        // Moves past the matched syllable and restarts with a one-character slice.
                        position += length;
                        length = 1;
                    }
                }
            }
            // Direct lookup path, taken when the romaji branch did not run.
            if (readings == null)
            {
                // Input is normalized only under this layout handle; other layouts look up the
                // text exactly as typed.
                if ((IntPtr)68224017 == KeyboardHelper.GetLayoutHandle())
                {
                    input = NormalizeSmallKana(input);
                }

                if (Entries.ContainsKey(input))
                {
                    // Sorts the stored list in place by descending Cost, so the entry stays
                    // reordered for later calls; a repeated word value keeps only its first,
                    // highest-cost place.
                    Entries[input].Sort((DictionaryWord first, DictionaryWord second) => second.Cost - first.Cost);
                    foreach (DictionaryWord word in Entries[input])
                    {
                        if (!suggestions.Contains(word.Value))
                        {
                            suggestions.Add(word.Value);
                        }
                    }
                    return suggestions;
                }
                // A one-character miss gets no prefix search.
                if (input.Length < 2)
                {
                    return suggestions;
                }
                AddPrefixMatches(input, suggestions);
                return suggestions;
            }
            // Each candidate reading is normalized and looked up; hits add words by descending
            // Cost, skipping values already added for an earlier reading.
            foreach (string reading in readings)
            {
                string key = NormalizeSmallKana(reading);
                if (Entries.ContainsKey(key))
                {
                    Entries[key].Sort((DictionaryWord first, DictionaryWord second) => second.Cost - first.Cost);
                    foreach (DictionaryWord word in Entries[key])
                    {
                        if (!suggestions.Contains(word.Value))
                        {
                            suggestions.Add(word.Value);
                        }
                    }
                    continue;
                }
                // The length tested is that of the typed romaji, so a one-character input returns
                // what was gathered at the first reading with no exact entry.
                if (input.Length < 2)
                {
                    return suggestions;
                }
                // A miss tries prefix matches on the shared list; once it holds ten or more items,
                // each further call adds at most one value.
                AddPrefixMatches(key, suggestions);
            }
            return suggestions;
        }

        /// <summary>
        /// Finds up to ten consecutive keys that start with prefix and appends their distinct word
        /// values, highest Cost first, until results reaches ten.
        /// </summary>
        private void AddPrefixMatches(string prefix, List<string> results)
        {
            string[] keys = new string[Entries.Count];
            // Keys come out in the map's sorted order, which the binary search below needs.
            keys = Entries.Keys.ToArray();
            int low = 0;
            int high = keys.Length - 1;
            Dictionary<string, List<DictionaryWord>> matches = null;
            while (high >= low)
            {
                int middle = low + (high - low) / 2;
                // Any key with the prefix ends the search; in sorted order all such keys sit next
                // to each other, so the run is widened from middle in both directions.
                if (keys[middle].StartsWith(prefix))
                {
                    int first = middle - 1;
                    int last = middle + 1;
                    while (first >= 0 && keys[first].StartsWith(prefix))
                    {
                        first--;
                    }

                    while (last < keys.Length && keys[last].StartsWith(prefix))
                    {
                        last++;
                    }

                    // Both scans stop one past the run, so each steps back to the first and last
                    // matching index.
                    first++;
                    last--;
                    // Keeps at most ten keys from the start of the run, e.g. first 3 and last 20
                    // become 3 to 12.
                    if (first + 9 < last)
                    {
                        last = first + 9;
                    }

                    matches = new Dictionary<string, List<DictionaryWord>>();
                    for (int i = first; i <= last; i++)
                    {
                        matches.Add(keys[i], Entries[keys[i]]);
                    }

                    break;
                }
                // Otherwise the range is halved by comparing the whole key with the prefix.
                if (keys[middle].CompareTo(prefix) > 0)
                {
                    high = middle - 1;
                }
                if (keys[middle].CompareTo(prefix) < 0)
                {
                    low = middle + 1;
                }
            }
            // No key has the prefix, so results are left as they were.
            if (matches == null)
            {
                return;
            }
            List<DictionaryWord> words = new List<DictionaryWord>();
            foreach (List<DictionaryWord> item in matches.Values)
            {
                words.AddRange(item);
            }
            // Words from all matched keys are ranked together by descending Cost, not key by key.
            words.Sort((DictionaryWord firstWord, DictionaryWord secondWord) => secondWord.Cost - firstWord.Cost);
            foreach (DictionaryWord word in words)
            {
                if (!results.Contains(word.Value))
                {
                    results.Add(word.Value);
                }
                // The limit counts items already in results, so with earlier items present fewer
                // than ten are added here.
                if (results.Count >= 10)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Private wrapper over entries; every read and write of the map in this class goes through
        /// it.
        /// </summary>
        private SortedDictionary<string, List<DictionaryWord>> Entries
        {
            get
            {
                return entries;
            }
            set
            {
                entries = value;
            }
        }

        /// <summary>
        /// Adds the words of one file to the map, picking the format from the first line. Any
        /// exception, such as from an empty file or an unparsable number, is swallowed: words added
        /// before it stay loaded and the rest of the file is skipped.
        /// </summary>
        public void LoadDictionary(string path)
        {
            Regex fourColumnPattern = new Regex(StringResources.Get(136));
            Regex fiveColumnPattern = new Regex(StringResources.Get(189));
            try
            {
                string[] lines = File.ReadAllLines(path);
                // Sectioned format: lines are taken only after one that starts with the section
                // marker; lines starting with the header marker are always skipped, and once a
                // section opens it stays open.
                if (lines[0].Trim().StartsWith(StringResources.Get(218)))
                {
                    bool inSection = false;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        if (!line.StartsWith(StringResources.Get(218)) && (line.StartsWith(StringResources.Get(221)) || inSection))
                        {
                            if (line.StartsWith(StringResources.Get(221)))
                            {
                                inSection = true;
                                continue;
                            }
                            // Splitting on single spaces and tabs means repeated separators
                            // produce empty fields and change the count; only lines with exactly
                            // three fields (reading, word, cost) are stored, and other lines are
                            // passed over without ending the loop.
                            string[] fields = line.Split(new char[2] { ' ', '\t' });
                            if (fields.Length == 3)
                            {
                                fields[0] = NormalizeSmallKana(fields[0]);
                                if (!Entries.ContainsKey(fields[0]))
                                {
                                    Entries.Add(fields[0], new List<DictionaryWord>());
                                }
                                DictionaryWord word = new DictionaryWord();
                                word.Key = fields[0];
                                word.Value = fields[1];
                                word.Cost = int.Parse(fields[2]);
                                Entries[word.Key].Add(word);
                            }
                        }
                    }
                }
                else if (fiveColumnPattern.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Five tab-separated fields: reading, Lid, Rid, Cost, word. This format is
                    // tested before the four-column one, and the first line with another field
                    // count ends reading of the file.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split(new char[1] { '\t' });
                        if (fields.Length != 5)
                        {
                            break;
                        }
                        DictionaryWord word = new DictionaryWord
                        {
                            Key = NormalizeSmallKana(fields[0]),
                            Lid = int.Parse(fields[1]),
                            Rid = int.Parse(fields[2]),
                            Cost = int.Parse(fields[3]),
                            Value = fields[4]
                        };
                        if (!Entries.ContainsKey(word.Key))
                        {
                            Entries[word.Key] = new List<DictionaryWord>();
                        }

                        Entries[word.Key].Add(word);
                    }
                }
                else if (fourColumnPattern.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Four fields with the word first, a decimal score second and the reading
                    // fourth. The score is parsed with the invariant culture, scaled by 100000 and
                    // truncated, e.g. 0.5 becomes 50000; the first line with another field count
                    // ends the file.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split(new char[2] { ' ', '\t' });
                        if (fields.Length != 4)
                        {
                            break;
                        }
                        DictionaryWord word = new DictionaryWord();
                        word.Key = NormalizeSmallKana(fields[3]);
                        word.Cost = (int)(double.Parse(fields[1], CultureInfo.InvariantCulture) * 100000.0);
                        word.Value = fields[0];
                        if (!Entries.ContainsKey(word.Key))
                        {
                            Entries[word.Key] = new List<DictionaryWord>();
                        }

                        Entries[word.Key].Add(word);
                    }
                }
                else
                {
                    // Fallback format of three tab-separated fields (reading, word, cost); here
                    // the reading is stored as written, without small-kana normalization, and the
                    // first line with another field count ends the file.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split(new char[1] { '\t' });
                        if (fields.Length != 3)
                        {
                            break;
                        }
                        DictionaryWord word = new DictionaryWord();
                        word.Key = fields[0];
                        word.Value = fields[1];
                        word.Cost = int.Parse(fields[2], CultureInfo.InvariantCulture);
                        if (!Entries.ContainsKey(word.Key))
                        {
                            Entries[word.Key] = new List<DictionaryWord>();
                        }

                        Entries[word.Key].Add(word);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads every file directly inside the folder in the order GetFiles returns them; words
        /// accumulate, so a reading found in several files gathers all their words. A missing
        /// folder throws from GetFiles, which this method does not catch.
        /// </summary>
        public void LoadDictionaries(string folder)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(folder);
            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                LoadDictionary(file.FullName);
            }
        }

        /// <summary>
        /// Each key maps to its kana readings from the resource table. Several entries take the
        /// first character of an earlier entry's reading and add 1 or 2 to reach a following code
        /// point, so those entries must stay after the one they read from.
        /// </summary>
        private void InitializeRomajiTable()
        {
            romajiToKana = new Dictionary<string, List<string>>();
            romajiToKana[StringResources.Get(244)] = new List<string> { StringResources.Get(251) };
            romajiToKana[StringResources.Get(256)] = new List<string> { StringResources.Get(263) };
            romajiToKana[StringResources.Get(268)] = new List<string> { StringResources.Get(275) };
            romajiToKana[StringResources.Get(280)] = new List<string> { StringResources.Get(287) };
            romajiToKana[StringResources.Get(292)] = new List<string> { StringResources.Get(299) };
            romajiToKana[StringResources.Get(304)] = new List<string> { StringResources.Get(311) };
            romajiToKana[StringResources.Get(316)] = new List<string> { StringResources.Get(323) };
            romajiToKana[StringResources.Get(328)] = new List<string> { StringResources.Get(335) };
            romajiToKana[StringResources.Get(340)] = new List<string> { StringResources.Get(347) };
            romajiToKana[StringResources.Get(352)] = new List<string> { StringResources.Get(359) };
            romajiToKana[StringResources.Get(364)] = new List<string> { StringResources.Get(371) };
            romajiToKana[StringResources.Get(376)] = new List<string> { StringResources.Get(383) };
            romajiToKana[StringResources.Get(388)] = new List<string> { StringResources.Get(395) };
            romajiToKana[StringResources.Get(400)] = new List<string> { StringResources.Get(407) };
            romajiToKana[StringResources.Get(412)] = new List<string> { StringResources.Get(419) };
            romajiToKana[StringResources.Get(424)] = new List<string> { StringResources.Get(431) };
            romajiToKana[StringResources.Get(436)] = new List<string> { StringResources.Get(443) };
            romajiToKana[StringResources.Get(448)] = new List<string> { StringResources.Get(455) };
            romajiToKana[StringResources.Get(460)] = new List<string> { StringResources.Get(467) };
            romajiToKana[StringResources.Get(472)] = new List<string> { StringResources.Get(479) };
            romajiToKana[StringResources.Get(484)] = new List<string> { StringResources.Get(491) };
            romajiToKana[StringResources.Get(496)] = new List<string> { StringResources.Get(503) };
            romajiToKana[StringResources.Get(508)] = new List<string> { StringResources.Get(515) };
            romajiToKana[StringResources.Get(520)] = new List<string> { StringResources.Get(527) };
            // Keys with two readings make the romaji parser branch, doubling the candidate
            // readings at that syllable.
            romajiToKana[StringResources.Get(532)] = new List<string> { StringResources.Get(537), StringResources.Get(542) };
            romajiToKana[StringResources.Get(547)] = new List<string> { StringResources.Get(552), StringResources.Get(557) };
            romajiToKana[StringResources.Get(562)] = new List<string> { StringResources.Get(567), StringResources.Get(572) };
            romajiToKana[StringResources.Get(577)] = new List<string> { StringResources.Get(584) };
            romajiToKana[StringResources.Get(589)] = new List<string> { StringResources.Get(596) };
            romajiToKana[StringResources.Get(601)] = new List<string> { StringResources.Get(608) };
            romajiToKana[StringResources.Get(613)] = new List<string> { StringResources.Get(620) };
            romajiToKana[StringResources.Get(625)] = new List<string> { StringResources.Get(632) };
            romajiToKana[StringResources.Get(637)] = new List<string> { StringResources.Get(644) };
            romajiToKana[StringResources.Get(649)] = new List<string> { StringResources.Get(654) };
            romajiToKana[StringResources.Get(657)] = new List<string> { StringResources.Get(662), StringResources.Get(665) };
            romajiToKana[StringResources.Get(670)] = new List<string> { StringResources.Get(675) };
            romajiToKana[StringResources.Get(678)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(670)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(683)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(670)][0][0] + 2)).ToString()
        };
            romajiToKana[StringResources.Get(688)] = new List<string> { StringResources.Get(691) };
            romajiToKana[StringResources.Get(694)] = new List<string> { StringResources.Get(697) };
            romajiToKana[StringResources.Get(700)] = new List<string> { StringResources.Get(703) };
            romajiToKana[StringResources.Get(706)] = new List<string> { StringResources.Get(709) };
            romajiToKana[StringResources.Get(712)] = new List<string> { StringResources.Get(717) };
            romajiToKana[StringResources.Get(720)] = new List<string> { StringResources.Get(725) };
            romajiToKana[StringResources.Get(728)] = new List<string> { StringResources.Get(733) };
            romajiToKana[StringResources.Get(736)] = new List<string> { StringResources.Get(741) };
            romajiToKana[StringResources.Get(744)] = new List<string> { StringResources.Get(749) };
            romajiToKana[StringResources.Get(752)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(744)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(757)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(744)][0][0] + 2)).ToString()
        };
            romajiToKana[StringResources.Get(762)] = new List<string> { StringResources.Get(767) };
            romajiToKana[StringResources.Get(770)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(762)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(775)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(762)][0][0] + 2)).ToString()
        };
            romajiToKana[StringResources.Get(780)] = new List<string> { StringResources.Get(785) };
            romajiToKana[StringResources.Get(788)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(780)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(793)] = new List<string> { StringResources.Get(798) };
            romajiToKana[StringResources.Get(801)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(793)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(806)] = new List<string> { StringResources.Get(809) };
            romajiToKana[StringResources.Get(812)] = new List<string> { StringResources.Get(817) };
            // Two readings: one derived from the entry above, and one that is also the only
            // reading of the next key.
            romajiToKana[StringResources.Get(820)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(812)][0][0] + 1)).ToString(),
            StringResources.Get(825)
        };
            romajiToKana[StringResources.Get(828)] = new List<string> { StringResources.Get(825) };
            romajiToKana[StringResources.Get(835)] = new List<string> { StringResources.Get(840) };
            romajiToKana[StringResources.Get(843)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(835)][0][0] + 1)).ToString()
        };
            // This is the key that GetSuggestions joins with a following vowel or leaves standing
            // alone.
            romajiToKana[StringResources.Get(133)] = new List<string> { StringResources.Get(848) };
            romajiToKana[StringResources.Get(851)] = new List<string>
        {
            StringResources.Get(856),
            StringResources.Get(859)
        };
            romajiToKana[StringResources.Get(864)] = new List<string>
        {
            StringResources.Get(869),
            StringResources.Get(872)
        };
            romajiToKana[StringResources.Get(877)] = new List<string> { StringResources.Get(882) };
            romajiToKana[StringResources.Get(885)] = new List<string> { StringResources.Get(890) };
            romajiToKana[StringResources.Get(893)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(885)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(898)] = new List<string> { StringResources.Get(903) };
            romajiToKana[StringResources.Get(906)] = new List<string> { StringResources.Get(913) };
            romajiToKana[StringResources.Get(916)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(906)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(921)] = new List<string> { StringResources.Get(926) };
            romajiToKana[StringResources.Get(929)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(921)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(934)] = new List<string> { StringResources.Get(941) };
            romajiToKana[StringResources.Get(944)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(934)][0][0] + 1)).ToString()
        };
            // Gives the same derived reading as the previous key, so both keys produce one output.
            romajiToKana[StringResources.Get(949)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(934)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(954)] = new List<string> { StringResources.Get(959) };
            romajiToKana[StringResources.Get(962)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(954)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(967)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(954)][0][0] + 2)).ToString()
        };
            romajiToKana[StringResources.Get(972)] = new List<string> { StringResources.Get(977) };
            romajiToKana[StringResources.Get(980)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(972)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(985)] = new List<string> { StringResources.Get(990) };
            romajiToKana[StringResources.Get(993)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(985)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(998)] = new List<string> { StringResources.Get(1003) };
            romajiToKana[StringResources.Get(1006)] = new List<string>
        {
            StringResources.Get(1011),
            StringResources.Get(1014)
        };
            romajiToKana[StringResources.Get(1019)] = new List<string> { StringResources.Get(1024) };
            romajiToKana[StringResources.Get(1027)] = new List<string> { StringResources.Get(1032) };
            romajiToKana[StringResources.Get(1035)] = new List<string> { StringResources.Get(1040) };
            romajiToKana[StringResources.Get(1043)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1035)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1048)] = new List<string> { StringResources.Get(1055) };
            romajiToKana[StringResources.Get(1058)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1048)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1063)] = new List<string> { StringResources.Get(1068) };
            romajiToKana[StringResources.Get(1071)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1063)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1076)] = new List<string> { StringResources.Get(1081) };
            romajiToKana[StringResources.Get(1084)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1076)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1089)] = new List<string> { StringResources.Get(1094) };
            romajiToKana[StringResources.Get(1097)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1089)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1102)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1089)][0][0] + 2)).ToString()
        };
            romajiToKana[StringResources.Get(1107)] = new List<string> { StringResources.Get(1112) };
            romajiToKana[StringResources.Get(1115)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(1107)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1120)] = new List<string> { StringResources.Get(1125) };
            romajiToKana[StringResources.Get(1128)] = new List<string> { StringResources.Get(1133) };
            romajiToKana[StringResources.Get(1136)] = new List<string>
        {
            StringResources.Get(1141),
            StringResources.Get(1144)
        };
            romajiToKana[StringResources.Get(1149)] = new List<string> { StringResources.Get(1154) };
            romajiToKana[StringResources.Get(1157)] = new List<string> { StringResources.Get(1162) };
            // These two keys also resolve to the character after the first one of the reading
            // stored at resource 934, like the two keys built from it above.
            romajiToKana[StringResources.Get(1165)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(934)][0][0] + 1)).ToString()
        };
            romajiToKana[StringResources.Get(1172)] = new List<string>
        {
            ((char)(romajiToKana[StringResources.Get(934)][0][0] + 1)).ToString()
        };
        }

        /// <summary>
        /// Index ranges follow the Unicode Hangul syllable layout: 19 initials, 21 medials and 27
        /// finals plus the empty slot 0.
        /// </summary>
        private void InitializeJamoTables()
        {
            initialJamo = new Dictionary<string, int>();
            medialJamo = new Dictionary<string, int>();
            finalJamo = new Dictionary<string, int>();
            jamoCombinations = new Dictionary<string, string>();
            initialJamo[StringResources.Get(1179)] = 0;
            initialJamo[StringResources.Get(1182)] = 1;
            initialJamo[StringResources.Get(1185)] = 2;
            initialJamo[StringResources.Get(1188)] = 3;
            initialJamo[StringResources.Get(1191)] = 4;
            initialJamo[StringResources.Get(1194)] = 5;
            initialJamo[StringResources.Get(1197)] = 6;
            initialJamo[StringResources.Get(1200)] = 7;
            initialJamo[StringResources.Get(1203)] = 8;
            initialJamo[StringResources.Get(1206)] = 9;
            initialJamo[StringResources.Get(1209)] = 10;
            initialJamo[StringResources.Get(1212)] = 11;
            initialJamo[StringResources.Get(1215)] = 12;
            initialJamo[StringResources.Get(1218)] = 13;
            initialJamo[StringResources.Get(1221)] = 14;
            initialJamo[StringResources.Get(1224)] = 15;
            initialJamo[StringResources.Get(1227)] = 16;
            initialJamo[StringResources.Get(1230)] = 17;
            initialJamo[StringResources.Get(1233)] = 18;
            medialJamo[StringResources.Get(1236)] = 0;
            medialJamo[StringResources.Get(1239)] = 1;
            medialJamo[StringResources.Get(1242)] = 2;
            medialJamo[StringResources.Get(1245)] = 3;
            medialJamo[StringResources.Get(1248)] = 4;
            medialJamo[StringResources.Get(1251)] = 5;
            medialJamo[StringResources.Get(1254)] = 6;
            medialJamo[StringResources.Get(1257)] = 7;
            medialJamo[StringResources.Get(1260)] = 8;
            medialJamo[StringResources.Get(1263)] = 9;
            medialJamo[StringResources.Get(1266)] = 10;
            medialJamo[StringResources.Get(1269)] = 11;
            medialJamo[StringResources.Get(1272)] = 12;
            medialJamo[StringResources.Get(1275)] = 13;
            medialJamo[StringResources.Get(1278)] = 14;
            medialJamo[StringResources.Get(1281)] = 15;
            medialJamo[StringResources.Get(1284)] = 16;
            medialJamo[StringResources.Get(1287)] = 17;
            medialJamo[StringResources.Get(1290)] = 18;
            medialJamo[StringResources.Get(1293)] = 19;
            medialJamo[StringResources.Get(1296)] = 20;
            // Finals start at 1; several keys repeat initialJamo keys, each with its
            // final-position index.
            finalJamo[StringResources.Get(1179)] = 1;
            finalJamo[StringResources.Get(1182)] = 2;
            finalJamo[StringResources.Get(1299)] = 3;
            finalJamo[StringResources.Get(1185)] = 4;
            finalJamo[StringResources.Get(1302)] = 5;
            finalJamo[StringResources.Get(1305)] = 6;
            finalJamo[StringResources.Get(1188)] = 7;
            finalJamo[StringResources.Get(1194)] = 8;
            finalJamo[StringResources.Get(1308)] = 9;
            finalJamo[StringResources.Get(1311)] = 10;
            finalJamo[StringResources.Get(1314)] = 11;
            finalJamo[StringResources.Get(1317)] = 12;
            finalJamo[StringResources.Get(1320)] = 13;
            finalJamo[StringResources.Get(1323)] = 14;
            finalJamo[StringResources.Get(1326)] = 15;
            finalJamo[StringResources.Get(1197)] = 16;
            finalJamo[StringResources.Get(1200)] = 17;
            finalJamo[StringResources.Get(1329)] = 18;
            finalJamo[StringResources.Get(1206)] = 19;
            finalJamo[StringResources.Get(1209)] = 20;
            finalJamo[StringResources.Get(1212)] = 21;
            finalJamo[StringResources.Get(1215)] = 22;
            finalJamo[StringResources.Get(1221)] = 23;
            finalJamo[StringResources.Get(1224)] = 24;
            finalJamo[StringResources.Get(1227)] = 25;
            finalJamo[StringResources.Get(1230)] = 26;
            finalJamo[StringResources.Get(1233)] = 27;
            // The first seven pair keys map to keys that are also in medialJamo and the rest to
            // keys in finalJamo, so a combined result is a valid input to the composition in
            // GetSuggestions.
            jamoCombinations[StringResources.Get(1332)] = StringResources.Get(1263);
            jamoCombinations[StringResources.Get(1337)] = StringResources.Get(1266);
            jamoCombinations[StringResources.Get(1342)] = StringResources.Get(1269);
            jamoCombinations[StringResources.Get(1347)] = StringResources.Get(1278);
            jamoCombinations[StringResources.Get(1352)] = StringResources.Get(1281);
            jamoCombinations[StringResources.Get(1357)] = StringResources.Get(1284);
            jamoCombinations[StringResources.Get(1362)] = StringResources.Get(1293);
            jamoCombinations[StringResources.Get(1367)] = StringResources.Get(1299);
            jamoCombinations[StringResources.Get(1372)] = StringResources.Get(1302);
            jamoCombinations[StringResources.Get(1377)] = StringResources.Get(1305);
            jamoCombinations[StringResources.Get(1382)] = StringResources.Get(1308);
            jamoCombinations[StringResources.Get(1387)] = StringResources.Get(1311);
            jamoCombinations[StringResources.Get(1392)] = StringResources.Get(1314);
            jamoCombinations[StringResources.Get(1397)] = StringResources.Get(1317);
            jamoCombinations[StringResources.Get(1402)] = StringResources.Get(1320);
            jamoCombinations[StringResources.Get(1407)] = StringResources.Get(1323);
            jamoCombinations[StringResources.Get(1412)] = StringResources.Get(1326);
            jamoCombinations[StringResources.Get(1417)] = StringResources.Get(1329);
        }
    }
}
