/// <summary>
/// Defines an object that can be marked.
/// </summary>
internal interface IEmptyMarker
{
    /// <summary>
    /// Records that the object has been marked, with no arguments or result.
    /// </summary>
    void Mark();
}
