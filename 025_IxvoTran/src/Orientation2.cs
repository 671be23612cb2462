/// <summary>
/// Two-way orientation choice, horizontal or vertical, carrying a Marker attribute.
/// </summary>
[Marker(ItemKind.Standard)]
internal enum Orientation2
{
    Horizontal,

    Vertical
}
