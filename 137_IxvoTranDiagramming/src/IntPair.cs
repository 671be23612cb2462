/// <summary>
/// Holds two integers as public fields, with no behaviour of its own.
/// </summary>
struct IntPair
{
    public int First;
    public int Second;
}
