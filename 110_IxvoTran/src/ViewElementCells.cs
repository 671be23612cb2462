using System;

/// <summary>
/// The first and the last cell of a view tree, which the Home and End keys select: the cell is
/// the innermost element reached through the first (or last) child at each level.
/// </summary>
internal static class ViewElementCells
{
    public static DateTime GetFirstCellEndDate(this ViewElement element)
    {
        ViewElement cell = element;
        while (cell.Children != null && cell.Children.Count > 0)
            cell = cell.Children[0];
        return cell.GetEndTime();
    }

    public static DateTime GetLastCellStartDate(this ViewElement element)
    {
        ViewElement cell = element;
        while (cell.Children != null && cell.Children.Count > 0)
            cell = cell.Children[cell.Children.Count - 1];
        return cell.GetStartTime();
    }
}
