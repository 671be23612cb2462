/*
 * Keeps an ordered list of Header objects for one owner header, or for the top level when the
 * owner is null, and keeps each header's Parent in step with its membership. Every add path
 * rejects a header that already has a parent, or that is this owner or one of its ancestors, so
 * the tree cannot gain cycles. Each change first calls the owner's NotifyHeaderAdded or
 * NotifyHeaderRemoved, when there is an owner, and then raises CollectionChanged. Persistence
 * writes one Header element per entry and rebuilds the list through Clear and Add.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Lanes
{
    public class HeaderCollection :
        IList<Header>, INotifyCollectionChanged
    {
        #region  Constructors 

        internal HeaderCollection()
            : this(null)
        { 		
        }

        /// <summary>
        /// A null parent means a top-level list, and the parent notifications are then skipped.
        /// </summary>
        internal HeaderCollection(Header parent)
        {
            this.parent = parent;
            this.innerList = new List<Header>();
        }

        #endregion

        #region  Persistence 

        internal void SaveToXml(XElement element, XmlPersistContext context)
        { 		
            foreach (Header header in innerList)
            {
                XElement headerElement = context.AddChildElement("Header", element);
                header.SaveToXml(headerElement, context);
            }
        }

        internal void LoadFromXml(XElement element, XmlPersistContext context)
        { 		
            // Clear raises a Reset first, and each loaded header then raises its own Add event.
            Clear();

            IEnumerable<XElement> headerNodes = element.SelectNodes("Header");
            foreach (XElement headerNode in headerNodes)
            {
                Header header = new Header();
                header.LoadFromXml(headerNode, context);
                Add(header);
            }
        }

        #endregion

        #region  Notifications 

		private void OnHeaderAdded(Header header)
		{
            if (this.parent != null) this.parent.NotifyHeaderAdded(header);
        }
		
		private void OnHeaderRemoved(Header header)
		{
            if (this.parent != null) this.parent.NotifyHeaderRemoved(header);
        }

        private void RaiseCollectionChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        private void RaiseCollectionChanged(NotifyCollectionChangedAction action, Header changedItem, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, changedItem, index));
        }

        private void RaiseCollectionChanged(NotifyCollectionChangedAction action, Header oldItem, Header newItem, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, newItem, oldItem, index));
        }

		#endregion

		#region IList<Header> Members

        public void Add(Header header)
		{			
            Insert(innerList.Count, header);
		}

		public void Insert(int index, Header header)
		{
            // A header with a non-null Parent belongs to some owner and must be removed there
            // before it can be added here.
            if (header.Parent != null)
            {
                throw new InvalidOperationException("Cannot add a header to more than one parent header at a time.");
            }

            // Walks up from this owner through each Parent: for owner C under B under A, adding A,
            // B or C throws.
            for (Header current = this.parent;
                       current != null; current = current.Parent)
            {
                if (object.ReferenceEquals(header, current))
                {
                    throw new InvalidOperationException("Cannot add a header to itself or as a direct or indirect child to any of its children.");
                }
            }
            
            // The parent is set before the list insert and the notifications, so handlers already
            // see the header attached.
            header.SetParent(this.parent);
            innerList.Insert(index, header);
           
            this.OnHeaderAdded(header);
            RaiseCollectionChanged(NotifyCollectionChangedAction.Add, header, index);
        }

		public bool Remove(Header header)
		{
            // A header whose Parent differs from this owner returns false without touching the
            // list; for a top-level list, any header with a null Parent passes this check.
            if (!ReferenceEquals(header.Parent, this.parent)) return false;

            int index = innerList.IndexOf(header);

            // The owner is notified before SetParent(null), so its handler still sees the header
            // attached.
            this.OnHeaderRemoved(header);
            header.SetParent(null);
            bool result = innerList.Remove(header);

            RaiseCollectionChanged(NotifyCollectionChangedAction.Remove, header, index);

            return result;
        }

		public void RemoveAt(int index)
		{
            Header header = innerList[index];

            this.OnHeaderRemoved(header);
            header.SetParent(null);
            innerList.RemoveAt(index);

            RaiseCollectionChanged(NotifyCollectionChangedAction.Remove, header, index);
        }

		public void Clear()
		{
            // Each header is notified and detached one by one, but listeners get a single Reset
            // event rather than one Remove per header.
            for (int i = 0; i < innerList.Count; ++i)
            {
                Header header = innerList[i];
                this.OnHeaderRemoved(header);
                header.SetParent(null);
            }

            innerList.Clear();
            
            RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

		public int IndexOf(Header header)
		{
            // Search locally first for efficiency.
            if (!ReferenceEquals(header.Parent, this.parent)) return -1;

            int index = innerList.IndexOf(header);

            return index;
		}

		public bool Contains(Header header)
		{
            // Search locally first for efficiency.
            if (!ReferenceEquals(header.Parent, this.parent)) return false;

		    return innerList.Contains(header);
		}

        public void CopyTo(Header[] array, int arrayIndex)
        {
            innerList.CopyTo(array, arrayIndex);
        }

		public Header this[int index]
		{
			get { return innerList[index]; }
			set
			{
                if (value.Parent != null)
                {
                    throw new InvalidOperationException("Cannot add a header to more than one parent header at a time.");
                }

                for (Header current = this.parent;
                           current != null; current = current.Parent)
                {
                    if (object.ReferenceEquals(value, current))
                    {
                        throw new InvalidOperationException("Cannot add a header to itself or as a direct or indirect child to any of its children.");
                    }
                }

                // Validation runs before anything changes, so a rejected value leaves the old
                // header in place.
                Header old = innerList[index];
                this.OnHeaderRemoved(old);
                old.SetParent(null);

                value.SetParent(this.parent);
                innerList[index] = value;
                this.OnHeaderAdded(value);

                // RaiseCollectionChanged takes the old header and then the new one, and passes
                // them to the event args in new-then-old order, as that constructor expects.
                RaiseCollectionChanged(NotifyCollectionChangedAction.Replace, old, value, index);
			}
		}

		public int Count
		{
			get { return innerList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

        #endregion

        #region  Events
		
	    public event NotifyCollectionChangedEventHandler CollectionChanged;

		private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			NotifyCollectionChangedEventHandler handlers = this.CollectionChanged;
			if (handlers != null) handlers(this, e);
		}
		
		#endregion

        #region  Members 
				
		/// <summary>
		/// Null for a top-level list; it is also the Parent given to every member header.
		/// </summary>
		private Header parent;
		private List<Header> innerList;
		#endregion

        #region IEnumerable<Header> Members

        /// <summary>
        /// Enumerates the inner List directly, so changing the collection during a foreach makes
        /// List's enumerator throw.
        /// </summary>
        public IEnumerator<Header> GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        #endregion
    }
}
