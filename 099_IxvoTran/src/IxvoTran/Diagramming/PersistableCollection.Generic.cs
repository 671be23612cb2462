using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class of strongly typed lists that are saved as a whole in the binary format (for
	/// example AnchorPointCollection): the typed form of PersistableCollection. Written from its
	/// callers; each element is saved as a reference and set back by index when loading.
	/// </summary>
	public abstract class PersistableCollection<T> : IList<T>, IPersists where T : class
	{
		private List<T> innerList = new List<T>();

		/// <summary>
		/// Gets the list that holds the elements.
		/// </summary>
		protected List<T> InnerList
		{
			get { return innerList; }
		}

		#region IPersists implementation

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			SaveTo(writer, ctx);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			LoadFrom(reader, ctx);
		}

		void IPersists.SetReference(int index, object item, PersistContext ctx)
		{
			SetReference(index, item);
		}

		internal abstract int GetClassId();

		internal virtual void SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			// The count is written first because LoadFrom reads it back before the elements.
			writer.Write(innerList.Count);
			for (int i = 0; i < innerList.Count; i++)
				ctx.SaveReference(this, (IPersists)innerList[i], i);
		}

		internal virtual void LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			int count = reader.ReadInt32();
			if (count < 0)
				throw new InvalidDataException("Invalid item count.");
			// Each slot is added as null first; SetReference fills it by index once the context
			// resolves the reference.
			for (int i = 0; i < count; i++)
			{
				innerList.Add(null);
				ctx.LoadReference(this);
			}
		}

		internal virtual void SetReference(int index, object item)
		{
			innerList[index] = (T)item;
		}

		#endregion

		#region IList<T>

		public T this[int index]
		{
			get { return innerList[index]; }
			set { innerList[index] = value; }
		}

		public int Count
		{
			get { return innerList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public virtual void Add(T item)
		{
			innerList.Add(item);
		}

		public virtual void Insert(int index, T item)
		{
			innerList.Insert(index, item);
		}

		public virtual void RemoveAt(int index)
		{
			innerList.RemoveAt(index);
		}

		public virtual bool Remove(T item)
		{
			return innerList.Remove(item);
		}

		public virtual void Clear()
		{
			innerList.Clear();
		}

		public bool Contains(T item)
		{
			return innerList.Contains(item);
		}

		public int IndexOf(T item)
		{
			return innerList.IndexOf(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			innerList.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		#endregion
	}
}
