/// <summary>
/// Pair of integer bounds, Start and End, with no checks on their order.
/// </summary>
internal struct IndexRange
{
    public int Start, End;
}
