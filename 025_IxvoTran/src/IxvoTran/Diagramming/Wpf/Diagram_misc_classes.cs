using System;
using System.Collections;
using System.Windows.Media;
#if WPF
using System.Windows;
using System.Windows.Input;
#elif UWP
using Windows.Foundation;
#endif

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Manages a collection of generic diagram items.
	/// </summary>
	public class DiagramItemCollection : ItemCollectionBase<DiagramItem>
	{
		/// <summary>
		/// Initializes a new instance of the DiagramItemCollection class.
		/// </summary>
		public DiagramItemCollection()
			: base(false)
		{
		}

		internal DiagramItemCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Creates a new generic diagram item collection containing the same items as this one. The items are not cloned.
		/// </summary>
		public DiagramItemCollection Clone()
		{
			var clone = new DiagramItemCollection();
			foreach (var item in this)
				clone.Add(item);
			return clone;
		}

		/// <summary>
		/// Adds a generic diagram item to this collection.
		/// </summary>
		/// <param name="item">The diagram item to add.</param>
		public void Add(UIElement item)
		{
			Add(item, notifyParent);
		}

		internal void Add(UIElement item, bool notifyParent)
		{
			if (notifyParent)
				RaiseAdding(item);
			else
				InnerList.Add((DiagramItem)item);
		}
	}

	/// <summary>
	/// A collection of nodes.
	/// </summary>
	public class DiagramNodeCollection : ItemCollectionBase<DiagramNode>
	{
		/// <summary>
		/// Initializes a new instance of the DiagramNodeCollection class.
		/// </summary>
		public DiagramNodeCollection()
			: base(false)
		{
		}

		internal DiagramNodeCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Creates a new node collection containing the same nodes as this one. The nodes are not cloned.
		/// </summary>
		public DiagramNodeCollection Clone()
		{
			var clone = new DiagramNodeCollection();
			foreach (var node in this)
				clone.Add(node);
			return clone;
		}

		/// <summary>
		/// Adds a node to this collection.
		/// </summary>
		/// <param name="node">The node to add.</param>
		public void Add(UIElement node)
		{
			Add(node, notifyParent);
		}

		internal void Add(UIElement node, bool notifyParent)
		{
			if (notifyParent)
				RaiseAdding(node);
			else
				InnerList.Add((DiagramNode)node);
		}
	}


	/// <summary>
	/// A collection of diagram links.
	/// </summary>
	public class DiagramLinkCollection : ItemCollectionBase<DiagramLink>
	{
		/// <summary>
		/// Initializes a new instance of the DiagramLinkCollection class.
		/// </summary>
		public DiagramLinkCollection()
			: base(false)
		{
		}

		internal DiagramLinkCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Creates a new link collection containing references to the same diagram links. The links themselves are not cloned.
		/// </summary>
		public DiagramLinkCollection Clone()
		{
			var clone = new DiagramLinkCollection();
			foreach (var link in this)
				clone.Add(link);
			return clone;
		}
	}


	/// <summary>
	/// A collection of diagram groups. The collection ensures all elements are
	/// non-null and unique.
	/// </summary>
	public class GroupCollection : CollectionBase<Group>
	{
		/// <summary>
		/// Initializes a new instance of the GroupCollection class.
		/// </summary>
		public GroupCollection()
		{
			NotifyParent = false;
		}

		internal GroupCollection(bool notifyParent)
		{
			NotifyParent = notifyParent;
		}

		/// <summary>
		/// Creates a new group collection containing the same groups as this one. The groups are not cloned.
		/// </summary>
		public GroupCollection Clone()
		{
			var clone = new GroupCollection();
			foreach (var group in this)
				clone.Add(group);
			return clone;
		}

#region CollectionBase

		/// <summary>
		/// Adds a group to the end of the collection.
		/// </summary>
		/// <param name="group">The Group to be added to the end of the collection.</param>
		public override void Add(Group group)
		{
			Add(group, notifyParent);
		}

		internal void Add(Group group, bool notifyParent)
		{
			if (notifyParent)
				RaiseAdding(group);
			else
				InnerList.Add(group);
		}

		/// <summary>
		/// Inserts a group into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which group should be inserted.</param>
		/// <param name="group">The group to insert.</param>
		public override void Insert(int index, Group group)
		{
			InsertInternal(index, group, notifyParent);
		}

		internal void InsertInternal(int index, Group group, bool notifyParent)
		{
			if (notifyParent)
				RaiseInserting(group, index);
			else
				InnerList.Insert(index, group);
		}

		/// <summary>
		/// Gets the group at the specified index.
		/// </summary>
		/// <param name="index">Zero based index of group to return.</param>
		/// <returns>A <see cref="Group"/> at the given index.</returns>
		public Group GetAt(int index)
		{
			if (index >= Count)
				return null;

			return (Group)InnerList[index];
		}

		/// <summary>
		/// Removes the given group from this collection.
		/// </summary>
		/// <param name="group">The group to remove.</param>
		public override bool Remove(Group group)
		{
			return Remove(group, notifyParent);
		}

		internal bool Remove(Group group, bool notifyParent)
		{
			if (notifyParent)
				RaiseRemoving(group);
			else
				return InnerList.Remove(group);
			return true;
		}

		/// <summary>
		/// Removes a group from the collection.
		/// </summary>
		/// <param name="index">Zero based index defining the group to remove.</param>
		public override void RemoveAt(int index)
		{
			RemoveAt(index, notifyParent);
		}

        internal void RemoveAt(int index, bool notifyParent)
		{
			if (notifyParent)
				RaiseRemoving(this[index]);
			else
				InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public override void Clear()
		{
			ClearInternal(notifyParent);
		}

		internal void ClearInternal(bool notifyParent)
		{
			if (notifyParent)
				Clearing(this, EventArgs.Empty);
			else
				InnerList.Clear();
		}


		/// <summary>
		/// Adding event.
		/// </summary>
		internal event EventHandler<GroupEventArgs> Adding;
		/// <summary>
		/// Inserting event.
		/// </summary>
		internal event EventHandler<GroupEventArgs> Inserting;
		/// <summary>
		/// Removing event.
		/// </summary>
		internal event EventHandler<GroupEventArgs> Removing;
		/// <summary>
		/// Clearing event.
		/// </summary>
		internal event EventHandler Clearing;

		/// <summary>
		/// Raises adding event.
		/// </summary>
		/// <param name="group">Group.</param>
		protected void RaiseAdding(Group group)
		{
			groupEventArgs.Group = group;
			groupEventArgs.Index = -1;
			Adding(this, groupEventArgs);
			groupEventArgs.Group = null;
		}

		/// <summary>
		/// Raises inserting event.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="index">Index.</param>
		protected void RaiseInserting(Group group, int index)
		{
			groupEventArgs.Group = group;
			groupEventArgs.Index = index;
			Inserting(this, groupEventArgs);
			groupEventArgs.Group = null;
		}

		/// <summary>
		/// Raises removing event.
		/// </summary>
		/// <param name="group">Group.</param>
		protected void RaiseRemoving(Group group)
		{
			groupEventArgs.Group = group;
			groupEventArgs.Index = -1;
			Removing(this, groupEventArgs);
			groupEventArgs.Group = null;
		}

		/// <summary>
		/// Set notify parent and recreate group event args.
		/// </summary>
		internal bool NotifyParent
		{
			get
			{
				return notifyParent;
			}

			set
			{
				notifyParent = value;
				groupEventArgs = notifyParent ? new GroupEventArgs(null) : null;
			}
		}

		/// <summary>
		/// NotifyParent flag.
		/// </summary>
		protected bool notifyParent;
		/// <summary>
		/// Group event args.
		/// </summary>
		protected GroupEventArgs groupEventArgs;
#endregion // CollectionBase
	}


	/// <summary>
	/// A collection of points.
	/// </summary>
	public class PointCollection : CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of the PointCollection class.
		/// </summary>
		/// <param name="size">The number of points that are initialized with default value (0,0)</param>
		public PointCollection(int size)
		{
			InnerList.Clear();
			for(int i=0; i<size; i++)
				InnerList.Add(new Point(0, 0));
		}

		/// <summary>
		/// Initializes a new instance of the PointCollection class containing the specified points.
		/// </summary>
		/// <param name="points">The points that make up the diagram path.</param>
		public PointCollection(System.Collections.Generic.IEnumerable<Point> points)
		{
			InnerList.Clear();
			foreach (Point p in points)
				InnerList.Add(p);
		}

		/// <summary>
		/// Creates a new compy of this collection.
		/// </summary>
		public PointCollection Clone()
		{
			var clone = new PointCollection(0);
			foreach (Point p in InnerList)
				clone.Add(p);
			return clone;
		}

		internal void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		/// <summary>
		/// Adds a point to the end of this collection.
		/// </summary>
		/// <param name="point">Point to add.</param>
		public void Add(Point point)
		{
			List.Add(point);
		}

		/// <summary>
		/// Adds the elements of the specified collection to the end of this point collection.
		/// </summary>
		/// <param name="c">The collection whose elements are to be added to the end of this collection. 
		/// The collection itself cannot be null, but it can contain elements that are null. </param>
		public void AddRange(ICollection c)
		{
			InnerList.AddRange(c);
		}

		/// <summary>
		/// Inserts a point into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the specified point should be inserted.</param>
		/// <param name="point">The point to be inserted.</param>
		public void Insert(int index, Point point)
		{
			List.Insert(index, point);
		}

		/// <summary>
		/// Gets the point at the specified index.
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>The <see cref="Point"/> at the specified index.</returns>
		public Point GetAt(int index)
		{
			if (index >= Count)
                return new Point(0, 0);

			return (Point)List[index];
		}

		/// <summary>
		/// Sets the point at the specified index.
		/// </summary>
		/// <param name="index">A valid index.</param>
		/// <param name="point">Point to set.</param>
		public void SetAt(int index, Point point)
		{
			List[index] = point;
		}

		/// <summary>
		/// Removes a point from the collection.
		/// </summary>
		/// <param name="point">The point to remove from the collection.</param>
		public void Remove(Point point)
		{
			List.Remove(point);
		}

		/// <summary>
		/// Removes all points from the collection.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}

		/// <summary>
		/// Creates a new array containing the points in this collection and initializes it with the values of these points.
		/// </summary>
        public Point[] GetArray()
		{
            Point[] result = new Point[Count];

			for (int i = 0; i < Count; i++)
				result[i] = this[i];

			return result;
		}

		/// <summary>
		/// Creates a new point collection containing these points in reverse order.
		/// </summary>
		public PointCollection Reverse()
		{
			var points = GetArray();
			Array.Reverse(points);
			return new PointCollection(points);
		}

		/// <summary>
		/// Indicates index operator.
		/// </summary>
		public Point this[int index]
		{
			get
			{
				return (Point)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
	};


	/// <summary>
	/// A collection of maipulator attachment points.
	/// </summary>
	public class AnchorPointCollection : CollectionBase<AnchorPoint>
	{
		/// <summary>
		/// Initializes a new instance of the AnchorPointCollection class.
		/// </summary>
		public AnchorPointCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPointCollection class containing the specified attachment points.
		/// </summary>
		/// <param name="array">A array of AnchorPoint-s to add to this collection.</param>
		public AnchorPointCollection(AnchorPoint[] array)
		{
			foreach (AnchorPoint ap in array)
				InnerList.Add(ap);
		}

		#region CollectionBase

		/// <summary>
		/// Adds a point to the end of the collection.
		/// </summary>
		/// <param name="point">The <see cref="AnchorPoint"/> to be appended to the end of the collection.</param>
		public override void Add(AnchorPoint point)
		{
			InnerList.Add(point);
		}

		/// <summary>
		/// Inserts a point into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which point should be inserted.</param>
		/// <param name="point">The <see cref="AnchorPoint"/> to insert.</param>
		public override void Insert(int index, AnchorPoint point)
		{
			InnerList.Insert(index, point);
		}

		/// <summary>
		/// Removes a point from the collection.
		/// </summary>
		/// <param name="index">Zero based index defining the point to remove.</param>
		public override void RemoveAt(int index)
		{
			InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Gets the point at the specified index.
		/// </summary>
		/// <param name="index">Zero based index of point to return.</param>
		/// <returns>A <see cref="AnchorPoint"/> at the specified index.</returns>
		public AnchorPoint GetAt(int index)
		{
			if(index >= Count)
				return null;

			return (AnchorPoint)InnerList[index];
		}

		/// <summary>
		/// Removes the given point from this collection.
		/// </summary>
		/// <param name="point">The point to remove.</param>
		/// <returns>True if the collection contains this attachment point and it is successfully removed, false otherwise.</returns>
		public override bool Remove(AnchorPoint point)
		{
			return InnerList.Remove(point);
		}

		/// <summary>
		/// Removes all points from the collection.
		/// </summary>
		public override void Clear()
		{
			InnerList.Clear();
		}

		#endregion
	}


	/// <summary>
	/// Defines a collection of Shape objects.
	/// </summary>
	public class ShapeCollection : ICollection 
	{
		internal ShapeCollection()
		{
			pShapes = new ArrayList();
		}

		internal ShapeCollection(ICollection c)
		{
			pShapes = new ArrayList(c);
		}

		internal ShapeCollection(Shape[] array)
		{
			pShapes = new ArrayList();
			foreach (Shape shape in array)
				pShapes.Add(shape);
		}

		/// <summary>
		/// Retrieves a reference to the shape at the specified index.
		/// </summary>
		/// <param name="index">The index of the shape in collection.</param>
		public Shape GetAt(int index)
		{
			if (index >= Count)
				return null;

			return pShapes[index] as Shape;
		}

		/// <summary>
		/// Checks if the collection contains a specific shape.
		/// </summary>
		/// <param name="shape">The queried shape.</param>
		/// <returns>True if the collection contains the queried shape,
		/// false otherwise.</returns>
		public bool Contains(Shape shape)
		{
			return pShapes.Contains(shape);
		}

		/// <summary>
		/// Copies the entire contents of the shape collection to a 
		/// one-dimensional array, starting at the specified index of the array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in destination array where copying begins.</param>
		public void CopyTo(Array array, int index)
		{
			pShapes.CopyTo(array, index);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through collection shapes.
		/// </summary>
		/// <returns>An <see cref="IEnumerator"/> object that can iterate through the shapes in the collection.</returns>
		public IEnumerator GetEnumerator()
		{
			return pShapes.GetEnumerator();
		}

		/// <summary>
		/// Retrieves a reference to the shape at the specified index. You can use this property to get a shape at the specific index,
		/// e.g. <code>MyShape = MyArrowShape.DiagramShapes[0];</code>.
		/// </summary>
		public Shape this[int index]
		{
			get
			{
				return (Shape)pShapes[index];
			}
		}

		/// <summary>
		/// A value indicating whether access to the collection is synchronized (therefore, thread-safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return pShapes.IsSynchronized;
			}
		}

		/// <summary>
		/// Gets the number of shapes contained in the shape collection.
		/// </summary>
		public int Count
		{
			get
			{
				return pShapes.Count;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the shape collection.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return pShapes.SyncRoot;
			}
		}

		internal ArrayList pShapes;
	};


	/// <summary>
	/// This class serves to create publicly accessible read-only collections from internal mutable ones.
	/// </summary>
	/// <typeparam name="T">The type of elements stored in this collection.</typeparam>
	public class ReadOnlyCollection<T> : ICollection
	{
		/// <summary>
		/// Initializes this read-only collection with the specified inner collection.
		/// </summary>
		/// <param name="innerCollection">The collection to wrap.</param>
		public ReadOnlyCollection(System.Collections.Generic.ICollection<T> innerCollection)
		{
			this.innerCollection = innerCollection;
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return innerCollection.GetEnumerator();
		}

		/// <summary>
		/// Gets a typed enumerator over the items in this collection.
		/// </summary>
		public System.Collections.Generic.IEnumerator<T> GetEnumerator()
		{
			return innerCollection.GetEnumerator();
		}

		/// <summary>
		/// Copies the entire contents of this collection to a 
		/// one-dimensional array, starting at the specified index of the array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in destination array where copying begins.</param>
		public void CopyTo(Array array, int index)
		{
			new System.Collections.Generic.List<T>(innerCollection).CopyTo((T[])array, index);
		}

		/// <summary>
		/// Gets the number of objects contained in this collection.
		/// </summary>
		public int Count
		{
			get
			{
				return innerCollection.Count;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return innerCollection;
			}
		}

		/// <summary>
		/// A value indicating whether access to the collection is synchronized (therefore, thread-safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		System.Collections.Generic.ICollection<T> innerCollection;
	}


	/// <summary>
	/// A collection of abstract content items. Use this collection to store and retrieve diagram items as well as any other arbitrary objects.
	/// </summary>
	public class ContentCollection : IList
	{
		/// <summary>
		/// Initializes a new instance of the ContentCollection class using a specific diagram as container.
		/// </summary>
		/// <param name="diagram">The diagram instance to use as container for storage of items.</param>
		public ContentCollection(Diagram diagram)
		{
			this.diagram = diagram;
		}

		#region IList

		/// <summary>
		/// Called to verify whether an item is valid, before it is actually added to the collection.
		/// </summary>
		/// <param name="value">The item to be added.</param>
		protected virtual void OnValidate(object value)
		{
			if (!(value is UIElement))
				throw new ArgumentException(global::ResourceStrings.GetString(34507));
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="value">The object to add to the list.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(object value)
		{
			int index = diagram.Items.Count;
			OnValidate(value);
			diagram.Items.Add(value as UIElement, true);
			return index;
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		public void Clear()
		{
			diagram.Items.Clear();
		}

		/// <summary>
		/// Determines whether the list contains a specific value.
		/// </summary>
		/// <param name="value">The object to locate in the list.</param>
		/// <returns>True, if the item is found in the list; otherwise, false.</returns>
		public bool Contains(object value)
		{
			if (!(value is DiagramItem))
				return false;

			return diagram.Items.Contains(value as DiagramItem);
		}

		/// <summary>
		/// Determines the index of a specific item in the list.
		/// </summary>
		/// <param name="value">The object to locate in the list.</param>
		/// <returns>
		/// The index of the object in the list, if found; otherwise, -1.
		/// </returns>
		public int IndexOf(object value)
		{
			if (!(value is DiagramItem))
				return -1;

			return diagram.Items.IndexOf(value as DiagramItem);
		}

		/// <summary>
		/// Inserts an item into the list at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The object to insert into the list.</param>
		/// <exception cref="ArgumentException">
		/// value isn't of type UIElement.
		/// </exception>
		public void Insert(int index, object value)
		{
			OnValidate(value);
			diagram.Items.Add(value as UIElement, true);
		}

		/// <summary>
		/// Gets a value indicating whether the list has a fixed size.
		/// </summary>
		/// <returns>true if the list has a fixed size; otherwise, false.</returns>
		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the sender is read-only.
		/// </summary>
		/// <returns>true if the list is read-only; otherwise, false.</returns>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the list.
		/// </summary>
		/// <param name="value">The object to remove from the list.</param>
		public void Remove(object value)
		{
			if (!(value is DiagramItem))
				return;

			diagram.Items.Remove(value as DiagramItem);
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			diagram.Items.Remove(diagram.Items[index]);
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return diagram.Items[index];
			}
			set
			{
				if (!(value is DiagramItem))
					return;

				diagram.Items[index] = value as DiagramItem;
			}
		}

		/// <summary>
		/// Copies the entire contents of this collection to a 
		/// one-dimensional array, starting at the specified index of the array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in destination array where copying begins.</param>
		public void CopyTo(Array array, int index)
		{

		}

		/// <summary>
		/// Gets the number of objects contained in this collection.
		/// </summary>

		int System.Collections.ICollection.Count
		{
			get
			{
				return diagram.Items.Count;
			}
		}

		/// <summary>
		/// A value indicating whether access to the collection is synchronized (therefore, thread-safe).
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return diagram.Items;
			}
		}

		/// <summary>
		/// Returns an enumerator to iterate the items in the collection.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return diagram.Items.GetEnumerator();
		}

		Diagram diagram;

		#endregion IList
	}
}

