using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	public abstract partial class DiagramBase
	{
		// The delegate fields behind DiagramBase's events. Each event's explicit add/remove
		// accessors (DiagramBase.cs, DiagramBase.LinkAndNodeEvents.cs, DiagramBase.NodeAndSelectionEvents.cs) combine into the field
		// named here; code that raises an event reads its field. Written from those accessors.
		internal EventHandler<DrawNodeEventArgs> drawNodeHandler; // DrawNode
		internal EventHandler endLoadHandler; // EndLoad
		internal EventHandler<NodeEventArgs> expandButtonClickedHandler; // ExpandButtonClicked
		internal EventHandler<GroupEventArgs> groupDestroyedHandler; // GroupDestroyed
		internal EventHandler<HitTestEventArgs> hitTestAdjustmentHandlesHandler; // HitTestAdjustmentHandles
		internal EventHandler<LinkEventArgs> initializeLinkHandler; // InitializeLink
		internal EventHandler<NodeEventArgs> initializeNodeHandler; // InitializeNode
		internal EventHandler<SelectionEventArgs> initializeLassoHandler; // InitializeLasso
		internal EventHandler<SelectionEventArgs> lassoDrawnHandler; // LassoDrawn
		internal EventHandler<ItemEventArgs> itemAddedHandler; // ItemAdded
		internal EventHandler<ItemEventArgs> itemRemovedHandler; // ItemRemoved
		internal EventHandler<LinkEventArgs> linkActivatedHandler; // LinkActivated
		internal EventHandler<LinkEventArgs> linkClickedHandler; // LinkClicked
		internal EventHandler<LinkEventArgs> linkCreateCancelledHandler; // LinkCreateCancelled
		internal EventHandler<LinkEventArgs> linkCreatedHandler; // LinkCreated
		internal EventHandler<LinkValidationEventArgs> linkCreatingHandler; // LinkCreating
		internal EventHandler<LinkEventArgs> linkDeactivatedHandler; // LinkDeactivated
		internal EventHandler<LinkEventArgs> linkDeletedHandler; // LinkDeleted
		internal EventHandler<LinkValidationEventArgs> linkDeletingHandler; // LinkDeleting
		internal EventHandler<LinkEventArgs> linkDeselectedHandler; // LinkDeselected
		internal EventHandler<LinkEventArgs> linkDoubleClickedHandler; // LinkDoubleClicked
		internal EventHandler<LinkEventArgs> linkModifiedHandler; // LinkModified
		internal EventHandler<LinkEventArgs> linkModifyCancelledHandler; // LinkModifyCancelled
		internal EventHandler<LinkValidationEventArgs> linkModifyingHandler; // LinkModifying
		internal EventHandler<LinkEventArgs> linkPastedHandler; // LinkPasted
		internal EventHandler<LinkEventArgs> linkPointerEnterHandler; // LinkPointerEnter
		internal EventHandler<LinkEventArgs> linkPointerLeaveHandler; // LinkPointerLeave
		internal EventHandler<LinkEventArgs> linkHoveredHandler; // LinkHovered
		internal EventHandler<LinkEventArgs> linkRoutedHandler; // LinkRouted
		internal EventHandler<LinkEventArgs> linkSelectedHandler; // LinkSelected
		internal EventHandler<LinkValidationEventArgs> linkSelectingHandler; // LinkSelecting
		internal EventHandler<LinkEventArgs> linkSplitHandler; // LinkSplit
		internal EventHandler<LinkValidationEventArgs> linkStartModifyingHandler; // LinkStartModifying
		internal EventHandler<EditLinkTextEventArgs> linkTextEditedHandler; // LinkTextEdited
		internal EventHandler<LinkValidationEventArgs> linkTextEditingHandler; // LinkTextEditing
		internal EventHandler measureUnitChangedHandler; // MeasureUnitChanged
		internal EventHandler<NodeEventArgs> nodeActivatedHandler; // NodeActivated
		internal EventHandler<NodeEventArgs> nodeClickedHandler; // NodeClicked
		internal EventHandler<NodeEventArgs> nodeCreateCancelledHandler; // NodeCreateCancelled
		internal EventHandler<NodeEventArgs> nodeCreatedHandler; // NodeCreated
		internal EventHandler<NodeValidationEventArgs> nodeCreatingHandler; // NodeCreating
		internal EventHandler<NodeEventArgs> nodeDeactivatedHandler; // NodeDeactivated
		internal EventHandler<NodeEventArgs> nodeDeletedHandler; // NodeDeleted
		internal EventHandler<NodeValidationEventArgs> nodeDeletingHandler; // NodeDeleting
		internal EventHandler<NodeEventArgs> nodeDeselectedHandler; // NodeDeselected
		internal EventHandler<NodeEventArgs> nodeDoubleClickedHandler; // NodeDoubleClicked
		internal EventHandler<NodeEventArgs> nodeModifiedHandler; // NodeModified
		internal EventHandler<NodeEventArgs> nodeModifyCancelledHandler; // NodeModifyCancelled
		internal EventHandler<NodeValidationEventArgs> nodeModifyingHandler; // NodeModifying
		internal EventHandler<NodeEventArgs> nodePastedHandler; // NodePasted
		internal EventHandler<NodeEventArgs> nodePointerEnterHandler; // NodePointerEnter
		internal EventHandler<NodeEventArgs> nodePointerLeaveHandler; // NodePointerLeave
		internal EventHandler<NodeEventArgs> nodeHoveredHandler; // NodeHovered
		internal EventHandler<NodeEventArgs> nodeSelectedHandler; // NodeSelected
		internal EventHandler<NodeValidationEventArgs> nodeSelectingHandler; // NodeSelecting
		internal EventHandler<NodeValidationEventArgs> nodeStartModifyingHandler; // NodeStartModifying
		internal EventHandler<EditNodeTextEventArgs> nodeTextEditedHandler; // NodeTextEdited
		internal EventHandler<NodeValidationEventArgs> nodeTextEditingHandler; // NodeTextEditing
		internal EventHandler<AnchorPointEventArgs> originAnchorChangedHandler; // OriginAnchorChanged
#if !XAMARIN
		internal PropertyChangedEventHandler propertyChangedHandler; // PropertyChanged
#endif
		internal EventHandler<RepaintEventArgs> repaintHandler; // Repaint
		internal EventHandler<ClipboardEventArgs> requestClipboardHandler; // RequestClipboard
		internal EventHandler<TimerEventArgs> requestTimerHandler; // RequestTimer
		internal EventHandler<DiagramEventArgs> requestDrawInteractionsHandler; // RequestDrawInteractions
		internal EventHandler selectionChangedHandler; // SelectionChanged
		internal EventHandler<SelectionEventArgs> selectionModifiedHandler; // SelectionModified
		internal EventHandler<SelectionValidationEventArgs> selectionModifyingHandler; // SelectionModifying
		internal EventHandler<SerializeTagEventArgs> serializeTagHandler; // SerializeTag
		internal EventHandler<JsonSerializeTagEventArgs> jsonSerializeTagHandler; // JsonSerializeTag
	}
}

