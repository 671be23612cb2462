/*
 * Turns typed key sequences into word predictions for three input modes: Korean layout, Japanese
 * layout with an alternative romanized layout, and plain dictionary lookup. For Korean,
 * GetPredictions composes one Hangul syllable from lookup tables built in InitializeMaps. For the
 * alternative Japanese layout, it splits the key into tokens found in AlternativeMap and builds
 * every combination of their replacements. It then looks each candidate up in Entries, a sorted
 * dictionary filled by AddDictionary and LoadDictionaries, falling back to AutoFillKey's prefix
 * search when there is no exact hit. Readings are passed through RemapJapanese both when stored
 * and when looked up, so small kana and full-size kana match the same key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace IxvoTran.Keyboard
{
    /// <summary>
    /// Holds the lookup tables, built once by the constructor, and the loaded dictionary entries;
    /// callers must load dictionaries before GetPredictions can return anything beyond Korean
    /// syllables.
    /// </summary>
    class PredictionDictionary
    {
        /// <summary>
        /// Compared with the 64-bit value of the current keyboard layout in GetPredictions; the
        /// Korean branch is taken only on an exact match.
        /// </summary>
        private const long KoreanLayout = 0x04120412;
        private const long JapaneseLayout = 0x04110411;

        /// <summary>
        /// Maps a single-character string to its initial-consonant index 0..18, used as the leading
        /// term of the syllable formula in GetPredictions.
        /// </summary>
        private Dictionary<string, int> HangulChosungMap;
        /// <summary>
        /// Maps a single-character string to its vowel index 0..20; 21 vowels times 28 final slots
        /// gives the 588 stride used for the initial consonant.
        /// </summary>
        private Dictionary<string, int> HangulJungsungMap;
        /// <summary>
        /// Maps a single-character string to its final-consonant index 1..27; index 0 is not stored
        /// because it means no final and is used when the key has only two characters.
        /// </summary>
        private Dictionary<string, int> HangulJongsungMap;

        /// <summary>
        /// Maps a key to a combined value; every value is itself a key of the vowel or
        /// final-consonant map, so an assembled result can be fed back into syllable composition.
        /// </summary>
        private Dictionary<string, string> HangulAssembleMap;

        /// <summary>
        /// Maps a romanized token to one or more replacement strings; GetPredictions tokenizes keys
        /// against these keys and makes one candidate per combination of the listed replacements.
        /// </summary>
        private Dictionary<string, List<string>> AlternativeMap;

        /// <summary>
        /// Each small kana is mapped to its full-size form so that readings differing only in kana
        /// size share one dictionary key.
        /// </summary>
        private void InitializeJapaneseRemap()
        {
            JapaneseReplacements = new Dictionary<char, char>();
            JapaneseReplacements['ぁ'] = 'あ';
            JapaneseReplacements['ぃ'] = 'い';
            JapaneseReplacements['ぅ'] = 'う';
            JapaneseReplacements['ぇ'] = 'え';
            JapaneseReplacements['ぉ'] = 'お';
            JapaneseReplacements['っ'] = 'つ';
            JapaneseReplacements['ゃ'] = 'や';
            JapaneseReplacements['ゅ'] = 'ゆ';
            JapaneseReplacements['ょ'] = 'よ';
            JapaneseReplacements['ゎ'] = 'わ';
        }

        /// <summary>
        /// Copies the input one character at a time, swapping any character found in
        /// JapaneseReplacements; for example ちょっと becomes ちよつと. A null input throws on the Length
        /// access, and an empty input returns an empty string.
        /// </summary>
        internal string RemapJapanese(string input)
        {
            string result = "";
            string res = input;
            for (int i = 0; i < res.Length; i++)
            {
                char key = res[i];
                if (JapaneseReplacements.ContainsKey(key))
                    result += JapaneseReplacements[key];
                else
                    result += key;
            }

            return result;
        }

        /// <summary>
        /// Returns the assembled value, or an empty string when the key is absent; a null key
        /// throws from ContainsKey.
        /// </summary>
        public string DoAssemble(string key)
        {
            if (HangulAssembleMap.ContainsKey(key))
            {
                return HangulAssembleMap[key];
            }
            else
                return "";
        }

        /// <summary>
        /// True only when DoAssemble finds a mapping, since no stored value is empty.
        /// </summary>
        internal bool AreKeys(string key)
        {
            return DoAssemble(key) != "";
        }

        /// <summary>
        /// Built by InitializeJapaneseRemap; RemapJapanese, and therefore AddDictionary and
        /// GetPredictions, depend on it being initialized first.
        /// </summary>
        private Dictionary<char, char> JapaneseReplacements;

        /// <summary>
        /// Adds the offset to the first character's code and returns that one character; any later
        /// characters of the value are dropped, and an empty value throws.
        /// </summary>
        private static string ShiftChar(string value, int offset)
        {
            return ((char)(value[0] + offset)).ToString();
        }

        /// <summary>
        /// Entries are added in order because several of them derive their replacement by shifting
        /// the first character of an earlier entry's replacement by one or two; moving a derived
        /// line above its source makes the indexer throw KeyNotFoundException. A key assigned twice
        /// keeps its last list.
        /// </summary>
        private void InitializeAlternativeMap()
        {
            AlternativeMap = new Dictionary<string, List<string>>();

            AlternativeMap[StringTable.Get(255)] = new List<string>() { StringTable.Get(262) };
            AlternativeMap[StringTable.Get(267)] = new List<string>() { StringTable.Get(274) };
            AlternativeMap[StringTable.Get(279)] = new List<string>() { StringTable.Get(286) };
            AlternativeMap[StringTable.Get(291)] = new List<string>() { StringTable.Get(298) };
            AlternativeMap[StringTable.Get(303)] = new List<string>() { StringTable.Get(310) };
            AlternativeMap[StringTable.Get(315)] = new List<string>() { StringTable.Get(322) };
            AlternativeMap[StringTable.Get(327)] = new List<string>() { StringTable.Get(334) };
            AlternativeMap[StringTable.Get(339)] = new List<string>() { StringTable.Get(346) };
            AlternativeMap[StringTable.Get(351)] = new List<string>() { StringTable.Get(358) };
            AlternativeMap[StringTable.Get(363)] = new List<string>() { StringTable.Get(370) };
            AlternativeMap[StringTable.Get(375)] = new List<string>() { StringTable.Get(382) };
            AlternativeMap[StringTable.Get(387)] = new List<string>() { StringTable.Get(394) };
            AlternativeMap[StringTable.Get(399)] = new List<string>() { StringTable.Get(406) };
            AlternativeMap[StringTable.Get(411)] = new List<string>() { StringTable.Get(418) };
            AlternativeMap[StringTable.Get(423)] = new List<string>() { StringTable.Get(430) };
            AlternativeMap[StringTable.Get(435)] = new List<string>() { StringTable.Get(442) };
            AlternativeMap[StringTable.Get(447)] = new List<string>() { StringTable.Get(454) };
            AlternativeMap[StringTable.Get(459)] = new List<string>() { StringTable.Get(466) };
            AlternativeMap[StringTable.Get(471)] = new List<string>() { StringTable.Get(478) };
            AlternativeMap[StringTable.Get(483)] = new List<string>() { StringTable.Get(490) };
            AlternativeMap[StringTable.Get(495)] = new List<string>() { StringTable.Get(502) };
            AlternativeMap[StringTable.Get(507)] = new List<string>() { StringTable.Get(514) };
            AlternativeMap[StringTable.Get(519)] = new List<string>() { StringTable.Get(526) };
            AlternativeMap[StringTable.Get(531)] = new List<string>() { StringTable.Get(538) };
            // Entries with two replacements double the number of candidate strings in
            // GetPredictions each time their token appears.
            AlternativeMap[StringTable.Get(543)] = new List<string>() { StringTable.Get(548), StringTable.Get(553) };
            AlternativeMap[StringTable.Get(558)] = new List<string>() { StringTable.Get(563), StringTable.Get(568) };
            AlternativeMap[StringTable.Get(573)] = new List<string>() { StringTable.Get(578), StringTable.Get(583) };
            AlternativeMap[StringTable.Get(588)] = new List<string>() { StringTable.Get(595) };
            AlternativeMap[StringTable.Get(600)] = new List<string>() { StringTable.Get(607) };
            AlternativeMap[StringTable.Get(612)] = new List<string>() { StringTable.Get(619) };
            AlternativeMap[StringTable.Get(624)] = new List<string>() { StringTable.Get(631) };
            AlternativeMap[StringTable.Get(636)] = new List<string>() { StringTable.Get(643) };
            AlternativeMap[StringTable.Get(648)] = new List<string>() { StringTable.Get(655) };
            AlternativeMap[StringTable.Get(660)] = new List<string>() { StringTable.Get(665) };
            AlternativeMap[StringTable.Get(668)] = new List<string>() { StringTable.Get(673), StringTable.Get(676) };
            AlternativeMap[StringTable.Get(681)] = new List<string>() { StringTable.Get(686) };
            // Derived from the entry just above: one code point past its replacement, and the next
            // line two past.
            AlternativeMap[StringTable.Get(689)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(681)][0], 1) };
            AlternativeMap[StringTable.Get(694)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(681)][0], 2) };
            AlternativeMap[StringTable.Get(699)] = new List<string>() { StringTable.Get(702) };
            AlternativeMap[StringTable.Get(705)] = new List<string>() { StringTable.Get(708) };
            AlternativeMap[StringTable.Get(711)] = new List<string>() { StringTable.Get(714) };
            AlternativeMap[StringTable.Get(717)] = new List<string>() { StringTable.Get(720) };
            AlternativeMap[StringTable.Get(723)] = new List<string>() { StringTable.Get(728) };
            AlternativeMap[StringTable.Get(731)] = new List<string>() { StringTable.Get(736) };
            AlternativeMap[StringTable.Get(739)] = new List<string>() { StringTable.Get(744) };
            AlternativeMap[StringTable.Get(747)] = new List<string>() { StringTable.Get(752) };
            AlternativeMap[StringTable.Get(755)] = new List<string>() { StringTable.Get(760) };
            AlternativeMap[StringTable.Get(763)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(755)][0], 1) };
            AlternativeMap[StringTable.Get(768)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(755)][0], 2) };
            AlternativeMap[StringTable.Get(773)] = new List<string>() { StringTable.Get(778) };
            AlternativeMap[StringTable.Get(781)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(773)][0], 1) };
            AlternativeMap[StringTable.Get(786)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(773)][0], 2) };
            AlternativeMap[StringTable.Get(791)] = new List<string>() { StringTable.Get(796) };
            AlternativeMap[StringTable.Get(799)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(791)][0], 1) };
            AlternativeMap[StringTable.Get(804)] = new List<string>() { StringTable.Get(809) };
            AlternativeMap[StringTable.Get(812)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(804)][0], 1) };
            AlternativeMap[StringTable.Get(817)] = new List<string>() { StringTable.Get(820) };
            AlternativeMap[StringTable.Get(823)] = new List<string>() { StringTable.Get(828) };
            // Mixes a shifted replacement with a fixed string, so this token yields two
            // candidates.
            AlternativeMap[StringTable.Get(831)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(823)][0], 1), StringTable.Get(836) };
            AlternativeMap[StringTable.Get(839)] = new List<string>() { StringTable.Get(836) };
            AlternativeMap[StringTable.Get(846)] = new List<string>() { StringTable.Get(851) };
            AlternativeMap[StringTable.Get(854)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(846)][0], 1) };
            // The only literal key; GetPredictions treats a lone "e" specially, first trying the
            // two-character token formed with a following vowel letter.
            AlternativeMap["e"] = new List<string>() { StringTable.Get(859) };
            AlternativeMap[StringTable.Get(862)] = new List<string>() { StringTable.Get(867), StringTable.Get(870) };
            AlternativeMap[StringTable.Get(875)] = new List<string>() { StringTable.Get(880), StringTable.Get(883) };
            AlternativeMap[StringTable.Get(888)] = new List<string>() { StringTable.Get(893) };
            AlternativeMap[StringTable.Get(896)] = new List<string>() { StringTable.Get(901) };
            AlternativeMap[StringTable.Get(904)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(896)][0], 1) };
            AlternativeMap[StringTable.Get(909)] = new List<string>() { StringTable.Get(914) };
            AlternativeMap[StringTable.Get(917)] = new List<string>() { StringTable.Get(924) };
            AlternativeMap[StringTable.Get(927)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(917)][0], 1) };
            AlternativeMap[StringTable.Get(932)] = new List<string>() { StringTable.Get(937) };
            AlternativeMap[StringTable.Get(940)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(932)][0], 1) };
            AlternativeMap[StringTable.Get(945)] = new List<string>() { StringTable.Get(952) };
            AlternativeMap[StringTable.Get(955)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(945)][0], 1) };
            AlternativeMap[StringTable.Get(960)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(945)][0], 1) };
            AlternativeMap[StringTable.Get(965)] = new List<string>() { StringTable.Get(970) };
            AlternativeMap[StringTable.Get(973)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(965)][0], 1) };
            AlternativeMap[StringTable.Get(978)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(965)][0], 2) };
            AlternativeMap[StringTable.Get(983)] = new List<string>() { StringTable.Get(988) };
            AlternativeMap[StringTable.Get(991)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(983)][0], 1) };
            AlternativeMap[StringTable.Get(996)] = new List<string>() { StringTable.Get(1001) };
            AlternativeMap[StringTable.Get(1004)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(996)][0], 1) };
            AlternativeMap[StringTable.Get(1009)] = new List<string>() { StringTable.Get(1014) };
            AlternativeMap[StringTable.Get(1017)] = new List<string>() { StringTable.Get(1022), StringTable.Get(1025) };
            AlternativeMap[StringTable.Get(1030)] = new List<string>() { StringTable.Get(1035) };
            AlternativeMap[StringTable.Get(1038)] = new List<string>() { StringTable.Get(1043) };
            AlternativeMap[StringTable.Get(1046)] = new List<string>() { StringTable.Get(1051) };
            AlternativeMap[StringTable.Get(1054)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1046)][0], 1) };
            AlternativeMap[StringTable.Get(1059)] = new List<string>() { StringTable.Get(1066) };
            AlternativeMap[StringTable.Get(1069)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1059)][0], 1) };
            AlternativeMap[StringTable.Get(1074)] = new List<string>() { StringTable.Get(1079) };
            AlternativeMap[StringTable.Get(1082)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1074)][0], 1) };
            AlternativeMap[StringTable.Get(1087)] = new List<string>() { StringTable.Get(1092) };
            AlternativeMap[StringTable.Get(1095)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1087)][0], 1) };
            AlternativeMap[StringTable.Get(1100)] = new List<string>() { StringTable.Get(1105) };
            AlternativeMap[StringTable.Get(1108)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1100)][0], 1) };
            AlternativeMap[StringTable.Get(1113)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1100)][0], 2) };
            AlternativeMap[StringTable.Get(1118)] = new List<string>() { StringTable.Get(1123) };
            AlternativeMap[StringTable.Get(1126)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(1118)][0], 1) };
            AlternativeMap[StringTable.Get(1131)] = new List<string>() { StringTable.Get(1136) };
            AlternativeMap[StringTable.Get(1139)] = new List<string>() { StringTable.Get(1144) };
            AlternativeMap[StringTable.Get(1147)] = new List<string>() { StringTable.Get(1152), StringTable.Get(1155) };
            AlternativeMap[StringTable.Get(1160)] = new List<string>() { StringTable.Get(1165) };
            AlternativeMap[StringTable.Get(1168)] = new List<string>() { StringTable.Get(1173) };
            // These two keys reuse the replacement of the 945 entry shifted by one, the same value
            // its 955 and 960 entries get.
            AlternativeMap[StringTable.Get(1176)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(945)][0], 1) };
            AlternativeMap[StringTable.Get(1183)] = new List<string>() { ShiftChar(AlternativeMap[StringTable.Get(945)][0], 1) };
        }

        /// <summary>
        /// Builds all lookup tables eagerly; Entries starts empty and is filled only by
        /// AddDictionary or LoadDictionaries.
        /// </summary>
        public PredictionDictionary()
        {
            Entries = new SortedDictionary<string, List<PredictionEntry>>();

            InitializeAlternativeMap();

            InitializeMaps();

            InitializeJapaneseRemap();
        }

        /// <summary>
        /// Returns an empty list for a null or empty key. On the Korean layout it returns at most
        /// one composed syllable and never consults Entries. Otherwise it builds alternative
        /// candidates when the Japanese alternative layout is active, then collects distinct values
        /// from exact dictionary hits, highest Cost first, falling back to prefix completion.
        /// </summary>
        internal List<string> GetPredictions(string key)
        {
            List<string> predictions = new List<string>();

            if (string.IsNullOrEmpty(key))
                return predictions;

            List<string> alternative;

            // Keys shorter than two characters on the Korean layout skip this branch and fall
            // through to the dictionary lookup below.
            if (Platform.CurrentPlatform.GetKeyboardLayout().ToInt64() == KoreanLayout && key.Length >= 2)
            {
                // Only the first three characters are examined; a longer key composes from those
                // three and ignores the rest.
                if (HangulChosungMap.ContainsKey(key[0].ToString()) &&
                    HangulJungsungMap.ContainsKey(key[1].ToString()) &&
                    (key.Length == 2 || HangulJongsungMap.ContainsKey(key[2].ToString())))
                {
                    // A two-character key has no final consonant, so its slot is 0.
                    int jongsung = key.Length != 2 ? HangulJongsungMap[key[2].ToString()] : 0;
                    // Standard Unicode syllable composition starting at 44032 (U+AC00); for
                    // example indices 1, 2 and 4 give 1*588 + 2*28 + 4 + 44032 = 44680.
                    int code = HangulChosungMap[key[0].ToString()] * 588 +
                        HangulJungsungMap[key[1].ToString()] * 28 +
                        jongsung + 44032;
                    predictions.Add(char.ConvertFromUtf32(code));
                }
                // Returns here even when the characters did not match, so Korean-layout keys of
                // two or more characters never reach the dictionary.
                return predictions;
            }

            alternative = null;

            // Tokenizes the key left to right, taking at each position the shortest substring
            // present in AlternativeMap and extending it one character at a time until it matches.
            if (Platform.CurrentPlatform.GetKeyboardLayout().ToInt64() == JapaneseLayout)
                if (IxvoTran.UI.Wpf.KeyboardLayout.AlternativeLayout == 1)
                {
                    alternative = new List<string>();
                    int i = 0;
                    // Reset to 1 after each token, so every token search starts from a single
                    // character.
                    int valueLength = 1;
                    while (i < key.Length)
                    {
                        string val = null;
                        if (i + valueLength <= key.Length)
                            val = key.Substring(i, valueLength);
                        // A lone "e" is widened to two characters only when a next character
                        // exists and is one of the vowel letters a, o, u, e, i; otherwise it
                        // shrinks back to the one-character "e".
                        if (valueLength == 1 && val == "e")
                        {
                            valueLength++;
                            if (i + valueLength <= key.Length)
                                val = key.Substring(i, valueLength);
                            else
                                val = null;
                            if (val == null || val[1] != 'a' &&
                                val[1] != 'o' &&
                                val[1] != 'u' &&
                                val[1] != 'e' &&
                                val[1] != 'i')
                            {
                                valueLength--;
                                if (i + valueLength <= key.Length)
                                    val = key.Substring(i, valueLength);
                                else
                                    val = null;
                            }

                        }
                        // ok stays true only if some prefix starting at i is a map key; running
                        // past the end of the key without a match sets it false.
                        bool ok = false;
                        if (val != null)
                        {
                            ok = true;
                            while (!AlternativeMap.ContainsKey(val))
                            {
                                valueLength++;
                                if (i + valueLength <= key.Length)
                                {
                                    val = key.Substring(i, valueLength);
                                }
                                else
                                {
                                    ok = false;
                                    break;
                                }
                            }
                        }
                        // Tokenization stops at the first position with no matching prefix;
                        // candidates already built from the earlier tokens are still looked up
                        // below.
                        if (!ok)
                            break;
                        // The first token seeds the candidate list with all of its replacements.
                        if (alternative.Count == 0)
                        {
                            var m = AlternativeMap[val];
                            if (m.Count == 1)
                                alternative.Add(m[0]);
                            else
                            {
                                for (int j = 0; j < m.Count; j++)
                                {
                                    alternative.Add(m[j]);
                                }
                            }
                        }
                        else
                        {
                            var m = AlternativeMap[val];
                            // To append a token with n replacements, the existing list is repeated
                            // until it holds n blocks of its original size.
                            if (m.Count > 1)
                            {
                                var alCount = alternative.Count;
                                for (int j = 0; j < m.Count - 1; j++)
                                {
                                    for (int k = 0; k < alCount; k++)
                                    {
                                        alternative.Add(alternative[k]);
                                    }
                                }
                            }

                            // Appends the j-th replacement to every string in block j; for example
                            // [A, B] with replacements [x, y] is duplicated to [A, B, A, B] and
                            // becomes [Ax, Bx, Ay, By], the full cross product.
                            for (int j = 0; j < m.Count; j++)
                            {
                                for (int k = (j) * (alternative.Count / m.Count),
                                    l = (j + 1) * (alternative.Count / m.Count);
                                    k < l;
                                    k++)
                                {
                                    alternative[k] += m[j];
                                }
                            }
                        }
                        // Advances past the matched token; its length is whatever the extension
                        // loop settled on.
                        i += valueLength;
                        valueLength = 1;
                    }
                }

            // Taken when not on the Japanese alternative layout; on the Japanese layout the typed
            // key is remapped so it matches keys stored by AddDictionary.
            if (alternative == null)
            {
                if (Platform.CurrentPlatform.GetKeyboardLayout().ToInt64() == JapaneseLayout)
                    key = RemapJapanese(key);

                if (Entries.ContainsKey(key))
                {
                    // Sorts the stored list in place, highest Cost first, so later lookups see it
                    // already ordered.
                    Entries[key].Sort((x, y) => y.Cost - x.Cost);
                    foreach (var entry in Entries[key])
                    {
                        if (!predictions.Contains(entry.Value))
                            predictions.Add(entry.Value);
                    }
                }
                else
                {
                    // Single-character keys with no exact hit return nothing rather than running a
                    // prefix search.
                    if (key.Length < 2)
                        return predictions;

                    AutoFillKey(key, predictions);
                }
            }
            else
            {
                // Candidates are processed in list order, so predictions from earlier combinations
                // appear first.
                foreach (string alt in alternative)
                {
                    string alternativeRemapped = RemapJapanese(alt);
                    if (Entries.ContainsKey(alternativeRemapped))
                    {
                        Entries[alternativeRemapped].Sort((x, y) => y.Cost - x.Cost);
                        foreach (var entry in Entries[alternativeRemapped])
                        {
                            if (!predictions.Contains(entry.Value))
                                predictions.Add(entry.Value);
                        }
                        // An exact hit skips prefix completion for this candidate only.
                        continue;
                    }
                    // A one-character key ends the whole loop at the first candidate without an
                    // exact hit, dropping later candidates.
                    if (key.Length < 2)
                        return predictions;
                    // Each call adds to the same list; once it holds ten or more, later calls can
                    // add at most one value each.
                    AutoFillKey(alternativeRemapped, predictions);
                }
            }

            return predictions;
        }

        /// <summary>
        /// Binary-searches the sorted keys for any key that begins with the given prefix, widens to
        /// the contiguous run of such keys, keeps the first ten of that run, and adds their
        /// distinct values to the list in descending Cost until it holds ten.
        /// </summary>
        private void AutoFillKey(string key, List<string> prediction)
        {
            string[] keys = new string[Entries.Count];
            // Taking the keys in SortedDictionary order is what makes the binary search valid;
            // both that order and CompareTo use the default culture-aware string comparison.
            keys = Entries.Keys.ToArray();
            int left = 0;
            int right = keys.Length - 1;
            Dictionary<string, List<PredictionEntry>> output = null;
            // Ends with no output when no key has the prefix, in which case nothing is added.
            while (right >= left)
            {
                int mid = left + (right - left) / 2;

                // If the element is present at the middle itself
                if (keys[mid].StartsWith(key))
                {
                    // Keys sharing a prefix sit next to each other in sorted order, so scanning
                    // outward from any match finds the whole run; the ++ and -- after the scans
                    // undo the one step taken past each boundary.
                    int start = mid - 1;
                    int end = mid + 1;
                    while (start >= 0 && keys[start].StartsWith(key))
                        start--;
                    while (end < keys.Length && keys[end].StartsWith(key))
                        end++;
                    start++;
                    end--;
                    // Caps the range at ten keys; for example a run from index 3 to 20 is cut to
                    // 3..12.
                    if (start + 9 < end)
                    {
                        end = start + 9;
                    }
                    output = new Dictionary<string, List<PredictionEntry>>();
                    for (int i = start; i <= end; i++)
                    {
                        output.Add(keys[i], Entries[keys[i]]);
                    }
                    break;
                }
                // Check if element is present in left half
                else if (keys[mid].CompareTo(key) > 0)
                    right = mid - 1;

                // If element is present in right half
                else if (keys[mid].CompareTo(key) < 0)
                    left = mid + 1;
            }
            // Entries from all selected keys are merged before sorting, so ranking is by Cost
            // across keys rather than by key order.
            if (output != null)
            {
                var values = new List<PredictionEntry>();
                foreach (var matched in output.Values)
                {
                    values.AddRange(matched);
                }

                values.Sort((x, y) => y.Cost - x.Cost);
                foreach (var e in values)
                {
                    if (!prediction.Contains(e.Value))
                        prediction.Add(e.Value);
                    // Checked after each add, so the list can exceed ten by one when it already
                    // held ten on entry.
                    if (prediction.Count >= 10)
                        return;
                }
            }
        }

        /// <summary>
        /// Keyed by reading in sorted order; each key collects every entry loaded for it, across
        /// all files, including duplicates.
        /// </summary>
        private SortedDictionary<string, List<PredictionEntry>> Entries { get; set; }

        /// <summary>
        /// Chooses one of four line formats from the first line: a ';' header, a first character
        /// matching the hiragana pattern, a first character that is not a digit or '%', or anything
        /// else. All exceptions are swallowed, so an empty file, an empty first line or an
        /// unparsable number ends loading silently, keeping entries already added.
        /// </summary>
        public void AddDictionary(string filename)
        {
            // Matches any single character except ASCII digits, full-width digits and '%'.
            Regex kanjiRegex = new Regex(@"[^0-9０-９%]");
            // Applied to a single character, it matches when that character is hiragana or one of
            // the listed symbols.
            Regex hiraganaRegex = new Regex(@"^[\p{IsHiragana}。〜°○◎◯]+$");

            try
            {
                string[] lines = File.ReadAllLines(filename);

                // Format one: lines before the first line starting with ";;" are ignored, lines
                // starting with a single ';' are always skipped, and after that marker each
                // remaining line is read as reading, value and cost.
                if (lines[0].Trim().StartsWith(";"))
                {
                    bool doubleColon = false;

                    for (int i = 0; i < lines.Length; i++)
                    {
                        string Text = lines[i].Trim();
                        // Lets through lines that do not start with ';' and the ";;" marker lines,
                        // while skipping single ';' comment lines.
                        if (!Text.StartsWith(";") || Text.StartsWith(";;"))
                        {
                            if (Text.StartsWith(";;") || doubleColon)
                            {
                                if (Text.StartsWith(";;"))
                                    doubleColon = true;

                                else
                                {
                                    var splitted = Text.Split(' ', '\t');
                                    // Lines that do not split into exactly three space- or
                                    // tab-separated fields, including blank lines, are skipped
                                    // rather than ending the load.
                                    if (splitted.Length == 3)
                                    {
                                        splitted[0] = RemapJapanese(splitted[0]);
                                        if (!Entries.ContainsKey(splitted[0]))
                                            Entries.Add(splitted[0], new List<PredictionEntry>());
                                        PredictionEntry newDictEntry = new PredictionEntry();
                                        newDictEntry.Key = splitted[0];
                                        newDictEntry.Value = splitted[1];
                                        // Parsed with the current culture, unlike the fourth
                                        // format, which passes InvariantCulture.
                                        newDictEntry.Cost = int.Parse(splitted[2]);
                                        Entries[newDictEntry.Key].Add(newDictEntry);
                                    }
                                }
                            }
                        }
                    }
                }

                else if (hiraganaRegex.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Format two, tested before the non-digit check because hiragana also matches
                    // that wider pattern: tab-separated reading, Lid, Rid, cost and value.
                    foreach (string Text in lines)
                    {
                        var splitted = Text.Split('\t');

                        // A line without exactly five fields ends the load for this file; earlier
                        // lines stay in Entries.
                        if (splitted.Length != 5)
                            return;

                        var newDictEntry = new PredictionEntry()
                        {
                            Key = RemapJapanese(splitted[0]),
                            Lid = int.Parse(splitted[1]),
                            Rid = int.Parse(splitted[2]),
                            Cost = int.Parse(splitted[3]),
                            Value = splitted[4]
                        };

                        if (!Entries.ContainsKey(newDictEntry.Key))
                            Entries[newDictEntry.Key] = new List<PredictionEntry>();
                        Entries[newDictEntry.Key].Add(newDictEntry);
                    }
                }
                else if (kanjiRegex.IsMatch(lines[0].Trim()[0].ToString()))
                {
                    // Format three: space- or tab-separated value, decimal score, an unused third
                    // field and reading; any line without four fields ends the load.
                    foreach (string Text in lines)
                    {
                        var splitted = Text.Split(' ', '\t');

                        if (splitted.Length != 4)
                            return;

                        var Res = new PredictionEntry();
                        Res.Key = RemapJapanese(splitted[3]);
                        // The score becomes an integer cost by scaling; for example 0.5 gives
                        // 50000 and 0.000012 truncates to 1.
                        Res.Cost = (int)(double.Parse(splitted[1], CultureInfo.InvariantCulture) * 100000);
                        Res.Value = splitted[0];

                        if (!Entries.ContainsKey(Res.Key))
                            Entries[Res.Key] = new List<PredictionEntry>();
                        Entries[Res.Key].Add(Res);
                    }
                }
                else
                {
                    // Format four, reached when the first character is a digit or '%':
                    // tab-separated reading, value and integer cost, with the reading stored
                    // without kana remapping.
                    foreach (string Text in lines)
                    {
                        var splitted = Text.Split('\t');

                        if (splitted.Length != 3)
                            return;

                        var newDictEntry = new PredictionEntry();
                        newDictEntry.Key = splitted[0];
                        newDictEntry.Value = splitted[1];
                        newDictEntry.Cost = int.Parse(splitted[2], CultureInfo.InvariantCulture);

                        if (!Entries.ContainsKey(newDictEntry.Key))
                            Entries[newDictEntry.Key] = new List<PredictionEntry>();
                        Entries[newDictEntry.Key].Add(newDictEntry);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads every file directly in the directory, not in subdirectories, in the order GetFiles
        /// returns them; a missing directory throws from GetFiles, which is not caught here.
        /// </summary>
        public void LoadDictionaries(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);
            var files = directory.GetFiles();
            foreach (var file in files)
            {
                AddDictionary(file.FullName);
            }
        }

        /// <summary>
        /// Fills the three Hangul index tables and the assemble table; the indices must stay in
        /// Unicode composition order because GetPredictions combines them arithmetically.
        /// </summary>
        private void InitializeMaps()
        {
            HangulChosungMap = new Dictionary<string, int>();
            HangulJungsungMap = new Dictionary<string, int>();
            HangulJongsungMap = new Dictionary<string, int>();
            HangulAssembleMap = new Dictionary<string, string>();

            // Nineteen initial consonants, indices 0 to 18.
            HangulChosungMap[StringTable.Get(1190)] = 0;
            HangulChosungMap[StringTable.Get(1193)] = 1;
            HangulChosungMap[StringTable.Get(1196)] = 2;
            HangulChosungMap[StringTable.Get(1199)] = 3;
            HangulChosungMap[StringTable.Get(1202)] = 4;
            HangulChosungMap[StringTable.Get(1205)] = 5;
            HangulChosungMap[StringTable.Get(1208)] = 6;
            HangulChosungMap[StringTable.Get(1211)] = 7;
            HangulChosungMap[StringTable.Get(1214)] = 8;
            HangulChosungMap[StringTable.Get(1217)] = 9;
            HangulChosungMap[StringTable.Get(1220)] = 10;
            HangulChosungMap[StringTable.Get(1223)] = 11;
            HangulChosungMap[StringTable.Get(1226)] = 12;
            HangulChosungMap[StringTable.Get(1229)] = 13;
            HangulChosungMap[StringTable.Get(1232)] = 14;
            HangulChosungMap[StringTable.Get(1235)] = 15;
            HangulChosungMap[StringTable.Get(1238)] = 16;
            HangulChosungMap[StringTable.Get(1241)] = 17;
            HangulChosungMap[StringTable.Get(1244)] = 18;

            // Twenty-one vowels, indices 0 to 20.
            HangulJungsungMap[StringTable.Get(1247)] = 0;
            HangulJungsungMap[StringTable.Get(1250)] = 1;
            HangulJungsungMap[StringTable.Get(1253)] = 2;
            HangulJungsungMap[StringTable.Get(1256)] = 3;
            HangulJungsungMap[StringTable.Get(1259)] = 4;
            HangulJungsungMap[StringTable.Get(1262)] = 5;
            HangulJungsungMap[StringTable.Get(1265)] = 6;
            HangulJungsungMap[StringTable.Get(1268)] = 7;
            HangulJungsungMap[StringTable.Get(1271)] = 8;
            HangulJungsungMap[StringTable.Get(1274)] = 9;
            HangulJungsungMap[StringTable.Get(1277)] = 10;
            HangulJungsungMap[StringTable.Get(1280)] = 11;
            HangulJungsungMap[StringTable.Get(1283)] = 12;
            HangulJungsungMap[StringTable.Get(1286)] = 13;
            HangulJungsungMap[StringTable.Get(1289)] = 14;
            HangulJungsungMap[StringTable.Get(1292)] = 15;
            HangulJungsungMap[StringTable.Get(1295)] = 16;
            HangulJungsungMap[StringTable.Get(1298)] = 17;
            HangulJungsungMap[StringTable.Get(1301)] = 18;
            HangulJungsungMap[StringTable.Get(1304)] = 19;
            HangulJungsungMap[StringTable.Get(1307)] = 20;

            // Twenty-seven finals, indices 1 to 27; several keys reuse initial-consonant strings,
            // so one character can serve as both an initial and a final.
            HangulJongsungMap[StringTable.Get(1190)] = 1;
            HangulJongsungMap[StringTable.Get(1193)] = 2;
            HangulJongsungMap[StringTable.Get(1310)] = 3;
            HangulJongsungMap[StringTable.Get(1196)] = 4;
            HangulJongsungMap[StringTable.Get(1313)] = 5;
            HangulJongsungMap[StringTable.Get(1316)] = 6;
            HangulJongsungMap[StringTable.Get(1199)] = 7;
            HangulJongsungMap[StringTable.Get(1205)] = 8;
            HangulJongsungMap[StringTable.Get(1319)] = 9;
            HangulJongsungMap[StringTable.Get(1322)] = 10;
            HangulJongsungMap[StringTable.Get(1325)] = 11;
            HangulJongsungMap[StringTable.Get(1328)] = 12;
            HangulJongsungMap[StringTable.Get(1331)] = 13;
            HangulJongsungMap[StringTable.Get(1334)] = 14;
            HangulJongsungMap[StringTable.Get(1337)] = 15;
            HangulJongsungMap[StringTable.Get(1208)] = 16;
            HangulJongsungMap[StringTable.Get(1211)] = 17;
            HangulJongsungMap[StringTable.Get(1340)] = 18;
            HangulJongsungMap[StringTable.Get(1217)] = 19;
            HangulJongsungMap[StringTable.Get(1220)] = 20;
            HangulJongsungMap[StringTable.Get(1223)] = 21;
            HangulJongsungMap[StringTable.Get(1226)] = 22;
            HangulJongsungMap[StringTable.Get(1232)] = 23;
            HangulJongsungMap[StringTable.Get(1235)] = 24;
            HangulJongsungMap[StringTable.Get(1238)] = 25;
            HangulJongsungMap[StringTable.Get(1241)] = 26;
            HangulJongsungMap[StringTable.Get(1244)] = 27;

            // Eighteen entries; the first seven yield vowel-map keys and the remaining eleven
            // yield final-consonant-map keys.
            HangulAssembleMap[StringTable.Get(1343)] = StringTable.Get(1274);
            HangulAssembleMap[StringTable.Get(1348)] = StringTable.Get(1277);
            HangulAssembleMap[StringTable.Get(1353)] = StringTable.Get(1280);
            HangulAssembleMap[StringTable.Get(1358)] = StringTable.Get(1289);
            HangulAssembleMap[StringTable.Get(1363)] = StringTable.Get(1292);
            HangulAssembleMap[StringTable.Get(1368)] = StringTable.Get(1295);
            HangulAssembleMap[StringTable.Get(1373)] = StringTable.Get(1304);
            HangulAssembleMap[StringTable.Get(1378)] = StringTable.Get(1310);
            HangulAssembleMap[StringTable.Get(1383)] = StringTable.Get(1313);
            HangulAssembleMap[StringTable.Get(1388)] = StringTable.Get(1316);
            HangulAssembleMap[StringTable.Get(1393)] = StringTable.Get(1319);
            HangulAssembleMap[StringTable.Get(1398)] = StringTable.Get(1322);
            HangulAssembleMap[StringTable.Get(1403)] = StringTable.Get(1325);
            HangulAssembleMap[StringTable.Get(1408)] = StringTable.Get(1328);
            HangulAssembleMap[StringTable.Get(1413)] = StringTable.Get(1331);
            HangulAssembleMap[StringTable.Get(1418)] = StringTable.Get(1334);
            HangulAssembleMap[StringTable.Get(1423)] = StringTable.Get(1337);
            HangulAssembleMap[StringTable.Get(1428)] = StringTable.Get(1340);
        }
    }
}
