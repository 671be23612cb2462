/// <summary>
/// Returns the length in pixels a layout entry takes along the layout axis.
/// </summary>
internal delegate int ItemLengthProvider(ILayoutItem item);
