namespace Layout
{
	/// <summary>
	/// A singly linked sequence that keeps references to its first and last nodes.
	/// </summary>
	internal class LinkedSequence<T>
	{
		public LinkedSequence()
		{
			Head = null;
			Tail = null;
		}

		/// <summary>
		/// Inserts a value at the front of the sequence.
		/// </summary>
		public void Prepend(T value)
		{
			// The new node points at the old head; on an empty sequence it is also the tail.
			Head = new SequenceNode<T>(value, Head);
			if (Tail == null)
				Tail = Head;
		}

		/// <summary>
		/// Links the nodes of another sequence after the last node of this one.
		/// </summary>
		public void AppendChain(LinkedSequence<T> other)
		{
			// Requires this sequence to be non-empty, since Tail is dereferenced; nodes are shared
			// with the other sequence, not copied.
			Tail.Next = other.Head;
			if (other.Tail != null)
				Tail = other.Tail;
		}

		internal SequenceNode<T> Head;
		internal SequenceNode<T> Tail;
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// A node of a linked sequence.
	/// </summary>
	internal class SequenceNode<T>
	{
		public SequenceNode(T value, SequenceNode<T> next)
		{
			this.Value = value;
			this.Next = next;
		}

		internal T Value;
		internal SequenceNode<T> Next;
	}
}
