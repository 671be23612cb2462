using System;
using System.ComponentModel;
using IxvoTran.Diagramming.Wpf.Lanes;

namespace IxvoTran.Diagramming.Wpf
{
	// The backing fields of the diagram's events (declared with explicit accessors in
	// DiagramBase*.cs, whose fields stand in no part) and a protected virtual On<Event> method
	// for each, which the Forward* methods, DataBoundDiagram's overrides and the raising code of
	// the diagram and its items call. Generated from the event declarations.
	public abstract partial class DiagramBase
	{
		private EventHandler defaultShapeChangedHandler;
		private EventHandler<ControlNodeEventArgs> deserializeControlHandler;
		private EventHandler<SerializeTagEventArgs> deserializeTagHandler;
		private EventHandler<JsonSerializeTagEventArgs> jsonDeserializeTagHandler;
		private EventHandler<AnchorPointEventArgs> destinationAnchorChangedHandler;
		private EventHandler dirtyChangedHandler;
		private EventHandler<DiagramEventArgs> doubleClickedHandler;
		private EventHandler<DrawItemEventArgs> drawAdjustmentHandlesHandler;
		private EventHandler<DrawAnchorPointEventArgs> drawAnchorPointHandler;
		private EventHandler<DiagramEventArgs> drawBackgroundHandler;
		private EventHandler<DiagramEventArgs> drawForegroundHandler;
		private EventHandler<DrawCellEventArgs> drawCellHandler;
		private EventHandler<DrawHeaderEventArgs> drawLaneHeaderHandler;
		private EventHandler<DrawLinkEventArgs> drawLinkHandler;
		private EventHandler<DrawNodeEventArgs> drawNodeHandler;
		private EventHandler endLoadHandler;
		private EventHandler<InPlaceEditEventArgs> enterInplaceEditModeHandler;
		private EventHandler<NodeEventArgs> expandButtonClickedHandler;
		private EventHandler<GroupEventArgs> groupDestroyedHandler;
		private EventHandler<HitTestEventArgs> hitTestAdjustmentHandlesHandler;
		private EventHandler<HitTestEventArgs> queryAutoHandlesItemHandler;
		private EventHandler requestCancelDragHandler;
		private EventHandler<LinkEventArgs> initializeLinkHandler;
		private EventHandler<NodeEventArgs> initializeNodeHandler;
		private EventHandler<SelectionEventArgs> initializeLassoHandler;
		private EventHandler<SelectionEventArgs> lassoDrawnHandler;
		private EventHandler<ItemEventArgs> itemAddedHandler;
		private EventHandler<ItemEventArgs> itemRemovedHandler;
		private EventHandler<IxvoTran.Diagramming.Wpf.Lanes.EditHeaderTextEventArgs> laneGridHeaderTextEditedHandler;
		private EventHandler<IxvoTran.Diagramming.Wpf.Lanes.HeaderValidationEventArgs> laneGridHeaderTextEditingHandler;
		private EventHandler<InPlaceEditEventArgs> leaveInplaceEditModeHandler;
		private EventHandler<LinkEventArgs> linkActivatedHandler;
		private EventHandler<LinkEventArgs> linkClickedHandler;
		private EventHandler<LinkEventArgs> linkPointerEnterHandler;
		private EventHandler<LinkEventArgs> linkPointerLeaveHandler;
		private EventHandler<LinkEventArgs> linkHoveredHandler;
		private EventHandler<LinkEventArgs> linkCreateCancelledHandler;
		private EventHandler<LinkEventArgs> linkCreatedHandler;
		private EventHandler<LinkValidationEventArgs> linkCreatingHandler;
		private EventHandler<LinkEventArgs> linkDeactivatedHandler;
		private EventHandler<LinkEventArgs> linkDeletedHandler;
		private EventHandler<LinkValidationEventArgs> linkDeletingHandler;
		private EventHandler<LinkEventArgs> linkDeselectedHandler;
		private EventHandler<NodeEventArgs> nodeDeactivatedHandler;
		private EventHandler<NodeEventArgs> nodeDeletedHandler;
		private EventHandler<NodeValidationEventArgs> nodeDeletingHandler;
		private EventHandler<NodeEventArgs> nodeDeselectedHandler;
		private EventHandler<NodeEventArgs> nodeDoubleClickedHandler;
		private EventHandler<NodeEventArgs> nodeModifiedHandler;
		private EventHandler<NodeEventArgs> nodeModifyCancelledHandler;
		private EventHandler<NodeValidationEventArgs> nodeModifyingHandler;
		private EventHandler<NodeEventArgs> nodePastedHandler;
		private EventHandler<NodeEventArgs> nodeSelectedHandler;
		private EventHandler<NodeValidationEventArgs> nodeSelectingHandler;
		private EventHandler<NodeValidationEventArgs> nodeStartModifyingHandler;
		private EventHandler<NodeValidationEventArgs> nodeMenuOpeningHandler;
		private EventHandler<EditNodeTextEventArgs> nodeTextEditedHandler;
		private EventHandler<NodeValidationEventArgs> nodeTextEditingHandler;
		private EventHandler<AnchorPointEventArgs> originAnchorChangedHandler;
		private EventHandler<DiagramErrorEventArgs> diagramErrorHandler;
		private EventHandler selectionChangedHandler;
		private EventHandler<SelectionEventArgs> selectionModifiedHandler;
		private EventHandler<SelectionValidationEventArgs> selectionModifyingHandler;
		private EventHandler<SelectionValidationEventArgs> selectionStartModifyingHandler;
		private EventHandler<SelectionEventArgs> selectionModifyCancelledHandler;
		private EventHandler<UndoEventArgs> actionRecordedHandler;
		private EventHandler<UndoValidationEventArgs> actionRecordingHandler;
		private EventHandler<UndoEventArgs> actionRedoneHandler;
		private EventHandler<UndoEventArgs> actionUndoneHandler;
		private EventHandler arrangedHandler;
		private EventHandler beginLoadHandler;
		private EventHandler boundsChangedHandler;
		private EventHandler<CellEventArgs> cellClickedHandler;
		private EventHandler<CellEventArgs> cellDoubleClickedHandler;
		private EventHandler<EditCellTextEventArgs> cellTextEditedHandler;
		private EventHandler<CellValidationEventArgs> cellTextEditingHandler;
		private EventHandler<DiagramEventArgs> clickedHandler;
		private EventHandler<CancelEventArgs> contextMenuOpeningHandler;
		private EventHandler<ContainerChildEventArgs> containerChildAddedHandler;
		private EventHandler<ContainerChildEventArgs> containerChildRemovedHandler;
		private EventHandler<ContainerChildEventArgs> containerChildAddingHandler;
		private EventHandler<ContainerChildEventArgs> containerChildRemovingHandler;
		private EventHandler<NodeEventArgs> containerFoldedHandler;
		private EventHandler<NodeEventArgs> containerUnfoldedHandler;
		private EventHandler<NodeEventArgs> containerPageChangedHandler;
		private EventHandler<CopyHostedControlEventArgs> copyHostedControlHandler;

