using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// 139's DiagramItemCollection (Silverlight) is a generic ItemCollectionBase<DiagramItem>; the WinForms one is
	// persisted as a whole (PersistContext.SaveObject, LoadObject) on the non-generic
	// ItemCollectionBase, and is handed out as an ICollection<DiagramItem> (ReadOnlyDiagramItemCollection).
	/// <summary>
	/// A strongly typed list of items. When it belongs to a diagram, adding and removing items
	/// goes through the diagram.
	/// </summary>
	public class DiagramItemCollection : ItemCollectionBase, IList<DiagramItem>
	{
		/// <summary>
		/// Initializes a new empty list.
		/// </summary>
		public DiagramItemCollection()
			: base(false)
		{
		}

		/// <summary>
		/// Initializes a new list that reports its changes to its owner.
		/// </summary>
		internal DiagramItemCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Initializes a new list with the items of another one.
		/// </summary>
		public DiagramItemCollection(IEnumerable<DiagramItem> prototype)
			: base(false)
		{
			foreach (DiagramItem item in prototype)
				InnerList.Add(item);
		}

		internal override int GetClassId()
		{
			return 9;
		}

		/// <summary>
		/// Returns a list with the same items.
		/// </summary>
		public DiagramItemCollection Clone()
		{
			return new DiagramItemCollection(this);
		}

		public DiagramItem this[int index]
		{
			get { return (DiagramItem)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Returns the element at the specified position.
		/// </summary>
		public DiagramItem GetAt(int index)
		{
			return (DiagramItem)InnerList[index];
		}

		public void Add(DiagramItem item)
		{
			Add(item, notifyParent);
		}

		internal void Add(DiagramItem item, bool notify)
		{
			if (notify)
				RaiseAdding(item);
			else
				InnerList.Add(item);
		}

		/// <summary>
		/// Adds the elements of another collection.
		/// </summary>
		public void AddRange(IEnumerable<DiagramItem> items)
		{
			foreach (DiagramItem item in items)
				Add(item);
		}

		public void Insert(int index, DiagramItem item)
		{
			if (notifyParent)
				RaiseInserting(item, index);
			else
				InnerList.Insert(index, item);
		}

		public bool Remove(DiagramItem item)
		{
			if (!InnerList.Contains(item))
				return false;
			Remove(item, notifyParent);
			return true;
		}

		internal void Remove(DiagramItem item, bool notify)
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

		public bool Contains(DiagramItem item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(DiagramItem item)
		{
			return InnerList.IndexOf(item);
		}

		public void CopyTo(DiagramItem[] array, int arrayIndex)
		{
			InnerList.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the elements as an array.
		/// </summary>
		public DiagramItem[] ToArray()
		{
			DiagramItem[] result = new DiagramItem[InnerList.Count];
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
		internal void Sort(IComparer<DiagramItem> comparer)
		{
			List<DiagramItem> sorted = new List<DiagramItem>(this);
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

		public new IEnumerator<DiagramItem> GetEnumerator()
		{
			foreach (object item in InnerList)
				yield return (DiagramItem)item;
		}

		bool ICollection<DiagramItem>.IsReadOnly
		{
			get { return false; }
		}
	}
}
