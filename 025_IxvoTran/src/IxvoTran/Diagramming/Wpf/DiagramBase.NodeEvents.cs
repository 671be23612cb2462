using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	public abstract partial class DiagramBase
	{
        #region Events
        /// <summary>
        /// Raised when a node is no longer the ActiveItem.
        /// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when a node is no longer the ActiveItem.")]
		public event System.EventHandler<NodeEventArgs>? NodeDeactivated
		{
			// These accessors write straight to a private delegate field instead of a
			// compiler-generated one, so code that raises the event reads that field. Adding the
			// same handler twice makes it run twice per event.
			add { nodeDeactivatedHandler += value; }
			// Removing a handler that was never added leaves the list unchanged. If a handler was
			// added more than once, only its last occurrence is removed.
			remove { nodeDeactivatedHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is deleted, either programmatically or by the user.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when a node is deleted, either programmatically or by the user.")]
		public event System.EventHandler<NodeEventArgs>? NodeDeleted
		{
			add { nodeDeletedHandler += value; }
			remove { nodeDeletedHandler -= value; }
		}

		/// <summary>
		/// Lets you cancel node deletion.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Lets you cancel node deletion.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeDeleting
		{
			// Handlers get NodeValidationEventArgs, so a subscriber can veto the deletion before
			// it happens. NodeDeleted is the notification that follows.
			add { nodeDeletingHandler += value; }
			remove { nodeDeletingHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is deselected, either programmatically or by the user.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when a node is deselected, either programmatically or by the user.")]
		public event System.EventHandler<NodeEventArgs>? NodeDeselected
		{
			add { nodeDeselectedHandler += value; }
			remove { nodeDeselectedHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is double-clicked.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when a node is double-clicked.")]
		public event System.EventHandler<NodeEventArgs>? NodeDoubleClicked
		{
			add { nodeDoubleClickedHandler += value; }
			remove { nodeDoubleClickedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user moves or resizes a node.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when the user moves or resizes a node.")]
		public event System.EventHandler<NodeEventArgs>? NodeModified
		{
			add { nodeModifiedHandler += value; }
			remove { nodeModifiedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user cancels move or resize operation being done on a node.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when the user cancels move or resize operation being done on a node.")]
		public event System.EventHandler<NodeEventArgs>? NodeModifyCancelled
		{
			add { nodeModifyCancelledHandler += value; }
			remove { nodeModifyCancelledHandler -= value; }
		}

		/// <summary>
		/// A validation event raised while the user is moving or resizing a node.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("A validation event raised while the user is moving or resizing a node.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeModifying
		{
			// This fires repeatedly while the drag is in progress, not once, so handlers should
			// stay cheap.
			add { nodeModifyingHandler += value; }
			remove { nodeModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is pasted from the clipboard.
		/// </summary>
		[CategoryAttribute("Clipboard"),
		 DescriptionAttribute("Raised when a node is pasted from the clipboard.")]
		public event System.EventHandler<NodeEventArgs>? NodePasted
		{
			add { nodePastedHandler += value; }
			remove { nodePastedHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is selected, either programmatically or by the user.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when a node is selected, either programmatically or by the user.")]
		public event System.EventHandler<NodeEventArgs>? NodeSelected
		{
			add { nodeSelectedHandler += value; }
			remove { nodeSelectedHandler -= value; }
		}

		/// <summary>
		/// Lets you cancel node selection.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Lets you cancel node selection.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeSelecting
		{
			// Selection can be vetoed here. NodeSelected and SelectionChanged carry the outcome.
			add { nodeSelectingHandler += value; }
			remove { nodeSelectingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user starts moving or resizing a node.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when the user starts moving or resizing a node.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeStartModifying
		{
			// This is the veto point at the start of a move or resize. NodeModifying covers later
			// steps, and NodeModified or NodeModifyCancelled reports how it ended.
			add { nodeStartModifyingHandler += value; }
			remove { nodeStartModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user opens node's ContextMenu.
		/// </summary>
		[CategoryAttribute("Nodes"),
		 DescriptionAttribute("Raised when the user opens node's ContextMenu.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeMenuOpening
		{
			// The validation argument type lets a handler stop the node's context menu from
			// opening.
			add { nodeMenuOpeningHandler += value; }
			remove { nodeMenuOpeningHandler -= value; }
		}

		/// <summary>
		/// Raised when the text of a node is edited in-place by a user.
		/// </summary>
		[CategoryAttribute("In-place Edit"),
		 DescriptionAttribute("Raised when the text of a node is edited in-place by a user.")]
		public event System.EventHandler<EditNodeTextEventArgs>? NodeTextEdited
		{
			add { nodeTextEditedHandler += value; }
			remove { nodeTextEditedHandler -= value; }
		}

		/// <summary>
		/// Lets you prevent users from editing the text of a node.
		/// </summary>
		[CategoryAttribute("In-place Edit"),
		 DescriptionAttribute("Lets you prevent users from editing the text of a node.")]
		public event System.EventHandler<NodeValidationEventArgs>? NodeTextEditing
		{
			// This is the veto point before in-place editing starts. NodeTextEdited reports the
			// finished edit.
			add { nodeTextEditingHandler += value; }
			remove { nodeTextEditingHandler -= value; }
		}

		/// <summary>
		/// Raised when the origin point of a link is moved to a different anchor point.
		/// </summary>
		[CategoryAttribute("Links"),
		 DescriptionAttribute("Raised when the origin point of a link is moved to a different anchor point.")]
		public event System.EventHandler<AnchorPointEventArgs>? OriginAnchorChanged
		{
			add { originAnchorChangedHandler += value; }
			remove { originAnchorChangedHandler -= value; }
		}

		/// <summary>
		/// Raised when an internal exception occurs during drawing or layout.
		/// </summary>
		[CategoryAttribute("Diagnostics"),
		 DescriptionAttribute("Raised when an internal exception occurs during drawing or layout.")]
		public event System.EventHandler<DiagramErrorEventArgs>? DiagramError
		{
			// Subscribers receive the same exception and message that ReportError traces.
			add { diagramErrorHandler += value; }
			remove { diagramErrorHandler -= value; }
		}

		/// <summary>
		/// Called when an exception occurs.
		/// </summary>
		internal void ReportError(Exception excp, string message)
		{
			// The trace line is written on every call, even when nothing subscribes to
			// DiagramError, so errors still reach any attached trace listener when the host
			// ignores the event.
			Trace.WriteLine($"Diagramming exception in {message}: {excp}");

			// A null field means no subscribers, and the error is then only traced. The handler
			// runs on the caller's thread. Any exception it throws is not caught here, so it goes
			// back to the drawing or layout code that reported the error.
			if (diagramErrorHandler != null)
				diagramErrorHandler(this, new DiagramErrorEventArgs(excp, message));
		}

		/// <summary>
		/// Raised when an item is added to or removed from the selection.
		/// </summary>
		[CategoryAttribute("Selection"),
		 DescriptionAttribute("Raised when an item is added to or removed from the selection.")]
		public event System.EventHandler? SelectionChanged
		{
			// This event uses the plain EventHandler, so subscribers get no detail about which
			// item changed.
			add { selectionChangedHandler += value; }
			remove { selectionChangedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user moves or resizes multiple selected items.
		/// </summary>
		[CategoryAttribute("Selection"),
		 DescriptionAttribute("Raised when the user moves or resizes multiple selected items.")]
		public event System.EventHandler<SelectionEventArgs>? SelectionModified
		{
			add { selectionModifiedHandler += value; }
			remove { selectionModifiedHandler -= value; }
		}

		/// <summary>
		/// Raised while a user moves a selection of items; this event lets you cancel the modification. 
		/// </summary>
		[CategoryAttribute("Selection"),
		 DescriptionAttribute("Raised while a user moves a selection of items; this event lets you cancel the modification.")]
		public event System.EventHandler<SelectionValidationEventArgs>? SelectionModifying
		{
			// This is the multi-selection counterpart of NodeModifying and fires repeatedly during
			// the move.
			add { selectionModifyingHandler += value; }
			remove { selectionModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user starts moving multiple selected items.
		/// </summary>
		[CategoryAttribute("Selection"),
		 DescriptionAttribute("Raised when the user starts moving multiple selected items.")]
		public event System.EventHandler<SelectionValidationEventArgs>? SelectionStartModifying
		{
			// This is the veto point before a move of several selected items begins.
			add { selectionStartModifyingHandler += value; }
			remove { selectionStartModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user cancels moving or resizing multiple selected items.
		/// </summary>
		[CategoryAttribute("Selection"),
		 DescriptionAttribute("Raised when the user cancels moving or resizing multiple selected items.")]
		public event System.EventHandler<SelectionEventArgs>? SelectionModifyCancelled
		{
			add { selectionModifyCancelledHandler += value; }
			remove { selectionModifyCancelledHandler -= value; }
		}
		#endregion
	}
}
