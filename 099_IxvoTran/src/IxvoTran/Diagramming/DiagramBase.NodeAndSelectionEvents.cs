using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
#if XAMARIN || UWP
	public abstract partial class DiagramBase
#else
	public abstract partial class DiagramBase : Component, INotifyPropertyChanged
#endif
	{
		/// <summary>
		/// Raised when the user moves or resizes a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the user moves or resizes a node.")]
		public event EventHandler<NodeEventArgs> NodeModified
		{
			// Each event stores its subscribers in its own private delegate field through explicit
			// accessors, so raising code must read that field, not the event. Combining with +=
			// keeps duplicates: a handler added twice runs twice. Adding null leaves the list
			// unchanged.
			add { nodeModifiedHandler += value; }
			// -= removes only the last matching occurrence of the handler. Removing a handler that
			// was never added does nothing and does not throw.
			remove { nodeModifiedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user cancels move or resize operation being done on a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the user cancels move or resize operation being done on a node.")]
		public event EventHandler<NodeEventArgs> NodeModifyCancelled
		{
			// This field is separate from NodeModified's, so a cancelled move or resize reaches
			// only these handlers.
			add { nodeModifyCancelledHandler += value; }
			remove { nodeModifyCancelledHandler -= value; }
		}

		/// <summary>
		/// A validation event raised while the user is moving or resizing a node.
		/// </summary>
		[Category("Nodes")]
		[Description("A validation event raised while the user is moving or resizing a node.")]
		public event EventHandler<NodeValidationEventArgs> NodeModifying
		{
			// NodeModifying, NodeSelecting, NodeStartModifying and NodeTextEditing take
			// NodeValidationEventArgs, while the matching after-the-fact events take
			// NodeEventArgs. Approval or rejection belongs in the validation handler.
			add { nodeModifyingHandler += value; }
			remove { nodeModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when a node has been pasted from the clipboard.
		/// </summary>
		[Category("Clipboard")]
		[Description("Raised when a node has been pasted from the clipboard.")]
		public event EventHandler<NodeEventArgs> NodePasted
		{
			add { nodePastedHandler += value; }
			remove { nodePastedHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer enters the boundaries of a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer enters the boundaries of a node.")]
		public event EventHandler<NodeEventArgs> NodePointerEnter
		{
			add { nodePointerEnterHandler += value; }
			remove { nodePointerEnterHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer leaves the boundaries of a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer leaves the boundaries of a node.")]
		public event EventHandler<NodeEventArgs> NodePointerLeave
		{
			add { nodePointerLeaveHandler += value; }
			remove { nodePointerLeaveHandler -= value; }
		}

		/// <summary>
		/// Raised when the mouse pointer hovers over a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer hovers over a node.")]
		public event EventHandler<NodeEventArgs> NodeHovered
		{
			add { nodeHoveredHandler += value; }
			remove { nodeHoveredHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is selected, either programmatically or by the user.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when a node is selected, either programmatically or by the user.")]
		public event EventHandler<NodeEventArgs> NodeSelected
		{
			add { nodeSelectedHandler += value; }
			remove { nodeSelectedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user tries to select a node, this event lets you cancel the operation.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the user tries to select a node, this event lets you cancel the operation.")]
		public event EventHandler<NodeValidationEventArgs> NodeSelecting
		{
			// Every selection attempt by the user passes through this field's handlers.
			// NodeSelected keeps a separate list in another field.
			add { nodeSelectingHandler += value; }
			remove { nodeSelectingHandler -= value; }
		}

		/// <summary>
		/// A validation event raised when the user starts modifying a node.
		/// </summary>
		[Category("Nodes")]
		[Description("A validation event raised when the user starts modifying a node.")]
		public event EventHandler<NodeValidationEventArgs> NodeStartModifying
		{
			add { nodeStartModifyingHandler += value; }
			remove { nodeStartModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user edits the text of a node.
		/// </summary>
		[Category("In-place Edit")]
		[Description("Raised when the user edits the text of a node.")]
		public event EventHandler<EditNodeTextEventArgs> NodeTextEdited
		{
			add { nodeTextEditedHandler += value; }
			remove { nodeTextEditedHandler -= value; }
		}

		/// <summary>
		/// A validation event that lets you approve or reject changes made to the text of a node.
		/// </summary>
		[Category("In-place Edit")]
		[Description("A validation event that lets you approve or reject changes made to the text of a node.")]
		public event EventHandler<NodeValidationEventArgs> NodeTextEditing
		{
			add { nodeTextEditingHandler += value; }
			remove { nodeTextEditingHandler -= value; }
		}

		/// <summary>
		/// Raised when the OriginAnchor property value of a link has changed.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the OriginAnchor property value of a link has changed.")]
		public event EventHandler<AnchorPointEventArgs> OriginAnchorChanged
		{
			add { originAnchorChangedHandler += value; }
			remove { originAnchorChangedHandler -= value; }
		}

		/// <summary>
		/// This implements INotifyPropertyChanged, so data-binding clients subscribe here. It has
		/// no Category or Description attributes, so designers list it without a category or
		/// description.
		/// </summary>
#if !XAMARIN
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { propertyChangedHandler += value; }
			remove { propertyChangedHandler -= value; }
		}
#endif

		/// <summary>
		/// Raised when the diagram views should be repainted.
		/// </summary>
		[Category("Drawing")]
		[Description("Raised when the diagram views should be repainted.")]
		public event EventHandler<RepaintEventArgs> Repaint
		{
			// Several views can share one diagram, so one Repaint handler list serves all of them.
			// The diagram raises the event, and the host redraws.
			add { repaintHandler += value; }
			remove { repaintHandler -= value; }
		}

		/// <summary>
		/// Raised when an object within the diagram requests an operation with the clipboard.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when an object within the diagram requests an operation with the clipboard.")]
		public event EventHandler<ClipboardEventArgs> RequestClipboard
		{
			// The diagram requests clipboard access through this event, so the host decides how
			// copy and paste reach the system clipboard.
			add { requestClipboardHandler += value; }
			remove { requestClipboardHandler -= value; }
		}

		/// <summary>
		/// Raised when an object within the diagram needs to start or stop a timer.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when an object within the diagram needs to start or stop a timer.")]
		public event EventHandler<TimerEventArgs> RequestTimer
		{
			// Timer start and stop requests go to the host through this event, so the host owns
			// any real timer.
			add { requestTimerHandler += value; }
			remove { requestTimerHandler -= value; }
		}

		/// <summary>
		/// This event has no Category or Description attributes, unlike most events here. Its
		/// handlers live in a separate field from Repaint's, so subscribing to one does not deliver
		/// the other.
		/// </summary>
		public event EventHandler<DiagramEventArgs> RequestDrawInteractions
		{
			add { requestDrawInteractionsHandler += value; }
			remove { requestDrawInteractionsHandler -= value; }
		}

		/// <summary>
		/// Raised when an item is added to or removed from the selection
		/// </summary>
		[Category("Selection")]
		[Description("Raised when an item is added to or removed from the selection")]
		public event EventHandler SelectionChanged
		{
			// The plain EventHandler signature carries no details about which item changed.
			// Handlers must read the current selection themselves.
			add { selectionChangedHandler += value; }
			remove { selectionChangedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user moves multiple selected items.
		/// </summary>
		[Category("Selection")]
		[Description("Raised when the user moves multiple selected items.")]
		public event EventHandler<SelectionEventArgs> SelectionModified
		{
			add { selectionModifiedHandler += value; }
			remove { selectionModifiedHandler -= value; }
		}

		/// <summary>
		/// Raised while the user is moving multiple selected items, this event lets you cancel the modification.
		/// </summary>
		[Category("Selection")]
		[Description("Raised while the user is moving multiple selected items, this event lets you cancel the modification.")]
		public event EventHandler<SelectionValidationEventArgs> SelectionModifying
		{
			// SelectionModifying uses SelectionValidationEventArgs, while SelectionModified uses
			// SelectionEventArgs. Each keeps its own handler field.
			add { selectionModifyingHandler += value; }
			remove { selectionModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the Tag of a diagram item must be serialized into an XML document.
		/// </summary>
		[Category("Serialization")]
		[Description("Raised when the Tag of a diagram item must be serialized into an XML document.")]
		public event EventHandler<SerializeTagEventArgs> SerializeTag
		{
			// Handlers here control how an item's Tag appears in XML. JsonSerializeTag is a
			// separate list, so supporting both formats needs two subscriptions.
			add { serializeTagHandler += value; }
			remove { serializeTagHandler -= value; }
		}

		/// <summary>
		/// Raised when the Tag of a diagram item must be serialized to Json.
		/// </summary>
		[Category("Serialization")]
		[Description("Raised when the Tag of a diagram item must be serialized to Json.")]
		public event EventHandler<JsonSerializeTagEventArgs> JsonSerializeTag
		{
			add { jsonSerializeTagHandler += value; }
			remove { jsonSerializeTagHandler -= value; }
		}
	}
}