/// <summary>
/// Represents a user interface element that allows the user to resize a column in a table node.
/// </summary>
internal sealed class ColumnResizeManipulator : Manipulator
{
	/// <summary>
	/// Initializes a new instance of the ColumnResizeManipulator class.
	/// </summary>
	/// <param name="parentNode">The table node that owns the column.</param>
	/// <param name="columnIndex">The zero-based index of the column.</param>
	public ColumnResizeManipulator(TableNode parentNode, int columnIndex)
	: base(parentNode)
	{
		this.tableNode = parentNode;
		this.columnIndex = columnIndex;
		this.column = parentNode.Columns[columnIndex];
		this.oldWidth = column.Width;
		autoWidth = column.ColumnStyle == ColumnStyle.AutoWidth;
	}

	/// <summary>
	/// Defines the manipulator's action.
	/// </summary>
	/// <param name="mouseButtonsPosition">The cursor position.</param>
	public override void OnClick(Point mouseButtonsPosition)
	{
	}

	/// <summary>
	/// Tests if a given point hits one of this manipulator's hit-test areas.
	/// </summary>
	/// <param name="where">location to test</param>
	/// <returns>
	/// Always false: the manipulator does not allow direct manipulations. <see cref="OnMouseDown(Point)"/>,
	/// <see cref="OnMouseMove(Point)"/> and <see cref="OnMouseUp(Point)"/> are used instead.
	/// </returns>
	public override bool HitTest(Point where)
	{
		return false;
	}

