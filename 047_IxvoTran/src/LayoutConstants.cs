/*
 * Holds the spacing, margin, padding and default values the layouts use, grouped into static
 * classes by style. The spacing values are float constants, while the grid sizes and arrow length
 * are doubles.
 */
#pragma warning disable CS1591

internal static class LayerSpacing
{
  public const float LayerGap = 15f;
  public const float NodeGap = 10f;
}

internal static class EdgeSpacing
{
  public const float EdgePadding = 20f;
}

internal static class GroupMargin
{
  public const float GroupPadding = 15f;
}

internal static class LargeMargin
{
  public const float LargePadding = 40f;
}

internal static class XLargeMargin
{
  public const float XLargePadding = 60f;
}

internal static class QuarterMargin
{
  public const float QuarterPadding = 25f;
}

internal static class WideSpacing
{
  public const float WideGap = 100f;
  public const float WideMargin = 25f;
  public const float WidePadding = 20f;
}

/// <summary>
/// CompactPadding matches WidePadding at 20, so the two sets differ only in gap and margin.
/// </summary>
internal static class CompactSpacing
{
  public const float CompactGap = 12f;
  public const float CompactMargin = 4f;
  public const float CompactPadding = 20f;
}

internal static class ShortSpacing
{
  public const float ShortGap = 20f;
}

internal static class SmallSpacing
{
  public const float SmallGap = 10f;
  public const float SmallMargin = 10f;
}

internal static class MediumSpacing
{
  public const float MediumGap = 20f;
}

internal static class ThreeWaySpacing
{
  public const float ThreeWayGap = 15f;
  public const float ThreeWayMargin = 15f;
  /// <summary>
  /// ThreeWayPadding is far smaller than the gap and margin of 15.
  /// </summary>
  public const float ThreeWayPadding = 2f;
}

internal static class UnitSpacing
{
  public const float UnitGap = 1f;
}

internal static class BorderDefaults
{
  public const float BorderWidth = 10f;
  public const float BorderHeight = 10f;
}

/// <summary>
/// CellRatio is a fraction, while the lengths keep MinGridSize &lt; MaxCellSize &lt; MaxGridSize.
/// </summary>
internal static class GridDefaults
{
  public const double CellWidth = 40000d;
  public const double CellHeight = 3000d;
  public const double CellRatio = 0.25;
  public const double MaxCellSize = 20000d;
  public const double MaxGridSize = 120000d;
  public const double MinGridSize = 15000d;
}

internal static class ArrowDefaults
{
  public const float ArrowSize = 30f;
  public const double ArrowLength = 150d;
  /// <summary>
  /// As a bool constant, ShowArrows fixes at compile time any branch that tests it.
  /// </summary>
  public const bool ShowArrows = true;
}

internal static class PaddingDefaults
{
  public const float OuterPadding = 25f;
  public const float InnerPadding = 20f;
}

internal static class OffsetDefaults
{
  public const float OffsetX = 20f;
  public const float OffsetY = 25f;
}
