using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents the base class for all diagram controls.
	/// </summary>
	public partial class DiagramBase

	{
		#region Events

		/// <summary>
		/// The private field-like event stores the delegate list, and the public event forwards to
		/// it through explicit accessors. Raising code can invoke this field, but subscribers can
		/// only add or remove handlers. The field is null while no handler is attached, so raise it
		/// through a null-conditional call or a local copy.
		/// </summary>
		event EventHandler<LinkEventArgs> linkDoubleClickHandler;

		/// <summary>
		/// Raised when a link is double-clicked.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is double-clicked.")]
		public event EventHandler<LinkEventArgs> LinkDoubleClicked
		{
			// Subscribing the same handler twice makes it run twice per raise. Adding null leaves
			// the list unchanged.
			add
			{
				linkDoubleClickHandler += value;
			}
			// Removal drops the last matching occurrence of the handler. Removing a handler that
			// was never added, or null, leaves the list unchanged and does not throw.
			remove
			{
				linkDoubleClickHandler -= value;
			}
		}

		/// <summary>
		/// This fires after a control point has moved. The cancellable stage is LinkModifying,
		/// which uses a separate field.
		/// </summary>
		event EventHandler<LinkEventArgs> linkModifiedHandler;

		/// <summary>
		/// Raised when the user moves any control point of a link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user moves any control point of a link.")]
		public event EventHandler<LinkEventArgs> LinkModified
		{
			add
			{
				linkModifiedHandler += value;
			}
			remove
			{
				linkModifiedHandler -= value;
			}
		}

		/// <summary>
		/// This has its own field, separate from LinkModified, so that handlers can tell a
		/// completed change from an abandoned one.
		/// </summary>
		event EventHandler<LinkEventArgs> linkModifyCancelledHandler;

		/// <summary>
		/// Raised when the user cancels move or resize operation being done on a link.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user cancels move or resize operation being done on a link.")]
		public event EventHandler<LinkEventArgs> LinkModifyCancelled
		{
			add
			{
				linkModifyCancelledHandler += value;
			}
			remove
			{
				linkModifyCancelledHandler -= value;
			}
		}

		/// <summary>
		/// This uses validation args rather than plain link args so that handlers can approve or
		/// reject the change in progress. Every handler in the list sees the same args instance, so
		/// a later handler can override an earlier handler's decision.
		/// </summary>
		event EventHandler<LinkValidationEventArgs> linkModifyingHandler;

		/// <summary>
		/// A validation event raised while the user is modifying a link.
		/// </summary>
		[Category("Links")]
		[Description("A validation event raised while the user is modifying a link.")]
		public event EventHandler<LinkValidationEventArgs> LinkModifying
		{
			add
			{
				linkModifyingHandler += value;
			}
			remove
			{
				linkModifyingHandler -= value;
			}
		}

		event EventHandler<LinkEventArgs> linkPastedHandler;

		/// <summary>
		/// Raised when an arrow is pasted from the clipboard.
		/// </summary>
		[Category("Clipboard")]
		[Description("Raised when an arrow is pasted from the clipboard.")]
		public event EventHandler<LinkEventArgs> LinkPasted
		{
			add
			{
				linkPastedHandler += value;
			}
			remove
			{
				linkPastedHandler -= value;
			}
		}

		event EventHandler<LinkEventArgs> linkRoutedHandler;

		/// <summary>
		/// Raised when a link is routed by the auto-routing algorithm.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is routed by the auto-routing algorithm.")]
		public event EventHandler<LinkEventArgs> LinkRouted
		{
			add
			{
				linkRoutedHandler += value;
			}
			remove
			{
				linkRoutedHandler -= value;
			}
		}

		event EventHandler<LinkEventArgs> linkSelectedHandler;

		/// <summary>
		/// Raised when a link is selected, either programmatically or by the user.
		/// </summary>
		[Category("Links")]
		[Description("Raised when a link is selected, either programmatically or by the user.")]
		public event EventHandler<LinkEventArgs> LinkSelected
		{
			add
			{
				linkSelectedHandler += value;
			}
			remove
			{
				linkSelectedHandler -= value;
			}
		}

		/// <summary>
		/// Validation args let a handler veto the selection before LinkSelected is raised.
		/// </summary>
		event EventHandler<LinkValidationEventArgs> linkSelectingHandler;

		/// <summary>
		/// Lets you cancel link selection.
		/// </summary>
		[Category("Links")]
		[Description("Lets you cancel link selection.")]
		public event EventHandler<LinkValidationEventArgs> LinkSelecting
		{
			add
			{
				linkSelectingHandler += value;
			}
			remove
			{
				linkSelectingHandler -= value;
			}
		}

		event EventHandler<LinkEventArgs> linkSplitHandler;

		/// <summary>
		/// Raised when the user splits a link interactively.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user splits a link interactively.")]
		public event EventHandler<LinkEventArgs> LinkSplit
		{
			add
			{
				linkSplitHandler += value;
			}
			remove
			{
				linkSplitHandler -= value;
			}
		}

		/// <summary>
		/// This validation event comes at the start of a link modification, and LinkModifying
		/// follows while the modification is in progress. Keep these accessors paired with their
		/// own fields so that the two stages stay separate.
		/// </summary>
		event EventHandler<LinkValidationEventArgs> linkStartModifyingHandler;

		/// <summary>
		/// Raised when the user starts modifying a <see cref="DiagramLink"/>.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user starts modifying a DiagramLink.")]
		public event EventHandler<LinkValidationEventArgs> LinkStartModifying
		{
			add
			{
				linkStartModifyingHandler += value;
			}
			remove
			{
				linkStartModifyingHandler -= value;
			}
		}

		/// <summary>
		/// Validation args let a handler intervene when the link's context menu is about to open.
		/// </summary>
		event EventHandler<LinkValidationEventArgs> linkMenuOpeningHandler;

		/// <summary>
		/// Raised when the user opens link's ContextMenu.
		/// </summary>
		[Category("Links")]
		[Description("Raised when the user opens link's ContextMenu.")]
		public event EventHandler<LinkValidationEventArgs> LinkMenuOpening
		{
			add
			{
				linkMenuOpeningHandler += value;
			}
			remove
			{
				linkMenuOpeningHandler -= value;
			}
		}

		event EventHandler<EditLinkTextEventArgs> linkTextEditedHandler;

		/// <summary>
		/// Raised when the user edits the text of a link.
		/// </summary>
		[Category("In-place Edit")]
		[Description("Raised when the user edits the text of a link.")]
		public event EventHandler<EditLinkTextEventArgs> LinkTextEdited
		{
			add
			{
				linkTextEditedHandler += value;
			}
			remove
			{
				linkTextEditedHandler -= value;
			}
		}

		/// <summary>
		/// This validation stage comes before LinkTextEdited, and its handlers can reject the new
		/// text.
		/// </summary>
		event EventHandler<LinkValidationEventArgs> linkTextEditingHandler;

		/// <summary>
		/// A validation event that lets you approve or reject changes made to the
		/// text of a link.
		/// </summary>
		[Category("In-place Edit")]
		[Description("A validation event that lets you approve or reject changes made to the text of a link.")]
		public event EventHandler<LinkValidationEventArgs> LinkTextEditing
		{
			add
			{
				linkTextEditingHandler += value;
			}
			remove
			{
				linkTextEditingHandler -= value;
			}
		}

		/// <summary>
		/// This event uses the non-generic EventHandler, so handlers receive no details about the
		/// change and have to read the new factor from the sender.
		/// </summary>
		event EventHandler magnifierFactorChangedHandler;

		/// <summary>
		/// Raised when the magnifier factor changes.
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when the magnifier factor changes.")]
		public event EventHandler MagnifierFactorChanged
		{
			add
			{
				magnifierFactorChangedHandler += value;
			}
			remove
			{
				magnifierFactorChangedHandler -= value;
			}
		}

		/// <summary>
		/// As with the magnifier event, the new MeasureUnit is not carried in the args and has to
		/// be read from the sender.
		/// </summary>
		event EventHandler measureUnitChangedHandler;

		/// <summary>
		/// Raised when the value of <see cref="MeasureUnit"/> changes.
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when the value of MeasureUnit changes.")]
		public event EventHandler MeasureUnitChanged
		{
			add
			{
				measureUnitChangedHandler += value;
			}
			remove
			{
				measureUnitChangedHandler -= value;
			}
		}

		event EventHandler<NodeEventArgs> nodeActivatedHandler;

		/// <summary>
		/// Raised when a node becomes the active item.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when a node becomes the ActiveItem.")]
		public event EventHandler<NodeEventArgs> NodeActivated
		{
			add
			{
				nodeActivatedHandler += value;
			}
			remove
			{
				nodeActivatedHandler -= value;
			}
		}

		event EventHandler<NodeEventArgs> nodeClickedHandler;

		/// <summary>
		/// Raised when a node is clicked.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when a node is clicked.")]
		public event EventHandler<NodeEventArgs> NodeClicked
		{
			add
			{
				nodeClickedHandler += value;
			}
			remove
			{
				nodeClickedHandler -= value;
			}
		}

		/// <summary>
		/// Enter and leave use separate fields, so a handler attached to only one of them sees one
		/// half of each pointer crossing.
		/// </summary>
		event EventHandler<NodeEventArgs> nodePointerEnterHandler;

		/// <summary>
		/// Raised when the mouse pointer enters the boundaries of a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer enters the boundaries of a node.")]
		public event EventHandler<NodeEventArgs> NodePointerEnter
		{
			add
			{
				nodePointerEnterHandler += value;
			}
			remove
			{
				nodePointerEnterHandler -= value;
			}
		}

		event EventHandler<NodeEventArgs> nodePointerLeaveHandler;

		/// <summary>
		/// Raised when the mouse pointer leaves the boundaries of a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer leaves the boundaries of a node.")]
		public event EventHandler<NodeEventArgs> NodePointerLeave
		{
			add
			{
				nodePointerLeaveHandler += value;
			}
			remove
			{
				nodePointerLeaveHandler -= value;
			}
		}

		/// <summary>
		/// Hovering has its own field, distinct from the enter and leave events.
		/// </summary>
		event EventHandler<NodeEventArgs> nodeHoveredHandler;

		/// <summary>
		/// Raised when the mouse pointer hovers over a node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the mouse pointer hovers over a node.")]
		public event EventHandler<NodeEventArgs> NodeHovered
		{
			add
			{
				nodeHoveredHandler += value;
			}
			remove
			{
				nodeHoveredHandler -= value;
			}
		}

		event EventHandler<NodeEventArgs> nodeCreateCancelledHandler;

		/// <summary>
		/// Raised when the user cancels node creation.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the user cancels node creation.")]
		public event EventHandler<NodeEventArgs> NodeCreateCancelled
		{
			add
			{
				nodeCreateCancelledHandler += value;
			}
			remove
			{
				nodeCreateCancelledHandler -= value;
			}
		}

		event EventHandler<NodeEventArgs> nodeCreatedHandler;

		/// <summary>
		/// Raised when the user draws a new node.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when the user draws a new node.")]
		public event EventHandler<NodeEventArgs> NodeCreated
		{
			add
			{
				nodeCreatedHandler += value;
			}
			remove
			{
				nodeCreatedHandler -= value;
			}
		}

		/// <summary>
		/// This validation event is raised repeatedly while a node is being drawn. NodeCreated and
		/// NodeCreateCancelled report the outcome through separate fields.
		/// </summary>
		event EventHandler<NodeValidationEventArgs> nodeCreatingHandler;

		/// <summary>
		/// A validation event raised while the user is drawing a new node.
		/// </summary>
		[Category("Nodes")]
		[Description("A validation event raised while the user is drawing a new node.")]
		public event EventHandler<NodeValidationEventArgs> NodeCreating
		{
			add
			{
				nodeCreatingHandler += value;
			}
			remove
			{
				nodeCreatingHandler -= value;
			}
		}
		#endregion
	}
}
