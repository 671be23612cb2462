/// <summary>
/// The direction of a keyboard or scroll step through the items of a calendar cell: one item
/// left, right, up or down, or a page (a whole row of hours) left or right.
/// </summary>
internal enum NavigationDirection
{
    Left,
    Right,
    Up,
    Down,
    FastLeft,
    FastRight
}
