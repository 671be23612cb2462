using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// 139's DiagramLinkCollection (Silverlight) is a generic ItemCollectionBase<DiagramLink>; the WinForms one is
	// persisted as a whole (PersistContext.SaveObject, LoadObject) on the non-generic
	// ItemCollectionBase, and is handed out as an ICollection<DiagramLink> (ReadOnlyDiagramLinkCollection).
	/// <summary>
	/// A strongly typed list of links. When it belongs to a diagram, adding and removing links
	/// goes through the diagram.
	/// </summary>
	public class DiagramLinkCollection : ItemCollectionBase, IList<DiagramLink>
	{
		/// <summary>
		/// Initializes a new empty list.
		/// </summary>
		public DiagramLinkCollection()
			: base(false)
		{
		}

		/// <summary>
		/// Initializes a new list that reports its changes to its owner.
		/// </summary>
		internal DiagramLinkCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Initializes a new list with the links of another one.
		/// </summary>
		public DiagramLinkCollection(IEnumerable<DiagramLink> prototype)
			: base(false)
		{
			foreach (DiagramLink item in prototype)
				InnerList.Add(item);
		}

		internal override int GetClassId()
		{
			return 11;
		}

		/// <summary>
		/// Returns a list with the same links.
		/// </summary>
		public DiagramLinkCollection Clone()
		{
			return new DiagramLinkCollection(this);
		}

		public DiagramLink this[int index]
		{
			get { return (DiagramLink)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Returns the element at the specified position.
		/// </summary>
		public DiagramLink GetAt(int index)
		{
			return (DiagramLink)InnerList[index];
		}

		public void Add(DiagramLink item)
		{
			Add(item, notifyParent);
		}

		internal void Add(DiagramLink item, bool notify)
		{
			if (notify)
				RaiseAdding(item);
			else
				InnerList.Add(item);
		}

		/// <summary>
		/// Adds the elements of another collection.
		/// </summary>
		public void AddRange(IEnumerable<DiagramLink> items)
		{
			foreach (DiagramLink item in items)
				Add(item);
		}

		public void Insert(int index, DiagramLink item)
		{
			if (notifyParent)
				RaiseInserting(item, index);
			else
				InnerList.Insert(index, item);
		}

		public bool Remove(DiagramLink item)
		{
			if (!InnerList.Contains(item))
				return false;
			Remove(item, notifyParent);
			return true;
		}

		internal void Remove(DiagramLink item, bool notify)
		{
			if (notify)
				RaiseRemoving(item);
			else
				InnerList.Remove(item);
		}

		public new void RemoveAt(int index)
		{
			Remove(this[index]);
		}

		public bool Contains(DiagramLink item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(DiagramLink item)
		{
			return InnerList.IndexOf(item);
		}

		public void CopyTo(DiagramLink[] array, int arrayIndex)
		{
			InnerList.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the elements as an array.
		/// </summary>
		public DiagramLink[] ToArray()
		{
			DiagramLink[] result = new DiagramLink[InnerList.Count];
			InnerList.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Sorts the list with the specified comparer.
		/// </summary>
		internal void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		/// <summary>
		/// Sorts the list with the specified comparer.
		/// </summary>
		internal void Sort(IComparer<DiagramLink> comparer)
		{
			List<DiagramLink> sorted = new List<DiagramLink>(this);
			sorted.Sort(comparer);
			InnerList.Clear();
			InnerList.AddRange(sorted);
		}

		/// <summary>
		/// Removes the second and later occurrences of each element.
		/// </summary>
		internal void RemoveDuplicates()
		{
			ArrayList distinct = new ArrayList();
			foreach (object item in InnerList)
				if (!distinct.Contains(item))
					distinct.Add(item);
			InnerList.Clear();
			InnerList.AddRange(distinct);
		}

		/// <summary>
		/// Removes every element; with <paramref name="notify"/> set the owner removes them.
		/// </summary>
		internal void Clear(bool notify)
		{
			ClearImpl(notify);
		}

		public new IEnumerator<DiagramLink> GetEnumerator()
		{
			foreach (object item in InnerList)
				yield return (DiagramLink)item;
		}

		bool ICollection<DiagramLink>.IsReadOnly
		{
			get { return false; }
		}
	}
}
