/*
 * Holds three offset constants, in order 45, 15 and 75.
 */
namespace A{internal static class DefaultOffsets{public const double First=45d;
public const double Second=15d;public const double Third=75d;}}
