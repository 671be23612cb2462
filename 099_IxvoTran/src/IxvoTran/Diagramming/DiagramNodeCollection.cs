using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// 139's DiagramNodeCollection (Silverlight) is a generic ItemCollectionBase<DiagramNode>; the WinForms one is
	// persisted as a whole (PersistContext.SaveObject, LoadObject) on the non-generic
	// ItemCollectionBase, and is handed out as an ICollection<DiagramNode> (ReadOnlyDiagramNodeCollection).
	/// <summary>
	/// A strongly typed list of nodes. When it belongs to a diagram, adding and removing nodes
	/// goes through the diagram.
	/// </summary>
	public class DiagramNodeCollection : ItemCollectionBase, IList<DiagramNode>
	{
		/// <summary>
		/// Initializes a new empty list.
		/// </summary>
		public DiagramNodeCollection()
			: base(false)
		{
		}

		/// <summary>
		/// Initializes a new list that reports its changes to its owner.
		/// </summary>
		internal DiagramNodeCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Initializes a new list with the nodes of another one.
		/// </summary>
		public DiagramNodeCollection(IEnumerable<DiagramNode> prototype)
			: base(false)
		{
			foreach (DiagramNode item in prototype)
				InnerList.Add(item);
		}

		internal override int GetClassId()
		{
			return 10;
		}

		/// <summary>
		/// Returns a list with the same nodes.
		/// </summary>
		public DiagramNodeCollection Clone()
		{
			return new DiagramNodeCollection(this);
		}

		public DiagramNode this[int index]
		{
			get { return (DiagramNode)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Returns the element at the specified position.
		/// </summary>
		public DiagramNode GetAt(int index)
		{
			return (DiagramNode)InnerList[index];
		}

		public void Add(DiagramNode item)
		{
			Add(item, notifyParent);
		}

		internal void Add(DiagramNode item, bool notify)
		{
			if (notify)
				RaiseAdding(item);
			else
				InnerList.Add(item);
		}

		/// <summary>
		/// Adds the elements of another collection.
		/// </summary>
		public void AddRange(IEnumerable<DiagramNode> items)
		{
			foreach (DiagramNode item in items)
				Add(item);
		}

		public void Insert(int index, DiagramNode item)
		{
			if (notifyParent)
				RaiseInserting(item, index);
			else
				InnerList.Insert(index, item);
		}

		public bool Remove(DiagramNode item)
		{
			if (!InnerList.Contains(item))
				return false;
			Remove(item, notifyParent);
			return true;
		}

		internal void Remove(DiagramNode item, bool notify)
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

		public bool Contains(DiagramNode item)
		{
			return InnerList.Contains(item);
		}

		public int IndexOf(DiagramNode item)
		{
			return InnerList.IndexOf(item);
		}

		public void CopyTo(DiagramNode[] array, int arrayIndex)
		{
			InnerList.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the elements as an array.
		/// </summary>
		public DiagramNode[] ToArray()
		{
			DiagramNode[] result = new DiagramNode[InnerList.Count];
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
		internal void Sort(IComparer<DiagramNode> comparer)
		{
			List<DiagramNode> sorted = new List<DiagramNode>(this);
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

		public new IEnumerator<DiagramNode> GetEnumerator()
		{
			foreach (object item in InnerList)
				yield return (DiagramNode)item;
		}

		bool ICollection<DiagramNode>.IsReadOnly
		{
			get { return false; }
		}
	}
}
