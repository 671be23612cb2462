/*
 * Gives a square default of 48 for both width and height.
 */
namespace A{internal static class DefaultImageSize{public const double Width=48d;
public const double Height=48d;}}
