/*
 * Produces candidate strings for an input-method emulator. FindStrings either composes one Hangul
 * syllable from jamo when LYQ.KJ() equals KoreanLayout, or looks the input up in a dictionary
 * filled by LoadDictionary or LoadDictionaries. The constructor builds the fixed tables the
 * lookups read, so dictionaries must be loaded after construction before any dictionary result can
 * appear. With JapaneseLayout and KeyboardLayout.AlternativeLayout equal to 1, input is first
 * split into romajiTable segments and expanded into every combination of their alternatives. Keys
 * pass through ChangeColl at load and lookup time, and results come out by descending Cost, with a
 * prefix search capped at ten values when no exact key exists.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using IxvoTran.UI.Wpf;

    /// <summary>
    /// Emulates Japanese and Korean input methods.
    /// </summary>
    internal class InputMethodEmulator
    {
        /// <summary>
        /// Compared against the 64-bit value of LYQ.KJ() in FindStrings to choose between syllable
        /// composition, segment expansion and plain dictionary lookup.
        /// </summary>
        private const long KoreanLayout = 0x04120412;
        private const long JapaneseLayout = 0x04110411;

        /// <summary>
        /// Index of each leading consonant jamo in syllable composition, 0 through 18.
        /// </summary>
        private Dictionary<string, int> initialJamo;
        /// <summary>
        /// Index of each vowel jamo, 0 through 20; 21 vowels times 28 final slots gives the 588
        /// multiplier used in FindStrings.
        /// </summary>
        private Dictionary<string, int> medialJamo;
        /// <summary>
        /// Index of each trailing consonant jamo, 1 through 27; slot 0 is the syllable with no
        /// final, which FindStrings gets by simply not adding anything.
        /// </summary>
        private Dictionary<string, int> finalJamo;
        /// <summary>
        /// Maps single kana strings to jamo strings; only GetKanjiForYomi reads it.
        /// </summary>
        private Dictionary<string, string> combinations;
        /// <summary>
        /// Segment table for the alternative Japanese layout: each key is a segment FindStrings can
        /// match, each value lists one or more outputs, and more than one output multiplies the
        /// number of candidates.
        /// </summary>
        private Dictionary<string, List<string>> romajiTable;
        /// <summary>
        /// Small kana to full-size kana, read only by ChangeColl.
        /// </summary>
        private Dictionary<char, char> smallToLarge;
        /// <summary>
        /// Dictionary keyed by normalized reading; each key holds every loaded entry for it, so
        /// duplicate readings from several files or lines accumulate in one list.
        /// </summary>
        private SortedDictionary<string, List<OKQ>> entries;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputMethodEmulator"/> class.
        /// </summary>
        public InputMethodEmulator()
        {
            this.Entries = new SortedDictionary<string, List<OKQ>>();
            // All three table builders only fill fields, so their order here does not matter, but
            // each must run before FindStrings or LoadDictionary, which read the tables.
            this.InitializeRomaJi();
            this.InitializeHangul();
            this.CreateSmallEnlarge();
        }

        /// <summary>
        /// Fills the table ChangeColl uses to fold small kana onto their full-size forms.
        /// </summary>
        private void CreateSmallEnlarge()
        {
            this.smallToLarge = new Dictionary<char, char>();
            this.smallToLarge['ぁ'] = 'あ';
            this.smallToLarge['ぃ'] = 'い';
            this.smallToLarge['ぅ'] = 'う';
            this.smallToLarge['ぇ'] = 'え';
            this.smallToLarge['ぉ'] = 'お';
            this.smallToLarge['っ'] = 'つ';
            this.smallToLarge['ゃ'] = 'や';
            this.smallToLarge['ゅ'] = 'ゆ';
            this.smallToLarge['ょ'] = 'よ';
            this.smallToLarge['ゎ'] = 'わ';
        }

        /// <summary>
        /// Normalizes a string by replacing each small kana found in smallToLarge with its
        /// full-size form and copying every other character unchanged, so "きゃ" becomes "きや". Both
        /// loading and lookup run keys through it, which lets input that differs only in small
        /// versus large kana reach the same entry. An empty string returns empty; a null string
        /// throws on Length.
        /// </summary>
        internal string ChangeColl(string str)
        {
            string result = string.Empty;
            string lpszStr = str;
            for (int wParam = 0; wParam < lpszStr.Length; wParam++)
            {
                char colChar = lpszStr[wParam];
                if (this.smallToLarge.ContainsKey(colChar))
                {
                    result += this.smallToLarge[colChar].ToString();
                }
                else
                {
                    result += colChar.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the combined string for the specified sequence.
        /// </summary>
        /// <param name="kata">A sequence of characters.</param>
        /// <returns>The combined string, or an empty string if there is none.</returns>
        public string GetKanjiForYomi(string kata)
        {
            // An exact-key lookup in combinations; no partial or prefix match is tried.
            if (this.combinations.ContainsKey(kata))
            {
                return this.combinations[kata];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True exactly when combinations has a non-empty value for kata, since GetKanjiForYomi
        /// reports a miss as an empty string.
        /// </summary>
        internal bool FoundKanjiForYomi(string kata)
        {
            return this.GetKanjiForYomi(kata) != string.Empty;
        }

        /// <summary>
        /// Returns candidates for the typed text, or an empty list for null or empty input. The
        /// Korean branch returns at most one composed syllable; the other paths return distinct
        /// dictionary values, ordered by descending Cost within each exact key or prefix group.
        /// </summary>
        internal List<string> FindStrings(string target)
        {
            List<string> list = new List<string>();
            if (string.IsNullOrEmpty(target))
            {
                return list;
            }

            // Korean input of a single character skips this branch and falls through to the
            // dictionary lookup further down.
            if (LYQ.KJ().ToInt64() == KoreanLayout && target.Length >= 2)
            {
                if (this.initialJamo.ContainsKey(target[0].ToString())
                    && this.medialJamo.ContainsKey(target[1].ToString()))
                {
                    // Only the first three characters are examined; a fourth or later character is
                    // ignored, and a third character that is not a final jamo yields no syllable
                    // at all.
                    if (target.Length == 2 || this.finalJamo.ContainsKey(target[2].ToString()))
                    {
                        // Add composed korean syllable
                        int id = (this.initialJamo[target[0].ToString()] * 588)
                            + (this.medialJamo[target[1].ToString()] * 28);
                        if (target.Length != 2)
                        {
                            id += this.finalJamo[target[2].ToString()];
                        }

                        id += 44032;

                        list.Add(char.ConvertFromUtf32(id));
                    }
                }

                return list;
            }

            List<string> temporaryList = null;
            if (LYQ.KJ().ToInt64() == JapaneseLayout)
            {
                // The segment expansion runs only for this layout setting; otherwise temporaryList
                // stays null and the plain lookup below is used.
                if (KeyboardLayout.AlternativeLayout == 1)
                {
                    temporaryList = new List<string>();
                    // Greedy segmentation: from currPos, step grows one character at a time until
                    // the substring is a romajiTable key, then the scan moves past it and step
                    // resets to 1.
                    int currPos = 0;
                    int step = 1;
                    while (currPos < target.Length)
                    {
                        string currChar = currPos + step <= target.Length ? target.Substring(currPos, step) : null;
                        // A lone ん first tries to take one more character, kept only if that
                        // character is one of the ASCII vowels a, o, u, e, i; otherwise step drops
                        // back to 1 so ん stands by itself.
                        if (step == 1 && currChar == "ん")
                        {
                            step++;
                            currChar = currPos + step <= target.Length ? target.Substring(currPos, step) : null;

                            // ん is combined with the next character only when that is a vowel.
                            if (currChar == null || (currChar[1] != 'a' && currChar[1] != 'o' && currChar[1] != 'u'
                                && currChar[1] != 'e' && currChar[1] != 'i'))
                            {
                                step--;
                                currChar = currPos + step <= target.Length ? target.Substring(currPos, step) : null;
                            }
                        }

                        bool foundOne = false;
                        if (currChar != null)
                        {
                            foundOne = true;
                            // If no key is found before the input runs out, segmentation stops;
                            // segments already expanded stay in temporaryList and are still looked
                            // up, and if the first segment failed the list is empty and no
                            // candidates result.
                            while (!this.romajiTable.ContainsKey(currChar))
                            {
                                step++;
                                if (currPos + step <= target.Length)
                                {
                                    currChar = target.Substring(currPos, step);
                                }
                                else
                                {
                                    foundOne = false;
                                    break;
                                }
                            }
                        }

                        if (!foundOne)
                        {
                            break;
                        }

                        // The first segment seeds the list with one candidate per alternative.
                        if (temporaryList.Count == 0)
                        {
                            List<string> newChar = this.romajiTable[currChar];
                            if (newChar.Count == 1)
                            {
                                temporaryList.Add(newChar[0]);
                            }
                            else
                            {
                                for (int i = 0; i < newChar.Count; i++)
                                {
                                    temporaryList.Add(newChar[i]);
                                }
                            }
                        }
                        else
                        {
                            List<string> newChar = this.romajiTable[currChar];
                            // Builds the cartesian product in place: with n alternatives the
                            // existing candidates are appended n − 1 more times, so the list
                            // becomes n identical blocks.
                            if (newChar.Count > 1)
                            {
                                int nListCount = temporaryList.Count;
                                for (int i = 0; i < newChar.Count - 1; i++)
                                {
                                    for (int j = 0; j < nListCount; j++)
                                    {
                                        temporaryList.Add(temporaryList[j]);
                                    }
                                }
                            }

                            // Block i of the repeated list gets alternative i appended. From ["か"]
                            // and a segment with two outputs: the list becomes ["か","か"], then
                            // ["かう","かゔ"]; a one-output segment just extends every candidate.
                            for (int i = 0; i < newChar.Count; i++)
                            {
                                int start = i * (temporaryList.Count / newChar.Count);
                                int end = (i + 1) * (temporaryList.Count / newChar.Count);
                                for (int j = start; j < end; j++)
                                {
                                    temporaryList[j] += newChar[i];
                                }
                            }
                        }

                        currPos += step;
                        step = 1;
                    }
                }
            }

            // Plain path: no segment expansion was done, so the raw target is the only key tried.
            if (temporaryList == null)
            {
                if (LYQ.KJ().ToInt64() == JapaneseLayout)
                {
                    // Only Japanese input is normalized here; under other layouts the target is
                    // matched exactly as typed.
                    target = this.ChangeColl(target);
                }

                if (this.Entries.ContainsKey(target))
                {
                    // Sorts the stored list itself by descending Cost, so the order inside Entries
                    // changes as a side effect of lookup. Values repeated across entries are added
                    // once.
                    this.Entries[target].Sort((x, y) => { return y.Cost - x.Cost; });
                    foreach (OKQ entry in this.Entries[target])
                    {
                        if (!list.Contains(entry.Value))
                        {
                            list.Add(entry.Value);
                        }
                    }
                }
                else
                {
                    // Not found in dictionary: look for keys that start with the target
                    if (target.Length < 2)
                    {
                        return list;
                    }

                    this.FindHiraganaKanaCommaValue(target, list);
                }
            }
            else
            {
                // Each expanded candidate is normalized and tried as an exact key first; only a
                // miss leads to the prefix search, and results from all candidates accumulate in
                // one list.
                foreach (string str in temporaryList)
                {
                    string newStr = this.ChangeColl(str);
                    if (this.Entries.ContainsKey(newStr))
                    {
                        this.Entries[newStr].Sort((x, y) => { return y.Cost - x.Cost; });
                        foreach (OKQ entry in this.Entries[newStr])
                        {
                            if (!list.Contains(entry.Value))
                            {
                                list.Add(entry.Value);
                            }
                        }

                        continue;
                    }

                    // The length check is on the original target, and returning here ends the
                    // loop, so no later candidate is tried.
                    if (target.Length < 2)
                    {
                        return list;
                    }

                    this.FindHiraganaKanaCommaValue(newStr, list);
                }
            }

            return list;
        }

        /// <summary>
        /// Prefix search over the sorted keys: binary search finds any key that starts with target,
        /// the range is widened to the contiguous run of such keys, capped at ten keys, and their
        /// entries are merged and added by descending Cost. Nothing is added if no key has the
        /// prefix.
        /// </summary>
        private void FindHiraganaKanaCommaValue(string target, List<string> list)
        {
            string[] keys = new string[this.Entries.Count];
            keys = this.Entries.Keys.ToArray();
            int firstIndex = 0;
            int lastIndex = keys.Length - 1;
            Dictionary<string, List<OKQ>> foundEntries = null;
            // Relies on keys being in SortedDictionary order, which keeps all keys sharing a
            // prefix next to each other. With keys ["か","かい","かう","き"] and target "か", the middle
            // index 1 matches and the run widens to indices 0 through 2.
            while (lastIndex >= firstIndex)
            {
                int middleIndex = firstIndex + ((lastIndex - firstIndex) / 2);
                if (keys[middleIndex].StartsWith(target))
                {
                    int i = middleIndex - 1;
                    int j = middleIndex + 1;
                    while (i >= 0 && keys[i].StartsWith(target))
                    {
                        i--;
                    }

                    while (j < keys.Length && keys[j].StartsWith(target))
                    {
                        j++;
                    }

                    // The scans stop one past each end of the run, so i and j are stepped back
                    // onto the first and last matching keys.
                    i++;
                    j--;

                    // At most 10 keys
                    if (i + 9 < j)
                    {
                        j = i + 9;
                    }

                    foundEntries = new Dictionary<string, List<OKQ>>();
                    for (int k = i; k <= j; k++)
                    {
                        foundEntries.Add(keys[k], this.Entries[keys[k]]);
                    }

                    break;
                }

                // A miss moves the search window past the middle key in the direction the
                // comparison shows; both checks use the same comparison as the sort order.
                if (keys[middleIndex].CompareTo(target) > 0)
                {
                    lastIndex = middleIndex - 1;
                }

                if (keys[middleIndex].CompareTo(target) < 0)
                {
                    firstIndex = middleIndex + 1;
                }
            }

            if (foundEntries != null)
            {
                List<OKQ> entries = new List<OKQ>();
                foreach (List<OKQ> son in foundEntries.Values)
                {
                    entries.AddRange(son);
                }

                entries.Sort((x, y) => { return y.Cost - x.Cost; });
                foreach (OKQ entry in entries)
                {
                    if (!list.Contains(entry.Value))
                    {
                        list.Add(entry.Value);
                    }

                    // The limit counts values already in the list, including those from earlier
                    // candidates, so a list that already holds ten or more stops after the first
                    // entry considered.
                    if (list.Count >= 10)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the entries field; every dictionary access in this class goes through it.
        /// </summary>
        private SortedDictionary<string, List<OKQ>> Entries
        {
            get { return this.entries; }
            set { this.entries = value; }
        }

        /// <summary>
        /// Adds words from the specified file to the dictionary.
        /// </summary>
        /// <param name="dictFileName">Path of the dictionary file.</param>
        public void LoadDictionary(string dictFileName)
        {
            // Selects a file format by matching a regex against only the first character of the
            // trimmed first line; this one picks the four-column layout.
            Regex fourColumnFinder = new Regex(@"([\w\d]+)\t([\w\d]+)\t([\w\d]+)\t([\w\{D\}]+|超浚*)\t逄炒");
            // Checked before fourColumnFinder, so when both match, the five-column layout wins.
            Regex fiveColumnFinder = new Regex(@"總頑頑江[頑頑頑壕涼]");
            // Every failure, such as a missing or empty file or a number that does not parse, ends
            // loading silently; entries added before the failure stay in Entries.
            try
            {
                string[] lines = File.ReadAllLines(dictFileName);

                // Header-based format: lines before an "elm8" line are skipped, and each later
                // line must split on spaces or tabs into exactly reading, value and integer cost.
                if (lines[0].Trim().StartsWith("elm1"))
                {
                    bool readLines = false;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        if (line.StartsWith("elm1"))
                        {
                            continue;
                        }

                        if (line.StartsWith("elm8"))
                        {
                            readLines = true;
                            continue;
                        }

                        if (!readLines)
                        {
                            continue;
                        }

                        string[] words = line.Split(new char[] { ' ', '\t' });
                        // Lines with the wrong column count are skipped here, unlike the other
                        // formats, which stop reading the file at the first such line.
                        if (words.Length != 3)
                        {
                            continue;
                        }

                        words[0] = this.ChangeColl(words[0]);

                        if (!this.Entries.ContainsKey(words[0]))
                        {
                            this.Entries.Add(words[0], new List<OKQ>());
                        }

                        OKQ newEntry = new OKQ();
                        newEntry.Key = words[0];
                        newEntry.Value = words[1];
                        // Parsed with the current culture, unlike the three-column tab format,
                        // which uses the invariant culture.
                        newEntry.Cost = int.Parse(words[2]);
                        this.Entries[newEntry.Key].Add(newEntry);
                    }
                }
                else
                {
                    if (fiveColumnFinder.IsMatch(lines[0].Trim()[0].ToString()))
                    {
                        foreach (string line in lines)
                        {
                            string[] words = line.Split(new char[] { '\t' });
                            // Stops at the first line without exactly five tab-separated columns,
                            // keeping the lines already read.
                            if (words.Length != 5)
                            {
                                return;
                            }

                            // Keys are normalized through ChangeColl, as in the "elm" and
                            // four-column layouts.
                            OKQ newEntry = new OKQ()
                            {
                                Key = this.ChangeColl(words[0]),
                                Lid = int.Parse(words[1]),
                                Rid = int.Parse(words[2]),
                                Cost = int.Parse(words[3]),
                                Value = words[4]
                            };
                            if (!this.Entries.ContainsKey(newEntry.Key))
                            {
                                this.Entries[newEntry.Key] = new List<OKQ>();
                            }

                            this.Entries[newEntry.Key].Add(newEntry);
                        }
                    }
                    else
                    {
                        if (fourColumnFinder.IsMatch(lines[0].Trim()[0].ToString()))
                        {
                            foreach (string line in lines)
                            {
                                string[] words = line.Split(new char[] { ' ', '\t' });
                                // Columns are split on spaces or tabs; the first line without
                                // exactly four stops the rest of the file.
                                if (words.Length != 4)
                                {
                                    return;
                                }

                                OKQ newEntry = new OKQ();
                                // Here the reading is the fourth column and the displayed value
                                // the first.
                                newEntry.Key = this.ChangeColl(words[3]);
                                // Converts the decimal score to an integer cost by scaling and
                                // truncating, so "0.5" gives 50000 and "0.000004" gives 0; it is
                                // parsed with the invariant culture so the decimal point does not
                                // depend on locale.
                                newEntry.Cost = (int)(double.Parse(
                                    words[1], CultureInfo.InvariantCulture) * 100000);
                                newEntry.Value = words[0];

                                if (!this.Entries.ContainsKey(newEntry.Key))
                                {
                                    this.Entries[newEntry.Key] = new List<OKQ>();
                                }

                                this.Entries[newEntry.Key].Add(newEntry);
                            }
                        }
                        else
                        {
                            // Fallback when neither regex matches: tab-separated reading, value
                            // and integer cost, with the reading stored as read, without
                            // ChangeColl.
                            foreach (string line in lines)
                            {
                                string[] words = line.Split(new char[] { '\t' });
                                if (words.Length != 3)
                                {
                                    return;
                                }

                                OKQ newEntry = new OKQ();
                                newEntry.Key = words[0];
                                newEntry.Value = words[1];
                                newEntry.Cost = int.Parse(
                                    words[2], CultureInfo.InvariantCulture);

                                if (!this.Entries.ContainsKey(newEntry.Key))
                                {
                                    this.Entries[newEntry.Key] = new List<OKQ>();
                                }

                                this.Entries[newEntry.Key].Add(newEntry);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds words from the specified directory.
        /// </summary>
        /// <param name="directory">A directory to search for dictionary files.</param>
        public void LoadDictionaries(string directory)
        {
            // Loads each file directly in the directory, not in subdirectories, into the same
            // Entries, so readings repeated across files accumulate. Errors listing the directory
            // are not caught here, while errors inside a file are absorbed by LoadDictionary.
            DirectoryInfo di = new DirectoryInfo(directory);
            foreach (FileInfo fi in di.GetFiles())
            {
                this.LoadDictionary(fi.FullName);
            }
        }

        /// <summary>
        /// Fills romajiTable. Several values are built by adding 1 or 2 to the first character of
        /// an entry set earlier, so such an entry depends on the earlier entry's value, and
        /// reordering or changing that entry changes the derived one too. An entry with two outputs
        /// makes FindStrings produce one candidate per output.
        /// </summary>
        private void InitializeRomaJi()
        {
            this.romajiTable = new Dictionary<string, List<string>>();
            this.romajiTable["ぁ"] = new List<string> { "ぁ" };
            this.romajiTable["あ"] = new List<string> { "あ" };
            this.romajiTable["い"] = new List<string> { "い" };
            this.romajiTable["う"] = new List<string> { "う" };
            this.romajiTable["ぇ"] = new List<string> { "ぇ" };
            this.romajiTable["え"] = new List<string> { "え" };
            this.romajiTable["ぉ"] = new List<string> { "ぉ" };
            this.romajiTable["お"] = new List<string> { "お" };
            this.romajiTable["か"] = new List<string> { "か" };
            this.romajiTable["き"] = new List<string> { "き" };
            this.romajiTable["く"] = new List<string> { "く" };
            this.romajiTable["け"] = new List<string> { "け" };
            this.romajiTable["こ"] = new List<string> { "こ" };
            this.romajiTable["さ"] = new List<string> { "さ" };
            this.romajiTable["し"] = new List<string> { "し" };
            this.romajiTable["す"] = new List<string> { "す" };
            this.romajiTable["せ"] = new List<string> { "せ" };
            this.romajiTable["そ"] = new List<string> { "そ" };
            this.romajiTable["た"] = new List<string> { "た" };
            this.romajiTable["ち"] = new List<string> { "ち" };
            this.romajiTable["ぢ"] = new List<string> { "ぢ" };
            this.romajiTable["っ"] = new List<string> { "っ" };
            this.romajiTable["つ"] = new List<string> { "つ" };
            this.romajiTable["づ"] = new List<string> { "づ" };
            this.romajiTable["ヴ"] = new List<string> { "う", "ゔ" };
            this.romajiTable["ラ゛"] = new List<string> { "ラ", "ダ" };
            this.romajiTable["ア゛"] = new List<string> { "ア", "ヷ" };
            this.romajiTable["て"] = new List<string> { "て" };
            this.romajiTable["で"] = new List<string> { "で" };
            this.romajiTable["と"] = new List<string> { "と" };
            this.romajiTable["な"] = new List<string> { "な" };
            this.romajiTable["に"] = new List<string> { "に" };
            this.romajiTable["ぬ"] = new List<string> { "ぬ" };
            this.romajiTable["ね"] = new List<string> { "ね" };
            this.romajiTable["ヷ゛"] = new List<string> { "ヷ", "ヷ゛" };
            this.romajiTable["の"] = new List<string> { "の" };
            this.romajiTable["は"] = new List<string> { ((char)(this.romajiTable["の"][0][0] + 1)).ToString() };
            this.romajiTable["ひ"] = new List<string> { ((char)(this.romajiTable["の"][0][0] + 2)).ToString() };
            this.romajiTable["ふ"] = new List<string> { "ふ" };
            this.romajiTable["へ"] = new List<string> { "へ" };
            this.romajiTable["ほ"] = new List<string> { "ほ" };
            this.romajiTable["ば"] = new List<string> { "ば" };
            this.romajiTable["び"] = new List<string> { "び" };
            this.romajiTable["ぶ"] = new List<string> { "ぶ" };
            this.romajiTable["べ"] = new List<string> { "べ" };
            this.romajiTable["ぼ"] = new List<string> { "ぼ" };
            this.romajiTable["ぱ"] = new List<string> { "ぱ" };
            this.romajiTable["ぴ"] = new List<string> { ((char)(this.romajiTable["ぱ"][0][0] + 1)).ToString() };
            this.romajiTable["ぷ"] = new List<string> { ((char)(this.romajiTable["ぱ"][0][0] + 2)).ToString() };
            this.romajiTable["ぺ"] = new List<string> { "ぺ" };
            this.romajiTable["ぽ"] = new List<string> { ((char)(this.romajiTable["ぺ"][0][0] + 1)).ToString() };
            this.romajiTable["ヴぁ"] = new List<string> { ((char)(this.romajiTable["ぺ"][0][0] + 2)).ToString() };
            this.romajiTable["ヴぃ"] = new List<string> { "ぃ" };
            this.romajiTable["う゛ぃ"] = new List<string> { ((char)(this.romajiTable["ヴぃ"][0][0] + 1)).ToString() };
            this.romajiTable["ヴぇ"] = new List<string> { "ぇ" };
            this.romajiTable["ヴぉ"] = new List<string> { ((char)(this.romajiTable["ヴぇ"][0][0] + 1)).ToString() };
            this.romajiTable["く゛ぁ"] = new List<string> { "が" };
            this.romajiTable["く゛ぃ"] = new List<string> { "ぎ" };
            this.romajiTable["ぐ゛"] = new List<string> { ((char)(this.romajiTable["く゛ぃ"][0][0] + 1)).ToString(), "げ" };
            this.romajiTable["く゛ぇ"] = new List<string> { "げ" };
            this.romajiTable["く゛ぉ"] = new List<string> { "ご" };
            this.romajiTable["す゛ぁ"] = new List<string> { ((char)(this.romajiTable["く゛ぉ"][0][0] + 1)).ToString() };
            this.romajiTable["ん"] = new List<string> { "ん" };
            this.romajiTable["ヷ゛゛"] = new List<string> { "ヷ", "ヷ゛゛" };
            this.romajiTable["ラ゛゛"] = new List<string> { "ラ", "ラ゛゛" };
            this.romajiTable["う゛"] = new List<string> { "ゔ" };
            this.romajiTable["す゛ぃ"] = new List<string> { "じ" };
            this.romajiTable["す゛"] = new List<string> { ((char)(this.romajiTable["す゛ぃ"][0][0] + 1)).ToString() };
            this.romajiTable["す゛ぇ"] = new List<string> { "ぜ" };
            this.romajiTable["す゛ぉ"] = new List<string> { "ぞ" };
            this.romajiTable["と゛ぁ"] = new List<string> { ((char)(this.romajiTable["す゛ぉ"][0][0] + 1)).ToString() };
            this.romajiTable["と゛ぃ"] = new List<string> { "ぢ" };
            this.romajiTable["と゛"] = new List<string> { ((char)(this.romajiTable["と゛ぃ"][0][0] + 1)).ToString() };
            this.romajiTable["と゛ぇ"] = new List<string> { "で" };
            this.romajiTable["ふ゛ぁ"] = new List<string> { ((char)(this.romajiTable["と゛ぇ"][0][0] + 1)).ToString() };
            this.romajiTable["ふ゛ぃ"] = new List<string> { ((char)(this.romajiTable["と゛ぇ"][0][0] + 1)).ToString() };
            this.romajiTable["ふ゛"] = new List<string> { "ゔ" };
            this.romajiTable["ふ゛ぇ"] = new List<string> { ((char)(this.romajiTable["ふ゛"][0][0] + 1)).ToString() };
            this.romajiTable["ふ゛ぉ"] = new List<string> { ((char)(this.romajiTable["ふ゛"][0][0] + 2)).ToString() };
            this.romajiTable["は゛"] = new List<string> { "ば" };
            this.romajiTable["ひ゛"] = new List<string> { ((char)(this.romajiTable["は゛"][0][0] + 1)).ToString() };
            this.romajiTable["へ゛"] = new List<string> { "べ" };
            this.romajiTable["ほ゛"] = new List<string> { ((char)(this.romajiTable["へ゛"][0][0] + 1)).ToString() };
            this.romajiTable["は゜"] = new List<string> { "ぱ" };
            this.romajiTable["ダ゛゛"] = new List<string> { "ダ", "ダ゛゛" };
            this.romajiTable["ひ゜"] = new List<string> { "ぴ" };
            this.romajiTable["ふ゜"] = new List<string> { "ぷ" };
            this.romajiTable["へ゜"] = new List<string> { "ぺ" };
            this.romajiTable["ほ゜"] = new List<string> { ((char)(this.romajiTable["へ゜"][0][0] + 1)).ToString() };
            this.romajiTable["や"] = new List<string> { "や" };
            this.romajiTable["ゐ"] = new List<string> { ((char)(this.romajiTable["や"][0][0] + 1)).ToString() };
            this.romajiTable["ゅ"] = new List<string> { "ゅ" };
            this.romajiTable["ゆ"] = new List<string> { ((char)(this.romajiTable["ゅ"][0][0] + 1)).ToString() };
            this.romajiTable["ゑ"] = new List<string> { "ゑ" };
            this.romajiTable["ょ"] = new List<string> { ((char)(this.romajiTable["ゑ"][0][0] + 1)).ToString() };
            this.romajiTable["よ"] = new List<string> { "よ" };
            this.romajiTable["ゎ"] = new List<string> { ((char)(this.romajiTable["よ"][0][0] + 1)).ToString() };
            this.romajiTable["わ"] = new List<string> { ((char)(this.romajiTable["よ"][0][0] + 2)).ToString() };
            this.romajiTable["を"] = new List<string> { "を" };
            this.romajiTable["な゙"] = new List<string> { ((char)(this.romajiTable["を"][0][0] + 1)).ToString() };
            this.romajiTable["ら"] = new List<string> { "ら" };
            this.romajiTable["り"] = new List<string> { "り" };
            this.romajiTable["ア゛゛"] = new List<string> { "ア", "ア゛゛" };
            this.romajiTable["る"] = new List<string> { "る" };
            this.romajiTable["れ"] = new List<string> { "れ" };
            this.romajiTable["ろ"] = new List<string> { ((char)(this.romajiTable["と゛ぇ"][0][0] + 1)).ToString() };
            this.romajiTable["ヴ゛"] = new List<string> { ((char)(this.romajiTable["と゛ぇ"][0][0] + 1)).ToString() };
        }

        /// <summary>
        /// Fills the jamo index tables with the positions the Unicode Hangul syllable formula uses,
        /// and the combinations table read by GetKanjiForYomi.
        /// </summary>
        private void InitializeHangul()
        {
            this.initialJamo = new Dictionary<string, int>();
            this.medialJamo = new Dictionary<string, int>();
            this.finalJamo = new Dictionary<string, int>();
            this.combinations = new Dictionary<string, string>();

            // Leading consonants are numbered 0 through 18 in Unicode order; FindStrings
            // multiplies these indices by 588.
            this.initialJamo["ㄱ"] = 0;
            this.initialJamo["ㄲ"] = 1;
            this.initialJamo["ㄴ"] = 2;
            this.initialJamo["ㄷ"] = 3;
            this.initialJamo["ㄸ"] = 4;
            this.initialJamo["ㄹ"] = 5;
            this.initialJamo["ㅁ"] = 6;
            this.initialJamo["ㅂ"] = 7;
            this.initialJamo["ㅃ"] = 8;
            this.initialJamo["ㅅ"] = 9;
            this.initialJamo["ㅆ"] = 10;
            this.initialJamo["ㅇ"] = 11;
            this.initialJamo["ㅈ"] = 12;
            this.initialJamo["ㅉ"] = 13;
            this.initialJamo["ㅊ"] = 14;
            this.initialJamo["ㅋ"] = 15;
            this.initialJamo["ㅌ"] = 16;
            this.initialJamo["ㅍ"] = 17;
            this.initialJamo["ㅎ"] = 18;

            // Vowels are numbered 0 through 20 in Unicode order; FindStrings multiplies these
            // indices by 28.
            this.medialJamo["ㅏ"] = 0;
            this.medialJamo["ㅐ"] = 1;
            this.medialJamo["ㅑ"] = 2;
            this.medialJamo["ㅒ"] = 3;
            this.medialJamo["ㅓ"] = 4;
            this.medialJamo["ㅔ"] = 5;
            this.medialJamo["ㅕ"] = 6;
            this.medialJamo["ㅖ"] = 7;
            this.medialJamo["ㅗ"] = 8;
            this.medialJamo["ㅘ"] = 9;
            this.medialJamo["ㅙ"] = 10;
            this.medialJamo["ㅚ"] = 11;
            this.medialJamo["ㅛ"] = 12;
            this.medialJamo["ㅜ"] = 13;
            this.medialJamo["ㅝ"] = 14;
            this.medialJamo["ㅞ"] = 15;
            this.medialJamo["ㅟ"] = 16;
            this.medialJamo["ㅠ"] = 17;
            this.medialJamo["ㅡ"] = 18;
            this.medialJamo["ㅢ"] = 19;
            this.medialJamo["ㅣ"] = 20;

            // Trailing consonants start at 1 because index 0 is the syllable with no final
            // consonant.
            this.finalJamo["ㄱ"] = 1;
            this.finalJamo["ㄲ"] = 2;
            this.finalJamo["ㄳ"] = 3;
            this.finalJamo["ㄴ"] = 4;
            this.finalJamo["ㄵ"] = 5;
            this.finalJamo["ㄶ"] = 6;
            this.finalJamo["ㄷ"] = 7;
            this.finalJamo["ㄹ"] = 8;
            this.finalJamo["ㄺ"] = 9;
            this.finalJamo["ㄻ"] = 10;
            this.finalJamo["ㄼ"] = 11;
            this.finalJamo["ㄽ"] = 12;
            this.finalJamo["ㄾ"] = 13;
            this.finalJamo["ㄿ"] = 14;
            this.finalJamo["ㅀ"] = 15;
            this.finalJamo["ㅁ"] = 16;
            this.finalJamo["ㅂ"] = 17;
            this.finalJamo["ㅄ"] = 18;
            this.finalJamo["ㅅ"] = 19;
            this.finalJamo["ㅆ"] = 20;
            this.finalJamo["ㅇ"] = 21;
            this.finalJamo["ㅈ"] = 22;
            this.finalJamo["ㅊ"] = 23;
            this.finalJamo["ㅋ"] = 24;
            this.finalJamo["ㅌ"] = 25;
            this.finalJamo["ㅍ"] = 26;
            this.finalJamo["ㅎ"] = 27;

            // Each key maps to a single compound jamo; a kana without an entry here makes
            // GetKanjiForYomi return an empty string.
            this.combinations["が"] = "ㅘ";
            this.combinations["ぎ"] = "ㅙ";
            this.combinations["ぐ"] = "ㅚ";
            this.combinations["げ"] = "ㅝ";
            this.combinations["ご"] = "ㅞ";
            this.combinations["ざ"] = "ㅟ";
            this.combinations["じ"] = "ㅢ";
            this.combinations["ず"] = "ㄳ";
            this.combinations["ぜ"] = "ㄵ";
            this.combinations["ぞ"] = "ㄶ";
            this.combinations["だ"] = "ㄺ";
            this.combinations["ぢ"] = "ㄻ";
            this.combinations["づ"] = "ㄼ";
            this.combinations["で"] = "ㄽ";
            this.combinations["ど"] = "ㄾ";
            this.combinations["ば"] = "ㄿ";
            this.combinations["び"] = "ㅀ";
            this.combinations["ぶ"] = "ㅄ";
        }
    }
}
