/*
 * Defines a 45 by 45 shape size with a margin of 6.
 */
namespace A
{
    static class ShapeDefaults
    {
        public const double Width = 45;
        public const double Height = 45;
        public const double Margin = 6;
    }
}
