/*
 * Defines a square icon size of 48 by 48 as double constants.
 */
namespace A
{
    static class IconSize
    {
        public const double Width = 48;
        public const double Height = 48;
    }
}
