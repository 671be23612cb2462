/*
 * A singly linked list where Add prepends, so head is the newest value and tail the first added.
 * Join links another list's nodes after the tail without copying them.
 */
namespace IxvoTran.Graphs
{
    internal class LinkedList<T>
    {
        internal LinkedListNode<T> head;
        internal LinkedListNode<T> tail;

        public LinkedList()
        {
            head = null;
            tail = null;
        }

        public void Add(T value)
        {
            head = new LinkedListNode<T>(value, head);
            if (tail == null)
                tail = head;
        }

        public void Join(LinkedList<T> list)
        {
            tail.next = list.head;
            if (list.tail != null)
                tail = list.tail;
        }
    }

    internal class LinkedListNode<T>
    {
        internal T value;
        internal LinkedListNode<T> next;

        public LinkedListNode(T value, LinkedListNode<T> next)
        {
            this.value = value;
            this.next = next;
        }
    }
}
