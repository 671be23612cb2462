using System.Collections.Generic;
using System.Text;

internal class Code128Encoder
{
    private CodeSet currentCodeSet = CodeSet.Code128C;

    // Special characters
    private const int Shift = 0x62; // Shift
    private const int SwitchToCodeC = 0x63; // Switch to Code C
    private const int SwitchToCodeA = 0x65; // Switch to Code A
    private const int SwitchToCodeB = 0x64; // Switch to Code B
    private const int StartCodeA = 0x67; // Start Code A
    private const int StartCodeB = 0x68; // Start Code B
    private const int StartCodeC = 0x69; // Start Code C
    private const int StopCharacter = 0x6A; // Stop character

    public int[] Encode(string text)
    {
        return EncodeSymbols(text);
    }

    private int CountDigits(byte[] data, int start)
    {
        int count = 0;
        for (int index = start; index < data.Length; count++, index++)
        {
            if (data[index] < (int)'0' || data[index] > (int)'9')
                break;
        }

        return count;
    }

    private int[] EncodeSymbols(string text)
    {
        byte[] data = Encoding.ASCII.GetBytes(text);
        List<int> symbols = new List<int>(data.Length + 3);

        currentCodeSet = CodeSet.Code128C;
        for (int position = 0; position < data.Length;)
        {
            // Number of leading digits
            int digits = CountDigits(data, position);
            // Code C packs two digits per symbol, so an odd run leaves its last digit to be
            // encoded singly in A or B.
            if ((digits % 2) > 0)
                --digits;

            if (position == 0)
            {
                // Initial character
                if (digits >= 4)
                    symbols.Add(GetStartCode(currentCodeSet = CodeSet.Code128C));
                else
                {
                    // All code sets that can encode the first character
                    CodeSet firstSets = data.Length > 0 ? GetCodeSets(data[0]) : CodeSet.Code128A | CodeSet.Code128B;
                    CodeSet secondSets = data.Length > 1 ? GetCodeSets(data[1]) : CodeSet.Code128A | CodeSet.Code128B;

                    // Starting in A is chosen only when both of the first two characters need A;
                    // otherwise B is used.
                    currentCodeSet = IntersectCodeSets(firstSets, secondSets);
                    // Use intersection to produce start code
                    symbols.Add(GetStartCode(currentCodeSet));
                }
            }

            if (digits >= 4)
            {
                // Use Code C for groups of 4 or more digits
                symbols.AddRange(EncodeDigits(data, position, digits));
                position += digits;
            }
            else
            {
                int character = data[position];
                int nextCharacter = data.Length > position + 1 ? data[position + 1] : -1;

                // Mode switch and the encoded character
                symbols.AddRange(EncodeCharacter(character, nextCharacter));
                ++position;
            }
        }

        // if no valid symbols have been processed, generate a dummy code
        if (symbols.Count == 0)
            symbols.Add(GetStartCode(currentCodeSet));

        // The start symbol has weight 1 and each later symbol is weighted by its position. Start B
        // (104), then 33 at position 1, gives 104 + 33 = 137, and 137 % 103 = 34.
        int checksum = symbols[0];
        for (int i = 1; i < symbols.Count; i++)
            checksum += (i * symbols[i]);

        symbols.Add(checksum % 103);
        symbols.Add(StopCharacter);

        return symbols.ToArray();
    }

    private int[] EncodeCharacter(int character, int nextCharacter)
    {
        int[] result;

        int prefix = -1;
        // If the character cannot be encoded in the current code set 
        if (!IsInCodeSet(character, currentCodeSet))
        {
            // Code C holds only digit pairs, so a single character always needs a full switch to A
            // or B, never a shift.
            if (currentCodeSet == CodeSet.Code128C)
            {
                // The character uses code sets A and B, switch to one of them
                if (GetCodeSets(character) != CodeSet.Code128A)
                {
                    prefix = SwitchToCodeB;
                    currentCodeSet = CodeSet.Code128B;
                }
                else
                {
                    prefix = SwitchToCodeA;
                    currentCodeSet = CodeSet.Code128A;
                }
            }
            else
            {
                // Check next character in the same code set to avoid too many mode switches
                if (nextCharacter != -1 && !IsInCodeSet(nextCharacter, currentCodeSet))
                {
                    switch (currentCodeSet)
                    {
                        case CodeSet.Code128A:
                            prefix = SwitchToCodeB;
                            currentCodeSet = CodeSet.Code128B;
                            break;
                        case CodeSet.Code128B:
                            prefix = SwitchToCodeA;
                            currentCodeSet = CodeSet.Code128A;
                            break;
                    }
                }
                else // Shift a single character to the other code set
                    prefix = Shift;
            }
        }

        if (prefix != -1)
        {
            result = new int[2];
            result[0] = prefix; 
            result[1] = GetSymbolValue(character);
        }
        else
        {
            result = new int[1];
            result[0] = GetSymbolValue(character);
        }

        return result;
    }

    private int[] EncodeDigits(byte[] data, int start, int count)
    {
        int[] symbols;
        int index;

        // A switch to C is needed only when the run starts after an A or B character. At the start
        // of the text, the Start C symbol already sets C.
        if (currentCodeSet != CodeSet.Code128C)
        {
            // switch mode
            symbols = new int[1 + count / 2];
            symbols[0] = SwitchToCodeC;
            currentCodeSet = CodeSet.Code128C;
            index = 1;
        }
        else
        {
            symbols = new int[count / 2];
            index = 0;
        }

        for (int offset = 0; offset < count; offset += 2)
        {
            int high = data[start + offset] - (int)'0';
            int low = data[start + offset + 1] - (int)'0';
            // Digits "42" give the single symbol value 42.
            int pair = 10 * high + low;

            symbols[index++] = pair;
        }

        return symbols;
    }

    private static CodeSet GetCodeSets(int character)
    {
        // Space through underscore exist in both A and B. Characters above that exist only in B,
        // and control characters below space only in A.
        if ((character >= ' ') && (character <= '_'))
            return CodeSet.Code128A | CodeSet.Code128B;

        if (character >= ' ')
            return CodeSet.Code128B;

        return CodeSet.Code128A;
    }

    // Checks if the character is part of the code set
    private static bool IsInCodeSet(int character, CodeSet codeSet)
    {
        // Code C never holds a single character.
        if (codeSet == CodeSet.Code128C)
            return false;

        return ((GetCodeSets(character) & codeSet) != 0);
    }

    private static int GetSymbolValue(int character)
    {
        // Control characters map to values 64 to 95, so NUL gives 64. Space and above map from 0,
        // so 'A' gives 33.
        if (character < ' ')
            return character + 0x40;

        return character - 0x20;
    }

    private static int GetStartCode(CodeSet codeSet)
    {
        switch (codeSet)
        {
            case CodeSet.Code128A:
                return StartCodeA; // 103
            case CodeSet.Code128B:
                return StartCodeB; // 104
            case CodeSet.Code128C:
                return StartCodeC; // 105
        }

        return StartCodeA;
    }

    // Intersect two code sets
    private CodeSet IntersectCodeSets(CodeSet first, CodeSet second)
    {
        CodeSet intersection = first & second;

        if (intersection == CodeSet.Code128A)
            return intersection;

        return CodeSet.Code128B;
    }
}