	/// <summary>
	/// Draws a manipulator.
	/// </summary>
	/// <param name="dc">A drawing context object</param>
	public override void Draw(DrawingContext dc)
	{
		// no visual representation - hit-tests for this one are done outside the manipulator
	}

	/// <summary>
	/// Adds the manipulator's duty rectangle to a repaint region.
	/// </summary>
	/// <param name="regionRect">The repaint region rectangle to enlarge</param>
	public override void AddToRepaintRect(ref Rect regionRect)
	{
		// no visual representation - hit-tests for this one are done outside the manipulator
	}

	/// <summary>
	/// Allways true.
	/// </summary>
	public override bool NeedsMouseMessages(Point point)
	{
		return true;
	}

	/// <summary>
	/// Gets the appropriate mouse cursor given a mouse position.
	/// </summary>
	/// <param name="hitPoint">The coordinates of the mouse pointer</param>
	/// <returns>The type of the cursor to be shown by the view.</returns>
	public override CursorHint SetMouseCursor(Point hitPoint)
	{
		if (tableNode.GetRotationAngle() != 0)
		{
			double angle = tableNode.GetRotationAngle();
			if (angle >= -180 && angle < -135)
				return CursorHint.DiagonalResize;
			else if (angle >= -135 && angle < -90)
				return CursorHint.VerticalResize;
			else if (angle >= -90 && angle < -45)
				return CursorHint.CounterDiagonalResize;
			else if (angle >= -45 && angle < 0)
				return CursorHint.HorizontalResize;
			else if (angle >= 0 && angle < 45)
				return CursorHint.DiagonalResize;
			else if (angle >= 45 && angle < 90)
				return CursorHint.VerticalResize;
			else if (angle >= 90 && angle < 135)
				return CursorHint.CounterDiagonalResize;
			else
				return CursorHint.HorizontalResize;
		}
		else
			return CursorHint.HorizontalResize;
	}

