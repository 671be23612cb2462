/*
 * Holds the fixed width and height, both 48, for connection designator icons.
 */
namespace A
{
    internal static class ConnectionDesignatorIconSize
    {
        public const double Width = 48d;

        public const double Height = 48d;
    }
}
