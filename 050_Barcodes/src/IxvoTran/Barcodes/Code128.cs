/*
 * Converts an ASCII string into Code 128 symbol values: a start code, then data values, then a
 * weighted checksum and the stop code. Encode walks the bytes once. Runs of four or more digits,
 * trimmed to an even count, go to EncodeDigits for set C. Every other byte goes to the
 * two-argument EncodeChar, which puts a switch or shift value first when the byte is not in the
 * active set. The currentSet field carries the active set between these calls and is reset at the
 * start of each Encode.
 */
namespace IxvoTran.Barcodes
{
    /// <summary>
    /// Flags let SetsIncluding report a byte that is valid in both A and B as one value, which
    /// CharInCodeset tests with a bitwise AND.
    /// </summary>
    [System.Flags]
    internal enum CodeSet
    {
        CodeA = 1,
        CodeB = 2,
        CodeC = 4
    }

    internal class Code128
    {
        private CodeSet currentSet = CodeSet.CodeC;
        private const int ShiftCode = 98;
        private const int SwitchC = 99;
        private const int SwitchA = 101;
        private const int SwitchB = 100;
        private const int StartA = 103;
        private const int StartB = 104;
        private const int StartC = 105;
        private const int StopCode = 106;

        public int[] GetCodePoints(string code)
        {
            return Encode(code);
        }

        /// <summary>
        /// Returns the length of the run of ASCII digits (48 to 57) starting at startPos, or 0 when
        /// that byte is not a digit.
        /// </summary>
        private int CountDigits(byte[] data, int startPos)
        {
            int count = 0;

            for (int k = startPos; k < data.Length; k++)
            {
                if (data[k] < 48 || data[k] > 57)
                    break;

                count++;
            }

            return count;
        }

        private int[] Encode(string content)
        {
            var data = System.Text.Encoding.ASCII.GetBytes(content);
            var codes = new System.Collections.Generic.List<int>(data.Length + 3);

            currentSet = CodeSet.CodeC;

            int pos = 0;
            while (pos < data.Length)
            {
                int digitCount = CountDigits(data, pos);
                // Set C packs two digits into each value, so a run of 5 is handled as 4 and its
                // last digit goes through the single-byte path.
                if (digitCount % 2 > 0)
                    digitCount--;

                // The start code is chosen once. It is C when the text opens with four or more
                // digits, otherwise A or B from the first two bytes, where a missing second byte
                // counts as fitting both.
                if (pos == 0)
                {
                    if (digitCount >= 4)
                        codes.Add(StartCode(currentSet));
                    else
                    {
                        var cset0 = data.Length > 0 ? SetsIncluding(data[0]) : CodeSet.CodeB | CodeSet.CodeA;
                        var cset1 = data.Length > 1 ? SetsIncluding(data[1]) : CodeSet.CodeB | CodeSet.CodeA;
                        currentSet = BestSet(cset0, cset1);
                        codes.Add(StartCode(currentSet));
                    }
                }

                // Four digits cost three values in C (the switch 99 plus two pairs) but four
                // values as single bytes.
                if (digitCount >= 4)
                {
                    codes.AddRange(EncodeDigits(data, pos, digitCount));
                    pos += digitCount;
                }
                else
                {
                    int chr = data[pos];
                    // Passing -1 for the last byte means that, in A or B, a byte missing from the
                    // active set gets a shift rather than a full switch.
                    int nextChr = data.Length > pos + 1 ? data[pos+1] : -1;
                    codes.AddRange(EncodeChar(chr, nextChr));
                    pos++;
                }
            }

            // An empty string yields just the start for C (105), a checksum of 105 % 103 = 2, and
            // the stop.
            if (codes.Count == 0)
                codes.Add(StartCode(currentSet));

            // Calculate the checksum
            int sum = codes[0];
            for (int i = 1; i < codes.Count; i++)
                sum += i * codes[i];

            codes.Add(sum % StartA);
            codes.Add(StopCode);

            return codes.ToArray();
        }