	/// <summary>
	/// Indicates whether manipulators can be clipped.
	/// </summary>
	/// <returns>True if the manipulator supports clipping, or false otherwise.</returns>
	public override bool SupportClipping()
	{
		return false;
	}

	/// <summary>
	/// Defines the manipulator's action at the time a mouse button is clicked. Called by the diagram
	/// control to let the manipulator a chance for specific behavior.
	/// </summary>
	/// <param name="mousePosition">Receives the mouse cursor position in diagram coordinates. See also
	/// <see cref="DiagramViewBase.MouseButtonsPosition" />.</param>
	public override void OnMouseDown(Point mousePosition)
	{
		base.OnMouseDown(mousePosition);

		Point point = tableNode.TransformDiagramToItem(mousePosition);

		down = true;
		newX = lastX = point.X;
	}

	/// <summary>
	/// Defines the manipulator's action as the mouse is being moved over the diagram control.
	/// </summary>
	/// <param name="mousePosition">Receives the mouse cursor position in diagram coordinates.
	/// See also <see cref="DiagramViewBase.MouseButtonsPosition" />.</param>
	public override void OnMouseMove(Point mousePosition)
	{
		base.OnMouseMove(mousePosition);

		if (!down)
			return;

		Point point = tableNode.TransformDiagramToItem(mousePosition);

		newX = point.X;
		if (!capacity)
		{
			// wait until when user has moved the mouse beyond the mouse delta rectangle
			double delta = Constants.GetMillimeter(tableNode.MeasureUnit);
			if (Math.Abs(newX - lastX) >= delta)
			{
				capacity = true;
				editCmd = new ResizeTableColumnCmd(tableNode, column);
			}
		}

		if (capacity)
		{
			if (column.ColumnStyle == ColumnStyle.AutoWidth)
				column.ColumnStyle = ColumnStyle.FixedWidth;
			
			double width = column.Width;
			column.Width = Math.Max(Constants.GetMillimeter(tableNode.Parent.MeasureUnit),
				column.Width + (newX - lastX));

			bool isCanceled;
			if (!tableNode.Parent.RaiseColumnWidthChanging(tableNode, columnIndex, mousePosition, IxvoTran.Diagramming.Wpf.MouseButton.None, out isCanceled))
				column.Width = width;

			if (isCanceled)
				Cancel();
			if (width != column.Width)
				lastX = newX;
		}
	}

