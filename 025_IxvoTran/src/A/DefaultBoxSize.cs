/*
 * Supplies a fixed default width of 55 and height of 35.
 */
namespace A{internal static class DefaultBoxSize{public const double Width=55d;
public const double Height=35d;}}
