using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a node that embeds one or more child nodes.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Container node is a simple composite node that
	/// acts as a container for other nodes. Add instances
	/// of the node using methods of the <see cref="Diagram.Nodes"/>
	/// property.
	/// </para>
	/// </remarks>
	public class ContainerNode : ShapeNode
	{
		/// <summary>
		/// Created with true, and child additions and removals raise events handled by this
		/// container.
		/// </summary>
		private DiagramNodeCollection nodes;

		private bool allowRemoveChildren = true;
		private bool allowAddChildren = true;

		/// <summary>
		/// Initializes a new instance of the ContainerNode class.
		/// </summary>
		public ContainerNode()
		{
			Shape = Shapes.Rectangle;

			// Handlers must be attached before any child is added so AddToContainer and Remove run
			// for each change.
			this.nodes = new DiagramNodeCollection(true);
			AttachHandlers(nodes);
		}

		/// <summary>
		/// Initializes a new instance of the ContainerNode class.
		/// </summary>
		public ContainerNode(Diagram parent)
			: base(parent)
		{
			Shape = Shapes.Rectangle;

			this.nodes = new DiagramNodeCollection(true);
			AttachHandlers(nodes);
		}

		/// <summary>
		/// Initializes a new instance of the ContainerNode class.
		/// </summary>
		public ContainerNode(ContainerNode prototype)
			: base(prototype)
		{
			this.nodes = new DiagramNodeCollection(true);
			AttachHandlers(nodes);
			allowAddChildren = prototype.allowAddChildren;
			allowRemoveChildren = prototype.allowRemoveChildren;
		}

		private void AttachHandlers(DiagramNodeCollection collection)
		{
			collection.Adding += new ItemEventHandler<DiagramItem>(OnAddingItem);
			collection.Inserting += new ItemEventHandler<DiagramItem>(OnInsertingItem);
			collection.Removing += new ItemEventHandler<DiagramItem>(OnRemovingItem);
			collection.Clearing += new EventHandler(OnClearingItems);
		}

		private void DetachHandlers(DiagramNodeCollection collection)
		{
			collection.Adding -= new ItemEventHandler<DiagramItem>(OnAddingItem);
			collection.Inserting -= new ItemEventHandler<DiagramItem>(OnInsertingItem);
			collection.Removing -= new ItemEventHandler<DiagramItem>(OnRemovingItem);
			collection.Clearing -= new EventHandler(OnClearingItems);
		}

		/// <summary>
		/// Removes the node and it's attached links from the collection that owns it.
		/// </summary>
		protected internal override void OnRemove()
		{
			// The index stays at 0 because every Remove shrinks the collection; the loop ends when
			// it is empty.
			base.OnRemove();
			int i = 0;
			while (i != nodes.Count)
			{
				nodes.Remove(nodes[i]);
			}
		}
	
		/// <summary>
		/// Saves node specific data into an XML element.
		/// </summary>
		/// <param name="xmlElement">Reference to the node's persistent data element.</param>
		/// <param name="context">Xml serialization context object.</param>
		protected internal override void SaveToXml(System.Xml.Linq.XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			SaveNodes(xmlElement, context);

			context.WriteBool(allowAddChildren, "AllowAddChildren", xmlElement);
			context.WriteBool(allowRemoveChildren, "AllowRemoveChildren", xmlElement);
		}

		private void SaveNodes(System.Xml.Linq.XElement xmlElement, XmlPersistContext context)
		{
			// No SubordinateGroup element is written for an empty container, and LoadNodes treats
			// its absence as no children.
			if (nodes.Count == 0)
				return;

			System.Xml.Linq.XElement groupsElement = context.AddChildElement("SubordinateGroup", xmlElement);
			context.WriteItemReference(this, "MainItem", groupsElement);
			System.Xml.Linq.XElement itemsElement = context.AddChildElement("Attachments", groupsElement);

			foreach (DiagramNode node in nodes)
			{
				System.Xml.Linq.XElement attachmentElement = context.AddChildElement("Attachment", itemsElement);

				context.WriteItemReference(node, "Item", attachmentElement);
				// Zero type, data and an empty percent rectangle are written for every child; on
				// load only the Item reference is read back.
				context.WriteInt(0, "Type", attachmentElement);
				context.WriteInt(0, "Data", attachmentElement);
				context.WriteRectangleF(new Rect(0, 0, 0, 0), "Percents", attachmentElement);

				context.AddChildElement("Traits", attachmentElement);
			}
		}

		/// <summary>
		/// Loads node specific data from an XML element.
		/// </summary>
		/// <param name="xmlElement">Reference to the node's persistent data element</param>
		/// <param name="context">Xml serialization context object</param>
		protected internal override void LoadFromXml(System.Xml.Linq.XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			LoadNodes(xmlElement, context);

			allowAddChildren = context.ReadBool("AllowAddChildren", xmlElement);
			allowRemoveChildren = context.ReadBool("AllowRemoveChildren", xmlElement);
		}

		private void LoadNodes(System.Xml.Linq.XElement xmlElement, XmlPersistContext context)
		{
			System.Xml.Linq.XElement groupElement = xmlElement.Element("SubordinateGroup");
			if (groupElement == null)
				return;

			System.Xml.Linq.XElement itemsElement = groupElement.Element("Attachments");
			// An existing SubordinateGroup must contain Attachments, otherwise itemsElement is
			// null and enumerating it throws.
			foreach (System.Xml.Linq.XElement attachmentElement in itemsElement.Elements("Attachment"))
			{
				System.Xml.Linq.XElement nodeElement = attachmentElement.Element("Item");
				// Children whose references cannot be resolved to nodes are skipped.
				DiagramNode node = context.ReadItemReference(nodeElement) as DiagramNode;
				if (node != null)
					AddChildNode(node);
			}
		}

        protected internal override DiagramItemState CreateState()
        {
            return new ContainerNodeState();
        }

		protected internal override DiagramItemState SaveState()
		{
			// Relies on CreateState returning a ContainerNodeState through the base call.
			ContainerNodeState state = base.SaveState() as ContainerNodeState;

			state.allowAddChildren = allowAddChildren;
			state.allowRemoveChildren = allowRemoveChildren;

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

			// The false argument is also passed when re-adding children, so restoring rebuilds the
			// list and Container links directly without running the add and remove handlers.
			this.Children.Clear(false);
			for (int i = 0, ci = state.Children.Length; i < ci; i++)
			{
				Children.Add(state.Children[i], false);
				Children[i].Container = this;
			}
		}

		internal override void OnStartInteraction(InteractionState ist)
		{
			base.OnStartInteraction(ist);

			foreach (DiagramNode n in Children)
				n.OnStartInteraction(ist);
		}

		/// <summary>
		/// Prepares the node for dragging.
		/// </summary>
		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist);

			// Handle index 8 is treated as a whole-node move; only then do children take part in
			// the drag.
			if (ist.AdjustmentHandle.Index == 8)
			{
				foreach (DiagramNode n in nodes)
					n.StartDrag(ist);
			}
		}

		/// <summary>
		/// Finishes node dragging and updates the node.
		/// </summary>
		protected internal override void EndDrag(InteractionState ist)
		{
			base.EndDrag(ist);

			if (ist.AdjustmentHandle.Index == 8)
			{
				// Children finish in reverse order.
				for (int i = nodes.Count - 1; 0 <= i; i--)
					nodes[i].EndDrag(ist);
			}
		}

		/// <summary>
		/// Cancels node dragging.
		/// </summary>
		protected internal override void CancelDrag(InteractionState ist)
		{
			base.CancelDrag(ist);

			if (ist.AdjustmentHandle.Index == 8)
			{
				foreach (DiagramNode n in nodes)
					n.CancelDrag(ist);
			}
		}

		/// <summary>
		/// Checks whether a specified item can be added to the container.
		/// </summary>
		/// <param name="item">Node or Selection object.</param>
		public override bool OnDragOver(DiagramItem item)
		{
			if (item is DiagramNode || item is Selection)
			{
				Diagram.RedrawNonModifiedItems();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks whether a selection can be removed from the container.
		/// </summary>
		/// <param name="item">Node or Selection object.</param>
		public override void OnDragOut(DiagramItem item)
		{
			Diagram.RedrawNonModifiedItems();
		}

		/// <summary>
		/// Checks whether a selection can be added into the container.
		/// </summary>
		/// <param name="item">Node or Selection object.</param>
		public override bool OnDropOver(DiagramItem item)
		{
			// Local list of candidates; it hides the children field, so the child collection is
			// reached through this.nodes.
			DiagramNodeCollection nodes = new DiagramNodeCollection();

			Selection sel = item as Selection;
			if (sel != null)
			{
				// A selected container cannot take a selection dropped onto it.
				if (Selected)
					return false;

				foreach (DiagramNode node in sel.Nodes)
				{
					Rect nodeBounds = node.Bounds;
					// A node is taken only when it lies within the container's bounds.
					if (!Utilities.Contains(GetBounds(), nodeBounds) ||
						!Utilities.IntersectsWith(GetBounds(), nodeBounds))
					{
						continue;
					}

					if (!this.nodes.Contains(node))
						nodes.Add(node);
				}
			}
			else
			{
				DiagramNode node = item as DiagramNode;
				if (node != null)
				{
					// Dropping a node that already belongs here counts as accepted without a
					// change.
					if (node.Container == this)
						return true;

					nodes.Add(node);
				}
			}

			if (AllowAddChildren && nodes.Count > 0)
			{
				Diagram.OnStartInteraction(this);
				if (AddToContainer(nodes))
					return true;
			}

			return false;
		}

		private void OnClearingItems(object sender, EventArgs e)
		{
		}

		private void OnAddingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			DiagramNodeCollection items = new DiagramNodeCollection();
			DiagramNode node = e.Item as DiagramNode;
			items.Add(node);

			AddToContainer(items);
		}

		private void OnInsertingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
		}

		private void OnRemovingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			DiagramNode node = e.Item as DiagramNode;
			Remove(node);
		}
		
		/// <summary>
		/// Returns true if at least one node was added; child-added events are raised afterwards,
		/// once per added node.
		/// </summary>
		private bool AddToContainer(DiagramNodeCollection nodes)
		{
			bool containerNode = false;

			if (nodes != null)
			{
				DiagramNodeCollection addedNodes = new DiagramNodeCollection();

				foreach (DiagramNode n in nodes)
				{
					if (DoAddNode(n, addedNodes))
						containerNode = true;
				}

				if (Diagram != null)
				{
					foreach (DiagramNode n in addedNodes)
						Diagram.RaiseContainerChildAdded(this, n);
				}
			}

			return containerNode;
		}

		internal bool DoAddNode(DiagramNode node, DiagramNodeCollection addedNodes)
		{
			// Nodes already in a container are refused, and so is the container itself.
			if (node != this && node.Container == null)
			{
				ContainerNode container = node as ContainerNode;
				// Adding a container that holds this one would create a cycle.
				if (container != null && container.ContainsRecursively(this))
					return false;

				// The container takes the lowest z-index among itself and its children so it is
				// drawn beneath them.
				if (node.ZIndex < ZIndex)
					ZIndex = node.ZIndex;

				AddChildNode(node);
				addedNodes.Add(node);

				return true;
			}

			return false;
		}

		private void AddChildNode(DiagramNode node)
		{
			// false keeps this add from raising the collection events handled by OnAddingItem.
			nodes.Add(node, false);
			node.Container = this;
		}

		internal void Remove(DiagramItem item)
		{
			if (item == null)
				return;

			DiagramNode node;

			if (item is DiagramNode)
			{
				node = item as DiagramNode;

				if (nodes.Contains(node))
				{
					nodes.Remove(node, false);
					node.Container = null;
					if (node.Diagram != null)
						node.Diagram.RaiseContainerChildRemoved(this, node);
				}
			}
			else if (item is Selection)
			{
				Selection sel = item as Selection;
				foreach (DiagramNode n in sel.Nodes)
				{
					Rect nodeBounds = n.GetBounds();
					if (nodes.Contains(n) && !Utilities.Contains(GetBounds(), nodeBounds))
					{
						nodes.Remove(n, false);
						n.Container = null;
						if (n.Diagram != null)
							n.Diagram.RaiseContainerChildRemoved(this, n);
					}
				}
			}
		}

		protected internal override void OnChildModified(DiagramNode node, AdjustmentHandles handle)
		{
			if (handle == AdjustmentHandles.Move)
			{
				// True when the node is not selected, has no diagram, or is the only selected
				// node.
				bool singleSel = !(node.Selected && node.Diagram != null) ||
					node.Diagram.Selection.Nodes.Count == 1;

				// A single moved node leaves only when it lies outside the bounds and no longer
				// intersects the container.
				if (singleSel && !Utilities.Contains(GetBounds(), node.GetRotatedBounds()) &&
					!NodesIntersect(this, node))
				{
					if (allowRemoveChildren)
						Remove(node);
				}
				// The node will be removed from the container.
				else if (!singleSel && node.Selected)
				{
					Rect tmpRect = node.Bounds;
					if (allowRemoveChildren)
						if (!Utilities.Contains(GetBounds(), tmpRect))
							Remove(node);
				}
			}
		}

		/// <summary>
		/// Indicates whether a specified node is located at the current
		/// container node, or in some container subordinated by it.
		/// </summary>
		public bool ContainsRecursively(DiagramNode node)
		{
			// Walks up the Container chain; a node is not counted as containing itself.
			return node.Container == this || (node.Container != null && ContainsRecursively(node.Container));
		}

		/// <summary>
		/// Repositions the child nodes when the container's bounds change.
		/// </summary>
		public override void OnBoundsChanged(Rect oldRect, Rect newRect,
			bool updateChildren, bool updateStorage)
		{
			NodeUpdateMediator mediator = NodeUpdateMediator.Current;

			if (updateChildren && nodes != null && nodes.Count > 0)
			{
				// The first container in a nested bounds update becomes the master, so children
				// shared across nested moves are offset once and links are updated only once at
				// the end.
				if (mediator == null)
				{
					mediator = new NodeUpdateMediator(this);
					NodeUpdateMediator.Current = mediator;
				}

				if (updateStorage)
					SetBoundsStorage(newRect);

				// Children move by the top-left offset only; a resize that keeps the top-left
				// leaves them in place.
				Vector diff = Utilities.Subtract(Utilities.TopLeft(newRect),
					Utilities.TopLeft(oldRect));
				
				foreach (DiagramNode node in nodes)
					if (!mediator.AlreadyMoved(node))
						node.SetBounds(Utilities.Offset(node.Bounds, diff), true);
			}

			base.OnBoundsChanged(oldRect, newRect, updateChildren, updateStorage);

			// Only the master clears Current, after the base update, so nested calls reuse the
			// same mediator.
			if (mediator != null && mediator.Master == this)
			{
				mediator.UpdateLinks();
				NodeUpdateMediator.Current = null;
			}
		}

		public DiagramNodeCollection Children
		{
			get { return nodes; }
		}

		internal override bool ForceKeepGroups
		{
			get { return true; }
		}

		public bool AllowAddChildren
		{
			get { return allowAddChildren; }
			set { allowAddChildren = value; }
		}

		public bool AllowRemoveChildren
		{
			get { return allowRemoveChildren; }
			set { allowRemoveChildren = value; }
		}
	}
}