		/// <summary>Raises the DefaultShapeChanged event.</summary>
		protected virtual void OnDefaultShapeChanged(EventArgs e)
		{
			defaultShapeChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DeserializeControl event.</summary>
		protected virtual void OnDeserializeControl(ControlNodeEventArgs e)
		{
			deserializeControlHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DeserializeTag event.</summary>
		protected virtual void OnDeserializeTag(SerializeTagEventArgs e)
		{
			deserializeTagHandler?.Invoke(this, e);
		}

		/// <summary>Raises the JsonDeserializeTag event.</summary>
		protected virtual void OnJsonDeserializeTag(JsonSerializeTagEventArgs e)
		{
			jsonDeserializeTagHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DestinationAnchorChanged event.</summary>
		protected virtual void OnDestinationAnchorChanged(AnchorPointEventArgs e)
		{
			destinationAnchorChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DirtyChanged event.</summary>
		protected virtual void OnDirtyChanged(EventArgs e)
		{
			dirtyChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DoubleClicked event.</summary>
		protected virtual void OnDoubleClicked(DiagramEventArgs e)
		{
			doubleClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawAdjustmentHandles event.</summary>
		protected virtual void OnDrawAdjustmentHandles(DrawItemEventArgs e)
		{
			drawAdjustmentHandlesHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawAnchorPoint event.</summary>
		protected virtual void OnDrawAnchorPoint(DrawAnchorPointEventArgs e)
		{
			drawAnchorPointHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawBackground event.</summary>
		protected virtual void OnDrawBackground(DiagramEventArgs e)
		{
			drawBackgroundHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawForeground event.</summary>
		protected virtual void OnDrawForeground(DiagramEventArgs e)
		{
			drawForegroundHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawCell event.</summary>
		protected virtual void OnDrawCell(DrawCellEventArgs e)
		{
			drawCellHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawLaneHeader event.</summary>
		protected virtual void OnDrawLaneHeader(DrawHeaderEventArgs e)
		{
			drawLaneHeaderHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawLink event.</summary>
		protected virtual void OnDrawLink(DrawLinkEventArgs e)
		{
			drawLinkHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DrawNode event.</summary>
		protected virtual void OnDrawNode(DrawNodeEventArgs e)
		{
			drawNodeHandler?.Invoke(this, e);
		}

		/// <summary>Raises the EndLoad event.</summary>
		protected virtual void OnEndLoad(EventArgs e)
		{
			endLoadHandler?.Invoke(this, e);
		}

		/// <summary>Raises the EnterInplaceEditMode event.</summary>
		protected virtual void OnEnterInplaceEditMode(InPlaceEditEventArgs e)
		{
			enterInplaceEditModeHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ExpandButtonClicked event.</summary>
		protected virtual void OnExpandButtonClicked(NodeEventArgs e)
		{
			expandButtonClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the GroupDestroyed event.</summary>
		protected virtual void OnGroupDestroyed(GroupEventArgs e)
		{
			groupDestroyedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the HitTestAdjustmentHandles event.</summary>
		protected virtual void OnHitTestAdjustmentHandles(HitTestEventArgs e)
		{
			hitTestAdjustmentHandlesHandler?.Invoke(this, e);
		}

		/// <summary>Raises the QueryAutoHandlesItem event.</summary>
		protected virtual void OnQueryAutoHandlesItem(HitTestEventArgs e)
		{
			queryAutoHandlesItemHandler?.Invoke(this, e);
		}

		/// <summary>Raises the RequestCancelDrag event.</summary>
		protected virtual void OnRequestCancelDrag(EventArgs e)
		{
			requestCancelDragHandler?.Invoke(this, e);
		}

		/// <summary>Raises the InitializeLink event.</summary>
		protected virtual void OnInitializeLink(LinkEventArgs e)
		{
			initializeLinkHandler?.Invoke(this, e);
		}

		/// <summary>Raises the InitializeNode event.</summary>
		protected virtual void OnInitializeNode(NodeEventArgs e)
		{
			initializeNodeHandler?.Invoke(this, e);
		}

		/// <summary>Raises the InitializeLasso event.</summary>
		protected virtual void OnInitializeLasso(SelectionEventArgs e)
		{
			initializeLassoHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LassoDrawn event.</summary>
		protected virtual void OnLassoDrawn(SelectionEventArgs e)
		{
			lassoDrawnHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ItemAdded event.</summary>
		protected virtual void OnItemAdded(ItemEventArgs e)
		{
			itemAddedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ItemRemoved event.</summary>
		protected virtual void OnItemRemoved(ItemEventArgs e)
		{
			itemRemovedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LaneGridHeaderTextEdited event.</summary>
		protected virtual void OnLaneGridHeaderTextEdited(IxvoTran.Diagramming.Wpf.Lanes.EditHeaderTextEventArgs e)
		{
			laneGridHeaderTextEditedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LaneGridHeaderTextEditing event.</summary>
		protected virtual void OnLaneGridHeaderTextEditing(IxvoTran.Diagramming.Wpf.Lanes.HeaderValidationEventArgs e)
		{
			laneGridHeaderTextEditingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LeaveInplaceEditMode event.</summary>
		protected virtual void OnLeaveInplaceEditMode(InPlaceEditEventArgs e)
		{
			leaveInplaceEditModeHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkActivated event.</summary>
		protected virtual void OnLinkActivated(LinkEventArgs e)
		{
			linkActivatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkClicked event.</summary>
		protected virtual void OnLinkClicked(LinkEventArgs e)
		{
			linkClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkPointerEnter event.</summary>
		protected virtual void OnLinkPointerEnter(LinkEventArgs e)
		{
			linkPointerEnterHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkPointerLeave event.</summary>
		protected virtual void OnLinkPointerLeave(LinkEventArgs e)
		{
			linkPointerLeaveHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkHovered event.</summary>
		protected virtual void OnLinkHovered(LinkEventArgs e)
		{
			linkHoveredHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkCreateCancelled event.</summary>
		protected virtual void OnLinkCreateCancelled(LinkEventArgs e)
		{
			linkCreateCancelledHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkCreated event.</summary>
		protected virtual void OnLinkCreated(LinkEventArgs e)
		{
			linkCreatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkCreating event.</summary>
		protected virtual void OnLinkCreating(LinkValidationEventArgs e)
		{
			linkCreatingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkDeactivated event.</summary>
		protected virtual void OnLinkDeactivated(LinkEventArgs e)
		{
			linkDeactivatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkDeleted event.</summary>
		protected virtual void OnLinkDeleted(LinkEventArgs e)
		{
			linkDeletedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkDeleting event.</summary>
		protected virtual void OnLinkDeleting(LinkValidationEventArgs e)
		{
			linkDeletingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkDeselected event.</summary>
		protected virtual void OnLinkDeselected(LinkEventArgs e)
		{
			linkDeselectedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkDoubleClicked event.</summary>
		protected virtual void OnLinkDoubleClicked(LinkEventArgs e)
		{
			linkDoubleClickHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkModified event.</summary>
		protected virtual void OnLinkModified(LinkEventArgs e)
		{
			linkModifiedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkModifyCancelled event.</summary>
		protected virtual void OnLinkModifyCancelled(LinkEventArgs e)
		{
			linkModifyCancelledHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkModifying event.</summary>
		protected virtual void OnLinkModifying(LinkValidationEventArgs e)
		{
			linkModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkPasted event.</summary>
		protected virtual void OnLinkPasted(LinkEventArgs e)
		{
			linkPastedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkRouted event.</summary>
		protected virtual void OnLinkRouted(LinkEventArgs e)
		{
			linkRoutedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkSelected event.</summary>
		protected virtual void OnLinkSelected(LinkEventArgs e)
		{
			linkSelectedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkSelecting event.</summary>
		protected virtual void OnLinkSelecting(LinkValidationEventArgs e)
		{
			linkSelectingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkSplit event.</summary>
		protected virtual void OnLinkSplit(LinkEventArgs e)
		{
			linkSplitHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkStartModifying event.</summary>
		protected virtual void OnLinkStartModifying(LinkValidationEventArgs e)
		{
			linkStartModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkMenuOpening event.</summary>
		protected virtual void OnLinkMenuOpening(LinkValidationEventArgs e)
		{
			linkMenuOpeningHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkTextEdited event.</summary>
		protected virtual void OnLinkTextEdited(EditLinkTextEventArgs e)
		{
			linkTextEditedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the LinkTextEditing event.</summary>
		protected virtual void OnLinkTextEditing(LinkValidationEventArgs e)
		{
			linkTextEditingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the MagnifierFactorChanged event.</summary>
		protected virtual void OnMagnifierFactorChanged(EventArgs e)
		{
			magnifierFactorChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeActivated event.</summary>
		protected virtual void OnNodeActivated(NodeEventArgs e)
		{
			nodeActivatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeClicked event.</summary>
		protected virtual void OnNodeClicked(NodeEventArgs e)
		{
			nodeClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodePointerEnter event.</summary>
		protected virtual void OnNodePointerEnter(NodeEventArgs e)
		{
			nodePointerEnterHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodePointerLeave event.</summary>
		protected virtual void OnNodePointerLeave(NodeEventArgs e)
		{
			nodePointerLeaveHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeHovered event.</summary>
		protected virtual void OnNodeHovered(NodeEventArgs e)
		{
			nodeHoveredHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeCreateCancelled event.</summary>
		protected virtual void OnNodeCreateCancelled(NodeEventArgs e)
		{
			nodeCreateCancelledHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeCreated event.</summary>
		protected virtual void OnNodeCreated(NodeEventArgs e)
		{
			nodeCreatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeCreating event.</summary>
		protected virtual void OnNodeCreating(NodeValidationEventArgs e)
		{
			nodeCreatingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeDeactivated event.</summary>
		protected virtual void OnNodeDeactivated(NodeEventArgs e)
		{
			nodeDeactivatedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeDeleted event.</summary>
		protected virtual void OnNodeDeleted(NodeEventArgs e)
		{
			nodeDeletedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeDeleting event.</summary>
		protected virtual void OnNodeDeleting(NodeValidationEventArgs e)
		{
			nodeDeletingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeDeselected event.</summary>
		protected virtual void OnNodeDeselected(NodeEventArgs e)
		{
			nodeDeselectedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeDoubleClicked event.</summary>
		protected virtual void OnNodeDoubleClicked(NodeEventArgs e)
		{
			nodeDoubleClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeModified event.</summary>
		protected virtual void OnNodeModified(NodeEventArgs e)
		{
			nodeModifiedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeModifyCancelled event.</summary>
		protected virtual void OnNodeModifyCancelled(NodeEventArgs e)
		{
			nodeModifyCancelledHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeModifying event.</summary>
		protected virtual void OnNodeModifying(NodeValidationEventArgs e)
		{
			nodeModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodePasted event.</summary>
		protected virtual void OnNodePasted(NodeEventArgs e)
		{
			nodePastedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeSelected event.</summary>
		protected virtual void OnNodeSelected(NodeEventArgs e)
		{
			nodeSelectedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeSelecting event.</summary>
		protected virtual void OnNodeSelecting(NodeValidationEventArgs e)
		{
			nodeSelectingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeStartModifying event.</summary>
		protected virtual void OnNodeStartModifying(NodeValidationEventArgs e)
		{
			nodeStartModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeMenuOpening event.</summary>
		protected virtual void OnNodeMenuOpening(NodeValidationEventArgs e)
		{
			nodeMenuOpeningHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeTextEdited event.</summary>
		protected virtual void OnNodeTextEdited(EditNodeTextEventArgs e)
		{
			nodeTextEditedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the NodeTextEditing event.</summary>
		protected virtual void OnNodeTextEditing(NodeValidationEventArgs e)
		{
			nodeTextEditingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the OriginAnchorChanged event.</summary>
		protected virtual void OnOriginAnchorChanged(AnchorPointEventArgs e)
		{
			originAnchorChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the DiagramError event.</summary>
		protected virtual void OnDiagramError(DiagramErrorEventArgs e)
		{
			diagramErrorHandler?.Invoke(this, e);
		}

		/// <summary>Raises the SelectionChanged event.</summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			selectionChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the SelectionModified event.</summary>
		protected virtual void OnSelectionModified(SelectionEventArgs e)
		{
			selectionModifiedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the SelectionModifying event.</summary>
		protected virtual void OnSelectionModifying(SelectionValidationEventArgs e)
		{
			selectionModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the SelectionStartModifying event.</summary>
		protected virtual void OnSelectionStartModifying(SelectionValidationEventArgs e)
		{
			selectionStartModifyingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the SelectionModifyCancelled event.</summary>
		protected virtual void OnSelectionModifyCancelled(SelectionEventArgs e)
		{
			selectionModifyCancelledHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ActionRecorded event.</summary>
		protected virtual void OnActionRecorded(UndoEventArgs e)
		{
			actionRecordedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ActionRecording event.</summary>
		protected virtual void OnActionRecording(UndoValidationEventArgs e)
		{
			actionRecordingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ActionRedone event.</summary>
		protected virtual void OnActionRedone(UndoEventArgs e)
		{
			actionRedoneHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ActionUndone event.</summary>
		protected virtual void OnActionUndone(UndoEventArgs e)
		{
			actionUndoneHandler?.Invoke(this, e);
		}

		/// <summary>Raises the Arranged event.</summary>
		protected virtual void OnArranged(EventArgs e)
		{
			arrangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the BeginLoad event.</summary>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			beginLoadHandler?.Invoke(this, e);
		}

		/// <summary>Raises the BoundsChanged event.</summary>
		protected virtual void OnBoundsChanged(EventArgs e)
		{
			boundsChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the CellClicked event.</summary>
		protected virtual void OnCellClicked(CellEventArgs e)
		{
			cellClickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the CellDoubleClicked event.</summary>
		protected virtual void OnCellDoubleClicked(CellEventArgs e)
		{
			cellDoubleClickedHandler?.Invoke(this, e);
		}

		/// <summary>Returns whether CellClicked, or CellDoubleClicked, has a handler.</summary>
		internal bool HasCellClickedHandlers(bool doubleClick)
		{
			return (doubleClick ? cellDoubleClickedHandler : cellClickedHandler) != null;
		}

		/// <summary>Raises the CellTextEdited event.</summary>
		protected virtual void OnCellTextEdited(EditCellTextEventArgs e)
		{
			cellTextEditedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the CellTextEditing event.</summary>
		protected virtual void OnCellTextEditing(CellValidationEventArgs e)
		{
			cellTextEditingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the Clicked event.</summary>
		protected virtual void OnClicked(DiagramEventArgs e)
		{
			clickedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContextMenuOpening event.</summary>
		protected virtual void OnContextMenuOpening(CancelEventArgs e)
		{
			contextMenuOpeningHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerChildAdded event.</summary>
		protected virtual void OnContainerChildAdded(ContainerChildEventArgs e)
		{
			containerChildAddedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerChildRemoved event.</summary>
		protected virtual void OnContainerChildRemoved(ContainerChildEventArgs e)
		{
			containerChildRemovedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerChildAdding event.</summary>
		protected virtual void OnContainerChildAdding(ContainerChildEventArgs e)
		{
			containerChildAddingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerChildRemoving event.</summary>
		protected virtual void OnContainerChildRemoving(ContainerChildEventArgs e)
		{
			containerChildRemovingHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerFolded event.</summary>
		protected virtual void OnContainerFolded(NodeEventArgs e)
		{
			containerFoldedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerUnfolded event.</summary>
		protected virtual void OnContainerUnfolded(NodeEventArgs e)
		{
			containerUnfoldedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the ContainerPageChanged event.</summary>
		protected virtual void OnContainerPageChanged(NodeEventArgs e)
		{
			containerPageChangedHandler?.Invoke(this, e);
		}

		/// <summary>Raises the CopyHostedControl event.</summary>
		protected virtual void OnCopyHostedControl(CopyHostedControlEventArgs e)
		{
			copyHostedControlHandler?.Invoke(this, e);
		}
	}

	// Events the Forward* methods of DiagramBase.cs raise; they stand in no part.
	public abstract partial class DiagramBase
	{
		private EventHandler<NodeEventArgs> treeCollapsedHandler;

		/// <summary>Raised when a tree of nodes is collapsed.</summary>
		public event EventHandler<NodeEventArgs> TreeCollapsed
		{
			add { treeCollapsedHandler += value; }
			remove { treeCollapsedHandler -= value; }
		}

		/// <summary>Raises the TreeCollapsed event.</summary>
		protected virtual void OnTreeCollapsed(NodeEventArgs e)
		{
			treeCollapsedHandler?.Invoke(this, e);
		}

		private EventHandler<NodeEventArgs> treeExpandedHandler;

		/// <summary>Raised when a tree of nodes is expanded.</summary>
		public event EventHandler<NodeEventArgs> TreeExpanded
		{
			add { treeExpandedHandler += value; }
			remove { treeExpandedHandler -= value; }
		}

		/// <summary>Raises the TreeExpanded event.</summary>
		protected virtual void OnTreeExpanded(NodeEventArgs e)
		{
			treeExpandedHandler?.Invoke(this, e);
		}

		private EventHandler<TreeItemValidationEventArgs> treeItemTextEditingHandler;

		/// <summary>Raised when the text of a tree view item is about to be edited.</summary>
		public event EventHandler<TreeItemValidationEventArgs> TreeItemTextEditing
		{
			add { treeItemTextEditingHandler += value; }
			remove { treeItemTextEditingHandler -= value; }
		}

		/// <summary>Raises the TreeItemTextEditing event.</summary>
		protected virtual void OnTreeItemTextEditing(TreeItemValidationEventArgs e)
		{
			treeItemTextEditingHandler?.Invoke(this, e);
		}

		private EventHandler<LinkValidationEventArgs> validateAnchorPointHandler;

		/// <summary>Raised when a link is about to be connected to an anchor point.</summary>
		public event EventHandler<LinkValidationEventArgs> ValidateAnchorPoint
		{
			add { validateAnchorPointHandler += value; }
			remove { validateAnchorPointHandler -= value; }
		}

		/// <summary>Raises the ValidateAnchorPoint event.</summary>
		protected virtual void OnValidateAnchorPoint(LinkValidationEventArgs e)
		{
			validateAnchorPointHandler?.Invoke(this, e);
		}

		private EventHandler zoomChangedHandler;

		/// <summary>Raised when the zoom level changes.</summary>
		public event EventHandler ZoomChanged
		{
			add { zoomChangedHandler += value; }
			remove { zoomChangedHandler -= value; }
		}

		/// <summary>Raises the ZoomChanged event.</summary>
		protected virtual void OnZoomChanged(EventArgs e)
		{
			zoomChangedHandler?.Invoke(this, e);
		}

		private EventHandler zoomFactorChangedHandler;

		/// <summary>Raised when the zoom factor changes.</summary>
		public event EventHandler ZoomFactorChanged
		{
			add { zoomFactorChangedHandler += value; }
			remove { zoomFactorChangedHandler -= value; }
		}

		/// <summary>Raises the ZoomFactorChanged event.</summary>
		protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			zoomFactorChangedHandler?.Invoke(this, e);
		}

		private EventHandler<InstantiateItemEventArgs> instantiateItemHandler;

		/// <summary>Raised when an item is created while loading.</summary>
		public event EventHandler<InstantiateItemEventArgs> InstantiateItem
		{
			add { instantiateItemHandler += value; }
			remove { instantiateItemHandler -= value; }
		}

		/// <summary>Raises the InstantiateItem event.</summary>
		protected virtual void OnInstantiateItem(InstantiateItemEventArgs e)
		{
			instantiateItemHandler?.Invoke(this, e);
		}

		private EventHandler itemDescriptionChangedHandler;

		/// <summary>Raised when the description of an item changes.</summary>
		public event EventHandler ItemDescriptionChanged
		{
			add { itemDescriptionChangedHandler += value; }
			remove { itemDescriptionChangedHandler -= value; }
		}

		/// <summary>Raises the ItemDescriptionChanged event.</summary>
		protected virtual void OnItemDescriptionChanged(EventArgs e)
		{
			itemDescriptionChangedHandler?.Invoke(this, e);
		}

		private EventHandler<LinkShapeEventArgs> setSelfLoopShapeHandler;

		/// <summary>Raised when a link becomes a self-loop.</summary>
		public event EventHandler<LinkShapeEventArgs> SetSelfLoopShape
		{
			add { setSelfLoopShapeHandler += value; }
			remove { setSelfLoopShapeHandler -= value; }
		}

		/// <summary>Raises the SetSelfLoopShape event.</summary>
		protected virtual void OnSetSelfLoopShape(LinkShapeEventArgs e)
		{
			setSelfLoopShapeHandler?.Invoke(this, e);
		}

		private EventHandler<CellEventArgs> tableRowResizedHandler;

		/// <summary>Raised when a table row is resized.</summary>
		public event EventHandler<CellEventArgs> TableRowResized
		{
			add { tableRowResizedHandler += value; }
			remove { tableRowResizedHandler -= value; }
		}

		/// <summary>Raises the TableRowResized event.</summary>
		protected virtual void OnTableRowResized(CellEventArgs e)
		{
			tableRowResizedHandler?.Invoke(this, e);
		}

		private EventHandler<CellValidationEventArgs> tableColumnResizingHandler;

		/// <summary>Raised when a table column is about to be resized.</summary>
		public event EventHandler<CellValidationEventArgs> TableColumnResizing
		{
			add { tableColumnResizingHandler += value; }
			remove { tableColumnResizingHandler -= value; }
		}

		/// <summary>Raises the TableColumnResizing event.</summary>
		protected virtual void OnTableColumnResizing(CellValidationEventArgs e)
		{
			tableColumnResizingHandler?.Invoke(this, e);
		}

		private EventHandler<CellEventArgs> tableColumnResizedHandler;

		/// <summary>Raised when a table column is resized.</summary>
		public event EventHandler<CellEventArgs> TableColumnResized
		{
			add { tableColumnResizedHandler += value; }
			remove { tableColumnResizedHandler -= value; }
		}

		/// <summary>Raises the TableColumnResized event.</summary>
		protected virtual void OnTableColumnResized(CellEventArgs e)
		{
			tableColumnResizedHandler?.Invoke(this, e);
		}

		private EventHandler<SerializeTagEventArgs> serializeTagHandler;

		/// <summary>Raised when an object's tag is saved to XML.</summary>
		public event EventHandler<SerializeTagEventArgs> SerializeTag
		{
			add { serializeTagHandler += value; }
			remove { serializeTagHandler -= value; }
		}

		/// <summary>Raises the SerializeTag event.</summary>
		protected virtual void OnSerializeTag(SerializeTagEventArgs e)
		{
			serializeTagHandler?.Invoke(this, e);
		}

		private EventHandler<JsonSerializeTagEventArgs> jsonSerializeTagHandler;

		/// <summary>Raised when an object's tag is saved to JSON.</summary>
		public event EventHandler<JsonSerializeTagEventArgs> JsonSerializeTag
		{
			add { jsonSerializeTagHandler += value; }
			remove { jsonSerializeTagHandler -= value; }
		}

		/// <summary>Raises the JsonSerializeTag event.</summary>
		protected virtual void OnJsonSerializeTag(JsonSerializeTagEventArgs e)
		{
			jsonSerializeTagHandler?.Invoke(this, e);
		}

		private EventHandler<CellValidationEventArgs> tableRowResizingHandler;

		/// <summary>Raised when a table row is about to be resized.</summary>
		public event EventHandler<CellValidationEventArgs> TableRowResizing
		{
			add { tableRowResizingHandler += value; }
			remove { tableRowResizingHandler -= value; }
		}

		/// <summary>Raises the TableRowResizing event.</summary>
		protected virtual void OnTableRowResizing(CellValidationEventArgs e)
		{
			tableRowResizingHandler?.Invoke(this, e);
		}

		private EventHandler<CellEventArgs> tableSectionExpandedHandler;

		/// <summary>Raised when a table section is expanded.</summary>
		public event EventHandler<CellEventArgs> TableSectionExpanded
		{
			add { tableSectionExpandedHandler += value; }
			remove { tableSectionExpandedHandler -= value; }
		}

		/// <summary>Raises the TableSectionExpanded event.</summary>
		protected virtual void OnTableSectionExpanded(CellEventArgs e)
		{
			tableSectionExpandedHandler?.Invoke(this, e);
		}

		private EventHandler<CellEventArgs> tableSectionCollapsedHandler;

		/// <summary>Raised when a table section is collapsed.</summary>
		public event EventHandler<CellEventArgs> TableSectionCollapsed
		{
			add { tableSectionCollapsedHandler += value; }
			remove { tableSectionCollapsedHandler -= value; }
		}

		/// <summary>Raises the TableSectionCollapsed event.</summary>
		protected virtual void OnTableSectionCollapsed(CellEventArgs e)
		{
			tableSectionCollapsedHandler?.Invoke(this, e);
		}

		private EventHandler<ItemEventArgs> itemRemovingHandler;

		/// <summary>Raised before an item is removed from the diagram.</summary>
		public event EventHandler<ItemEventArgs> ItemRemoving
		{
			add { itemRemovingHandler += value; }
			remove { itemRemovingHandler -= value; }
		}

		/// <summary>Raises the ItemRemoving event.</summary>
		protected virtual void OnItemRemoving(ItemEventArgs e)
		{
			itemRemovingHandler?.Invoke(this, e);
		}

		private EventHandler<ItemEventArgs> postItemRemovedHandler;

		/// <summary>Raises the internal PostItemRemoved event.</summary>
		internal void RaisePostItemRemoved(ItemEventArgs e)
		{
			postItemRemovedHandler?.Invoke(this, e);
		}

		/// <summary>
		/// The diagram whose handlers the Forward* methods call before this one's; null for none.
		/// </summary>
		internal DiagramBase peerDiagram;

		/// <summary>
		/// The diagram the Forward* methods forward to first: the peer, else this diagram.
		/// </summary>
		internal DiagramBase ForwardTarget
		{
			get { return peerDiagram ?? this; }
		}
	}
}
