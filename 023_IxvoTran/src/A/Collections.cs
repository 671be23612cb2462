using System;
using System.Collections.Generic;

namespace A
{
	/// <summary>
	///		A very elemetary generic implementation of a 
	///		stack container
	/// </summary>
	internal class  LinkedStack <T0> 
	{
		internal LinkedStackNode<T0> _topNode;
		internal LinkedStackNode<T0> _bottomNode;

		public LinkedStack ()
		{
			_topNode = null;
			_bottomNode = null;
		}

		/// <summary>
		/// The first pushed node stays the bottom; later pushes only move the top.
		/// </summary>
		public void PUSH (T0 element)
		{
			_topNode = new LinkedStackNode<T0>( element, _topNode );

			if (this._bottomNode == null)
				this._bottomNode = _topNode;
		}

		/// <summary>
		/// Appends the given stack below this one in constant time by linking nodes, not copying
		/// them; this stack must be non-empty, and both stacks then share those nodes.
		/// </summary>
		public void ADD (LinkedStack <T0> toAdd)
		{
			this._bottomNode._nextNode = toAdd._topNode;	// conect stacks
			this._bottomNode = toAdd._bottomNode;			// new stack bottom
		}
	}

	/// <summary>
	/// An elemetary generic implementation of a linked 
	/// list node, used by <see cref="LinkedStack{T0}"/>.
	/// </summary>
	internal class  LinkedStackNode <T0>
	{
		internal T0 _element;
		internal LinkedStackNode<T0> _nextNode;
		
		public LinkedStackNode  (T0 element, LinkedStackNode<T0>  nextNode)
		{
			_element = element;
			_nextNode = nextNode;
		}
	}

	/// <summary>
	/// An elemetary generic implementation of pair container
	/// </summary>
	internal class Pair <T0, T1>
	{
		internal T0	_element1;
		internal T1 _element2;
		
		public Pair  (T0 element1, T1 element2)
		{
			_element1 = element1;
			_element2 = element2;
		}
	}

	// A helper class
	internal class CombinationCounter
	{
		/// <summary>
		/// Each entry of the array is the number of values allowed at that position; Current runs
		/// like an odometer over 0..N[i]-1 with the last position changing fastest.
		/// </summary>
		public CombinationCounter(int[] nations)
		{
			N = nations;
			current = new int[nations.Length];
		}

		// returns a value indicating whether there is a next combination
		public bool MoveNext()
		{
			// From all zeros with limits {2,3} the order is 00, 01, 02, 10, 11, 12, then false,
			// which leaves Current back at all zeros.
			int n = N.Length;

			do
			{
				// iterate index from last to first (starting pos)
				n--;

				// set current number for this index
				current[n]++;

				// return if the next number is out of range
				if (current[n] >= N[n])
				{
					current[n] = 0;
				}
				else
				{
					// we still have another number for this index
					return true;
				}
			}
			while (n > 0);

			// we have not found a next number, exit
			return false;
		}

		// get the current combination
		public int[] Current
		{
			get
			{
				// The same array is returned each time and changed by MoveNext, so callers must
				// copy it to keep a combination.
				return current;
			}
		}

		// variables
		int[] N;
		int[] current;
	}

	// generates all permutations of the numbers 0..k-1
	internal class Permutations : System.Collections.Generic.IEnumerable<int[]>
	{
		public Permutations(int k)
		{
			seq = new System.Collections.Generic.List<int[]>(10);

			items = new int[k];
			for (int i = 0; i < k; i++)
				items[i] = i;

			Permut(k);
		}

		/// <summary>
		/// Heap's algorithm: each call yields one permutation per swap, k! in all, with the swap
		/// rule set by the parity of k; for k=3 that is six arrays.
		/// </summary>
		void Permut(int k)
		{
			if (k == 1)	// return has no meaning for void
			{			// but we must exit the recursion somewhere
				Output();
				return;
			}

			for (int i = 0; i < k; i++)
			{
				Permut(k - 1);
				if (k % 2 == 1)
					Exchange(0, k - 1);
				else
					Exchange(i, k - 1);
			}
		}

		void Output()
		{
			// A clone is stored, since items keeps being changed in place.
			seq.Add((int[])items.Clone());
		}

		void Exchange(int i, int j)
		{
			int temp = items[i];
			items[i] = items[j];
			items[j] = temp;
		}

		// variables
		int[] items;

		// element getter
		public int[] this[int i]
		{
			get { return seq[i]; }
		}

		public int Count
		{
			get { return seq.Count; }
		}

		System.Collections.Generic.List<int[]> seq;

		#region IEnumerator<int[]> Members

		public System.Collections.Generic.IEnumerator<int[]> GetEnumerator()
		{
			return seq.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return seq.GetEnumerator();
		}

		#endregion
	}

	// indexed d-ary heap over an array of keys
	internal class IndexedHeap
	{
		private int _top;		// number of keys in PQ
		private double[] _keys;	// key values, indexed by element

		private int[] _pq;
		private int[] _qp;

		/// <summary>
		/// Ternary heap with 1-based slots; the parent of k is (k+1)/3 and the children of k are
		/// 3k-1 to 3k+1, so slot 2 has children 5, 6 and 7.
		/// </summary>
		private int _d = 3;

