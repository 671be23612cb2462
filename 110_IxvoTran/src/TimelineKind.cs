/// <summary>
/// Identifies one of the three timelines of the resource view.
/// </summary>
internal enum TimelineKind
{
    Top,
    Middle,
    Bottom
}
