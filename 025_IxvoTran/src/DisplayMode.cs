/// <summary>
/// Enumerates eight display styles, with Default as the zero value.
/// </summary>
internal enum DisplayMode
{
    Default,
    Compact,
    Expanded,
    Outlined,
    Filled,
    Dashed,
    Shadowed,
    Highlighted
}
