namespace DorsaVel
{
    /// <summary>
    /// Moves items between two lists by dragging.
    /// </summary>
    public class ExchangeListsHelper<T>
    {
    }
}
