/*
 * Holds a prediction dictionary that maps reading keys to candidate words with costs, loaded from
 * text files in one of four line formats, and answers queries with candidate values ordered by
 * descending cost. Suggest first handles a mode, chosen by the value of EBA.NG(), that composes
 * one Hangul syllable from two or three jamo. In another mode with alternative layout 1 it splits
 * the input into keys of the alternatives table and expands every combination of their options.
 * The query, or each expanded candidate, is then looked up exactly in entries after small kana are
 * normalized; if that fails, SuggestSubstrings binary-searches the sorted keys for a prefix range.
 * The constructor builds the lookup tables once, while entries grows with each ReadDictionary or
 * ReadBatch call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace A
{
    /// <summary>
    /// This class is responsible for answering suggestion queries based on a
    /// prepared suggestion dictionary.
    /// </summary>
    class SuggestionDictionary
    {
        #region Attributes

        //-- Name:     Entries
        //-- Type:     Read/Write SortedDictionary
        //-- Getter:   Has access to the entries in this dictionary
        //-- Setter:   Sets the entries
        private System.Collections.Generic.SortedDictionary<System.String, System.Collections.Generic.List<JBA>> entries;
        /// <summary>
        /// Maps each initial jamo to its index 0 to 18 in Unicode syllable order; Suggest
        /// multiplies this index by 588.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, int> initials;
        /// <summary>
        /// Maps each medial jamo to its index 0 to 20; Suggest multiplies this index by 28.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, int> medials;
        /// <summary>
        /// Maps each final jamo to 1 to 27; a syllable without a final uses 0, which Suggest
        /// applies when the input has only two characters.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, int> finals;
        /// <summary>
        /// Maps CBA.U keys to compound jamo; only AskReading reads it.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, System.String> readings;

        /// <summary>
        /// Each key maps to one or more option strings. Suggest segments input into these keys, and
        /// a key with n options multiplies the number of expanded candidates by n.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, System.Collections.Generic.List<System.String>> alternatives;
        /// <summary>
        /// Small hiragana mapped to their full-size forms, applied to stored keys and to queries so
        /// that both spellings meet in one entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.Char, System.Char> smallKana;
        #endregion

        #region Operations

        /// <summary>
        /// Starts with empty entries and fills every lookup table. Until ReadDictionary or
        /// ReadBatch loads data, Suggest can return nothing but a composed Hangul syllable.
        /// </summary>
        public SuggestionDictionary()
        {
            entries = new System.Collections.Generic.SortedDictionary<System.String, System.Collections.Generic.List<JBA>>();
            InitializeAlternatives();
            InitializeJamo();
            InitializeSmallKana();
        }

        private void InitializeSmallKana()
        {
            smallKana = new Dictionary<Char, Char>();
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
        /// Builds a copy in which each character found in smallKana becomes its full-size form and
        /// every other character is kept, so "きゃ" becomes "きや". A null argument throws in the
        /// foreach.
        /// </summary>
        internal string NormalizeSmallKana(string str)
        {
            string result = "";

            foreach (var item in str)
            {
                if (smallKana.ContainsKey(item))
                {
                    result += smallKana[item];
                }
                else
                {
                    result += item;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the compound jamo stored for Str, or an empty string when Str is not a key; a
        /// null Str makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public string AskReading(string Str)
        {
            if (readings.ContainsKey(Str))
            {
                return readings[Str];
            }

            return "";
        }

        /// <summary>
        /// Every stored reading is a non-empty literal, so this is true exactly when Str is a key
        /// of readings.
        /// </summary>
        internal bool HasReading(string str)
        {
            return AskReading(str) != "";
        }

        #region Public Methods

        //-- Name:     Suggest
        //-- Parameter:    System.String Str
        //-- Returns:  System.Collections.Generic.List<string>
        //-- Description:  Queries the dictionary with a string and returns the results.
        //--
        /// <summary>
        /// Queries the dictionary with a string and returns the results.
        /// </summary>
        /// <param name="str">The string to query with.</param>
        /// <returns>The list of results from the query.</returns>
        internal System.Collections.Generic.List<string> Suggest(System.String str)
        {
            // Collects unique candidate values in insertion order; every branch below returns this
            // same list.
            System.Collections.Generic.List<string> results =
            new System.Collections.Generic.List<string>();

            // Null or empty input yields an empty list before any mode check.
            if (string.IsNullOrEmpty(str))
            {
                return results;
            }

            // In this mode every input of two or more characters ends here. The result is one
            // syllable when the first character is an initial, the second a medial and, for longer
            // input, the third a final; otherwise it is empty. Characters after the third are
            // ignored, and single characters fall through to the dictionary lookup below.
            if (EBA.NG().ToInt64() == 68289554L)
            {
                if (str.Length >= 2)
                {
                    if (initials.ContainsKey(str[0].ToString()))
                    {
                        if (medials.ContainsKey(str[1].ToString()))
                        {
                            if (str.Length == 2 || finals.ContainsKey(str[2].ToString()))
                            {
                                // Unicode syllable composition: 44032 is the first syllable and
                                // 588 is 21 medials times 28 finals. For ㅎ, ㅏ, ㄴ: 18×588 + 0×28 +
                                // 4 + 44032 = 54620, which is 한.
                                int i = initials[str[0].ToString()] * 588 + medials[str[1].ToString()] * 28 + (str.Length == 2 ? 0 : finals[str[2].ToString()]) + 44032;
                                results.Add(char.ConvertFromUtf32(i));
                            }
                        }
                    }
                    return results;
                }
            }

            // Stays null unless the alternative-layout branch runs; the null test below chooses
            // between one direct lookup and a lookup of every expanded candidate.
            System.Collections.Generic.List<string> altStrings = null;
            if (EBA.NG().ToInt64() == 68224017L)
            {
                // Both this mode value and AlternativeLayout 1 are needed; otherwise the query
                // goes straight to the direct lookup.
                if (IxvoTran.UI.Wpf.KeyboardLayout.AlternativeLayout == 1)
                {
                    altStrings = new List<string>();

                    // Segments str greedily from the left: each pass starts with a one-character
                    // slice, i advances by the length of the segment used, and step is reset to 1.
                    for (int i = 0, step = 1; i < str.Length; i += step, step = 1)
                    {
                        string option = (i + step <= str.Length) ? str.Substring(i, step) : null;

                        if (step == 1)
                        {
                            // っ followed by one of the Latin vowels a, o, u, e or i is tried as a
                            // two-character segment.
                            if (option == /*っ*/"っ")
                            {
                                step++;
                                option = (i + step <= str.Length) ? str.Substring(i, step) : null;
                                if (option == null || (option[1] != 'a' && option[1] != 'o'
                                    && option[1] != 'u' && option[1] != 'e' && option[1] != 'i'))
                                {
                                    // Falls back to the single っ when it is the last character or
                                    // the next character is not one of those vowels.
                                    step--;
                                    option = (i + step <= str.Length) ? str.Substring(i, step) : null;
                                }
                            }
                        }

                        bool changed = false;
                        if (option != null)
                        {
                            changed = true;
                            // Grows the segment one character at a time until it is a key, so the
                            // shortest matching key wins; if only "xy" were a key, input "xyz"
                            // would take "xy" and start again at "z".
                            while (!alternatives.ContainsKey(option))
                            {
                                step++;
                                if (i + step <= str.Length)
                                    option = str.Substring(i, step);
                                else
                                {
                                    // When no key can be formed before the end, segmentation stops
                                    // and the rest of the input is dropped. If this happens on the
                                    // first segment, altStrings stays empty and Suggest returns no
                                    // results.
                                    changed = false;
                                    break;
                                }
                            }
                        }
                        if (!changed)
                            break;

                        // The first segment seeds one candidate per option.
                        if (altStrings.Count == 0)
                        {
                            var newOptions = alternatives[option];
                            if (newOptions.Count == 1)
                                altStrings.Add(newOptions[0]);
                            else
                            {
                                for (int n = 0; n < newOptions.Count; n++)
                                    altStrings.Add(newOptions[n]);
                            }
                        }
                        else
                        {
                            var newOptions = alternatives[option];
                            // Cartesian product step: for k options the existing candidates are
                            // copied k−1 more times, then block n of the enlarged list gets option
                            // n appended. With [A, B] and options [x, y], copying gives [A, B, A,
                            // B], and appending gives [Ax, Bx, Ay, By]. A single option is
                            // appended to every candidate.
                            if (newOptions.Count > 1)
                            {
                                int oldCount = altStrings.Count;
                                for (int n = 0; n < newOptions.Count - 1; n++)
                                {
                                    for (int o = 0; o < oldCount; o++)
                                    {
                                        altStrings.Add(altStrings[o]);
                                    }
                                }
                            }

                            for (int n = 0; n < newOptions.Count; n++)
                            {
                                // Each block holds altStrings.Count / k entries; the division is
                                // exact because the count was just multiplied by k.
                                int limit = n * (altStrings.Count / newOptions.Count);
                                for (int q = (n + 1) * (altStrings.Count / newOptions.Count), j = limit; j < q; j++)
                                {
                                    altStrings[j] += newOptions[n];
                                }
                            }
                        }
                    }
                }
            }

            if (altStrings == null)
            {
                if (EBA.NG().ToInt64() == 68224017L)
                {
                    // Only this mode normalizes the query here; keys from most file formats were
                    // normalized when loaded.
                    str = NormalizeSmallKana(str);
                }

                if (entries.ContainsKey(str))
                {
                    // Sorts the stored list in place by descending Cost, so the order persists
                    // between calls. List.Sort is not stable, so entries with equal costs may come
                    // back in any order. A value loaded more than once is added only once.
                    entries[str].Sort(CompareEntries);
                    foreach (JBA entry in entries[str])
                    {
                        if (!results.Contains(entry.Value))
                            results.Add(entry.Value);
                    }
                }
                else if (str.Length < 2)
                {
                    // A one-character query with no exact match gets no prefix suggestions.
                    return results;
                }
                else
                {
                    // Falls back to prefix matching, which considers at most ten keys.
                    SuggestSubstrings(str, results);
                }
            }
            else
            {
                // Each expanded candidate is normalized and looked up on its own, and its values
                // follow those of earlier candidates.
                foreach (string s in altStrings)
                {
                    string alt = s;
                    string normalizedAlt = NormalizeSmallKana(alt);
                    if (entries.ContainsKey(normalizedAlt))
                    {
                        entries[normalizedAlt].Sort(CompareAlternativeEntries);
                        foreach (JBA entry in entries[normalizedAlt])
                        {
                            if (!results.Contains(entry.Value))
                                results.Add(entry.Value);
                        }
                    }
                    else if (str.Length < 2)
                    {
                        // The length test uses the original query, not the candidate. Returning
                        // here keeps values from earlier candidates but skips any later ones.
                        return results;
                    }
                    else
                    {
                        // The cap inside SuggestSubstrings counts the shared list, so once it
                        // holds ten values each later call adds at most one more.
                        SuggestSubstrings(normalizedAlt, results);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Finds keys of entries that begin with str and appends their values, highest Cost first,
        /// until resultsList holds ten or more. The binary search depends on entries being a
        /// SortedDictionary, whose default string order matches the CompareTo used below.
        /// </summary>
        private void SuggestSubstrings(string str, List<string> resultsList)
        {
            // try substring suggestions
            string[] keys = new String[entries.Count];
            keys = entries.Keys.ToArray();
            int left = 0;
            // With no entries, right is -1, the loop never runs and nothing is added.
            int right = keys.Length - 1;
            Dictionary<string, List<JBA>> substr = null;

            // use binary search to find the position in the list
            while (right >= left)
            {
                int middle = left + ((right - left) / 2);
                // Any key with the prefix ends the search, and the range is then grown both ways,
                // since keys sharing a prefix sit together in sorted order. For keys [ca, cab,
                // cat, dog] and str "ca", middle 1 matches, start walks to -1 and end to 3, and
                // after the adjustment the range is 0 to 2.
                if (keys[middle].StartsWith(str))
                {
                    // find the range of words that starts with the string
                    int start = middle - 1,
                        end = middle + 1;

                    while ((start >= 0)
                        && keys[start].StartsWith(str))
                        start--;

                    while ((end < keys.Length)
                        && keys[end].StartsWith(str))
                        end++;

                    start++; end--;

                    // Keeps only the first ten keys in sorted order, not the ten with the highest
                    // cost.
                    if ((start + 9) < end)
                        end = start + 9;

                    substr = new Dictionary<string, List<JBA>>();
                    for (int j = start; j <= end; j++)
                    {
                        // Stores references to the stored lists; their words are copied into a new
                        // list below before sorting, so the stored order is untouched.
                        substr.Add(keys[j], entries[keys[j]]);
                    }
                    break;
                }
                else if (keys[middle].CompareTo(str) > 0)
                    right = middle - 1;

                else if (keys[middle].CompareTo(str) < 0)
                    left = middle + 1;
            }

            if (substr != null)
            {
                List<JBA> substrWords = new List<JBA>();
                foreach (List<JBA> pair in substr.Values)
                    substrWords.AddRange(pair);

                // Words of all the selected keys are ranked together by descending Cost.
                substrWords.Sort(CompareSubstringEntries);

                foreach (JBA pair in substrWords)
                {
                    if (!resultsList.Contains(pair.Value))
                        resultsList.Add(pair.Value);

                    // Checked after each add, so a list that already held ten values still gains
                    // one new value.
                    if (resultsList.Count >= 10)
                        return;
                }
            }
        }

        /// <summary>
        /// Private accessor for the entries field; assigning replaces the whole dictionary.
        /// </summary>
        private SortedDictionary<System.String, System.Collections.Generic.List<JBA>> Entries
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
        /// Parses one file and appends its lines to entries, with the first line choosing the
        /// format. Entries are only added, never replaced, so the same word loaded twice is kept
        /// twice. Any exception, such as a missing or empty file, an empty first line or a number
        /// that fails to parse, is swallowed and leaves whatever was added before it.
        /// </summary>
        public void ReadDictionary(string name)
        {
            // Both patterns are tested against only the first character of the first line, so
            // jeita matches when it is 0 or 1, and mecab then matches any digit 2 to 9.
            Regex jeita = new Regex("([01]+(,[01]+)* *)+");
            Regex mecab = new Regex("[0-9]+");
            try
            {
                string[] lines = File.ReadAllLines(name);

                // Header format: lines are ignored until one starts with __BEGIN_DICT. After it,
                // each line with exactly three space- or tab-separated fields gives key, value and
                // integer cost, and other lines, including blank ones, are skipped.
                if (lines[0].Trim().StartsWith("OCHA_PREDICT_DICT_1.0"))
                {
                    bool read = false;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        if (!line.StartsWith("OCHA_PREDICT_DICT_1.0"))
                        {
                            if (line.StartsWith("__BEGIN_DICT") || read)
                            {
                                if (line.StartsWith("__BEGIN_DICT"))
                                    read = true;
                                else
                                {
                                    // read dictionary
                                    string[] contents = line.Split(new char[] { ' ', '\t' });
                                    if (contents.Length == 3)
                                    {
                                        // The key is normalized before the existence test, so
                                        // small and full-size spellings share one list.
                                        contents[0] = NormalizeSmallKana(contents[0]);
                                        if (!entries.ContainsKey(contents[0]))
                                            entries.Add(contents[0], new List<JBA>());

                                        JBA entry = new JBA();
                                        entry.Key = contents[0];
                                        entry.Value = contents[1];
                                        entry.Cost = int.Parse(contents[2]);

                                        entries[entry.Key].Add(entry);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (jeita.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Five tab-separated fields: key, two integer ids, cost and value. The first
                    // line with any other field count ends the whole load, keeping earlier lines.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split('\t');
                        if (fields.Length != 5)
                        {
                            return;
                        }

                        JBA oneentry = new JBA()
                        {
                            Key = NormalizeSmallKana(fields[0]),
                            Lid = int.Parse(fields[1]),
                            Rid = int.Parse(fields[2]),
                            Cost = int.Parse(fields[3]),
                            Value = fields[4],
                        };

                        if (!entries.ContainsKey(oneentry.Key))
                        {
                            entries[oneentry.Key] = new List<JBA>();
                        }

                        entries[oneentry.Key].Add(oneentry);
                    }
                }
                else if (mecab.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Four fields split on spaces or tabs: the value comes first, the key fourth,
                    // and the third field is not used. The cost is the second field read as an
                    // invariant-culture double, scaled by 100000 and truncated, so 0.25 becomes
                    // 25000. A line with any other field count ends the load.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split(new char[] { ' ', '\t' });
                        if (fields.Length != 4)
                        {
                            return;
                        }

                        JBA oneentry = new JBA();
                        oneentry.Key = NormalizeSmallKana(fields[3]);
                        oneentry.Cost = (int)(double.Parse(fields[1], CultureInfo.InvariantCulture) * 100000);
                        oneentry.Value = fields[0];

                        if (!entries.ContainsKey(oneentry.Key))
                        {
                            entries[oneentry.Key] = new List<JBA>();
                        }

                        entries[oneentry.Key].Add(oneentry);
                    }
                }
                else
                {
                    // Fallback format: key, value and invariant-culture integer cost separated by
                    // tabs. The key is stored as given, without NormalizeSmallKana, and a line
                    // with any other field count ends the load.
                    foreach (string line in lines)
                    {
                        string[] fields = line.Split('\t');
                        if (fields.Length != 3)
                        {
                            return;
                        }

                        JBA oneentry = new JBA();
                        oneentry.Key = fields[0];
                        oneentry.Value = fields[1];
                        oneentry.Cost = int.Parse(fields[2], CultureInfo.InvariantCulture);

                        if (!entries.ContainsKey(oneentry.Key))
                        {
                            entries[oneentry.Key] = new List<JBA>();
                        }

                        entries[oneentry.Key].Add(oneentry);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads every file directly inside the directory, not its subdirectories, through
        /// ReadDictionary, so all of them accumulate in entries and a failing file stops only
        /// itself. An exception from GetFiles, for example for a missing directory, reaches the
        /// caller, because only ReadDictionary catches.
        /// </summary>
        public void ReadBatch(string path)
        {
            DirectoryInfo di = new DirectoryInfo(path);
            foreach (System.IO.FileInfo fi in di.GetFiles())
            {
                ReadDictionary(fi.FullName);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills alternatives with keys mapped to one or two options each; keys with two options
        /// make Suggest branch. Some options are derived by adding 1 or 2 to the first character of
        /// an option set on an earlier line. Those lines must stay after the entry they read, or
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        private void InitializeAlternatives()
        {
            alternatives = new Dictionary<String, List<String>>();
            alternatives[CBA.U(787)] = new List<String>() { CBA.U(794) };
            alternatives[CBA.U(799)] = new List<String>() { CBA.U(806) };
            alternatives[CBA.U(811)] = new List<String>() { CBA.U(818) };
            alternatives[CBA.U(823)] = new List<String>() { CBA.U(830) };
            alternatives[CBA.U(835)] = new List<String>() { CBA.U(842) };
            alternatives[CBA.U(847)] = new List<String>() { CBA.U(854) };
            alternatives[CBA.U(859)] = new List<String>() { CBA.U(866) };
            alternatives[CBA.U(871)] = new List<String>() { CBA.U(878) };
            alternatives[CBA.U(883)] = new List<String>() { CBA.U(890) };
            alternatives[CBA.U(895)] = new List<String>() { CBA.U(902) };
            alternatives[CBA.U(907)] = new List<String>() { CBA.U(914) };
            alternatives[CBA.U(919)] = new List<String>() { CBA.U(926) };
            alternatives[CBA.U(931)] = new List<String>() { CBA.U(938) };
            alternatives[CBA.U(943)] = new List<String>() { CBA.U(950) };
            alternatives[CBA.U(955)] = new List<String>() { CBA.U(962) };
            alternatives[CBA.U(967)] = new List<String>() { CBA.U(974) };
            alternatives[CBA.U(979)] = new List<String>() { CBA.U(986) };
            alternatives[CBA.U(991)] = new List<String>() { CBA.U(998) };
            alternatives[CBA.U(1003)] = new List<String>() { CBA.U(1010) };
            alternatives[CBA.U(1015)] = new List<String>() { CBA.U(1022) };
            alternatives[CBA.U(1027)] = new List<String>() { CBA.U(1034) };
            alternatives[CBA.U(1039)] = new List<String>() { CBA.U(1046) };
            alternatives[CBA.U(1051)] = new List<String>() { CBA.U(1058) };
            alternatives[CBA.U(1063)] = new List<String>() { CBA.U(1070) };
            alternatives[CBA.U(1075)] = new List<String>() { CBA.U(1080), CBA.U(1085) };
            alternatives[CBA.U(1090)] = new List<String>() { CBA.U(1095), CBA.U(1100) };
            alternatives[CBA.U(1105)] = new List<String>() { CBA.U(1110), CBA.U(1115) };
            alternatives[CBA.U(1120)] = new List<String>() { CBA.U(1127) };
            alternatives[CBA.U(1132)] = new List<String>() { CBA.U(1139) };
            alternatives[CBA.U(1144)] = new List<String>() { CBA.U(1151) };
            alternatives[CBA.U(1156)] = new List<String>() { CBA.U(1163) };
            alternatives[CBA.U(1168)] = new List<String>() { CBA.U(1175) };
            alternatives[CBA.U(1180)] = new List<String>() { CBA.U(1187) };
            alternatives[CBA.U(1192)] = new List<String>() { CBA.U(1197) };
            alternatives[CBA.U(1200)] = new List<String>() { CBA.U(1205), CBA.U(1208) };
            alternatives[CBA.U(1213)] = new List<String>() { CBA.U(1218) };
            alternatives[CBA.U(1221)] = new List<String>() { ((char)(alternatives[CBA.U(1213)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1226)] = new List<String>() { ((char)(alternatives[CBA.U(1213)][0][0] + 2)).ToString() };
            alternatives[CBA.U(1231)] = new List<String>() { CBA.U(1234) };
            alternatives[CBA.U(1237)] = new List<String>() { CBA.U(1240) };
            alternatives[CBA.U(1243)] = new List<String>() { CBA.U(1246) };
            alternatives[CBA.U(1249)] = new List<String>() { CBA.U(1252) };
            alternatives[CBA.U(1255)] = new List<String>() { CBA.U(1260) };
            alternatives[CBA.U(1263)] = new List<String>() { CBA.U(1268) };
            alternatives[CBA.U(1271)] = new List<String>() { CBA.U(1276) };
            alternatives[CBA.U(1279)] = new List<String>() { CBA.U(1284) };
            alternatives[CBA.U(1287)] = new List<String>() { CBA.U(1292) };
            alternatives[CBA.U(1295)] = new List<String>() { ((char)(alternatives[CBA.U(1287)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1300)] = new List<String>() { ((char)(alternatives[CBA.U(1287)][0][0] + 2)).ToString() };
            alternatives[CBA.U(1305)] = new List<String>() { CBA.U(1310) };
            alternatives[CBA.U(1313)] = new List<String>() { ((char)(alternatives[CBA.U(1305)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1318)] = new List<String>() { ((char)(alternatives[CBA.U(1305)][0][0] + 2)).ToString() };
            alternatives[CBA.U(1323)] = new List<String>() { CBA.U(1328) };
            alternatives[CBA.U(1331)] = new List<String>() { ((char)(alternatives[CBA.U(1323)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1336)] = new List<String>() { CBA.U(1341) };
            alternatives[CBA.U(1344)] = new List<String>() { ((char)(alternatives[CBA.U(1336)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1349)] = new List<String>() { CBA.U(1352) };
            alternatives[CBA.U(1355)] = new List<String>() { CBA.U(1360) };
            // This key gets two options: one derived from the entry set on the line above and one
            // also used by the next key.
            alternatives[CBA.U(1363)] = new List<String>() { ((char)(alternatives[CBA.U(1355)][0][0] + 1)).ToString(), CBA.U(1368) };
            alternatives[CBA.U(1371)] = new List<String>() { CBA.U(1368) };
            alternatives[CBA.U(1378)] = new List<String>() { CBA.U(1383) };
            alternatives[CBA.U(1386)] = new List<String>() { ((char)(alternatives[CBA.U(1378)][0][0] + 1)).ToString() };
            // The only literal key; the segmentation in Suggest treats this character specially
            // before looking it up.
            alternatives[/*っ*/"っ"] = new List<String>() { CBA.U(1391) };
            alternatives[CBA.U(1394)] = new List<String>() { CBA.U(1399), CBA.U(1402) };
            alternatives[CBA.U(1407)] = new List<String>() { CBA.U(1412), CBA.U(1415) };
            alternatives[CBA.U(1420)] = new List<String>() { CBA.U(1425) };
            alternatives[CBA.U(1428)] = new List<String>() { CBA.U(1433) };
            alternatives[CBA.U(1436)] = new List<String>() { ((char)(alternatives[CBA.U(1428)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1441)] = new List<String>() { CBA.U(1446) };
            alternatives[CBA.U(1449)] = new List<String>() { CBA.U(1456) };
            alternatives[CBA.U(1459)] = new List<String>() { ((char)(alternatives[CBA.U(1449)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1464)] = new List<String>() { CBA.U(1469) };
            alternatives[CBA.U(1472)] = new List<String>() { ((char)(alternatives[CBA.U(1464)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1477)] = new List<String>() { CBA.U(1484) };
            alternatives[CBA.U(1487)] = new List<String>() { ((char)(alternatives[CBA.U(1477)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1492)] = new List<String>() { ((char)(alternatives[CBA.U(1477)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1497)] = new List<String>() { CBA.U(1502) };
            alternatives[CBA.U(1505)] = new List<String>() { ((char)(alternatives[CBA.U(1497)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1510)] = new List<String>() { ((char)(alternatives[CBA.U(1497)][0][0] + 2)).ToString() };
            alternatives[CBA.U(1515)] = new List<String>() { CBA.U(1520) };
            alternatives[CBA.U(1523)] = new List<String>() { ((char)(alternatives[CBA.U(1515)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1528)] = new List<String>() { CBA.U(1533) };
            alternatives[CBA.U(1536)] = new List<String>() { ((char)(alternatives[CBA.U(1528)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1541)] = new List<String>() { CBA.U(1546) };
            alternatives[CBA.U(1549)] = new List<String>() { CBA.U(1554), CBA.U(1557) };
            alternatives[CBA.U(1562)] = new List<String>() { CBA.U(1567) };
            alternatives[CBA.U(1570)] = new List<String>() { CBA.U(1575) };
            alternatives[CBA.U(1578)] = new List<String>() { CBA.U(1583) };
            alternatives[CBA.U(1586)] = new List<String>() { ((char)(alternatives[CBA.U(1578)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1591)] = new List<String>() { CBA.U(1598) };
            alternatives[CBA.U(1601)] = new List<String>() { ((char)(alternatives[CBA.U(1591)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1606)] = new List<String>() { CBA.U(1611) };
            alternatives[CBA.U(1614)] = new List<String>() { ((char)(alternatives[CBA.U(1606)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1619)] = new List<String>() { CBA.U(1624) };
            alternatives[CBA.U(1627)] = new List<String>() { ((char)(alternatives[CBA.U(1619)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1632)] = new List<String>() { CBA.U(1637) };
            alternatives[CBA.U(1640)] = new List<String>() { ((char)(alternatives[CBA.U(1632)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1645)] = new List<String>() { ((char)(alternatives[CBA.U(1632)][0][0] + 2)).ToString() };
            alternatives[CBA.U(1650)] = new List<String>() { CBA.U(1655) };
            alternatives[CBA.U(1658)] = new List<String>() { ((char)(alternatives[CBA.U(1650)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1663)] = new List<String>() { CBA.U(1668) };
            alternatives[CBA.U(1671)] = new List<String>() { CBA.U(1676) };
            alternatives[CBA.U(1679)] = new List<String>() { CBA.U(1684), CBA.U(1687) };
            alternatives[CBA.U(1692)] = new List<String>() { CBA.U(1697) };
            alternatives[CBA.U(1700)] = new List<String>() { CBA.U(1705) };
            // This line and the next derive their option from the same earlier entry as two lines
            // further up, so four keys share one option value.
            alternatives[CBA.U(1708)] = new List<String>() { ((char)(alternatives[CBA.U(1477)][0][0] + 1)).ToString() };
            alternatives[CBA.U(1715)] = new List<String>() { ((char)(alternatives[CBA.U(1477)][0][0] + 1)).ToString() };
        }

        /// <summary>
        /// Builds the index tables for composing Hangul syllables and the readings table. Indices
        /// follow Unicode syllable order: 19 initials numbered 0 to 18, 21 medials 0 to 20 and 27
        /// finals 1 to 27. Changing any number changes the syllable that Suggest composes.
        /// </summary>
        private void InitializeJamo()
        {
            initials = new Dictionary<string, int>();
            medials = new Dictionary<string, int>();
            finals = new Dictionary<string, int>();
            readings = new Dictionary<string, string>();

            // initial
            initials["ㄱ"] = 0;
            initials["ㄲ"] = 1;
            initials["ㄴ"] = 2;
            initials["ㄷ"] = 3;
            initials["ㄸ"] = 4;
            initials["ㄹ"] = 5;
            initials["ㅁ"] = 6;
            initials["ㅂ"] = 7;
            initials["ㅃ"] = 8;
            initials["ㅅ"] = 9;
            initials["ㅆ"] = 10;
            initials["ㅇ"] = 11;
            initials["ㅈ"] = 12;
            initials["ㅉ"] = 13;
            initials["ㅊ"] = 14;
            initials["ㅋ"] = 15;
            initials["ㅌ"] = 16;
            initials["ㅍ"] = 17;
            initials["ㅎ"] = 18;

            // middle
            medials["ㅏ"] = 0;
            medials["ㅐ"] = 1;
            medials["ㅑ"] = 2;
            medials["ㅒ"] = 3;
            medials["ㅓ"] = 4;
            medials["ㅔ"] = 5;
            medials["ㅕ"] = 6;
            medials["ㅖ"] = 7;
            medials["ㅗ"] = 8;
            medials["ㅘ"] = 9;
            medials["ㅙ"] = 10;
            medials["ㅚ"] = 11;
            medials["ㅛ"] = 12;
            medials["ㅜ"] = 13;
            medials["ㅝ"] = 14;
            medials["ㅞ"] = 15;
            medials["ㅟ"] = 16;
            medials["ㅠ"] = 17;
            medials["ㅡ"] = 18;
            medials["ㅢ"] = 19;
            medials["ㅣ"] = 20;

            // final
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

            // Maps 18 CBA.U keys to compound vowels and consonant clusters, each of which is also
            // a key in medials or finals.
            readings[CBA.U(1875)] = "ㅘ";
            readings[CBA.U(1880)] = "ㅙ";
            readings[CBA.U(1885)] = "ㅚ";
            readings[CBA.U(1890)] = "ㅝ";
            readings[CBA.U(1895)] = "ㅞ";
            readings[CBA.U(1900)] = "ㅟ";
            readings[CBA.U(1905)] = "ㅢ";
            readings[CBA.U(1910)] = "ㄳ";
            readings[CBA.U(1915)] = "ㄵ";
            readings[CBA.U(1920)] = "ㄶ";
            readings[CBA.U(1925)] = "ㄺ";
            readings[CBA.U(1930)] = "ㄻ";
            readings[CBA.U(1935)] = "ㄼ";
            readings[CBA.U(1940)] = "ㄽ";
            readings[CBA.U(1945)] = "ㄾ";
            readings[CBA.U(1950)] = "ㄿ";
            readings[CBA.U(1955)] = "ㅀ";
            readings[CBA.U(1960)] = "ㅄ";
        }

        /// <summary>
        /// Comparison for List.Sort giving descending Cost: if a costs 5 and b costs 3, the result
        /// is -2, so a comes first.
        /// </summary>
        private static int CompareEntries(JBA a, JBA b)
        {
            return b.Cost - a.Cost;
        }

        /// <summary>
        /// Same descending-Cost order as CompareEntries, applied to the lists of expanded
        /// candidates.
        /// </summary>
        private static int CompareAlternativeEntries(JBA a, JBA b)
        {
            return b.Cost - a.Cost;
        }

        private static int CompareSubstringEntries(JBA a, JBA b)
        {
            // Same descending-Cost order again, used to rank words from a prefix range.
            return b.Cost - a.Cost;
        }

        #endregion
        #endregion
    }
}
