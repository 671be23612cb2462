/// <summary>
/// Role of a calendar cell item: a date, or the hover, selection or focus overlay drawn over one.
/// </summary>
internal enum CellItemKind
{
    Default,
    Hover,
    Selection,
    Focus
}
