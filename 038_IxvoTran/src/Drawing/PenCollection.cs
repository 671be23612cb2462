using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Represents a resizable array of Pen objects.
	/// </summary>
	[TypeConverter(typeof(PenCollectionConverter))]
	public class PenCollection : System.Collections.CollectionBase, ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the PenCollection class.
		/// </summary>
		public PenCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PenCollection class from its string representation.
		/// </summary>
		public PenCollection(string representation)
		{
			// A null or empty string yields an empty collection; no pen events are raised while
			// the constructor fills the list.
			if (String.IsNullOrEmpty(representation))
			{
				InnerList.Clear();
				return;
			}

			// Each comma-separated piece is deserialized on its own, so a serialized pen must
			// contain no comma; the converter joins pens with the same separator.
			foreach (string item in representation.Split(new char[] { ',' }))
				InnerList.Add(GraphicObject.Deserialize(item));
		}

		/// <summary>
		/// Creates a copy of the collection. Elements are not copied.
		/// </summary>
		public object Clone()
		{
			// Shallow copy: both collections hold the same Pen instances, and event subscribers
			// are not carried over.
			PenCollection result = new PenCollection();
			foreach (Pen pen in InnerList)
				result.InnerList.Add(pen);

			return result;
		}

		/// <summary>
		/// Adds a pen to the end of the collection.
		/// </summary>
		public int Add(Pen value)
		{
			// The event fires before the pen is stored, so handlers see the old contents, and a
			// throwing handler leaves the pen out.
			PenEventArgs e = new PenEventArgs(value);
			OnPenAdded(e);
			return InnerList.Add(value);
		}

		/// <summary>
		/// Removes a pen from the collection.
		/// </summary>
		public void Remove(Pen value)
		{
			// Raised before removal, and also when the pen is not in the collection.
			PenEventArgs e = new PenEventArgs(value);
			OnPenRemoved(e);
			InnerList.Remove(value);
		}

		/// <summary>
		/// Removes a pen from the collection.
		/// </summary>
		public void RemoveAt(int index)
		{
			// An out-of-range index raises no event and lets InnerList.RemoveAt throw
			// ArgumentOutOfRangeException.
			if (index < InnerList.Count && index >= 0)
			{
				PenEventArgs e = new PenEventArgs(InnerList[index] as Pen);
				OnPenRemoved(e);
			}
			InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Determines if the collection contains the specified pen.
		/// </summary>
		/// <param name="value">The pen to locate in the collection.</param>
		/// <returns>true if the pen was found in the collection; otherwise, false.</returns>
		public bool Contains(Pen value)
		{
			return InnerList.Contains(value);
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="value">The pen to locate in the collection.</param>
		/// <returns>The index of value if found in the collection; otherwise, -1.</returns>
		public int IndexOf(Pen value)
		{
			return InnerList.IndexOf(value);
		}

		/// <summary>
		/// Inserts a pen to the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where value should be inserted.</param>
		/// <param name="value">The Pen to insert into the collection.</param>
		public void Insert(int index, Pen value)
		{
			PenEventArgs e = new PenEventArgs(value);
			OnPenAdded(e);
			InnerList.Insert(index, value);
		}

		/// <summary>
		/// Gets or sets the Pen stored in the collection by its index.
		/// </summary>
		public Pen this[int index]
		{
			get { return InnerList[index] as Pen; }
			set
			{
				// The event carries the new pen; handlers can still read the replaced one through
				// the indexer, since assignment happens afterwards. Reassigning the stored pen
				// raises nothing.
				if (InnerList[index] as Pen != value)
				{
					PenEventArgs e = new PenEventArgs(value);
					OnPenChanged(e);
				}
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Occurs when a pen is added to the collection.
		/// </summary>
		public event PenAddedEventHandler PenAdded;

		/// <summary>
		/// Occurs when a pen is removed from the collection.
		/// </summary>
		public event PenRemovedEventHandler PenRemoved;

		/// <summary>
		/// Occurs when a pen in the collection is replaced by another pen.
		/// </summary>
		public event PenChangedEventHandler PenChanged;

		/// <summary>
		/// Raises the PenAdded event.
		/// </summary>
		protected virtual void OnPenAdded(PenEventArgs e)
		{
			// The local copy keeps check and call on one handler list even if a subscriber
			// detaches meanwhile.
			PenAddedEventHandler h = PenAdded;
			if (h != null) h(this, e);
		}

		/// <summary>
		/// Raises the PenChanged event.
		/// </summary>
		protected virtual void OnPenChanged(PenEventArgs e)
		{
			PenChangedEventHandler h = PenChanged;
			if (h != null) h(this, e);
		}

		/// <summary>
		/// Raises the PenRemoved event.
		/// </summary>
		protected virtual void OnPenRemoved(PenEventArgs e)
		{
			PenRemovedEventHandler h = PenRemoved;
			if (h != null) h(this, e);
		}
	}

	/// <summary>
	/// Provides data for the events related to changes in the PenCollection.
	/// </summary>
	public class PenEventArgs : EventArgs
	{
		private readonly Pen pen;

		/// <summary>
		/// Initializes a new instance of a PenEventArgs class with the specified Pen.
		/// </summary>
		public PenEventArgs(Pen pen)
		{
			this.pen = pen;
		}

		/// <summary>
		/// Gets the changed pen.
		/// </summary>
		public Pen Pen { get { return pen; } }
	}
}
