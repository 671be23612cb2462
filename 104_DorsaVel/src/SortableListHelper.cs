namespace DorsaVel
{
    /// <summary>
    /// Lets the user reorder a list by dragging its items.
    /// </summary>
    public class SortableListHelper<T>
    {
    }
}
