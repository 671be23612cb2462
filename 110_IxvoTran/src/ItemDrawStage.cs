/// <summary>
/// The points at which the item viewers let the item effects draw: before the item is filled,
/// after the fill (before the borders), and after the borders.
/// </summary>
internal enum ItemDrawStage
{
    Presenter,
    Background,
    Contents
}
