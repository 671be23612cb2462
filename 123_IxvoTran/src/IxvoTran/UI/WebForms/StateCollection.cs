using System;
using System.Web.UI;
using System.Collections.Generic;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Strongly-typed state manageable collection.
	/// </summary>
	public class StateCollection<T> : StateManagedCollection
		where T : IItemStateManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StateCollection`1"/> object.
		/// </summary>
		public StateCollection() { }


		/// <summary>
		/// Gets or sets the item at the specified
		/// index.
		/// </summary>
		/// <remarks>
		/// Calls the indexer of the base class.
		/// </remarks>
		public new T this[int index]
		{
			// Goes through the non-generic IList indexer, so the base collection tracks state; the
			// cast throws if the stored item is not a T.
			get { return (T)((System.Collections.IList)this)[index]; }
			set { ((System.Collections.IList)this)[index] = value; }
		}


		#region Overrides


		/// <summary>
		/// Create the item.
		/// </summary>
		/// <remarks>
		/// This version does not take the index argument.
		/// This one takes the type argument and creats
		/// a new instance with the generic argument type.
		/// </remarks>
		protected override object CreateKnownType(int index)
		{
			// Every index maps to the single known type, so T must have a public parameterless
			// constructor for view state to be restored.
			return System.Activator.CreateInstance<T>();
		}

		/// <summary>
		/// Returns the array containing all known types.
		/// </summary>
		protected override Type[] GetKnownTypes()
		{
			// Only T is registered, so the base class records type index 0 for every item it
			// saves.
			return new Type[] { typeof(T) };
		}

		#endregion



		#region Type-Safe Collection Members


		/// <summary>
		/// Determines whether the item is present in the
		/// collection.
		/// </summary>
		public virtual bool Contains(T item)
		{
			// Equality comes from the item's own Equals, so the result depends on how T defines
			// it.
			return ((System.Collections.IList)this).Contains(item);
		}

		/// <summary>
		/// Copies all items to an array.
		/// </summary>
		public virtual void CopyTo(T[] array, int index)
		{
			((System.Collections.IList)this).CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of an item.
		/// </summary>
		public virtual int IndexOf(T item)
		{
			return ((System.Collections.IList)this).IndexOf(item);
		}

		/// <summary>
		/// Inserts an item.
		/// </summary>
		public virtual void Insert(int index, T item)
		{
			((System.Collections.IList)this).Insert(index, item);
		}

		/// <summary>
		/// Adds an item.
		/// </summary>
		public virtual int Add(T item)
		{
			// Returns the new item's position, as IList.Add defines it.
			return ((System.Collections.IList)this).Add(item);
		}

		/// <summary>
		/// Removes an item.
		/// </summary>
		public virtual void Remove(T item)
		{
			((System.Collections.IList)this).Remove(item);
		}

		/// <summary>
		/// Removes an item at the specified index.
		/// </summary>
		public virtual new void RemoveAt(int index)
		{
			((System.Collections.IList)this).RemoveAt(index);
		}

		#endregion

		/// <summary>
		/// Sets the dirty object.
		/// </summary>
		protected override void SetDirtyObject(object o)
		{
			((T)o).SetDirty();
		}
    }
}