        /// <summary>
        /// In set C every byte forces a switch, to A for control bytes below 32 and to B otherwise.
        /// In A or B, a byte the active set lacks gets a full switch when the next byte also lacks
        /// it. Otherwise it gets a shift (98), which leaves currentSet unchanged.
        /// </summary>
        private int[] EncodeChar(int asciiCode, int nextCode)
        {
            int switchCode = -1;

            if (!CharInCodeset(asciiCode, currentSet))
            {
                if (currentSet == CodeSet.CodeC)
                {
                    if (SetsIncluding(asciiCode) != CodeSet.CodeA)
                    {
                        switchCode = SwitchB;
                        currentSet = CodeSet.CodeB;
                    }
                    else
                    {
                        switchCode = SwitchA;
                        currentSet = CodeSet.CodeA;
                    }
                }
                else
                {
                    if (nextCode != -1 && !CharInCodeset(nextCode, currentSet))
                    {
                        switch (currentSet)
                        {
                            case CodeSet.CodeA:
                                switchCode = SwitchB;
                                currentSet = CodeSet.CodeB;
                                break;

                            case CodeSet.CodeB:
                                switchCode = SwitchA;
                                currentSet = CodeSet.CodeA;
                                break;
                        }
                    }
                    else // Only one char in inappropriate codeset
                        switchCode = ShiftCode;
                }
            }

            int[] codes;
            if (switchCode != -1)
            {
                codes = new int[2];
                codes[0] = switchCode;
                codes[1] = EncodeChar(asciiCode);
            }
            else
            {
                codes = new int[1];
                codes[0] = EncodeChar(asciiCode);
            }

            return codes;
        }

        /// <summary>
        /// Each digit pair becomes a value from 0 to 99, so "07" gives 7. The switch 99 goes first
        /// only when C is not already active. Encode always passes an even count.
        /// </summary>
        private int[] EncodeDigits(byte[] data, int pos, int count)
        {
            int[] codes;
            int start;
            if (currentSet != CodeSet.CodeC)
            {
                codes = new int[1 + count / 2];
                codes[0] = SwitchC;
                currentSet = CodeSet.CodeC;
                start = 1;
            }
            else
            {
                codes = new int[count / 2];
                start = 0;
            }

            for (int i = 0; i < count; i += 2)
            {
                int digit0 = data[pos + i] - 48;
                int digit1 = data[pos + i + 1] - 48;
                codes[start] = 10 * digit0 + digit1;
                start++;
            }

            return codes;
        }

        /// <summary>
        /// Bytes below 32 are only in A, bytes 32 to 95 are in both A and B, and bytes from 96 up
        /// are only in B.
        /// </summary>
        private static CodeSet SetsIncluding(int asciiCode)
        {
            if (asciiCode >= 32 && asciiCode <= 95)
            {
                return CodeSet.CodeA | CodeSet.CodeB;
            }
            else if (asciiCode >= 32)
            {
                return CodeSet.CodeB;
            }
            else
            {
                return CodeSet.CodeA;
            }
        }

        private static bool CharInCodeset(int asciiCode, CodeSet cset)
        {
            if (cset == CodeSet.CodeC)
                return false;

            return (SetsIncluding(asciiCode) & cset) != 0;
        }

        /// <summary>
        /// Control bytes 0 to 31 map to 64 to 95 and all others drop by 32, so 'A' (65) gives 33
        /// and 'a' (97) gives 65.
        /// </summary>
        private static int EncodeChar(int asciiCode)
        {
            if (asciiCode < 32)
            {
                return asciiCode + 64;
            }
            else
            {
                return asciiCode - 32;
            }
        }

        private static int StartCode(CodeSet codeSet)
        {
            switch (codeSet)
            {
                case CodeSet.CodeA: return StartA;
                case CodeSet.CodeB: return StartB;
                case CodeSet.CodeC: return StartC;
                default: return StartA;
            }
        }

        /// <summary>
        /// Returns A only when A alone covers both bytes. Otherwise it returns B, even for an empty
        /// intersection such as a control byte followed by a lowercase letter.
        /// </summary>
        private CodeSet BestSet(CodeSet sets1, CodeSet sets2)
        {
            var cset = sets1 & sets2;
            if (cset == CodeSet.CodeA)
                return cset;

            return CodeSet.CodeB; // A or B, prefer B
        }
    }
}
