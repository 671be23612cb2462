namespace IxvoTran.Diagramming.Wpf
{
	using System;
	using System.Linq;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Documents;
	using System.Windows.Markup;
	using System.Printing;
	using System.Security;
	using System.Windows.Media.Animation;
    using System.Xml.Serialization;
	using IxvoTran.Common.Wpf;
	using IxvoTran.Diagramming.Wpf.Lanes;
	using R2D = System.Windows.Point;

	/// <summary>
	/// Base class for diagram controls that let users view and edit
	/// node-link diagrams interactively.
	/// </summary>
	public abstract partial class DiagramBase : FrameworkElement, IDocumentPaginatorSource
	{
		// ------------------------------------------------- Global events

		#region --- Global events ---

		/// <summary> Raised when the user starts drawing a new link.</summary>
		[Category("Links")]
		[Description("Raised when the user starts drawing a new link.")]
		public event EventHandler<LinkEventArgs> InitializeLink
		{
			// Every event in this class uses explicit add/remove accessors over a private delegate
			// field, so the raising code calls that field directly, and it is null until the first
			// handler is attached.
			add { initializeLinkHandler += value; }
			// Removing a handler that was never added leaves the field unchanged, and removing the
			// last handler sets the field back to null.
			remove { initializeLinkHandler -= value; }
		}

		/// <summary> Raised when the user starts drawing a node.</summary>
		[Category("Nodes")]
		[Description("Raised when the user starts drawing a node.")]
		public event EventHandler<NodeEventArgs> InitializeNode
		{
			// Node drawing goes through its own field, separate from InitializeLink, so
			// subscribers to one kind of drawing never receive the start of the other.
			add { initializeNodeHandler += value; }
			remove { initializeNodeHandler -= value; }
		}

		/// <summary> Raised when the user starts drawing a lasso tool.</summary>
		[Category("Selection")]
		[Description("Raised when the user starts drawing a lasso tool.")]
		public event EventHandler<SelectionEventArgs> InitializeLasso
		{
			// InitializeLasso and LassoDrawn share the SelectionEventArgs type but use separate
			// fields, so the start and the end of a lasso can be handled independently.
			add { initializeLassoHandler += value; }
			remove { initializeLassoHandler -= value; }
		}

		/// <summary> Raised when the user completes drawing a selection lasso.</summary>
		[Category("Selection")]
		[Description("Raised when the user completes drawing a selection lasso.")]
		public event EventHandler<SelectionEventArgs> LassoDrawn
		{
			add { lassoDrawnHandler += value; }
			remove { lassoDrawnHandler -= value; }
		}

		/// <summary>
		/// Raised when an item is added to the diagram, either programmatically or interactively.
		/// </summary>
		[Category("Items")]
		[Description("Raised when an item is added to the diagram, either programmatically or interactively.")]
		public event EventHandler<ItemEventArgs> ItemAdded
		{
			// ItemAdded and ItemRemoved are raised for both programmatic and interactive changes,
			// so handlers that edit the diagram can raise these same events again.
			add { itemAddedHandler += value; }
			remove { itemAddedHandler -= value; }
		}

		/// <summary>
		/// Raised when an item is removed from the diagram, either programmatically or interactively.
		/// </summary>
		[Category("Items")]
		[Description("Raised when an item is removed from the diagram, either programmatically or interactively.")]
		public event EventHandler<ItemEventArgs> ItemRemoved
		{
			add { itemRemovedHandler += value; }
			remove { itemRemovedHandler -= value; }
		}

		/// <summary>
		/// Internal counterpart of ItemRemoved, stored in its own field so internal subscribers
		/// never appear in the public ItemRemoved invocation list and public code cannot detach
		/// them.
		/// </summary>
		internal event EventHandler<ItemEventArgs> PostItemRemoved
		{
			add { postItemRemovedHandler += value; }
			remove { postItemRemovedHandler -= value; }
		}

		/// <summary>
		/// Raised when the text of a lane grid header is edited in-place by a user.
		/// </summary>
		[Category("In-place Edit")]
		[Description("Raised when the text of a lane grid header is edited in-place by a user.")]
		public event EventHandler<IxvoTran.Diagramming.Wpf.Lanes.EditHeaderTextEventArgs> LaneGridHeaderTextEdited
		{
			// LaneGridHeaderTextEdited reports a header edit that has already happened;
			// LaneGridHeaderTextEditing is the validation step for approving or rejecting it.
			add { laneGridHeaderTextEditedHandler += value; }
			remove { laneGridHeaderTextEditedHandler -= value; }
		}

		/// <summary>
		/// A validation event that lets you approve or reject changes made
		/// to the text of a lane grid header.
		/// </summary>
		[Category("In-place Edit")]
		[Description("A validation event that lets you approve or reject changes made " +
			"to the text of a lane grid header.")]
		public event EventHandler<IxvoTran.Diagramming.Wpf.Lanes.HeaderValidationEventArgs> LaneGridHeaderTextEditing
		{
			// Approving or rejecting a header edit is done through HeaderValidationEventArgs,
			// which makes this the place where a header text change can be rejected.
			add { laneGridHeaderTextEditingHandler += value; }
			remove { laneGridHeaderTextEditingHandler -= value; }
		}

		/// <summary>
		/// Raised when leaving in-place edit mode.
		/// </summary>
		[Category("In-place Edit")]
		[Description("Raised when leaving in-place edit mode.")]
		public event EventHandler<InPlaceEditEventArgs> LeaveInplaceEditMode
		{
			add { leaveInplaceEditModeHandler += value; }
			remove { leaveInplaceEditModeHandler -= value; }
		}

		#endregion

		#region --- Global link events-->

		/// <summary>
		/// Raised when a link becomes the ActiveItem.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link becomes the ActiveItem.")]
		public event EventHandler<LinkEventArgs> LinkActivated
		{
			// LinkActivated and LinkDeactivated follow the ActiveItem of the diagram, which is
			// separate from selection; LinkDeselected covers the selection side.
			add { linkActivatedHandler += value; }
			remove { linkActivatedHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is clicked.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is clicked.")]
		public event EventHandler<LinkEventArgs> LinkClicked
		{
			add { linkClickedHandler += value; }
			remove { linkClickedHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer enters the boundaries of a link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the mouse pointer enters the boundaries of a link.")]
		public event EventHandler<LinkEventArgs> LinkPointerEnter
		{
			add { linkPointerEnterHandler += value; }
			remove { linkPointerEnterHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer leaves the boundaries of a link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the mouse pointer leaves the boundaries of a link.")]
		public event EventHandler<LinkEventArgs> LinkPointerLeave
		{
			add { linkPointerLeaveHandler += value; }
			remove { linkPointerLeaveHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer hovers over a link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the mouse pointer hovers over a link.")]
		public event EventHandler<LinkEventArgs> LinkHovered
		{
			add { linkHoveredHandler += value; }
			remove { linkHoveredHandler -= value; }
		}

		/// <summary>
		/// Raised when the user cancels link creation.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user cancels link creation.")]
		public event EventHandler<LinkEventArgs> LinkCreateCancelled
		{
			// LinkCreateCancelled, LinkCreated and LinkCreating are separate events, so a
			// cancelled drawing is reported on its own rather than through LinkCreated.
			add { linkCreateCancelledHandler += value; }
			remove { linkCreateCancelledHandler -= value; }
		}

		/// <summary>
		/// Raised when the user draws a new link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user draws a new link.")]
		public event EventHandler<LinkEventArgs> LinkCreated
		{
			add { linkCreatedHandler += value; }
			remove { linkCreatedHandler -= value; }
		}

		/// <summary>
		/// A validation event raised while the user is drawing a new link.
		/// </summary>
		[Category("Links")]
		[Description("A validation event raised while the user is drawing a new link.")]
		public event EventHandler<LinkValidationEventArgs> LinkCreating
		{
			// LinkCreating takes LinkValidationEventArgs, which makes it the validation hook
			// raised while the user is still drawing the link.
			add { linkCreatingHandler += value; }
			remove { linkCreatingHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is no longer the ActiveItem.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is no longer the ActiveItem.")]
		public event EventHandler<LinkEventArgs> LinkDeactivated
		{
			add { linkDeactivatedHandler += value; }
			remove { linkDeactivatedHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is deleted, either programmatically or by the user.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is deleted, either programmatically or by the user.")]
		public event EventHandler<LinkEventArgs> LinkDeleted
		{
			add { linkDeletedHandler += value; }
			remove { linkDeletedHandler -= value; }
		}

		/// <summary>
		/// Lets you cancel link deletion.
		/// </summary>
		[Category("Links")]
		[Description("Lets you cancel link deletion.")]
		public event EventHandler<LinkValidationEventArgs> LinkDeleting
		{
			// LinkDeleting is the event that lets link deletion be cancelled, using
			// LinkValidationEventArgs; LinkDeleted reports a deletion after it has happened.
			add { linkDeletingHandler += value; }
			remove { linkDeletingHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is deselected, either programmatically or by the user.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is deselected, either programmatically or by the user.")]
		public event EventHandler<LinkEventArgs> LinkDeselected
		{
			add { linkDeselectedHandler += value; }
			remove { linkDeselectedHandler -= value; }
		}

		#endregion
	}
}
