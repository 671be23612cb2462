namespace IxvoTran.Diagramming.Silverlight
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Windows;

	/// <summary>
	/// Provides an easy way to organize diagram nodes into semantic containers.
	/// </summary>
	public class ContainerNode : ShapeNode
	{
		private DiagramNodeCollection nodes;
		private bool allowRemoveChildren = true;
		private bool allowAddChildren = true;

		/// <summary>
		/// Creates a container that does not belong to a diagram.
		/// </summary>
		public ContainerNode()
		{
			this.Shape = Shapes.Rectangle;
			this.nodes = new DiagramNodeCollection(true);
			this.AttachHandlers(nodes);
		}

		/// <summary>
		/// Creates a container with the specified parent.
		/// </summary>
		/// <param name="parent">The diagram that the container belongs to.</param>
		public ContainerNode(Diagram parent)
			: base(parent)
		{
			this.Shape = Shapes.Rectangle;
			this.nodes = new DiagramNodeCollection(true);
			this.AttachHandlers(nodes);
		}

		/// <summary>
		/// Creates a copy of another container.
		/// </summary>
		public ContainerNode(ContainerNode prototype)
			: base((ShapeNode)prototype)
		{
			this.nodes = new DiagramNodeCollection(true);
			this.AttachHandlers(nodes);
			this.allowAddChildren = prototype.allowAddChildren;
			this.allowRemoveChildren = prototype.allowRemoveChildren;
		}

		void AttachHandlers(DiagramNodeCollection collection)
		{
			collection.Adding += new ItemEventHandler<DiagramItem>(this.OnAddingItem);
			collection.Inserting += new ItemEventHandler<DiagramItem>(this.OnInsertingItem);
			collection.Removing += new ItemEventHandler<DiagramItem>(this.OnRemovingItem);
			collection.Clearing += new EventHandler(this.OnClearingItems);
		}

		void DetachHandlers(DiagramNodeCollection collection)
		{
			collection.Adding -= new ItemEventHandler<DiagramItem>(this.OnAddingItem);
			collection.Inserting -= new ItemEventHandler<DiagramItem>(this.OnInsertingItem);
			collection.Removing -= new ItemEventHandler<DiagramItem>(this.OnRemovingItem);
			collection.Clearing -= new EventHandler(this.OnClearingItems);
		}

		void OnClearingItems(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// A node added through Children is routed through the same path as a drop, including the
		/// cycle and existing-container checks.
		/// </summary>
		void OnAddingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			DiagramNodeCollection nodes = new DiagramNodeCollection();
			DiagramNode node = e.Item as DiagramNode;
			nodes.Add(node);
			this.AddToContainer(nodes);
		}

		void OnInsertingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
		}

		/// <summary>
		/// Removing from Children detaches the node and raises ContainerChildRemoved when the node
		/// has a diagram.
		/// </summary>
		void OnRemovingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			DiagramNode node = e.Item as DiagramNode;
			this.Remove(node);
		}

		internal override void OnStartInteraction(InteractionState ist)
		{
			base.OnStartInteraction(ist);
			foreach (DiagramNode node in this.Children)
				node.OnStartInteraction(ist);
		}

		/// <summary>
		/// Called when an ungoing operation is started.
		/// </summary>
		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist);
			if (ist.AdjustmentHandle.Index == (byte)AdjustmentHandles.Move)
			{
				foreach (DiagramNode node in this.nodes)
					node.StartDrag(ist);
			}
		}

		/// <summary>
		/// Called after an ongoing operetion is updated.
		/// </summary>
		protected internal override void UpdateDrag(InteractionState ist)
		{
			base.UpdateDrag(ist);
			if (ist.AdjustmentHandle.Index == (byte)AdjustmentHandles.Move)
			{
				foreach (DiagramNode node in this.nodes)
					node.UpdateDrag(ist);
			}
		}

		/// <summary>
		/// Called after an ongoing operation is finished through successful commit of its changes.
		/// </summary>
		protected internal override void EndDrag(InteractionState ist)
		{
			base.EndDrag(ist);
			if (ist.AdjustmentHandle.Index == (byte)AdjustmentHandles.Move)
			{
				// Children end their drag in reverse order, so removals triggered during EndDrag
				// do not shift the indices still to be visited.
				for (int i = nodes.Count - 1; i >= 0; --i)
					nodes[i].EndDrag(ist);
			}
		}

		/// <summary>
		/// Cancels the ongoing operation and brings the item back to its original state.
		/// </summary>
		protected internal override void CancelDrag(InteractionState ist)
		{
			base.CancelDrag(ist);
			if (ist.AdjustmentHandle.Index == (byte)AdjustmentHandles.Move)
			{
				foreach (DiagramNode node in this.nodes)
					node.CancelDrag(ist);
			}
		}

		/// <summary>
		/// Gets the collection of nodes contained in the container.
		/// </summary>
		/// <remarks>
		/// To add a node to a container use the AddToContainer method.
		/// </remarks>
		public DiagramNodeCollection Children
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// Invoked when item's bounding rectangle is modified.
		/// </summary>
		/// <param name="updateStorage">True when item's storage area is to be updated as well.</param>
		public override void OnBoundsChanged(Rect oldRect,
			Rect newRect, bool updateChildren, bool updateStorage)
		{
			if (updateChildren && this.nodes != null && this.nodes.Count > 0)
			{
				Vector dv = Utilities.Subtract(Utilities.TopLeft(newRect), Utilities.TopLeft(oldRect));
				// Moving the container is replayed as a synthetic Move interaction from the old
				// top-left to the new one, so each child is dragged by the same offset dv.
				// Example: old (10,10) and new (30,15) give dv = (20,5).
				InteractionState ist = new InteractionState(this, Action.Modify, (byte)AdjustmentHandles.Move, Utilities.TopLeft(oldRect));
				ist.CurrentPoint = Utilities.TopLeft(newRect);

				// The container's own pre-move location is recorded so the interaction can treat
				// it as the original state.
				ist.OriginalStates[this] = this.SaveLocationState(oldRect);
				ist.Start();

				// Storage is updated after the interaction starts and before children are dragged.
				if (updateStorage)
					this.SetBoundsStorage(newRect);

				foreach (DiagramNode node in this.nodes)
				{
					node.StartDrag(ist);
					node.UpdateDrag(ist);
				}

				ist.ActionModify(dv);
			}
			base.OnBoundsChanged(oldRect, newRect, updateChildren, updateStorage);
		}

		/// <summary>
		/// Moves the item with the specified distance.
		/// </summary>
		/// <param name="dx">The horizontal component of the movement offset.</param>
		/// <param name="dy">The vertical component of the movement offset.</param>
		public override void MoveWith(double dx, double dy)
		{
			// Assigning Bounds leads to OnBoundsChanged, which carries the children along with the
			// container.
			Rect newRect = Utilities.Offset(Bounds, dx, dy);
			this.Bounds = newRect;
		}

		/// <summary>
		/// Determines whether a draggable object can be dropped over the container.
		/// </summary>
		/// <param name="item">Potential child for this container.</param>
		/// <returns>True if the object can be dropped.</returns>
		public override bool OnDragOver(DiagramItem item)
		{
			if (item is DiagramNode || item is Selection)
			{
				this.Diagram.RedrawNonModifiedItems();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Invoked when a draggable object is no longer positioned over the container.
		/// </summary>
		/// <param name="item">Dropped object.</param>
		public override void OnDragOut(DiagramItem item)
		{
			this.Diagram.RedrawNonModifiedItems();
		}

		/// <summary>
		/// Invoked when a draggable item has been dropped over the container.
		/// </summary>
		/// <param name="item">Dropped object.</param>
		public override bool OnDropOver(DiagramItem item)
		{
			DiagramNodeCollection nodes = new DiagramNodeCollection();

			Selection selection = item as Selection;
			if (selection != null)
			{
				// A selection that includes the container itself is not absorbed into it.
				if (Selected) return false;
				foreach (DiagramNode node in selection.Nodes)
				{
					Rect nb = node.Bounds;
					// Only selected nodes whose bounds lie inside the container are taken.
					if (!Utilities.Contains(this.GetBounds(), nb) ||
						!Utilities.IntersectsWith(this.GetBounds(), nb))
						continue;

					if (!this.nodes.Contains(node))
						nodes.Add(node);
				}
			}
			else if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				if (node != null)
				{
					// A node that already belongs to this container counts as a successful drop
					// without any changes.
					if (node.Container == this)
						return true;

					nodes.Add(node);
				}
			}

			if (this.AllowAddChildren && nodes.Count > 0)
			{
				this.Diagram.OnStartInteraction(this);
				if (this.AddToContainer(nodes))
					return true;
			}
			return false;
		}

		private bool AddToContainer(DiagramNodeCollection nodes)
		{
			bool modified = false;
			if (nodes != null)
			{
				DiagramNodeCollection addedNodes = new DiagramNodeCollection();
				foreach (DiagramNode node in nodes)
				{
					if(DoAddNode(node, addedNodes))
						modified = true;
				}

				// Added notifications go out only after all nodes are attached, and only when the
				// container is in a diagram.
				if (this.Diagram != null)
				{
					foreach (DiagramNode node in addedNodes)
						this.Diagram.RaiseContainerChildAdded(this, node);
				}
			}
			return modified;
		}

		internal bool DoAddNode(DiagramNode node, DiagramNodeCollection addedNodes)
		{
			// A node joins only if it is not the container itself and has no container yet; a node
			// already inside another container is ignored and counts as not added.
			if (node != this && node.Container == null)
			{
				//prohibit containment when new container child is 
				// a parent container of the current one
				ContainerNode container = node as ContainerNode;
				// Rejects adding a container that already holds this one, which would create a
				// containment cycle.
				if (container != null && container.ContainsRecursively(this))
					return false;

				// The container takes the lowest z-index of itself and its children.
				if (node.ZIndex < this.ZIndex)
					this.ZIndex = node.ZIndex;

				this.AddChildNode(node);
				addedNodes.Add(node);
				return true;
			}
			return false;
		}

		private void AddChildNode(DiagramNode node)
		{
			// The false argument adds without raising Adding, which would otherwise call back into
			// AddToContainer.
			nodes.Add(node, false);
			node.Container = this;
		}

		internal void Remove(DiagramItem item)
		{
			if (item == null)
				return;

			if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				bool b = !(node.Selected && node.Parent != null) ||
					node.Diagram.Selection.Nodes.Count == 1;
				if (nodes.Contains(node))
				{
					this.nodes.Remove(node, false);
					node.Container = null;

					if (node.Diagram != null)
						node.Diagram.RaiseContainerChildRemoved(this, node);
				}
			}
			else if (item is Selection)
			{
				Selection selection = item as Selection;
				foreach (DiagramNode node in selection.Nodes)
				{
					Rect nb = node.GetBounds();
					if (!Utilities.Contains(this.GetBounds(), nb) && nodes.Contains(node))
					{
						this.nodes.Remove(node, false);
						node.Container = null;
						if (node.Diagram != null)
							node.Diagram.RaiseContainerChildRemoved(this, node);
					}
				}
			}
		}

		/// <summary>
		/// Invoked when one of the container's child nodes has been modified.
		/// </summary>
		/// <remarks>
		/// Removes the node from the children collection when it is moved outside the container bounds .
		/// </remarks>
		/// <param name="node">The modified node.</param>
		/// <param name="handle">The modified adjustment handle.</param>
		protected internal override void OnChildModified(DiagramNode node, AdjustmentHandles handle)
		{
			if (handle == AdjustmentHandles.Move)
			{
				// b is true when the node is moved on its own, either unselected or as the only
				// selected node.
				bool b = !(node.Selected && node.Diagram != null) ||
					node.Diagram.Selection.Nodes.Count == 1;
				// A lone node leaves only when it is both outside the bounds and no longer
				// intersecting the container.
				if (b && !Utilities.Contains(this.GetBounds(), node.GetRotatedBounds()) &&
					!DiagramNode.NodesIntersect(this, node))
				{
					if (this.allowRemoveChildren)
						this.Remove(node);
				}
				else if (!b && node.Selected)
				{
					Rect nb = node.Bounds;
					if (this.allowRemoveChildren && !Utilities.Contains(this.GetBounds(), nb))
						this.Remove(node);
				}
			}
		}

		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			this.SaveNodes(xmlElement, context);
			context.WriteBool(this.allowAddChildren, "AllowAddChildren", xmlElement);
			context.WriteBool(this.allowRemoveChildren, "AllowRemoveChildren", xmlElement);
		}

		void SaveNodes(XElement xmlElement, XmlPersistContext context)
		{
			// An empty container writes no SubordinateGroup element, and LoadNodes then returns
			// early.
			if (nodes.Count == 0)
				return;

			XElement subGroup = context.AddChildElement("SubordinateGroup", xmlElement);
			context.WriteItemReference(this, "MainItem", subGroup);

			XElement nodeColl = context.AddChildElement("Attachments", subGroup);
			foreach (DiagramNode node in nodes)
			{
				XElement attNode = context.AddChildElement("Attachment", nodeColl);
				context.WriteItemReference(node, "Item", attNode);
				// The Type, Data, Percents and Traits values are fixed, since only the child
				// reference is used on load.
				context.WriteInt(0, "Type", attNode);
				context.WriteInt(0, "Data", attNode);
				context.WriteRectangleF(new Rect(0, 0, 0, 0), "Percents", attNode);
				context.AddChildElement("Traits", attNode);
			}
			return;
		}

		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			this.LoadNodes(xmlElement, context);
			this.allowAddChildren = context.ReadBool("AllowAddChildren", xmlElement);
			this.allowRemoveChildren = context.ReadBool("AllowRemoveChildren", xmlElement);
		}

		void LoadNodes(XElement xmlElement, XmlPersistContext context)
		{
			XElement subGroup = xmlElement.Element("SubordinateGroup");
			if (subGroup == null)
				return;
			XElement attachments = subGroup.Element("Attachments");
			// Children are attached without events or a Container check, so a node referenced here
			// is re-parented unconditionally.
			foreach (XElement attNode in attachments.Elements("Attachment"))
			{
				XElement vrt = attNode.Element("Item");
				// References that do not resolve to a node are skipped.
				DiagramNode node = context.ReadItemReference(vrt) as DiagramNode;
				if (node != null)
					this.AddChildNode(node);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines if the container should automatically accommodate
		/// nodes 
		/// dropped over it.
		/// </summary>
		public bool AllowAddChildren
		{
			get { return this.allowAddChildren; }
			set { this.allowAddChildren = value; }
		}

		/// <summary>
		/// Gets or sets a value determining whether the container should remove
		/// nodes from itself when dragged outside of its bounds.
		/// </summary>
		public bool AllowRemoveChildren
		{
			get { return this.allowRemoveChildren; }
			set { this.allowRemoveChildren = value; }
		}

		/// <summary>
		/// Checks whether the node is contained in the current container or
		/// in one of its parents.
		/// </summary>
		/// <param name="node">Node to check.</param>
		/// <returns>True if the node is contained recursively.</returns>
		public bool ContainsRecursively(DiagramNode node)
		{
			// Walks up the Container chain from node, so the recursion ends at a node with no
			// container.
			return node.Container == this || node.Container != null
				&& this.ContainsRecursively(node.Container);
		}

		protected internal override void OnRemove()
		{
			base.OnRemove();

			// Removing through the collection raises Removing, whose handler clears the child's
			// Container, so the count shrinks each pass and index 0 always names the next child.
			int i = 0;
			while (i != nodes.Count)
				nodes.Remove(nodes[i]);
		}

		protected internal override DiagramItemState CreateState()
		{
			return new ContainerNodeState();
		}

		protected internal override DiagramItemState SaveState()
		{
			ContainerNodeState state = base.SaveState() as ContainerNodeState;
			state.allowAddChildren = allowAddChildren;
			state.allowRemoveChildren = allowRemoveChildren;
			// Keeps a snapshot array so later changes to Children do not alter the saved state.
			state.Children = new DiagramNode[Children.Count];
			Children.CopyTo(state.Children, 0);
			return state;
		}

		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);
			ContainerNodeState state = itemState as ContainerNodeState;

			allowAddChildren = state.allowAddChildren;
			allowRemoveChildren = state.allowRemoveChildren;

			// The restore writes the saved children straight back with events suppressed, so no
			// ContainerChildAdded or ContainerChildRemoved notifications are raised during undo or
			// redo.
			Children.Clear(false);
			for (int i = 0, e = state.Children.Length; i < e; ++i)
			{
				Children.Add(state.Children[i], false);
				// Index i matches the child just appended because the collection was cleared
				// first.
				Children[i].Container = this;
			}
		}
	}
}