	/// <summary>
	/// Defines the manipulator's action as the mouse button is being released.
	/// </summary>
	/// <param name="mousePosition">Receives the mouse cursor position in diagram coordinates.
	/// See also <see cref="DiagramViewBase.MouseButtonsPosition" />.</param>
	public override void OnMouseUp(Point mousePosition)
	{
		base.OnMouseUp(mousePosition);

		if (capacity)
		{
			tableNode.Parent.UndoManager.AddAction(editCmd);
			tableNode.Parent.RaiseColumnWidthChanged(tableNode, columnIndex, mousePosition, IxvoTran.Diagramming.Wpf.MouseButton.None);
		}

		down = false;
		capacity = false;
	}

	/// <summary>
	/// Cancels the manipulator's action in progress.
	/// </summary>
	public override void Cancel()
	{
		base.Cancel();

		if (capacity)
		{
			down = false;
			capacity = false;
			column.Width = oldWidth;
			if (autoWidth)
				column.ColumnStyle = ColumnStyle.AutoWidth;
			editCmd = null;
		}
	}

	TableNode tableNode;
	TableNode.Column column;
	int columnIndex;
	double oldWidth;

	double lastX;
	double newX;
	bool down = false;
	bool capacity = false;

	bool autoWidth;

	ResizeTableColumnCmd editCmd;
}
