using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
    public abstract partial class DiagramBase :
#if XAMARIN
        // The Xamarin.Forms flavour's diagram is the view itself (DiagramView lays it out in its
        // grid, the platform renderers draw it); the view's PropertyChanged is its one event.
        Xamarin.Forms.View,
#elif UWP
        Windows.UI.Xaml.Controls.Control,
#else
        System.ComponentModel.Component,
#endif
        INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a diagram node must be custom drawn.
        /// </summary>
        [Category("Custom Drawing")]
        [Description("Raised when a diagram node must be custom drawn.")]
        public event EventHandler<DrawNodeEventArgs> DrawNode
        {
            // Adding the same handler twice makes it run twice each time the event is raised.
            // Adding null leaves the stored delegate unchanged.
            add { drawNodeHandler += value; }
            // Removal drops only the last matching subscription, so a handler added twice still
            // runs once afterwards. Removing a handler that was never added does nothing. Once the
            // last handler is removed the field is null again, so code that raises this event must
            // check for null first.
            remove { drawNodeHandler -= value; }
        }

        /// <summary>
        /// Raised when the component ends loading diagram
        /// data from a file or memory stream.
        /// </summary>
        [Category("Miscellaneous")]
        [Description("Raised when the component ends loading diagram data from a file or memory stream.")]
        public event EventHandler EndLoad
        {
            // The add and remove pairs below follow the same rules as DrawNode: duplicates run
            // once per subscription, null adds change nothing, and the field returns to null when
            // it is emptied.
            add { endLoadHandler += value; }
            remove { endLoadHandler -= value; }
        }

        /// <summary>
        /// Raised when <see cref="IxvoTran.Diagramming.DiagramItem.ExpandButtonAction"/> 
        /// is set to <b>ExpandButtonAction.RaiseEvent</b> 
        /// and a user clicks the the +/- button. 
        /// </summary>
        [Category("Miscellaneous")]
        [Description("Raised when ExpandButtonAction is set to RaiseEvents and a user clicks the the +/- button.")]
        public event EventHandler<NodeEventArgs> ExpandButtonClicked
        {
            add { expandButtonClickedHandler += value; }
            remove { expandButtonClickedHandler -= value; }
        }

        /// <summary>
        /// Raised when a <see cref="IxvoTran.Diagramming.Group">Group</see> object is destroyed.
        /// </summary>
        [Category("Miscellaneous")]
        [Description("Raised when a Group object is destroyed.")]
        public event EventHandler<GroupEventArgs> GroupDestroyed
        {
            add { groupDestroyedHandler += value; }
            remove { groupDestroyedHandler -= value; }
        }

        /// <summary>
        /// Raised when custom hit testing of item's adjustment handles must be performed.
        /// </summary>
        [Category("Miscellaneous")]
        [Description("Raised when custom hit testing of item's adjustment handles must be performed.")]
        public event EventHandler<HitTestEventArgs> HitTestAdjustmentHandles
        {
            add { hitTestAdjustmentHandlesHandler += value; }
            remove { hitTestAdjustmentHandlesHandler -= value; }
        }

        /// <summary>
        /// Raised when the user starts drawing a new link.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user starts drawing a new link.")]
        public event EventHandler<LinkEventArgs> InitializeLink
        {
            add { initializeLinkHandler += value; }
            remove { initializeLinkHandler -= value; }
        }

        /// <summary>
        /// Raised when a user starts drawing a node.
        /// </summary>
        [Category("Nodes")]
        [Description("Raised when a user starts drawing a node.")]
        public event EventHandler<NodeEventArgs> InitializeNode
        {
            add { initializeNodeHandler += value; }
            remove { initializeNodeHandler -= value; }
        }

        /// <summary>
        /// Raised when the user starts drawing a lasso tool.
        /// </summary>
        [Category("Selection")]
        [Description("Raised when the user starts drawing a lasso tool.")]
        public event EventHandler<SelectionEventArgs> InitializeLasso
        {
            add { initializeLassoHandler += value; }
            remove { initializeLassoHandler -= value; }
        }

        /// <summary>
        /// Raised when the user completes drawing a selection lasso.
        /// </summary>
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
            // A subscription keeps the handler's target object reachable for as long as this
            // component is, until the handler is removed here.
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
        /// Raised when a link becomes the <see cref="DiagramBase.ActiveItem"/>.
        /// </summary>
        [Category("Links")]
        [Description("Raised when a link becomes the ActiveItem.")]
        public event EventHandler<LinkEventArgs> LinkActivated
        {
            // LinkActivated and LinkDeactivated keep separate handler fields, so subscribing to
            // one does not subscribe to the other.
            add { linkActivatedHandler += value; }
            remove { linkActivatedHandler -= value; }
        }

        /// <summary>
        /// Raised when the user clicks a link.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user clicks a link.")]
        public event EventHandler<LinkEventArgs> LinkClicked
        {
            add { linkClickedHandler += value; }
            remove { linkClickedHandler -= value; }
        }

        /// <summary>
        /// Raised when the user cancels link creation.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user cancels link creation.")]
        public event EventHandler<LinkEventArgs> LinkCreateCancelled
        {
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
            // LinkCreated, LinkCreateCancelled and LinkCreating each store their own handlers, so
            // a host that wants to follow the whole drawing of a link has to subscribe to each of
            // them.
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
            // Handlers run in the order they were added, and all of them receive the same
            // arguments object. Any state one handler sets on it is visible to the handlers after
            // it, so for this validation event their order matters.
            add { linkCreatingHandler += value; }
            remove { linkCreatingHandler -= value; }
        }

        /// <summary>
        /// Raised when a link is no longer the <b>ActiveItem</b>.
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
            // LinkDeleted and LinkDeleting are stored separately, so removing a LinkDeleting
            // handler leaves any LinkDeleted handler subscribed.
            add { linkDeletedHandler += value; }
            remove { linkDeletedHandler -= value; }
        }

        /// <summary>
        /// Raised when the user tries to delete a link,
        /// this event lets you cancel the operation.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user tries to delete a link, this event lets you cancel the operation.")]
        public event EventHandler<LinkValidationEventArgs> LinkDeleting
        {
            // As with LinkCreating, every handler shares one arguments object, so whatever an
            // earlier handler sets on it can be overwritten by a later one.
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

        /// <summary>
        /// Raised when the user double-clicks a link.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user double-clicks a link.")]
        public event EventHandler<LinkEventArgs> LinkDoubleClicked
        {
            add { linkDoubleClickedHandler += value; }
            remove { linkDoubleClickedHandler -= value; }
        }

        /// <summary>
        /// Raised when the user moves any control point of a link.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user moves any control point of a link.")]
        public event EventHandler<LinkEventArgs> LinkModified
        {
            add { linkModifiedHandler += value; }
            remove { linkModifiedHandler -= value; }
        }

        /// <summary>
        /// Raised when the user cancels move or resize operation being done on a link.
        /// </summary>
        [Category("Links")]
        [Description("Raised when the user cancels move or resize operation being done on a link.")]
        public event EventHandler<LinkEventArgs> LinkModifyCancelled
        {
            add { linkModifyCancelledHandler += value; }
            remove { linkModifyCancelledHandler -= value; }
        }
    }
}
