/*
 * Groups a dpi of 96, a zero offset and an enabled flag.
 */
namespace A{internal static class DefaultResolution{public const double Dpi=96d;
public const double Offset=0d;public const bool Enabled=true;}}
