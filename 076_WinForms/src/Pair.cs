/// <summary>
/// Mutable holder for two values of independent types; MovementTracker stores an offset and its
/// duration in it, adding to Second in place.
/// </summary>
internal class Pair<T0, T1>
{
    private T0 first;
    private T1 second;

    public Pair()
    {
    }

    public Pair(T0 first, T1 second)
    {
        First = first;
        Second = second;
    }

    public T0 First
    {
        get
        {
            return first;
        }
        set
        {
            first = value;
        }
    }

    public T1 Second
    {
        get
        {
            return second;
        }
        set
        {
            second = value;
        }
    }
}
