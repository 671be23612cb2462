namespace DorsaVel
{
    /// <summary>
    /// A container node that doesn't take dropped items as its children: a node dropped on it is
    /// placed beside it, in its parent's container.
    /// </summary>
    public interface INodeContainerRejectChildren<in T> : INodeContainer<T>
    {
        bool RejectChildrenByDefault { get; }
        bool RejectChildrenInAnyCase { get; }
    }
}
