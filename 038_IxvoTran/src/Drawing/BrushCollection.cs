using System;
using System.Collections;
using System.ComponentModel;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Represents a resizable array of Brush objects.
	/// </summary>
	[TypeConverter(typeof(BrushCollectionConverter))]
	public class BrushCollection : System.Collections.CollectionBase, ICloneable
	{
		private Brush defaultBrush;

		/// <summary>
		/// Initializes a new instance of the BrushCollection class.
		/// </summary>
		public BrushCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the BrushCollection class from its string representation,
		/// the serialized brushes joined by commas.
		/// </summary>
		public BrushCollection(string representation)
		{
			if (String.IsNullOrEmpty(representation))
				return;

			foreach (string item in representation.Split(new char[] { ',' }))
				InnerList.Add(GraphicObject.Deserialize(item));
		}

		/// <summary>
		/// Creates a copy of the collection. Elements are not copied.
		/// </summary>
		public object Clone()
		{
			BrushCollection result = new BrushCollection();
			result.defaultBrush = defaultBrush;
			foreach (Brush brush in InnerList)
				result.InnerList.Add(brush);

			return result;
		}

		/// <summary>
		/// Adds a brush to the end of the collection.
		/// </summary>
		public int Add(Brush value)
		{
			OnBrushAdded(new BrushEventArgs(value));
			return InnerList.Add(value);
		}

		/// <summary>
		/// Removes a brush from the collection.
		/// </summary>
		public void Remove(Brush value)
		{
			OnBrushRemoved(new BrushEventArgs(value));
			InnerList.Remove(value);
		}

		/// <summary>
		/// Removes the brush at the specified index.
		/// </summary>
		public new void RemoveAt(int index)
		{
			if (index < InnerList.Count && index >= 0)
				OnBrushRemoved(new BrushEventArgs(InnerList[index] as Brush));
			InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Determines if the collection contains the specified brush.
		/// </summary>
		public bool Contains(Brush value)
		{
			return InnerList.Contains(value);
		}

		/// <summary>
		/// Determines the index of a specific brush in the collection.
		/// </summary>
		public int IndexOf(Brush value)
		{
			return InnerList.IndexOf(value);
		}

		/// <summary>
		/// Inserts a brush to the collection at the specified index.
		/// </summary>
		public void Insert(int index, Brush value)
		{
			OnBrushAdded(new BrushEventArgs(value));
			InnerList.Insert(index, value);
		}

		/// <summary>
		/// Gets or sets the Brush stored in the collection by its index.
		/// </summary>
		public Brush this[int index]
		{
			get { return InnerList[index] as Brush; }
			set
			{
				if (InnerList[index] as Brush != value)
					OnBrushChanged(new BrushEventArgs(value));
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets the brush that replaces an entry cleared in the designer.
		/// </summary>
		[Browsable(false)]
		public Brush DefaultBrush
		{
			get { return defaultBrush; }
			set { defaultBrush = value; }
		}

		/// <summary>
		/// Occurs when a brush is added to the collection.
		/// </summary>
		public event BrushAddedEventHandler BrushAdded;

		/// <summary>
		/// Occurs when a brush is removed from the collection.
		/// </summary>
		public event BrushRemovedEventHandler BrushRemoved;

		/// <summary>
		/// Occurs when a brush in the collection is replaced by another brush.
		/// </summary>
		public event BrushChangedEventHandler BrushChanged;

		protected virtual void OnBrushAdded(BrushEventArgs e)
		{
			BrushAddedEventHandler h = BrushAdded;
			if (h != null) h(this, e);
		}

		protected virtual void OnBrushChanged(BrushEventArgs e)
		{
			BrushChangedEventHandler h = BrushChanged;
			if (h != null) h(this, e);
		}

		protected virtual void OnBrushRemoved(BrushEventArgs e)
		{
			BrushRemovedEventHandler h = BrushRemoved;
			if (h != null) h(this, e);
		}
	}
}
