/*
 * Holds three double constants: the first two are 45 and the third is 6.
 */
namespace A{internal static class DefaultAngles{public const double First=45d;
public const double Second=45d;public const double Third=6d;}}