		public IndexedHeap(int maxN, double[] keys)	//construct empty priority queue
		{
			_keys = keys;
			_top = 0;

			// +1 because our array starts from 1, not from 0
			_pq = new int[maxN + 2];
			_qp = new int[maxN + 1];

			for (int i = 0; i <= maxN; i++)
			{
				_pq[i] = 0;
				_qp[i] = 0;
			}
		}
		public bool IsEmpty()							//is the priority queue empty?
		{
			return _top == 0;
		}

		/// <summary>
		/// The queue holds element indices into the keys array; each index needs to be below maxN+1
		/// and pushed at most once at a time.
		/// </summary>
		public void Push(int k)	//insert key into queue
		{
			_pq[++_top] = k;		// place it on the queue, increment top
			_qp[k] = _top;			// get the new node into ordered queue
			Swim(_top);				// all other elements will follow
		}
		public int Pop()			//delete the top key
		{
			Exchg(1, _top);			// we want to delete collapse the elements at position 1
			Sink(1, _top - 1);		// and reorder them
			return _pq[_top--];
		}

		/// <summary>
		/// Moves the element up only, so it fits only a key that has become smaller.
		/// </summary>
		public void ChangeKey(int k)	//change key associated with k
		{
			Swim(_qp[k]);
		}

		// p is the father of index k
		private bool Greater(int k, int p)
		{
			// Despite its name, true when slot k has the smaller key; this makes a min-heap.
			return _keys[_pq[k]] < _keys[_pq[p]];
		}

		private void Exchg(int i, int j)
		{
			int temp = _pq[i];
			_pq[i] = _pq[j];
			_pq[j] = temp;

			_qp[_pq[i]] = i;
			_qp[_pq[j]] = j;
		}

		private void Swim(int k)
		{
			for (; k > 1 && Greater(k, (k + _d - 2) / _d); k = (k + _d - 2) / _d)
			{
				Exchg(k, (k + _d - 2) / _d);
			}
		}

		private void Sink(int k, int N)
		{
			int j;
			for (; (j = _d * (k - 1) + 2) <= N; k = j)
			{
				for (int i = j + 1; i < j + _d && i <= N; i++)
					if (Greater(i, j))
						j = i;

				if (!Greater(j, k))
					break;

				Exchg(k, j);
			}
		}
	}

	// implementation of priority queue (binary heap)
	internal class BinaryHeap<T0> where T0 : class
	{
		List<T0> _pq;			// priority queue (as binary heap)
		int _top;				// number of keys in queue
		IComparer<T0> _customComparer;

		// function delagates
		delegate bool LessDelegate (int i, int j);
		LessDelegate Less;

		//---------------------------------------------------
		// type BinaryHeap
		//---------------------------------------------------

		// constructor
		public BinaryHeap (int sizeMax)
			: this (sizeMax, null)
		{ }
		// overload
		public BinaryHeap (int sizeMax, IComparer<T0> customComparer)
		{
			_pq = new List<T0>(sizeMax);
			_pq.Add(null);

			// top is the last used index in the queue.
			// the queue is empty if top = 0
			_top = 0; 

			_customComparer = customComparer;
			if (_customComparer != null)
				Less = _CustomLess;
			else
				Less = _StandardLess;
		}

		public void Push (T0 key)
		{
			_pq.Add(null);		// make room for the new element

			_pq[++_top] = key;	// do not use the first 0 index - we use array from 1
			_Swim(_top);		// restore the heap conditions
		}

		public T0 Pop ()
		{
			_Exchg(1, _top);	// we put the max on the last index
			_Sink(1, _top-1);	// now we reset the heap conditions without the last element
			
			T0 result = _pq[_top];
			_pq.RemoveAt(_top--);
			return result;
		}

		public void ChangeKey(T0 key)
		{
			// find the node of the given object and restore its position
			int t = _pq.IndexOf (key);

			_Swim(t);
			_Sink(t, _top);
		}

		private bool _CustomLess(int i, int j)
		{
			// Less is true when slot i compares greater than slot j, so the smallest element is
			// kept on top.
			return _customComparer.Compare(_pq[i], _pq[j]) > 0;
		}

		private bool _StandardLess(int i, int j)
		{
			// Without a comparer, T0 must implement IComparable, or this call fails.
			return (_pq[i] as IComparable).CompareTo(_pq[j]) > 0;
		}

		private void _Exchg(int i, int j)
		{
			T0 temp = _pq[i];
			_pq[i] = _pq[j];
			_pq[j] = temp;
		}

		private void _Swim(int k)
		{
			while (k > 1 && Less(k/2, k))
			{
				_Exchg(k, k/2);
				k = k/2;
			}
		}

		private void _Sink (int k, int N)
		{
			int j;
			while (2*k <= N)
			{
				j = 2*k;					// go down on the left subtree
				if (j < N)
				{							// if the left is less then right, go down on the right
					if (Less(j, j+1))
						j++;
				}

				if (!Less(k,j))				// if the heap condition is OK, we need not to move on
					break;

				_Exchg (k,j);
				k = j;
			}
		}

		public bool Empty
		{
			get
			{
				return (_top == 0);
			}
		}
	}
}
