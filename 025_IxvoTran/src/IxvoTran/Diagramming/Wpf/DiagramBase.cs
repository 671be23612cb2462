/*
 * Exposes the diagram's events through custom add and remove accessors, each backed by its own
 * delegate field, and relays notifications to a ForwardTarget diagram. Subscriptions go through
 * AddHandlerAtomic and RemoveHandlerAtomic, which update a field with a compare-exchange loop so
 * that subscribers on different threads cannot overwrite each other's changes. The Forward and
 * Relay methods call the matching On method on ForwardTarget first and then on this instance. Both
 * calls receive one shared argument object.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Documents;

namespace IxvoTran.Diagramming.Wpf
{
    public abstract partial class DiagramBase : FrameworkElement, IDocumentPaginatorSource
    {
        /// <summary>
        /// The Category and Description attributes from System.ComponentModel group and describe
        /// the event in a property grid. They do not change how handlers are stored or called.
        /// </summary>
        [Category("Undo"),
         Description("Raised when an action is stored into undo history queue.")]
        public event EventHandler<UndoEventArgs> ActionRecorded
        {
            // The field is passed by reference so the helper can swap the whole delegate in place.
            // A handler subscribed here appears in the field only once the compare-exchange in
            // AddHandlerAtomic succeeds.
            add { AddHandlerAtomic(ref actionRecordedHandler, value); }
            remove { RemoveHandlerAtomic(ref actionRecordedHandler, value); }
        }

        /// <summary>
        /// ActionRecording carries UndoValidationEventArgs, while ActionRecorded, ActionRedone and
        /// ActionUndone carry UndoEventArgs. The accessors treat all of them alike.
        /// </summary>
        [Category("Undo"),
         Description("Raised when an action is about to be saved in undo history.")]
        public event EventHandler<UndoValidationEventArgs> ActionRecording
        {
            add { AddHandlerAtomic(ref actionRecordingHandler, value); }
            remove { RemoveHandlerAtomic(ref actionRecordingHandler, value); }
        }

        [Category("Undo"),
         Description("Raised when an action is redone.")]
        public event EventHandler<UndoEventArgs> ActionRedone
        {
            add { AddHandlerAtomic(ref actionRedoneHandler, value); }
            remove { RemoveHandlerAtomic(ref actionRedoneHandler, value); }
        }

        [Category("Undo"),
         Description("Raised when an action is undone.")]
        public event EventHandler<UndoEventArgs> ActionUndone
        {
            add { AddHandlerAtomic(ref actionUndoneHandler, value); }
            remove { RemoveHandlerAtomic(ref actionUndoneHandler, value); }
        }

        /// <summary>
        /// Arranged, BeginLoad and BoundsChanged use the non-generic EventHandler, so their
        /// handlers receive only a sender and EventArgs.
        /// </summary>
        [Category("Miscellaneous"),
         Description("Raised when the diagram's visual tree has been arranged.")]
        public event EventHandler Arranged
        {
            add { AddHandlerAtomic(ref arrangedHandler, value); }
            remove { RemoveHandlerAtomic(ref arrangedHandler, value); }
        }

        [Category("Miscellaneous"),
         Description("Raised when the diagram starts loading data from a file.")]
        public event EventHandler BeginLoad
        {
            add { AddHandlerAtomic(ref beginLoadHandler, value); }
            remove { RemoveHandlerAtomic(ref beginLoadHandler, value); }
        }

        [Category("Property Changed"),
         Description("Raised when the document size changes.")]
        public event EventHandler BoundsChanged
        {
            add { AddHandlerAtomic(ref boundsChangedHandler, value); }
            remove { RemoveHandlerAtomic(ref boundsChangedHandler, value); }
        }

        [Category("Tables"),
        Description("Raised when a table cell is clicked.")]
        public event EventHandler<CellEventArgs> CellClicked
        {
            add { AddHandlerAtomic(ref cellClickedHandler, value); }
            remove { RemoveHandlerAtomic(ref cellClickedHandler, value); }
        }

        [Category("Tables"),
         Description("Raised when a table cell is double-clicked.")]
        public event EventHandler<CellEventArgs> CellDoubleClicked
        {
            add { AddHandlerAtomic(ref cellDoubleClickedHandler, value); }
            remove { RemoveHandlerAtomic(ref cellDoubleClickedHandler, value); }
        }

        [Category("In-place Edit"),
         Description("Raised when the text of a cell is edited in-place by a user.")]
        public event EventHandler<EditCellTextEventArgs> CellTextEdited
        {
            add { AddHandlerAtomic(ref cellTextEditedHandler, value); }
            remove { RemoveHandlerAtomic(ref cellTextEditedHandler, value); }
        }

        [Category("In-place Edit"),
         Description("Lets you prevent users from editing the text of a cell.")]
        public event EventHandler<CellValidationEventArgs> CellTextEditing
        {
            add { AddHandlerAtomic(ref cellTextEditingHandler, value); }
            remove { RemoveHandlerAtomic(ref cellTextEditingHandler, value); }
        }

        [Category("Mouse"),
         Description("Raised when a user clicks an unoccupied area inside the Diagram.")]
        public event EventHandler<DiagramEventArgs> Clicked
        {
            add { AddHandlerAtomic(ref clickedHandler, value); }
            remove { RemoveHandlerAtomic(ref clickedHandler, value); }
        }

        /// <summary>
        /// ContextMenuOpening passes a CancelEventArgs, whose Cancel flag a handler can set. The
        /// accessors themselves only store the handler.
        /// </summary>
        [Category("Miscellaneous"),
         Description("Raised when the user opens diagram's ContextMenu.")]
        public event EventHandler<CancelEventArgs> ContextMenuOpening
        {
            add { AddHandlerAtomic(ref contextMenuOpeningHandler, value); }
            remove { RemoveHandlerAtomic(ref contextMenuOpeningHandler, value); }
        }

        [Category("Nodes"),
         Description("Raised when a node is added to a ContainerNode, either programmatically or by the user.")]
        public event EventHandler<ContainerChildEventArgs> ContainerChildAdded
        {
            add { AddHandlerAtomic(ref containerChildAddedHandler, value); }
            remove { RemoveHandlerAtomic(ref containerChildAddedHandler, value); }
        }

        [Category("Nodes"),
         Description("Raised when a node is removed from a ContainerNode, either programmatically or by the user.")]
        public event EventHandler<ContainerChildEventArgs> ContainerChildRemoved
        {
            add { AddHandlerAtomic(ref containerChildRemovedHandler, value); }
            remove { RemoveHandlerAtomic(ref containerChildRemovedHandler, value); }
        }

        /// <summary>
        /// ContainerChildAdding and ContainerChildRemoving share ContainerChildEventArgs with the
        /// Added and Removed events, so one handler method can be attached to any of the four.
        /// </summary>
        [Category("Nodes"),
         Description("A validation event raised to let you prevent users from adding child nodes to a container.")]
        public event EventHandler<ContainerChildEventArgs> ContainerChildAdding
        {
            add { AddHandlerAtomic(ref containerChildAddingHandler, value); }
            remove { RemoveHandlerAtomic(ref containerChildAddingHandler, value); }
        }

        [Category("Nodes"),
         Description("A validation event raised to let you prevent users from removing child nodes from a container.")]
        public event EventHandler<ContainerChildEventArgs> ContainerChildRemoving
        {
            add { AddHandlerAtomic(ref containerChildRemovingHandler, value); }
            remove { RemoveHandlerAtomic(ref containerChildRemovingHandler, value); }
        }

        [Category("Miscellaneous"),
         Description("Raised when the user folds a container by clicking the arrow-up button in the container's caption bar.")]
        public event EventHandler<NodeEventArgs> ContainerFolded
        {
            add { AddHandlerAtomic(ref containerFoldedHandler, value); }
            remove { RemoveHandlerAtomic(ref containerFoldedHandler, value); }
        }

        [Category("Miscellaneous"),
         Description("Raised when the user unfolds a container by clicking the arrow-down button in the container's caption bar.")]
        public event EventHandler<NodeEventArgs> ContainerUnfolded
        {
            add { AddHandlerAtomic(ref containerUnfoldedHandler, value); }
            remove { RemoveHandlerAtomic(ref containerUnfoldedHandler, value); }
        }

        [Category("Miscellaneous"),
         Description("Raised when the user changes current page of a PagedContainerNode.")]
        public event EventHandler<NodeEventArgs> ContainerPageChanged
        {
            add { AddHandlerAtomic(ref containerPageChangedHandler, value); }
            remove { RemoveHandlerAtomic(ref containerPageChangedHandler, value); }
        }

        [Category("Miscellaneous"),
         Description("Raised when a ControlNode is cloned. Use this event to copy the hosted control's properties you need.")]
        public event EventHandler<CopyHostedControlEventArgs> CopyHostedControl
        {
            add { AddHandlerAtomic(ref copyHostedControlHandler, value); }
            remove { RemoveHandlerAtomic(ref copyHostedControlHandler, value); }
        }

        /// <summary>
        /// Adds value to the delegate in field without a lock. Each pass combines the last seen
        /// delegate with value, then stores the result only if field still holds that seen
        /// delegate. If another thread changed field in between, CompareExchange returns the newer
        /// delegate, which becomes seen for the next pass. For example, suppose field holds A, this
        /// call adds B, and another thread stores A+C first. The first exchange fails and returns
        /// A+C, and the retry stores A+C+B, so C is kept.
        /// </summary>
        private static void AddHandlerAtomic<T>(ref T field, T value) where T : Delegate
        {
            // This first read may already be stale, and the loop tolerates that because the
            // exchange checks it.
            T current = field;
            T seen;
            do
            {
                seen = current;
                // Delegate.Combine returns value when seen is null and returns seen when value is
                // null. So the first subscription stores value itself, and adding null leaves the
                // field as it was.
                T combined = (T)Delegate.Combine(seen, value);
                // CompareExchange returns what field held before the call, so a result equal to
                // seen means the write took effect.
                current = Interlocked.CompareExchange(ref field, combined, seen);
            } while (!ReferenceEquals(current, seen));
        }

        /// <summary>
        /// Mirrors AddHandlerAtomic but uses Delegate.Remove, retrying whenever another thread has
        /// replaced the field between the read and the exchange.
        /// </summary>
        private static void RemoveHandlerAtomic<T>(ref T field, T value) where T : Delegate
        {
            T current = field;
            T seen;
            do
            {
                seen = current;
                // Delegate.Remove takes out the last occurrence of value's invocation list and
                // returns null once nothing is left. When value is not subscribed it returns seen
                // unchanged, so the exchange writes back the same delegate and the loop ends after
                // one pass.
                T reduced = (T)Delegate.Remove(seen, value);
                current = Interlocked.CompareExchange(ref field, reduced, seen);
            } while (!ReferenceEquals(current, seen));
        }

        /// <summary>
        /// ForwardTarget's handler runs before this instance's handler. When ForwardTarget is this
        /// instance, the handler runs only once. ForwardTarget must not be null, or the first call
        /// throws before the local handler runs.
        /// </summary>
        internal void ForwardTableRowResized(CellEventArgs a)
        {
            if (ForwardTarget != this)
            {
                // An exception thrown from here propagates out of this method, so
                // OnTableRowResized on this instance is never reached.
                ForwardTarget.OnTableRowResized(a);
            }
            OnTableRowResized(a);
        }
        /// <summary>
        /// Both calls receive the same argument object. Anything ForwardTarget's handlers set on it,
        /// such as a validation result, is already visible when this instance's handlers run.
        /// </summary>
        internal void ForwardTableColumnResizing(CellValidationEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnTableColumnResizing(a);
            }
            OnTableColumnResizing(a);
        }
        /// <summary>
        /// Follows the same order as ForwardTableRowResized: ForwardTarget's OnTableColumnResized
        /// runs first, then this instance's, each given the same CellEventArgs.
        /// </summary>
        internal void ForwardTableColumnResized(CellEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnTableColumnResized(a);
            }
            OnTableColumnResized(a);
        }
        /// <summary>
        /// Passes one NodeEventArgs to ForwardTarget and then to this instance, so both sets of
        /// handlers observe the same argument object.
        /// </summary>
        internal void ForwardTreeCollapsed(NodeEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnTreeCollapsed(a);
            }
            OnTreeCollapsed(a);
        }
        /// <summary>
        /// Differs from ForwardTreeCollapsed only in calling OnTreeExpanded on each side.
        /// </summary>
        internal void ForwardTreeExpanded(NodeEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnTreeExpanded(a);
            }
            OnTreeExpanded(a);
        }
        /// <summary>
        /// As with the other validation forwards, ForwardTarget's handlers decide first on the shared
        /// arguments, and this instance's handlers see their outcome.
        /// </summary>
        internal void ForwardTreeItemTextEditing(TreeItemValidationEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnTreeItemTextEditing(a);
            }
            OnTreeItemTextEditing(a);
        }
        /// <summary>
        /// The link validation arguments are shared the same way, so this instance's handlers can
        /// read or override what ForwardTarget's handlers decided.
        /// </summary>
        internal void ForwardValidateAnchorPoint(LinkValidationEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnValidateAnchorPoint(a);
            }
            OnValidateAnchorPoint(a);
        }
        /// <summary>
        /// This method forwards to OnZoomChanged on ForwardTarget and then on this instance.
        /// </summary>
        internal void RelayGeneralNotification(EventArgs a)
        {
            // The argument is passed through as given, whatever EventArgs subclass the caller
            // supplied.
            if (ForwardTarget != this)
            {
                ForwardTarget.OnZoomChanged(a);
            }
            OnZoomChanged(a);
        }
        /// <summary>
        /// Unlike RelayGeneralNotification, this method calls OnZoomFactorChanged rather than
        /// OnZoomChanged. It keeps the same target-first order and the same check against this.
        /// </summary>
        internal void ForwardZoomFactorChanged(EventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnZoomFactorChanged(a);
            }
            OnZoomFactorChanged(a);
        }
        /// <summary>
        /// Whatever ForwardTarget's handlers set on the arguments is kept for this instance's
        /// handlers, since the same object is passed to both.
        /// </summary>
        internal void ForwardInstantiateItem(InstantiateItemEventArgs a)
        {
            if (ForwardTarget != this)
            {
                ForwardTarget.OnInstantiateItem(a);
            }
            OnInstantiateItem(a);
        }
        /// <summary>
        /// This method forwards to OnItemDescriptionChanged on ForwardTarget and then on this instance.
        /// </summary>
        internal void RelayGeneralEvent(EventArgs a)
        {
            // Takes a plain EventArgs and calls OnItemDescriptionChanged on both sides,
            // ForwardTarget first, handing each the caller's object unchanged.
            if (ForwardTarget != this)
            {
                ForwardTarget.OnItemDescriptionChanged(a);
            }
            OnItemDescriptionChanged(a);
        }
        /// <summary>
        /// ForwardTarget's handlers see the link shape arguments first, and this instance's handlers
        /// receive the same object after them.
        /// </summary>
        internal void ForwardSetSelfLoopShape(LinkShapeEventArgs a)
        {
            // ForwardTarget's handlers run first, so if both sides set the same value on the
            // arguments, the value set by this instance's handlers is the one left on the object
            // when the method returns.
            if (ForwardTarget != this)
            {
                ForwardTarget.OnSetSelfLoopShape(a);
            }
            OnSetSelfLoopShape(a);
        }

    }
}
