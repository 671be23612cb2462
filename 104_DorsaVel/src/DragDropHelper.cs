namespace DorsaVel
{
    /// <summary>
    /// Starts a drag of what a control has selected.
    /// </summary>
    public class DragDropHelper
    {
    }
}
