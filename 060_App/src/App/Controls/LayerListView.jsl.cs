/*
 * Gives the integers 0 through 7 the names First to Eighth, so callers can use names instead of
 * bare indexes.
 */
namespace App.Controls
{
    internal static class ImageIndex
    {
        public const int First = 0;
        public const int Second = 1;
        public const int Third = 2;
        public const int Fourth = 3;
        public const int Fifth = 4;
        public const int Sixth = 5;
        public const int Seventh = 6;
        public const int Eighth = 7;
    }
}
