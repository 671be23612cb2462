/*
 * Holds three double constants that all share the value 96.
 */
namespace A{internal static class DefaultDpiSet{public const double First=96d;
public const double Second=96d;public const double Third=96d;}}
