#if XAMARIN
/// <summary>
/// The state an item is drawn in, handed to the item effects.
/// </summary>
internal enum ItemDrawState
{
    Normal,
    Highlighted
}
#endif
