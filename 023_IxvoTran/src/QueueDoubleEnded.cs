/// <summary>
/// Singly linked chain with head and tail; Append links another chain's nodes on without copying.
/// </summary>
internal class ChainNode<T>
{
    internal T Value;

    internal ChainNode<T> Next;

    public ChainNode(T item, ChainNode<T> next)
    {
        this.Value = item;
        this.Next = next;
    }
}

internal class LinkedChain<T>
{
    internal ChainNode<T> Head;
    internal ChainNode<T> Tail;

    public LinkedChain()
    {
        Head = null;
        Tail = null;
    }

    public void PushFront(T v)
    {
        Head = new ChainNode<T>(v, Head);
        if (Tail == null)
            Tail = Head;
    }

    public void Append(LinkedChain<T> Q)
    {
        // The receiving chain must be non-empty here.
        Tail.Next = Q.Head;
        if (Q.Tail != null)
            Tail = Q.Tail;
    }
}
