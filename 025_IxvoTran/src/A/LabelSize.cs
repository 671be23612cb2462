/*
 * Holds a label size that is 55 wide and 35 high.
 */
namespace A
{
    internal static class LabelSize
    {
        public const double Width = 55;
        public const double Height = 35;
    }
}
