/*
 * Predicts words from typed symbols using a dictionary of keyed entries, each with a surface value
 * and an integer Cost. LoadFile or LoadDirectory fills Entries, and GetWords answers queries from
 * it. Before most lookups, both loading and querying fold small Hiragana to full size through
 * ReplaceHiraganaModified. When ZTE.IB() returns 0x04120412, GetWords instead builds a single
 * character from the leadings, vowels and trailings tables. When it returns 0x04110411 and the
 * alternative layout is active, GetWords expands the input into candidate phrases through the
 * modified table, looking for exact keys first and then for sorted key prefixes.
 */
using IxvoTran.UI.Wpf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace A
{
    /// <summary>
    /// Implements a Japanese word predictor. The predictor operates with recognized Hiragana symbols.
    /// The prediction is made using a ranking mechanism.
    /// A dictionary is loaded and its entries are indexed by their keys.
    /// As the user enters more Hiragana symbols entries matching the input are found.
    /// At the end a list of replacement words is presented in order of ranking.
    /// </summary>
    internal class JapaneseWordPredictor
    {
        /// <summary>
        /// Gets or sets the dictionary entries.
        /// </summary>
        private SortedDictionary<string, List<LTE>> Entries { get; set; }

        /// <summary>
        /// Initializes a new instance of the JapaneseWordPredictor class.
        /// </summary>
        public JapaneseWordPredictor()
        {
            // Entries is sorted by key because FindMatching binary-searches the ordered key array.
            // The three table builders below don't depend on one another. All of them must run
            // before LoadFile or GetWords, since both call ReplaceHiraganaModified, which reads
            // modifiers.
            Entries = new SortedDictionary<string, List<LTE>>();
            MakeHiraganaModified();
            InitHashtables();
            InitModifiers();
        }

        /// <summary>
        /// Maps each small Hiragana form to its full-size form, so that keys and queries differing
        /// only in small versus full-size kana end up equal.
        /// </summary>
        Dictionary<char, char> modifiers;

        /// <summary>
        /// Creates a lookup that maps modified Hiragana symbols to their base symbols.
        /// </summary>
        private void InitModifiers()
        {
            modifiers = new Dictionary<char, char>();
            modifiers['ぁ'] = 'あ';
            modifiers['ぃ'] = 'い';
            modifiers['ぅ'] = 'う';
            modifiers['ぇ'] = 'え';
            modifiers['ぉ'] = 'お';
            modifiers['っ'] = 'つ';
            modifiers['ゃ'] = 'や';
            modifiers['ゅ'] = 'ゆ';
            modifiers['ょ'] = 'よ';
            modifiers['ゎ'] = 'わ';
        }

        /// <summary>
        /// Replaces modified symbols with their base variants.
        /// </summary>
        internal string ReplaceHiraganaModified(string value)
        {
            string result = "";
            // Characters missing from modifiers are copied unchanged, so "きょう" becomes "きよう" while
            // already full-size text stays the same. A null value throws on the foreach.
            foreach (char ch in value)
            {
                if (modifiers.ContainsKey(ch))
                    result += modifiers[ch];
                else
                    result += ch;
            }

            return result;
        }

        /// <summary>
        /// Returns a single Hiragana symbol from the specified character.
        /// </summary>
        public string GetHiraganaEntry(string c)
        {
            // Unknown keys return an empty string rather than throwing, and IsHiragana relies on
            // that result. A null key makes ContainsKey throw ArgumentNullException.
            if (hiraganas.ContainsKey(c))
                return hiraganas[c];
            else
                return "";
        }

        /// <summary>
        /// Checks whether the character specified is a Hiragana, or part of a Hiragana.
        /// </summary>
        internal bool IsHiragana (string i)
        {
            return GetHiraganaEntry(i) != "";
        }

        /// <summary>
        /// Returns a list of matching words for the string of symbols specified.
        /// </summary>
        internal List<string> GetWords(string typedPhrase)
        {
            List<string> result = new List<string>();
            // Null or empty input returns an empty list before any table is used.
            if (string.IsNullOrEmpty(typedPhrase))
                return result;

            // This check only guards the length test directly below. On a match with two or more
            // characters, the method always returns from this block. Single-character input falls
            // through to the code below.
            if (ZTE.IB().ToInt64() == 0x04120412)
            if (typedPhrase.Length >= 2)
            {
                // Composition needs a known leading first character and a known vowel second
                // character. A third character is optional, but when present it must be a known
                // trailing, or nothing is added.
                if (leadings.ContainsKey(typedPhrase[0].ToString()) &&
                    vowels.ContainsKey(typedPhrase[1].ToString()))
                {
                    if (typedPhrase.Length == 2 ||
                        trailings.ContainsKey(typedPhrase[2].ToString()))
                    {
                        // Leading index times 588 (21 vowels times 28 trailing slots) plus vowel
                        // index times 28 plus the trailing index, where 0 means no trailing, plus
                        // 44032. For example, leading 1, vowel 2 and no trailing give 588 + 56 + 0
                        // + 44032 = 44676, which ConvertFromUtf32 turns into a single character.
                        int unicode = leadings[typedPhrase[0].ToString()] * 588 +
                            vowels[typedPhrase[1].ToString()] * 28 +
                            (typedPhrase.Length == 2 ? 0 : trailings[typedPhrase[2].ToString()]) +
                            44032;
                        result.Add(char.ConvertFromUtf32(unicode));
                    }
                }
                // Returns even when composition failed, so for this gate two or more characters
                // never reach the dictionary search.
                return result;
            }

            // Remains null unless the segmentation branch runs, and the search below chooses its
            // path on that null.
            List<string> typedPhrases = null;
            if (ZTE.IB().ToInt64() == 0x04110411)
            if (KeyboardLayout.AlternativeLayout == 1)
            {
                typedPhrases = new List<string>();

                {
                    int i = 0;
                    int index = 1;
                    // Walks the input left to right. At each position it takes the shortest
                    // substring that is a key of modified, then advances past it. index is the
                    // segment length currently tried.
                    while (i < typedPhrase.Length)
                    {
                        String segment = i + index <= typedPhrase.Length ?
                            typedPhrase.Substring(i, index) : null;

                        if (index == 1)
                        {
                            // A one-character segment equal to KLE.P(133) is first extended to two
                            // characters, but only if the second character is one of a, o, u, e or
                            // i. Otherwise, or at the end of the input, it goes back to one
                            // character.
                            if (segment == KLE.P(133))
                            {
                                index += 1;
                                segment = i + index <= typedPhrase.Length ?
                                    typedPhrase.Substring(i, index) : null;
                                if (segment == null || (segment[1] != 'a' && segment[1] != 'o' && segment[1] != 'u' && segment[1] != 'e' && segment[1] != 'i'))
                                {
                                    index--;
                                    segment = i + index <= typedPhrase.Length ?
                                        typedPhrase.Substring(i, index) : null;
                                }
                            }
                        }

                        bool canSearch = false;
                        if (segment != null)
                        {
                            canSearch = true;

                            // Grows the segment one character at a time until it matches a key in
                            // modified. If the input ends first, canSearch turns false and the
                            // walk stops. Candidates built from the earlier segments are kept.
                            while (!modified.ContainsKey(segment))
                            {
                                index++;
                                if (i + index <= typedPhrase.Length)
                                {
                                    segment = typedPhrase.Substring(i, index);
                                }
                                else
                                {
                                    canSearch = false;
                                    break;
                                }
                            }
                        }

                        if (!canSearch)
                            break;

                        // The first segment seeds the candidate list with every variant listed for
                        // it.
                        if (typedPhrases.Count == 0)
                        {
                            List<string> values = modified[segment];
                            if (values.Count == 1)
                            {
                                typedPhrases.Add(values[0]);
                            }
                            else
                            {
                                for (int j = 0; j < values.Count; j++)
                                {
                                    typedPhrases.Add(values[j]);
                                }
                            }
                        }
                        else
                        {
                            List<string> values = modified[segment];
                            // With n variants, the existing candidates are copied n - 1 more
                            // times, so the list grows to count times n, keeping the original
                            // order in each block. For example, {A, B} with variants {x, y}
                            // becomes {A, B, A, B}.
                            if (values.Count > 1)
                            {
                                int count = typedPhrases.Count;
                                for (int j = 0; j < values.Count - 1; j++)
                                {
                                    for (int k = 0; k < count; k++)
                                    {
                                        typedPhrases.Add(typedPhrases[k]);
                                    }
                                }
                            }

                            for (int j = 0; j < values.Count; j++)
                            {
                                // Each block of size Count / n gets one variant appended.
                                // Continuing the example, indices 0 and 1 get x and indices 2 and
                                // 3 get y, giving {Ax, Bx, Ay, By}, the product of all segment
                                // variants.
                                for (int k = j * (typedPhrases.Count / values.Count),
                                    end = (j + 1) * (typedPhrases.Count / values.Count); k < end; k++)
                                {
                                    typedPhrases[k] += values[j];
                                }
                            }
                        }
                        // Skips past the consumed segment and resets to trying one character at
                        // the next position.
                        i += index;
                        index = 1;
                    }
                }
            }

            // This path runs when segmentation did not run. If segmentation ran but matched no
            // segment, the list is empty and the else branch returns nothing.
            if (typedPhrases == null)
            {
                // Folding here only happens under this gate. Otherwise the phrase is looked up
                // exactly as typed.
                if (ZTE.IB().ToInt64() == 0x04110411)
                    typedPhrase = ReplaceHiraganaModified(typedPhrase);
                if (Entries.ContainsKey(typedPhrase))
                {
                    // Sorts the stored list in place, highest Cost first, so Entries stays
                    // reordered after the call. Values already in result are skipped, so the first
                    // and highest-ranked occurrence is kept.
                    Entries[typedPhrase].Sort((a, b) => b.Cost - a.Cost);
                    foreach (LTE ce in Entries[typedPhrase])
                        if (!result.Contains(ce.Value))
                            result.Add(ce.Value);
                }
                else if (typedPhrase.Length >= 2)
                    FindMatching(typedPhrase, result);
            }
            else
            {
                // All candidates add to the same result list, so words from earlier candidates
                // come first. They also count toward FindMatching's limit of ten.
                foreach (var phrase in typedPhrases)
                {
                    var modPhrase = ReplaceHiraganaModified(phrase);
                    if (Entries.ContainsKey(modPhrase))
                    {
                        Entries[modPhrase].Sort((a, b) => b.Cost - a.Cost);
                        foreach (LTE e in Entries[modPhrase])
                            if (!result.Contains(e.Value))
                                result.Add(e.Value);
                    }
                    else
                    {
                        // The length test uses the original input, not the candidate. With a
                        // one-character input, the first candidate without an exact entry ends the
                        // search, and later candidates are not tried.
                        if (typedPhrase.Length >= 2)
                            FindMatching(modPhrase, result);
                        else
                            return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Binary-searches the sorted keys for any key beginning with typedPhrase, then widens to
        /// the contiguous run of such keys. At most the first ten keys of that run are used. Their
        /// entries are merged and sorted by Cost, highest first, and distinct values are appended
        /// until result holds ten items.
        /// </summary>
        private void FindMatching(string typedPhrase, List<string> result)
        {
            var resultKeys = new string[Entries.Count];
            // The key array is in SortedDictionary order, so keys sharing a prefix sit next to
            // each other. The binary search depends on that.
            resultKeys = Entries.Keys.ToArray();
            int first = 0;
            int last = resultKeys.Length - 1;
            Dictionary<string, List<LTE>> matching = null;
            // Stops at the first probe that has the prefix. If no probe does, first passes last
            // and matching stays null.
            while (last >= first)
            {
                int mid = first + (last - first) / 2;
                if (resultKeys[mid].StartsWith(typedPhrase))
                {
                    // Scans outward from the hit while keys still match, then moves both ends one
                    // step back inward. firstMatching and lastMatching then bound the run
                    // inclusively.
                    int firstMatching = mid - 1;
                    while (firstMatching >= 0 && resultKeys[firstMatching].StartsWith(typedPhrase))
                        firstMatching--;
                    int lastMatching = mid + 1;
                    while (lastMatching < resultKeys.Length && resultKeys[lastMatching].StartsWith(typedPhrase))
                        lastMatching++;
                    firstMatching++;
                    lastMatching--;

                    // Limits the run to ten keys. A run covering indices 5 to 20 is cut to 5 to
                    // 14.
                    if (firstMatching + 9 < lastMatching)
                    {
                        lastMatching = firstMatching + 9;
                    }

                    matching = new Dictionary<string, List<LTE>>();
                    for (int i = firstMatching; i <= lastMatching; i++)
                    {
                        matching.Add(resultKeys[i], Entries[resultKeys[i]]);
                    }

                    break;
                }

                // A key sorting after the phrase drops the upper half, and one sorting before it
                // drops the lower half. An equal key would already have matched StartsWith above.
                if (resultKeys[mid].CompareTo(typedPhrase) > 0)
                    last = mid - 1;

                if (resultKeys[mid].CompareTo(typedPhrase) < 0)
                    first = mid + 1;
            }

            if (matching != null)
            {
                var words = new List<LTE>();
                foreach (List<LTE> list in matching.Values)
                    words.AddRange(list);

                // Entries from all chosen keys are ranked together by Cost, highest first, not key
                // by key.
                words.Sort((a, b) => b.Cost - a.Cost);
                foreach (var w in words)
                {
                    if (!result.Contains(w.Value))
                        result.Add(w.Value);

                    // The check follows the add and counts items already in result, so a caller's
                    // list that already holds ten or more gets at most one new value here.
                    if (result.Count >= 10)
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the specified dictionary file.
        /// </summary>
        public void LoadFile(string fileName)
        {
            // xx   \tLID    \tRID    \tCost    \tSurface
            Regex rgxScore = new Regex(KLE.P(136));
            Regex rgxHira = new Regex(KLE.P(189));

            try
            {
                // The first line of the file picks the format. If it starts with KLE.P(218), the
                // file has sections. Otherwise the first character of the first line is tested
                // against rgxHira, then rgxScore, and anything else is read as plain tab-separated
                // triples. Any exception in this block is swallowed, including an empty file or an
                // empty first line. Entries added before the failure stay.
                string[] lines = File.ReadAllLines(fileName);
                if (lines[0].Trim().StartsWith(KLE.P(218)))
                {
                    bool scriptStarted = false;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        // In the sectioned format, lines starting with KLE.P(218) are always
                        // skipped, and lines before the first KLE.P(221) line are ignored.
                        if (line.StartsWith(KLE.P(218)))
                        {
                            continue;
                        }
                        if (line.StartsWith(KLE.P(221)) || scriptStarted)
                        {
                            if (line.StartsWith(KLE.P(221)))
                            {
                                scriptStarted = true;
                                continue;
                            }
                            // Splitting on both spaces and tabs turns repeated separators into
                            // empty fields. Those lines then fail the count check and are skipped,
                            // and loading continues.
                            var data = line.Split(new char[] { ' ', '\t', });
                            
                            if (data.Length == 3)
                            {
                                // Keys are folded here so they match the folded query in GetWords.
                                // Value is field 1 and Cost is field 2.
                                data[0] = ReplaceHiraganaModified(data[0]);
                                if (!Entries.ContainsKey(data[0]))
                                {
                                    Entries.Add(data[0], new List<LTE>());
                                }

                                var e = new LTE
                                {
                                    Key = data[0],
                                    Value = data[1],
                                    Cost = int.Parse(data[2])
                                };

                                Entries[e.Key].Add(e);
                            }
                        }
                    }
                }
                else
                if (rgxHira.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Tab-separated fields in the order shown in the header comment above: key,
                    // Lid, Rid, Cost and surface value. The key is folded.
                    foreach (string line in lines)
                    {
                        string[] data = line.Split(new char[] { '\t', });
                        // The first line with a different field count, even a trailing empty line,
                        // ends loading for this file. Earlier entries stay.
                        if (data.Length != 5)
                            return;

                        LTE e = new LTE()
                        {
                            Key = ReplaceHiraganaModified(data[0]),
                            Lid = int.Parse(data[1]),
                            Rid = int.Parse(data[2]),
                            Cost = int.Parse(data[3]),
                            Value = data[4]
                        };
                        if (!Entries.ContainsKey(e.Key))
                            Entries[e.Key] = new List<LTE>();
                        Entries[e.Key].Add(e);
                    }
                }
                else
                if (rgxScore.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Four fields split on spaces or tabs. Field 0 is the value, field 1 a decimal
                    // score and field 3 the key, which is folded.
                    foreach (string line in lines)
                    {
                        string[] data = line.Split(new char[] { ' ', '\t', });
                        if (data.Length != 4)
                            return;

                        LTE e = new LTE();
                        e.Key = ReplaceHiraganaModified(data[3]);
                        // The score is scaled by 100000 and truncated, so "0.25" gives Cost 25000.
                        // InvariantCulture keeps the dot as the decimal separator.
                        e.Cost = (int) (double.Parse(data[1],
                            CultureInfo.InvariantCulture)  * 100000);
                        e.Value = data[0];

                        if (!Entries.ContainsKey(e.Key))
                            Entries[e.Key] = new List<LTE>();
                        Entries[e.Key].Add(e);
                    }
                }
                else
                {
                    // Fallback format of key, value and integer cost, separated by tabs. Unlike
                    // the other formats, its keys are stored unfolded, so a key containing small
                    // kana cannot match a folded query.
                    foreach (string line in lines)
                    {
                        string[] data = line.Split(new char[] { '\t', });
                        if (data.Length != 3)
                            return;

                        LTE e = new LTE();
                        e.Key = data[0];
                        e.Value = data[1];
                        e.Cost = int.Parse(data[2],
                            CultureInfo.InvariantCulture);

                        if (!Entries.ContainsKey(e.Key))
                            Entries[e.Key] = new List<LTE>();
                        Entries[e.Key].Add(e);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads the dictionary files found in the specified folder.
        /// </summary>
        /// <param name="folder">Dictionary folder.</param>
        public void LoadDirectory(string folder)
        {
            // Loads only the top-level files of the folder, in the order GetFiles returns them.
            // Entries accumulate across files, so a key found in several files gathers all their
            // entries in one list.
            var directory = new DirectoryInfo(folder);
            var files = directory.GetFiles();
            foreach (var f in files)
            {
                LoadFile(f.FullName);
            }
        }

        /// <summary>
        /// Maps each input segment to the variants it can stand for. The segmentation loop in
        /// GetWords searches its keys, and it multiplies candidates when a key has more than one
        /// variant.
        /// </summary>
        private Dictionary<string, List<String>> modified;

        /// <summary>
        /// Character-to-index tables used by the composition arithmetic in GetWords. hiraganas maps
        /// a character to its single-symbol form for GetHiraganaEntry.
        /// </summary>
        private Dictionary<string, int> leadings;
        private Dictionary<string, int> vowels;
        private Dictionary<string, int> trailings;
        private Dictionary<string, string> hiraganas;

        /// <summary>
        /// Creates a lookup in which the keys are complete modified symbols, and the values are the different variations that may result.
        /// </summary>
        private void MakeHiraganaModified()
        {
            // Entries must stay in this order. Several lists are derived from an entry assigned
            // earlier, and moving one above its source makes the indexer throw
            // KeyNotFoundException.
            modified = new Dictionary<string, List<string>>();
            modified[KLE.P(244)] = new List<string>() { KLE.P(251), };
            modified[KLE.P(256)] = new List<string>() { KLE.P(263), };
            modified[KLE.P(268)] = new List<string>() { KLE.P(275), };
            modified[KLE.P(280)] = new List<string>() { KLE.P(287), };
            modified[KLE.P(292)] = new List<string>() { KLE.P(299), };
            modified[KLE.P(304)] = new List<string>() { KLE.P(311), };
            modified[KLE.P(316)] = new List<string>() { KLE.P(323), };
            modified[KLE.P(328)] = new List<string>() { KLE.P(335), };
            modified[KLE.P(340)] = new List<string>() { KLE.P(347), };
            modified[KLE.P(352)] = new List<string>() { KLE.P(359), };
            modified[KLE.P(364)] = new List<string>() { KLE.P(371), };
            modified[KLE.P(376)] = new List<string>() { KLE.P(383), };
            modified[KLE.P(388)] = new List<string>() { KLE.P(395), };
            modified[KLE.P(400)] = new List<string>() { KLE.P(407), };
            modified[KLE.P(412)] = new List<string>() { KLE.P(419), };
            modified[KLE.P(424)] = new List<string>() { KLE.P(431), };
            modified[KLE.P(436)] = new List<string>() { KLE.P(443), };
            modified[KLE.P(448)] = new List<string>() { KLE.P(455), };
            modified[KLE.P(460)] = new List<string>() { KLE.P(467), };
            modified[KLE.P(472)] = new List<string>() { KLE.P(479), };
            modified[KLE.P(484)] = new List<string>() { KLE.P(491), };
            modified[KLE.P(496)] = new List<string>() { KLE.P(503), };
            modified[KLE.P(508)] = new List<string>() { KLE.P(515), };
            modified[KLE.P(520)] = new List<string>() { KLE.P(527), };
            // Segments with two or three listed variants are the ones that multiply the candidate
            // count in GetWords.
            modified[KLE.P(532)] = new List<string>() { KLE.P(537), KLE.P(542), };
            modified[KLE.P(547)] = new List<string>() { KLE.P(552), KLE.P(557), };
            modified[KLE.P(562)] = new List<string>() { KLE.P(567), KLE.P(572), };
            modified[KLE.P(577)] = new List<string>() { KLE.P(584), };
            modified[KLE.P(589)] = new List<string>() { KLE.P(596), };
            modified[KLE.P(601)] = new List<string>() { KLE.P(608), };
            modified[KLE.P(613)] = new List<string>() { KLE.P(620), };
            modified[KLE.P(625)] = new List<string>() { KLE.P(632), };
            modified[KLE.P(637)] = new List<string>() { KLE.P(644), };
            modified[KLE.P(649)] = new List<string>() { KLE.P(654), };
            modified[KLE.P(657)] = new List<string>() { KLE.P(662), KLE.P(665), };

            modified[KLE.P(670)] = new List<string>() { KLE.P(675), };
            // Derived variants take the first character of the source entry's first variant and
            // add one or two to its code, so a source starting at code U gives siblings U + 1 and
            // U + 2.
            modified[KLE.P(678)] = new List<string>() { ((char)(modified[KLE.P(670)][0][0] + 1)).ToString(), };
            modified[KLE.P(683)] = new List<string>() { ((char)(modified[KLE.P(670)][0][0] + 2)).ToString(), };

            modified[KLE.P(688)] = new List<string>() { KLE.P(691), };
            modified[KLE.P(694)] = new List<string>() { KLE.P(697), };
            modified[KLE.P(700)] = new List<string>() { KLE.P(703), };
            modified[KLE.P(706)] = new List<string>() { KLE.P(709), };
            modified[KLE.P(712)] = new List<string>() { KLE.P(717), };
            modified[KLE.P(720)] = new List<string>() { KLE.P(725), };
            modified[KLE.P(728)] = new List<string>() { KLE.P(733), };
            modified[KLE.P(736)] = new List<string>() { KLE.P(741), };

            modified[KLE.P(744)] = new List<string>() { KLE.P(749), };
            modified[KLE.P(752)] = new List<string>() { ((char)(modified[KLE.P(744)][0][0] + 1)).ToString(), };
            modified[KLE.P(757)] = new List<string>() { ((char)(modified[KLE.P(744)][0][0] + 2)).ToString(), };

            modified[KLE.P(762)] = new List<string>() { KLE.P(767), };
            modified[KLE.P(770)] = new List<string>() { ((char)(modified[KLE.P(762)][0][0] + 1)).ToString(), };
            modified[KLE.P(775)] = new List<string>() { ((char)(modified[KLE.P(762)][0][0] + 2)).ToString(), };

            modified[KLE.P(780)] = new List<string>() { KLE.P(785), };
            modified[KLE.P(788)] = new List<string>() { ((char)(modified[KLE.P(780)][0][0] + 1)).ToString(), };

            modified[KLE.P(793)] = new List<string>() { KLE.P(798), };
            modified[KLE.P(801)] = new List<string>() { ((char)(modified[KLE.P(793)][0][0] + 1)).ToString(), };

            modified[KLE.P(806)] = new List<string>() { KLE.P(809), };

            modified[KLE.P(812)] = new List<string>() { KLE.P(817), };
            // This key has both a derived variant and KLE.P(825), and KLE.P(825) is also the only
            // variant of the next key.
            modified[KLE.P(820)] = new List<string>() { ((char)(modified[KLE.P(812)][0][0] + 1)).ToString(), KLE.P(825), };
            modified[KLE.P(828)] = new List<string>() { KLE.P(825), };

            modified[KLE.P(835)] = new List<string>() { KLE.P(840), };
            modified[KLE.P(843)] = new List<string>() { ((char)(modified[KLE.P(835)][0][0] + 1)).ToString(), };

            // This key is the string GetWords tests when deciding whether to try a two-character
            // segment.
            modified[KLE.P(133)] = new List<string>() { KLE.P(848), };
            modified[KLE.P(851)] = new List<string>() { KLE.P(856), KLE.P(859), };
            modified[KLE.P(864)] = new List<string>() { KLE.P(869), KLE.P(872), };
            modified[KLE.P(877)] = new List<string>() { KLE.P(882), };

            modified[KLE.P(885)] = new List<string>() { KLE.P(890), };
            modified[KLE.P(893)] = new List<string>() { ((char)(modified[KLE.P(885)][0][0] + 1)).ToString(), };

            modified[KLE.P(898)] = new List<string>() { KLE.P(903), };

            modified[KLE.P(906)] = new List<string>() { KLE.P(913), };
            modified[KLE.P(916)] = new List<string>() { ((char)(modified[KLE.P(906)][0][0] + 1)).ToString(), };

            modified[KLE.P(921)] = new List<string>() { KLE.P(926), };
            modified[KLE.P(929)] = new List<string>() { ((char)(modified[KLE.P(921)][0][0] + 1)).ToString(), };

            modified[KLE.P(934)] = new List<string>() { KLE.P(941), };
            modified[KLE.P(944)] = new List<string>() { ((char)(modified[KLE.P(934)][0][0] + 1)).ToString(), };
            modified[KLE.P(949)] = new List<string>() { ((char)(modified[KLE.P(934)][0][0] + 1)).ToString(), };

            modified[KLE.P(954)] = new List<string>() { KLE.P(959), };
            modified[KLE.P(962)] = new List<string>() { ((char)(modified[KLE.P(954)][0][0] + 1)).ToString(), };
            modified[KLE.P(967)] = new List<string>() { ((char)(modified[KLE.P(954)][0][0] + 2)).ToString(), };

            modified[KLE.P(972)] = new List<string>() { KLE.P(977), };
            modified[KLE.P(980)] = new List<string>() { ((char)(modified[KLE.P(972)][0][0] + 1)).ToString(), };

            modified[KLE.P(985)] = new List<string>() { KLE.P(990), };
            modified[KLE.P(993)] = new List<string>() { ((char)(modified[KLE.P(985)][0][0] + 1)).ToString(), };

            modified[KLE.P(998)] = new List<string>() { KLE.P(1003), };
            modified[KLE.P(1006)] = new List<string>() { KLE.P(1011), KLE.P(1014), };
            modified[KLE.P(1019)] = new List<string>() { KLE.P(1024), };
            modified[KLE.P(1027)] = new List<string>() { KLE.P(1032), };

            modified[KLE.P(1035)] = new List<string>() { KLE.P(1040), };
            modified[KLE.P(1043)] = new List<string>() { ((char)(modified[KLE.P(1035)][0][0] + 1)).ToString(), };

            modified[KLE.P(1048)] = new List<string>() { KLE.P(1055), };
            modified[KLE.P(1058)] = new List<string>() { ((char)(modified[KLE.P(1048)][0][0] + 1)).ToString(), };

            modified[KLE.P(1063)] = new List<string>() { KLE.P(1068), };
            modified[KLE.P(1071)] = new List<string>() { ((char)(modified[KLE.P(1063)][0][0] + 1)).ToString(), };

            modified[KLE.P(1076)] = new List<string>() { KLE.P(1081), };
            modified[KLE.P(1084)] = new List<string>() { ((char)(modified[KLE.P(1076)][0][0] + 1)).ToString(), };

            modified[KLE.P(1089)] = new List<string>() { KLE.P(1094), };
            modified[KLE.P(1097)] = new List<string>() { ((char)(modified[KLE.P(1089)][0][0] + 1)).ToString(), };
            modified[KLE.P(1102)] = new List<string>() { ((char)(modified[KLE.P(1089)][0][0] + 2)).ToString(), };

            modified[KLE.P(1107)] = new List<string>() { KLE.P(1112), };
            modified[KLE.P(1115)] = new List<string>() { ((char)(modified[KLE.P(1107)][0][0] + 1)).ToString(), };

            modified[KLE.P(1120)] = new List<string>() { KLE.P(1125), };
            modified[KLE.P(1128)] = new List<string>() { KLE.P(1133), };
            modified[KLE.P(1136)] = new List<string>() { KLE.P(1141), KLE.P(1144), };
            modified[KLE.P(1149)] = new List<string>() { KLE.P(1154), };
            modified[KLE.P(1157)] = new List<string>() { KLE.P(1162), };

            // These two keys, like the two entries at the third-row group, reuse the variant
            // derived from the entry at KLE.P(934).
            modified[KLE.P(1165)] = new List<string>() { ((char)(modified[KLE.P(934)][0][0] + 1)).ToString(), };
            modified[KLE.P(1172)] = new List<string>() { ((char)(modified[KLE.P(934)][0][0] + 1)).ToString(), };
        }

        /// <summary>
        /// Initializes the lookup tables that specify the possible segmentation of each symbol. The leadings are segmented with the vowels and trailings.
        /// </summary>
        private void InitHashtables()
        {
            // Clears and rebuilds all four tables, so calling it again discards earlier contents.
            leadings = new Dictionary<string, int>();
            vowels = new Dictionary<string, int>();
            trailings = new Dictionary<string, int>();
            hiraganas = new Dictionary<string, string>();

            // leading

            leadings[KLE.P(1179)] = 0;
            // Leading indices run from 0 to 18, giving 19 entries. An index is multiplied by 588
            // in GetWords.
            leadings[KLE.P(1182)] = 1;
            leadings[KLE.P(1185)] = 2;
            leadings[KLE.P(1188)] = 3;
            leadings[KLE.P(1191)] = 4;
            leadings[KLE.P(1194)] = 5;
            leadings[KLE.P(1197)] = 6;
            leadings[KLE.P(1200)] = 7;
            leadings[KLE.P(1203)] = 8;
            leadings[KLE.P(1206)] = 9;
            leadings[KLE.P(1209)] = 10;
            leadings[KLE.P(1212)] = 11;
            leadings[KLE.P(1215)] = 12;
            leadings[KLE.P(1218)] = 13;
            leadings[KLE.P(1221)] = 14;
            leadings[KLE.P(1224)] = 15;
            leadings[KLE.P(1227)] = 16;
            leadings[KLE.P(1230)] = 17;
            leadings[KLE.P(1233)] = 18;

            // vowel

            vowels[KLE.P(1236)] = 0;
            // Vowel indices run from 0 to 20, giving 21 entries. That count times 28 trailing
            // slots gives the 588 used for leadings.
            vowels[KLE.P(1239)] = 1;
            vowels[KLE.P(1242)] = 2;
            vowels[KLE.P(1245)] = 3;
            vowels[KLE.P(1248)] = 4;
            vowels[KLE.P(1251)] = 5;
            vowels[KLE.P(1254)] = 6;
            vowels[KLE.P(1257)] = 7;
            vowels[KLE.P(1260)] = 8;
            vowels[KLE.P(1263)] = 9;
            vowels[KLE.P(1266)] = 10;
            vowels[KLE.P(1269)] = 11;
            vowels[KLE.P(1272)] = 12;
            vowels[KLE.P(1275)] = 13;
            vowels[KLE.P(1278)] = 14;
            vowels[KLE.P(1281)] = 15;
            vowels[KLE.P(1284)] = 16;
            vowels[KLE.P(1287)] = 17;
            vowels[KLE.P(1290)] = 18;
            vowels[KLE.P(1293)] = 19;
            vowels[KLE.P(1296)] = 20;

            // trailing

            trailings[KLE.P(1179)] = 1;
            // Trailing indices run from 1 to 27, since GetWords uses 0 for no trailing. Several
            // keys here are the same strings as leading keys, so one character can fill either
            // role depending on its position.
            trailings[KLE.P(1182)] = 2;
            trailings[KLE.P(1299)] = 3;
            trailings[KLE.P(1185)] = 4;
            trailings[KLE.P(1302)] = 5;
            trailings[KLE.P(1305)] = 6;
            trailings[KLE.P(1188)] = 7;
            trailings[KLE.P(1194)] = 8;
            trailings[KLE.P(1308)] = 9;
            trailings[KLE.P(1311)] = 10;
            trailings[KLE.P(1314)] = 11;
            trailings[KLE.P(1317)] = 12;
            trailings[KLE.P(1320)] = 13;
            trailings[KLE.P(1323)] = 14;
            trailings[KLE.P(1326)] = 15;
            trailings[KLE.P(1197)] = 16;
            trailings[KLE.P(1200)] = 17;
            trailings[KLE.P(1329)] = 18;
            trailings[KLE.P(1206)] = 19;
            trailings[KLE.P(1209)] = 20;
            trailings[KLE.P(1212)] = 21;
            trailings[KLE.P(1215)] = 22;
            trailings[KLE.P(1221)] = 23;
            trailings[KLE.P(1224)] = 24;
            trailings[KLE.P(1227)] = 25;
            trailings[KLE.P(1230)] = 26;
            trailings[KLE.P(1233)] = 27;

            // Each value here is one of the strings used as keys in the vowels or trailings tables
            // above, so GetHiraganaEntry returns a single table symbol.
            hiraganas[KLE.P(1332)] = KLE.P(1263);
            hiraganas[KLE.P(1337)] = KLE.P(1266);
            hiraganas[KLE.P(1342)] = KLE.P(1269);
            hiraganas[KLE.P(1347)] = KLE.P(1278);
            hiraganas[KLE.P(1352)] = KLE.P(1281);
            hiraganas[KLE.P(1357)] = KLE.P(1284);
            hiraganas[KLE.P(1362)] = KLE.P(1293);
            hiraganas[KLE.P(1367)] = KLE.P(1299);
            hiraganas[KLE.P(1372)] = KLE.P(1302);
            hiraganas[KLE.P(1377)] = KLE.P(1305);
            hiraganas[KLE.P(1382)] = KLE.P(1308);
            hiraganas[KLE.P(1387)] = KLE.P(1311);
            hiraganas[KLE.P(1392)] = KLE.P(1314);
            hiraganas[KLE.P(1397)] = KLE.P(1317);
            hiraganas[KLE.P(1402)] = KLE.P(1320);
            hiraganas[KLE.P(1407)] = KLE.P(1323);
            hiraganas[KLE.P(1412)] = KLE.P(1326);
            hiraganas[KLE.P(1417)] = KLE.P(1329);
        }
    }
}
