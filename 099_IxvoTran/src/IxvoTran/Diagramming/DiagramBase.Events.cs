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
		internal EventHandler<NodeEventArgs> dns; // NodeModified
		internal EventHandler<NodeEventArgs> dnt; // NodeModifyCancelled
		internal EventHandler<NodeValidationEventArgs> dnu; // NodeModifying
		internal EventHandler<NodeEventArgs> dnv; // NodePasted
		internal EventHandler<NodeEventArgs> dnw; // NodePointerEnter
		internal EventHandler<NodeEventArgs> dnx; // NodePointerLeave
		internal EventHandler<NodeEventArgs> dny; // NodeHovered
		internal EventHandler<NodeEventArgs> dnz; // NodeSelected
		internal EventHandler<NodeValidationEventArgs> doa; // NodeSelecting
		internal EventHandler<NodeValidationEventArgs> dob; // NodeStartModifying
		internal EventHandler<EditNodeTextEventArgs> doc; // NodeTextEdited
		internal EventHandler<NodeValidationEventArgs> dod; // NodeTextEditing
		internal EventHandler<AnchorPointEventArgs> doe; // OriginAnchorChanged
#if !XAMARIN
		internal PropertyChangedEventHandler dof; // PropertyChanged
#endif
		internal EventHandler<RepaintEventArgs> dog; // Repaint
		internal EventHandler<ClipboardEventArgs> doh; // RequestClipboard
		internal EventHandler<TimerEventArgs> doi; // RequestTimer
		internal EventHandler<DiagramEventArgs> doj; // RequestDrawInteractions
		internal EventHandler dok; // SelectionChanged
		internal EventHandler<SelectionEventArgs> dol; // SelectionModified
		internal EventHandler<SelectionValidationEventArgs> dom; // SelectionModifying
		internal EventHandler<SerializeTagEventArgs> don; // SerializeTag
		internal EventHandler<JsonSerializeTagEventArgs> doo; // JsonSerializeTag
	}
}

