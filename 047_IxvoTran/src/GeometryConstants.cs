/// <summary>
/// Shared small tolerance used by RectGeometry's containment and minimum-size checks.
/// </summary>
internal static class GeometryConstants
{
    public static double Epsilon => 0.009999999776482582;
}
