/*
 * Extends Collection<T> so that insertions, removals, replacements and clears raise
 * CollectionChanged after the underlying change has been made, with the affected items in NewItems
 * and/or OldItems. The overridden hooks InsertItem, RemoveItem, SetItem and ClearItems each raise
 * one event per call unless the private dataStoredInItems flag is set. AddRange sets that flag
 * around its loop of Add calls, so a batch produces a single Add event listing all its items.
 * Handlers live in a delegate field that the custom event accessors update without taking a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.UI.WinForms
{
    public class ObservableCollection<T> : Collection<T>
    {
        #region Public Methods

        public ObservableCollection() : base() { }

		/// <summary>
		/// No handler can be subscribed yet, so the Add event raised by AddRange here reaches
		/// nobody.
		/// </summary>
		public ObservableCollection(ICollection<T> items) : base()
		{
			AddRange(items);
		}

        // Adds multiple items to the collection.
        public void AddRange(ICollection<T> items)
        {
            // Suppresses the per-item events that InsertItem would otherwise raise for each Add,
            // so that only the combined event below is raised.
            dataStoredInItems = true;
            foreach (T item in items)
            {
                Add(item);
            }
            dataStoredInItems = false;

            // Raise the CollectionChanged event to respond to the change.
            NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
            args.Action = NotifyCollectionChangedAction.Add;
            // The event is raised even when items is empty, in which case NewItems is a
            // zero-length array.
            args.NewItems = new List<T>(items).ToArray();
            OnCollectionChanged(args);
        }

        #endregion

        #region Methods

        protected override void InsertItem(int index, T item)
        {
            // The base call runs first, so handlers see the collection already containing the new
            // item.
            base.InsertItem(index, item);
            // Raise the CollectionChanged event to respond to the change.
            if (!this.dataStoredInItems)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Add;
                args.NewItems = new T[] { item };
                OnCollectionChanged(args);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal because afterwards the index refers to the following
            // element, or is out of range.
            T itemToRemove = this[index];
            base.RemoveItem(index);
            // Raise the CollectionChanged event to respond to the change.
            if (!this.dataStoredInItems)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Remove;
                args.OldItems = new T[] { itemToRemove };
                OnCollectionChanged(args);
            }
        }

        protected override void SetItem(int index, T item)
        {
            // The old value is captured before the base call overwrites it, so OldItems can report
            // what was replaced.
            T itemToReplace = this[index];
            base.SetItem(index, item);
            // Raise the CollectionChanged event to respond to the change.
            if (!this.dataStoredInItems)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Replace;
                args.NewItems = new T[] { item };
                args.OldItems = new T[] { itemToReplace };
                OnCollectionChanged(args);
            }
        }

        protected override void ClearItems()
        {
            // The contents are copied out before clearing so that the Reset event can list them;
            // clearing an empty collection still raises Reset with an empty array.
            T[] deletedItems = new T[this.Count];
            CopyTo(deletedItems, 0);
            base.ClearItems();
            // Raise the CollectionChanged event to respond to the change.
            if (!this.dataStoredInItems)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Reset;
                args.OldItems = deletedItems;
                OnCollectionChanged(args);
            }
        }

        internal virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<T> e)
        {
            // The event is raised only when at least one handler is subscribed.
            if (collectionChanged != null)
                collectionChanged(this, e);  
        }

        #endregion

        #region Fields

        private EventHandler<NotifyCollectionChangedEventArgs<T>> collectionChanged;
        private bool dataStoredInItems;

        #endregion

        public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged
        {
            add
            {
                EventHandler<NotifyCollectionChangedEventArgs<T>> handler = collectionChanged;
                EventHandler<NotifyCollectionChangedEventArgs<T>> original;

                do
                {
                    original = handler;
                    // Combines onto the snapshot, and CompareExchange installs the result only if
                    // the field still holds that snapshot; otherwise the loop retries with the
                    // value another thread stored.
                    EventHandler<NotifyCollectionChangedEventArgs<T>> newhandler = (EventHandler<NotifyCollectionChangedEventArgs<T>>)Delegate.Combine(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref collectionChanged, newhandler, original);
                }
                while (!object.ReferenceEquals(handler, original));
                    
            }
            remove
            {
                EventHandler<NotifyCollectionChangedEventArgs<T>> handler = collectionChanged;
                EventHandler<NotifyCollectionChangedEventArgs<T>> original;

                
                do
                {
                    original = handler;
                    // Removing a handler that was never added gives back the same list, so the
                    // exchange succeeds and the field is left unchanged.
                    EventHandler<NotifyCollectionChangedEventArgs<T>> newhandler = (EventHandler<NotifyCollectionChangedEventArgs<T>>)Delegate.Remove(original, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref collectionChanged, newhandler, original);
                }
                while (!object.ReferenceEquals(handler, original));
                    
            }
        }
    }
}
