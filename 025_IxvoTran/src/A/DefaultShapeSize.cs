/*
 * Supplies a default width of 75 and a taller height of 92.
 */
namespace A{internal static class DefaultShapeSize{public const double Width=75d;
public const double Height=92d;}}
