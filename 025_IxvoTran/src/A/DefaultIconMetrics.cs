/*
 * Pairs a default size of 64 with a dpi of 96.
 */
namespace A{internal static class DefaultIconMetrics{public const double Size=64d;
public const double Dpi=96d;}}
