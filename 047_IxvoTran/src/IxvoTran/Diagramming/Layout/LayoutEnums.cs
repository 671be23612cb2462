/*
 * Declares option enums for the diagramming layouts and a grid interface for swimlane rows and
 * columns.
 */
namespace IxvoTran.Diagramming.Layout;

#pragma warning disable CS1591

public enum Direction
{
  Straight = 0,
  Reversed = 1
}

/// <summary>
/// Row heights and column widths are set and read by index; the margins apply to the whole grid.
/// </summary>
public interface ISwimlaneGrid
{
  void SetRowCount(int value);
  void SetColumnCount(int value);
  int GetRowCount();
  int GetColumnCount();
  void SetRowHeight(int index, double value);
  void SetColumnWidth(int index, double value);
  double GetRowHeight(int index);
  double GetColumnWidth(int index);
  void SetLeftMargin(double value);
  void SetTopMargin(double value);
}

public enum LayeredLayoutLinkType
{
  Straight = 0,
  Cascading = 1
}

public enum MultipleGraphsPlacement
{
  Vertical = 0,
  Horizontal = 1,
  MinimalArea = 2,
  VerticalSortDescending = 3,
  VerticalSortAscending = 4,
  HorizontalSortDescending = 5,
  HorizontalSortAscending = 6
}

public enum Orientation
{
  Vertical = 0,
  Horizontal = 1
}

public enum SpringLayoutLinkType
{
  Straight = 0,
  Rounded = 1
}

public enum TreeLayoutBalance
{
  Original = 0,
  Reversed = 1,
  LeftHeavy = 2,
  RightHeavy = 3,
  /// <summary>
  /// Preserve has the value 104, apart from the consecutive 0 to 3 of the other members.
  /// </summary>
  Preserve = 104
}

/// <summary>
/// One bit per direction, so directions can be combined; TopToBottom | LeftToRight is 5.
/// </summary>
[System.Flags]
public enum TreeLayoutDirections
{
  TopToBottom = 1,
  BottomToTop = 2,
  LeftToRight = 4,
  RightToLeft = 8
}

public enum TreeLayoutLinkType
{
  Straight = 0,
  Cascading2 = 1,
  Cascading3 = 2,
  Rounded = 3
}

public enum TreeLayoutType
{
  Cascading = 0,
  Centered = 1,
  Radial = 2,
  HorizontalVertical = 3
}
