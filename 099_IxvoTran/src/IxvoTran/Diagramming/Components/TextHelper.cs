/*
 * Finds word boundaries for caret movement, with letters, digits and underscores as word
 * characters. GetPreviousWord returns the start of the word before the caret, and GetNextWord
 * returns the end of the word after it; both clamp the result to the text's bounds.
 */
using System;

namespace IxvoTran.Diagramming.Components
{
    internal static class TextHelper
    {
        public static int GetPreviousWord(string text, int caret)
        {
            int position = caret - 1;
            while (position >= 0)
            {
                if (Char.IsLetterOrDigit(text[position]) || text[position] == '_')
                    break;
                position--;
            }
            // Skips separators first and then walks back over the word. Example: "ab cd" with
            // caret 5 returns 3.
            position--;
            while (position >= 0)
            {
                if (!(Char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                {
                    position++;
                    break;
                }
                position--;
            }
            if (position < 0)
                position = 0;
            return position;
        }

        public static int GetNextWord(string text, int caret)
        {
            int position = caret;
            while (position < text.Length)
            {
                if (Char.IsLetterOrDigit(text[position]) || text[position] == '_')
                    break;
                position++;
            }
            position++;
            while (position < text.Length)
            {
                if (!(Char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                    break;
                position++;
            }
            // A caret already at the end pushes position to Length plus one, so it is pulled back
            // to Length.
            if (position > text.Length)
                position = text.Length;
            return position;
        }
    }

}
