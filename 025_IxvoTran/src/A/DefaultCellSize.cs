/*
 * Supplies an equal default width and height of 30, a square.
 */
namespace A{internal static class DefaultCellSize{public const double Width=30d;
public const double Height=30d;}}
