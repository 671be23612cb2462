using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The events of Diagram that DiagramBase does not declare, and the methods the items, the
	/// commands, the manipulators and the view call to raise events and report undo and redo.
	/// Written from those callers (Diagram.cs's handlers of the layer, lane and effect
	/// collections; ContainerNode, TableNode, TreeViewNode; the Cmd classes' RaiseActionUndone and RaiseActionRedone;
	/// TableRowToggleManipulator's RaiseTableSectionToggled; ColumnResizeManipulator; the async save and load
	/// workers of Diagram.WorkersAndEnumerators.cs).
	/// </summary>
	public partial class Diagram
	{
		#region Events

		/// <summary>
		/// Raised when the Tag of an item must be read back from an XML document.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> DeserializeTag;

		/// <summary>
		/// Raised when the Tag of an item must be read back from JSON.
		/// </summary>
		public event EventHandler<JsonSerializeTagEventArgs> JsonDeserializeTag;

		/// <summary>
		/// Raised when a link with CustomDraw set is drawn.
		/// </summary>
		public event EventHandler<DrawLinkEventArgs> DrawLink;

		/// <summary>
		/// Raised when a table cell with CellCustomDraw set is drawn.
		/// </summary>
		public event EventHandler<DrawCellEventArgs> DrawCell;

		/// <summary>
		/// Raised after a node was added to a container.
		/// </summary>
		public event EventHandler<ContainerChildEventArgs> ContainerChildAdded;

		/// <summary>
		/// Raised after a node was taken out of a container.
		/// </summary>
		public event EventHandler<ContainerChildEventArgs> ContainerChildRemoved;

		/// <summary>
		/// Raised after a container was folded.
		/// </summary>
		public event EventHandler<NodeEventArgs> ContainerFolded;

		/// <summary>
		/// Raised after a container was unfolded.
		/// </summary>
		public event EventHandler<NodeEventArgs> ContainerUnfolded;

		/// <summary>
		/// Raised after a tree view item was expanded.
		/// </summary>
		public event EventHandler<TreeItemEventArgs> TreeItemExpanded;

		/// <summary>
		/// Raised after a tree view item was collapsed.
		/// </summary>
		public event EventHandler<TreeItemEventArgs> TreeItemCollapsed;

		/// <summary>
		/// Raised after a header row of a table was expanded.
		/// </summary>
		public event EventHandler<RowEventArgs> TableSectionExpanded;

		/// <summary>
		/// Raised after a header row of a table was collapsed.
		/// </summary>
		public event EventHandler<RowEventArgs> TableSectionCollapsed;

		/// <summary>
		/// Raised while the user resizes a table column; a handler can refuse the new width.
		/// </summary>
		public event EventHandler<CellValidationEventArgs> TableColumnResizing;

		/// <summary>
		/// Raised after the user resized a table column.
		/// </summary>
		public event EventHandler<CellEventArgs> TableColumnResized;

		/// <summary>
		/// Raised after the user edited the text of a table cell.
		/// </summary>
		public event EventHandler<EditCellTextEventArgs> CellTextEdited;

		/// <summary>
		/// Raised after a command was undone.
		/// </summary>
		public event EventHandler<UndoEventArgs> ActionUndone;

		/// <summary>
		/// Raised after a command was redone.
		/// </summary>
		public event EventHandler<UndoEventArgs> ActionRedone;

		/// <summary>
		/// Raised when the active layer changes.
		/// </summary>
		public event EventHandler ActiveLayerChanged;

		/// <summary>
		/// Raised when the bounds of the diagram change.
		/// </summary>
		public event EventHandler BoundsChanged;

		/// <summary>
		/// Raised when layers are added to or removed from the diagram.
		/// </summary>
		public event EventHandler<LayerEventArgs> LayerAdded;

		/// <summary>
		/// Raised before many items change at once (loading, clearing) and after.
		/// </summary>
		public event EventHandler MassUpdateStarted;

		/// <summary>
		/// Raised after the changes MassUpdateStarted announced.
		/// </summary>
		public event EventHandler MassUpdateEnded;

		#endregion

		#region Raising

		internal void OnSerializeTag(SerializeTagEventArgs e)
		{
			var handler = serializeTagHandler;
			if (handler != null)
				handler(this, e);
		}

		internal void OnDeserializeTag(SerializeTagEventArgs e)
		{
			if (DeserializeTag != null)
				DeserializeTag(this, e);
		}

		internal void OnJsonSerializeTag(JsonSerializeTagEventArgs e)
		{
			var handler = jsonSerializeTagHandler;
			if (handler != null)
				handler(this, e);
		}

		internal void OnJsonDeserializeTag(JsonSerializeTagEventArgs e)
		{
			if (JsonDeserializeTag != null)
				JsonDeserializeTag(this, e);
		}

		/// <summary>
		/// Raises DrawNode for a node that draws itself (all or in part) through the event.
		/// </summary>
		internal void RaiseDrawNode(DiagramNode node, IGraphics graphics, RectangleF bounds, bool shadow)
		{
			var handler = drawNodeHandler;
			if (handler == null)
				return;
			CustomDraw kind = CustomDraw.None;
			ShapeNode shapeNode = node as ShapeNode;
			TableNode table = node as TableNode;
			if (shapeNode != null)
				kind = shapeNode.CustomDraw;
			else if (table != null)
				kind = table.CustomDraw;
			handler(this, new DrawNodeEventArgs(graphics, node, shadow, bounds, kind, activeRenderOptions));
		}

		/// <summary>
		/// Raises DrawLink for a link that draws itself through the event.
		/// </summary>
		internal void RaiseDrawLink(DiagramLink link, IGraphics graphics, bool shadow)
		{
			if (DrawLink != null)
				DrawLink(this, new DrawLinkEventArgs(graphics, link, shadow, link.ControlPoints));
		}

		/// <summary>
		/// Raises DrawCell for a table cell.
		/// </summary>
		internal void RaiseDrawCell(TableNode table, int column, int row, IGraphics graphics, RectangleF bounds)
		{
			if (DrawCell != null)
				DrawCell(this, new DrawCellEventArgs(graphics, table, column, row, bounds));
		}

		internal void RaiseContainerChildAdded(ContainerNode container, DiagramNode node)
		{
			if (ContainerChildAdded != null)
				ContainerChildAdded(this, new ContainerChildEventArgs(container, node));
		}

		internal void RaiseContainerChildRemoved(ContainerNode container, DiagramNode node)
		{
			if (ContainerChildRemoved != null)
				ContainerChildRemoved(this, new ContainerChildEventArgs(container, node));
		}

		internal void RaiseContainerFolded(ContainerNode container)
		{
			EventHandler<NodeEventArgs> handler = container.Folded ? ContainerFolded : ContainerUnfolded;
			if (handler != null)
				handler(this, new NodeEventArgs(container));
		}

		internal void RaiseTreeItemExpandedChanged(TreeViewNode node, TreeViewItem item)
		{
			EventHandler<TreeItemEventArgs> handler = item.Expanded ? TreeItemExpanded : TreeItemCollapsed;
			if (handler != null)
				handler(this, new TreeItemEventArgs(item, MouseButton.None, PointF.Empty));
		}

		/// <summary>
		/// Reports that the header row of a table was expanded or collapsed
		/// (TableRowToggleManipulator).
		/// </summary>
		internal void RaiseTableSectionToggled(TableNode table, int row, bool expanded)
		{
			EventHandler<RowEventArgs> handler = expanded ? TableSectionExpanded : TableSectionCollapsed;
			if (handler != null)
				handler(this, new RowEventArgs(table, row));
			Invalidate(table.GetRepaintRect(true));
		}

		/// <summary>
		/// Raises TableColumnResizing while a column is resized; returns false when a handler
		/// refused the new width, and sets <paramref name="cancel"/> when it cancelled the drag.
		/// </summary>
		internal bool OnTableNodeResizeColumn(TableNode table, int column, PointF point,
			MouseButton button, out bool cancel)
		{
			cancel = false;
			if (TableColumnResizing == null)
				return true;
			CellValidationEventArgs e = new CellValidationEventArgs(table.RowCount > 0 ? table[column, 0] : null, button, point, column, 0);
			TableColumnResizing(this, e);
			cancel = e.IsDragCancelled();
			return !e.Cancel;
		}

		/// <summary>
		/// Raises TableColumnResized after a column was resized.
		/// </summary>
		internal void OnTableNodeResizedColumn(TableNode table, int column, PointF point, MouseButton button)
		{
			if (TableColumnResized != null && table.RowCount > 0)
				TableColumnResized(this, new CellEventArgs(table[column, 0], button, point, column, 0));
		}

		/// <summary>
		/// Raises NodeTextEdited after the user edited the text of a node or one of its labels.
		/// </summary>
		internal void RaiseNodeTextEdited(DiagramNode node, string oldText, string newText, NodeLabel label)
		{
			var handler = nodeTextEditedHandler;
			if (handler != null)
				handler(this, new EditNodeTextEventArgs(node, oldText, newText));
		}

		/// <summary>
		/// Raises LinkTextEdited after the user edited the text of a link or one of its labels.
		/// </summary>
		internal void RaiseLinkTextEdited(DiagramLink link, string oldText, string newText, LinkLabel label)
		{
			var handler = linkTextEditedHandler;
			if (handler != null)
				handler(this, new EditLinkTextEventArgs(link, oldText, newText));
		}

		/// <summary>
		/// Raises CellTextEdited after the user edited the text of a table cell.
		/// </summary>
		internal void RaiseCellTextEdited(TableNode.Cell cell, string oldText, string newText, int column, int row)
		{
			if (CellTextEdited != null)
				CellTextEdited(this, new EditCellTextEventArgs(cell, oldText, newText, column, row));
		}

		/// <summary>
		/// Raises NodeClicked or LinkClicked for an item the user clicked (the web views report
		/// clicks on their images this way).
		/// </summary>
		public void RaiseClicked(DiagramItem item, MouseButton button, PointF mousePosition)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null && nodeClickedHandler != null)
				nodeClickedHandler(this, new NodeEventArgs(node, button, mousePosition));
			DiagramLink link = item as DiagramLink;
			if (link != null && linkClickedHandler != null)
				linkClickedHandler(this, new LinkEventArgs(link, mousePosition, button));
		}

		/// <summary>
		/// Raises NodeModified after the user moved or resized a node.
		/// </summary>
		public void RaiseModified(DiagramNode node, PointF mousePosition, AdjustmentHandles handle)
		{
			var handler = nodeModifiedHandler;
			if (handler != null)
				handler(this, new NodeEventArgs(node, mousePosition, handle));
			dirtyByChange();
		}

		/// <summary>
		/// Raises LinkModified after the user changed a link.
		/// </summary>
		public void RaiseModified(DiagramLink link, PointF mousePosition, int handle)
		{
			var handler = linkModifiedHandler;
			if (handler != null)
				handler(this, new LinkEventArgs(link, mousePosition, handle));
			dirtyByChange();
		}

		/// <summary>
		/// Raises NodeModifying while the user moves or resizes a node; returns false when a
		/// handler cancelled the change.
		/// </summary>
		public bool RaiseNodeModifying(NodeValidationEventArgs e)
		{
			var handler = nodeModifyingHandler;
			if (handler != null)
				handler(this, e);
			return !e.Cancel;
		}

		private void dirtyByChange()
		{
			modified = true;
		}

		/// <summary>
		/// Reports that a command was undone (the Cmd classes call it from Undo).
		/// </summary>
		internal void RaiseActionUndone(Commands.Command command)
		{
			modified = true;
			Invalidate();
			if (ActionUndone != null)
				ActionUndone(this, new UndoEventArgs(command));
		}

		/// <summary>
		/// Reports that a command was redone (the Cmd classes call it from Redo).
		/// </summary>
		internal void RaiseActionRedone(Commands.Command command)
		{
			modified = true;
			Invalidate();
			if (ActionRedone != null)
				ActionRedone(this, new UndoEventArgs(command));
		}

		private void OnMassUpdateStart(EventArgs e)
		{
			if (MassUpdateStarted != null)
				MassUpdateStarted(this, e);
		}

		private void OnMassUpdateEnd(EventArgs e)
		{
			if (MassUpdateEnded != null)
				MassUpdateEnded(this, e);
			Invalidate();
		}

		internal void RaiseBoundsChanged()
		{
			if (BoundsChanged != null)
				BoundsChanged(this, EventArgs.Empty);
		}

		internal void RaiseActiveLayerChanged()
		{
			if (ActiveLayerChanged != null)
				ActiveLayerChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Collection handlers of Diagram.cs

		/// <summary>
		/// Ties added layers to the diagram and redraws when the layer list changes.
		/// </summary>
		private void LayersChanged(object sender, Components.NotifyCollectionChangedEventArgs<Layer> e)
		{
			OnLayerCollectionChanged(e);
		}

		internal void OnLayerCollectionChanged(Components.NotifyCollectionChangedEventArgs<Layer> e)
		{
			if (e != null && e.NewItems != null)
			{
				foreach (Layer layer in e.NewItems)
				{
					layer.Diagram = this;
					if (LayerAdded != null)
						LayerAdded(this, new LayerEventArgs(layer, layers.IndexOf(layer)));
				}
			}
			if (activeLayer >= layers.Count)
			{
				activeLayer = layers.Count - 1;
				RaiseActiveLayerChanged();
			}
			InvalidateZOrder();
			Invalidate();
		}

		/// <summary>
		/// Called by a layer of the diagram when one of its properties that affects drawing or
		/// hit testing changes (its visibility); the layer's items are re-sorted for drawing.
		/// </summary>
		internal void OnLayerCollectionChanged(LayerEventArgs e)
		{
			InvalidateZOrder();
			Invalidate();
		}

		private void LanesInvalidated(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void LanesAppearanceChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnNodeEffectsChanged(object sender, Components.NotifyCollectionChangedEventArgs<NodeEffect> e)
		{
			Invalidate();
		}

		#endregion
	}
}
