/*
 * Stores items in a private List and, depending on a notify flag, either changes that list
 * directly or raises an Adding, Inserting, Removing or Clearing event instead. Public Add, Insert,
 * Remove, RemoveAt and Clear pass the current flag to internal overloads that take a raiseEvents
 * argument. When that argument is true, the list is left unchanged and only the event is raised.
 * The NotifyParent setter creates one ItemEventArgs instance, which is filled before each event
 * and has its item cleared afterwards. Reads, the indexer setter and Sort always act on the list
 * directly.
 */
namespace IxvoTran.Diagramming
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Implements a strongly typed collection with item adding, removing and changing events.
	/// </summary>
	public class CollectionBase<T, E> : IList<T>
		where T : E
		where E : class
	{
		/// <summary>
		/// Initializes a new instance of the CollectionBase class.
		/// </summary>
		public CollectionBase()
		{
			this.innerList = new List<T>();
			this.NotifyParent = false;
		}

		public CollectionBase(CollectionBase<T, E> prototype)
		{
			// Copies the prototype's items into a new list but not its notify flag, so the copy
			// starts with events off.
			this.innerList = new List<T>(prototype.innerList);
			this.NotifyParent = false;
		}

		internal CollectionBase(bool notifyParent)
		{
			this.innerList = new List<T>();
			this.NotifyParent = notifyParent;
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>A System.Collections.Generic.IEnumerator for the System.Array.</returns>
		public IEnumerator<T> GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>A System.Collections.IEnumerator for the System.Array.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}

		public void Add(T item)
		{
			this.Add(item, this.notifyParent);
		}

		/// <summary>
		/// With raiseEvents true the item is not stored here; the Adding event carries it with
		/// index -1.
		/// </summary>
		internal void Add(T item, bool raiseEvents)
		{
			if (raiseEvents)
				this.RaiseAdding(item);
			else this.innerList.Add(item);
		}

		public void Clear()
		{
			this.Clear(this.notifyParent);
		}

		internal void Clear(bool raiseEvents)
		{
			if (raiseEvents)
				this.Clearing(this, System.EventArgs.Empty);
			else this.innerList.Clear();
		}

		public bool Contains(T item)
		{
			return this.innerList.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.innerList.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item)
		{
			return this.Remove(item, this.notifyParent);
		}

		/// <summary>
		/// Returns true whenever events are raised, even if the item is not in the list, because
		/// the list is not searched in that case.
		/// </summary>
		internal bool Remove(T item, bool raiseEvents)
		{
			if (raiseEvents)
			{
				this.RaiseRemoving(item);
				return true;
			}
			else return this.innerList.Remove(item);
		}

		internal void Sort(IComparer<T> comparer)
		{
			this.innerList.Sort(comparer);
		}

		/// <summary>
		/// Gets the number of elements actually contained in the collection.
		/// </summary>
		public int Count
		{
			get { return this.innerList.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		public int IndexOf(T item)
		{
			return this.innerList.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			this.Insert(index, item, this.notifyParent);
		}

		internal void Insert(int index, T item, bool raiseEvents)
		{
			if (raiseEvents)
				this.RaiseInserting(item, index);
			else this.innerList.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			this.RemoveAt(index, this.notifyParent);
		}

		/// <summary>
		/// The item is read before the event is raised, so an index out of range throws
		/// ArgumentOutOfRangeException in event mode too.
		/// </summary>
		internal void RemoveAt(int index, bool raiseEvents)
		{
			if (raiseEvents)
				this.RaiseRemoving(this.innerList[index]);
			else this.innerList.RemoveAt(index);
		}

		public T this[int index]
		{
			get
			{
				return this.innerList[index];
			}
			set
			{
				// Replaces the element directly, and no event is raised in either mode.
				this.innerList[index] = value;
			}
		}

		#region Event raising

		protected void RaiseAdding(T item)
		{
			// The same args object is reused for every event, and its item is reset to null after
			// the handlers return, so a handler that keeps the args later sees null.
			this.itemEventArgs.SetItem(item);
			this.itemEventArgs.SetIndex(-1);
			this.Adding(this, this.itemEventArgs);
			this.itemEventArgs.SetItem(null);
		}

		protected void RaiseInserting(T item, int index)
		{
			this.itemEventArgs.SetItem(item);
			this.itemEventArgs.SetIndex(index);
			this.Inserting(this, this.itemEventArgs);
			this.itemEventArgs.SetItem(null);
		}

		protected void RaiseRemoving(T item)
		{
			this.itemEventArgs.SetItem(item);
			this.itemEventArgs.SetIndex(-1);
			this.Removing(this, this.itemEventArgs);
			this.itemEventArgs.SetItem(null);
		}

		#endregion

		#region Events

		internal event ItemEventHandler<E> Adding;
		internal event ItemEventHandler<E> Inserting;
		internal event ItemEventHandler<E> Removing;
		internal event System.EventHandler Clearing;

		internal bool NotifyParent
		{
			get { return this.notifyParent; }
			set
			{
				this.notifyParent = value;
				// The args exist only while notification is on, and turning it off drops them, so
				// the flag must be true before any Raise method runs.
				this.itemEventArgs = this.notifyParent ? new ItemEventArgs<E>(null) : null;
			}
		}
		protected bool notifyParent;
		protected ItemEventArgs<E> itemEventArgs;

		#endregion

		private List<T> innerList;
	}
}
