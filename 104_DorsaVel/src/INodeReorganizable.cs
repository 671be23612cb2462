namespace DorsaVel
{
    /// <summary>
    /// A node the user can move by dragging it onto another node: its item leaves the container of
    /// its parent node and enters the target's container (see ExtensionesDeNodo).
    /// </summary>
    public interface INodeReorganizable<out T>
    {
        T Item { get; }
    }
}
