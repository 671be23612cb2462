/*
 * Groups a dpi of 96.0, an offset of 0.0 and a flag set to true.
 */
namespace A
{
    static class RenderDefaults
    {
        public const double Dpi = 96.0;
        public const double Offset = 0.0;
        public const bool Enabled = true;
    }
}
