using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an abstraction for diagram controls.
	/// </summary>
#if XAMARIN || UWP
	public abstract partial class DiagramBase
#else
	public abstract partial class DiagramBase : Component, INotifyPropertyChanged
#endif
	{
		/// <summary>
		/// Raised when the user approves or rejects changes made to a link.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Add an event handler for this event if you want to allow your users
		/// to edit links interactively. Unless canceled, the operation will
		/// make the specified changes permanent. You can check the type of the
		/// source object in order to approve or reject only modifying links.
		/// </para>
		/// <note type="note">
		/// You can use this event to cancel link deletion too, although it is recommended
		/// that you use the LinkDeleting event.
		/// </note>
		/// </remarks>
		/// <related type="Article" href="creating_control_inks.html">Creating and Controlling Links</related>
		/// <related type="Article" href="add_edit_delete_operations.html">Interactive Add/Modify/Delete Operations</related>
		[Category("Links")]
		[Description("A validation event raised while the user is modifying a link.")]
		public event EventHandler<LinkValidationEventArgs> LinkModifying
		{
			// Subscriptions go to a private field rather than to a compiler-generated one, so
			// whatever raises this event has to read linkModifyingHandler. The add and remove
			// accessors must keep naming the same field, or a removed handler would go on being
			// called.
			add { linkModifyingHandler += value; }
			// On a delegate field, removing a handler that was never added leaves the list as it
			// was. A handler added twice is called twice, and it stays attached until it has been
			// removed twice.
			remove { linkModifyingHandler -= value; }
		}

		/// <summary>
		/// Occurs when link is pasted from the clipboard.
		/// </summary>		
		/// <remarks>
		/// This event is raised after the user performs a clipboard paste operation.
		/// Add event handler for it if you plan to alter the default behavior of link
		/// pasting. You cannot cancel the operation. You can use the BeginBatch and
		/// EndBatch methods if you need to change the diagram during paste.
		/// </remarks>
		/// <related type="Article" href="clipboard.html">Using the Clipboard</related>
		[Category("Clipboard")]
		[Description("Raised when a link has been pasted from the clipboard.")]
		public event EventHandler<LinkEventArgs> LinkPasted
		{
			add { linkPastedHandler += value; }
			remove { linkPastedHandler -= value; }
		}

		/// <summary>
		/// Raised when a mouse pointer enters a link.
		/// </summary>
		/// <remarks>
		/// This event is raised as a mouse pointer is moved over a link. You can
		/// use it to highlight links dynamically. The state of links that are no
		/// longer hovered should be restored with the <b>LinkPointerLeave</b>
		/// event.
		/// </remarks>
		/// <related type="Article" href="diagram_ux.html">Using the Diagram Component</related>
		[Category("Links")]
		[Description("Raised when the mouse pointer enters the boundaries of a link.")]
		public event EventHandler<LinkEventArgs> LinkPointerEnter
		{
			// Enter and leave are kept in separate fields, so a handler added to LinkPointerEnter
			// is not removed by unsubscribing it from LinkPointerLeave. Each needs its own
			// removal.
			add { linkPointerEnterHandler += value; }
			remove { linkPointerEnterHandler -= value; }
		}

		/// <summary>
		/// Raised when a mouse pointer leaves a link.
		/// </summary>
		/// <remarks>
		/// This event is raised as a mouse pointer is moved from the boundaries of a
		/// link. You can use it to implement dynamic link highlights. Links that were
		/// highlighted with <b>LinkPointerEnter</b> should be unhighlighted
		/// here.
		/// </remarks>
		/// <related type="Article" href="diagram_ux.html">Using the Diagram Component</related>
		[Category("Links")]
		[Description("Raised when the mouse pointer leaves the boundaries of a link.")]
		public event EventHandler<LinkEventArgs> LinkPointerLeave
		{
			add { linkPointerLeaveHandler += value; }
			remove { linkPointerLeaveHandler -= value; }
		}

		/// <summary>
		/// Raised when a mouse hovers a link.
		/// </summary>
		/// <remarks>
		/// This event is raised as the mouse pointer is hovered over a link. You can
		/// use it to implement dynamic actions, for example to display a popup window.
		/// The mouse hover event is raised after the mouse pointer has not moved for a
		/// set time interval. This interval is specified in milliseconds by the
		/// <b>HoverPauseDelay</b> property.
		/// </remarks>
		/// <related type="Article" href="diagram_ux.html">Using the Diagram Component</related>
		[Category("Links")]
		[Description("Raised when the mouse pointer hovers over a link.")]
		public event EventHandler<LinkEventArgs> LinkHovered
		{
			add { linkHoveredHandler += value; }
			remove { linkHoveredHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is routed by the auto-routing algorithm.
		/// </summary>
		/// <remarks>
		/// Handle it to be notified about changes in a specific link.
		/// </remarks>
		[Category("Links")]
		[Description("Raised when a link is routed by the auto-routing algorithm.")]
		public event EventHandler<LinkEventArgs> LinkRouted
		{
			add { linkRoutedHandler += value; }
			remove { linkRoutedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user or the programmer selects a link.
		/// </summary>
		/// <remarks>
		/// This event is raised as a link becomes selected. You can use it to apply
		/// changes to a link's state based on additional conditions.
		/// </remarks>
		/// <related type="Article" href="programming_links.html">Programming with Links</related>
		[Category("Links")]
		[Description("Raised when a link is selected, either programmatically or by the user.")]
		public event EventHandler<LinkEventArgs> LinkSelected
		{
			add { linkSelectedHandler += value; }
			remove { linkSelectedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user tries to select a link.
		/// </summary>
		/// <remarks>
		/// This event is raised when the control user attempts to select a link. You
		/// can use it to specify a set of conditions under which the selection
		/// operation is permitted. To cancel the operation, set the
		/// <b>Cancel</b> property of the event.
		/// </remarks>
		/// <related type="Article" href="creating_control_links.html">Creating and Controlling Links</related>
		/// <related type="Article" href="programming_links.html">Programming with Links</related>
		[Category("Links")]
		[Description("Raised when the user tries to select a link, this event lets you cancel the operation.")]
		public event EventHandler<LinkValidationEventArgs> LinkSelecting
		{
			// LinkSelecting and LinkSelected are stored apart, and they differ in argument type:
			// LinkSelecting uses LinkValidationEventArgs, LinkSelected uses LinkEventArgs.
			add { linkSelectingHandler += value; }
			remove { linkSelectingHandler -= value; }
		}

		/// <summary>
		/// Raised when a link is split by the user.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user splits a link interactively.")]
		public event EventHandler<LinkEventArgs> LinkSplit
		{
			add { linkSplitHandler += value; }
			remove { linkSplitHandler -= value; }
		}

		/// <summary>
		/// Raised when the user starts modifying a link.
		/// </summary>
		/// <remarks>
		/// This event is raised when the user starts modifying a link - drags a link handle
		/// or a label. You can stop the operation by setting the <b>Cancel</b> property
		/// of the event. To be notified when the user is done modifying a link, handle the
		/// <b>LinkModifying</b> event.
		/// </remarks>
		[Category("Links")]
		[Description("A validation event raised when the user starts modifying a link.")]
		public event EventHandler<LinkValidationEventArgs> LinkStartModifying
		{
			// LinkStartModifying and LinkModifying share the LinkValidationEventArgs type but keep
			// separate fields. One handler method can be attached to both, and it is then called
			// once for each event raised, not once per user action.
			add { linkStartModifyingHandler += value; }
			remove { linkStartModifyingHandler -= value; }
		}

		/// <summary>
		/// Raised when the user edits a label.
		/// </summary>
		/// <remarks>
		/// This event is raised after the user has performed in-place edit of standard
		/// or additional link label.
		/// </remarks>
		[Category("In-place Edit")]
		[Description("Raised when the user edits the text of a link.")]
		public event EventHandler<EditLinkTextEventArgs> LinkTextEdited
		{
			add { linkTextEditedHandler += value; }
			remove { linkTextEditedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user edits the text of a link.
		/// </summary>
		/// <remarks>
		/// This event is raised when the user has edited the text of a link via
		/// the in-place editor. You can use this event to check or adjust the
		/// entered text.
		/// </remarks>
		/// <related type="Article" href="inplace_editor.html">In-place Editing</related>
		[Category("In-place Edit")]
		[Description("A validation event that lets you approve or reject changes made to the text of a link.")]
		public event EventHandler<LinkValidationEventArgs> LinkTextEditing
		{
			// LinkTextEditing and LinkTextEdited sit in the same "In-place Edit" category but use
			// different argument types and fields. Subscribing to one does not subscribe to the
			// other.
			add { linkTextEditingHandler += value; }
			remove { linkTextEditingHandler -= value; }
		}

		/// <summary>
		/// Raised when the <b>MeasureUnit</b> property value has changed.
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when the MeasureUnit property value has changed.")]
		public event EventHandler MeasureUnitChanged
		{
			// MeasureUnitChanged is declared with the non-generic EventHandler, so its handlers
			// get plain EventArgs and no unit value in the arguments.
			add { measureUnitChangedHandler += value; }
			remove { measureUnitChangedHandler -= value; }
		}

		/// <summary>
		/// Raised when a node becomes the <b>ActiveItem</b>.
		/// </summary>
		/// <remarks>
		/// This event is raised when a node becomes the diagram's <b>ActiveItem</b>.
		/// <note type="note">
		/// The node need not be selected to become the active item.
		/// </note>
		/// </remarks>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when a node becomes the ActiveItem.")]
		public event EventHandler<NodeEventArgs> NodeActivated
		{
			// The Category and Description attributes on these events only change how design-time
			// property browsers group and describe them. They play no part when an event is
			// raised.
			add { nodeActivatedHandler += value; }
			remove { nodeActivatedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user clicks a node.
		/// </summary>
		/// <related type="Article" href="diagram_ux.html">Using the Diagram Component</related>
		[Category("Nodes")]
		[Description("Raised when the user clicks a node.")]
		public event EventHandler<NodeEventArgs> NodeClicked
		{
			add { nodeClickedHandler += value; }
			remove { nodeClickedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user cancels a node creation operation.
		/// </summary>
		/// <remarks>
		/// This event is raised when the current node creation operation is cancelled,
		/// either by the end user or by the programmer. You should add event handler for
		/// this event if you use ShapeNode objects. Upon receiving this event you should
		/// delete the handle hint that typically appears while ShapeNode objects are drawn.
		/// </remarks>
		/// <related type="Article" href="drawing_custom_nodes.html">Drawing Custom Shape Nodes</related>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when the user cancels node creation.")]
		public event EventHandler<NodeEventArgs> NodeCreateCancelled
		{
			add { nodeCreateCancelledHandler += value; }
			remove { nodeCreateCancelledHandler -= value; }
		}

		/// <summary>
		/// Raised when the user draws a new node.
		/// </summary>
		/// <remarks>
		/// This event is raised after the user has drawn a new node. If the node being
		/// created should be interactively edited you should begin edit operation from
		/// within this event. Use the BeginEdit method.
		/// </remarks>
		/// <related type="Article" href="creating_control_nodes.html">Creating and Controlling Nodes</related>
		/// <related type="Article" href="inplace_editor.html">In-place Editing</related>
		[Category("Nodes")]
		[Description("Raised when the user draws a new node.")]
		public event EventHandler<NodeEventArgs> NodeCreated
		{
			add { nodeCreatedHandler += value; }
			remove { nodeCreatedHandler -= value; }
		}

		/// <summary>
		/// Raised while the user is drawing a new node.
		/// </summary>
		/// <remarks>
		/// This event is raised while the user is drawing a new node. Use this event
		/// to prevent the creation of specific kinds of nodes. To cancel the creation
		/// of a node, set the <b>Cancel</b> property of the event to
		/// <b>true</b>.
		/// </remarks>
		/// <related type="Article" href="creating_control_nodes.html">Creating and Controlling Nodes</related>
		[Category("Nodes")]
		[Description("A validation event raised while the user is drawing a new node.")]
		public event EventHandler<NodeValidationEventArgs> NodeCreating
		{
			// NodeCreating, NodeCreated and NodeCreateCancelled each have their own field. A
			// handler attached to only one of them receives nothing from the other two.
			add { nodeCreatingHandler += value; }
			remove { nodeCreatingHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is no longer the <b>ActiveItem</b>.
		/// </summary>
		/// <remarks>
		/// This event is raised when a node is no longer the diagram's active item.
		/// <note type="note">
		/// The node need not be selected to act as the active item.
		/// </note>
		/// </remarks>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when a node is no longer the ActiveItem.")]
		public event EventHandler<NodeEventArgs> NodeDeactivated
		{
			// NodeActivated and NodeDeactivated keep independent handler lists. Removing a handler
			// from one leaves it subscribed to the other.
			add { nodeDeactivatedHandler += value; }
			remove { nodeDeactivatedHandler -= value; }
		}

		/// <summary>
		/// Raised when a node is deleted.
		/// </summary>
		/// <remarks>
		/// This event is raised when a node is deleted, either programmatically or
		/// by the user of the control. You can use it to dispose additional resources
		/// like child nodes or associated objects.
		/// </remarks>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when a node is deleted, either programmatically or by the user.")]
		public event EventHandler<NodeEventArgs> NodeDeleted
		{
			add { nodeDeletedHandler += value; }
			remove { nodeDeletedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user tries to delete a node.
		/// </summary>
		/// <remarks>
		/// This event is raised when the user tries to delete a node. You
		/// use it to cancel the action if necessary. To cancel the operation,
		/// set the <b>Cancel</b> property of the event to
		/// <b>true</b>.
		/// </remarks>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when the user tries to delete a node, this event lets you cancel the operation.")]
		public event EventHandler<NodeValidationEventArgs> NodeDeleting
		{
			// NodeDeleting takes NodeValidationEventArgs while NodeDeleted takes NodeEventArgs.
			// These two events are the node-side counterpart of the validation and notification
			// pairs kept for links.
			add { nodeDeletingHandler += value; }
			remove { nodeDeletingHandler -= value; }
		}

		/// <summary>
		/// Raised when a node has been deselected.
		/// </summary>
		/// <remarks>
		/// This event is raised when a node is deselected, either programmatically
		/// or by the user of the control. You can use it to disable additional
		/// resources.
		/// </remarks>
		/// <related type="Article" href="programming_nodes.html">Programming with Nodes</related>
		[Category("Nodes")]
		[Description("Raised when a node is deselected, either programmatically or by the user.")]
		public event EventHandler<NodeEventArgs> NodeDeselected
		{
			add { nodeDeselectedHandler += value; }
			remove { nodeDeselectedHandler -= value; }
		}

		/// <summary>
		/// Raised when the user double-clicks a node.
		/// </summary>
		/// <related type="Article" href="diagram_ux.html">Using the Diagram Component</related>
		[Category("Nodes")]
		[Description("Raised when the user double-clicks a node.")]
		public event EventHandler<NodeEventArgs> NodeDoubleClicked
		{
			add { nodeDoubleClickedHandler += value; }
			remove { nodeDoubleClickedHandler -= value; }
		}
	}
}
