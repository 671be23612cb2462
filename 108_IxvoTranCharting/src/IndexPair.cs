/// <summary>
/// Holds a pair of indices.
/// </summary>
internal struct IndexPair
{
    /// <summary>
    /// Plain mutable fields; as a struct the pair is copied on assignment.
    /// </summary>
    public int First;
    public int Second;
}
