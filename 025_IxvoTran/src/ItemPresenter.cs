using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;
using RenderOptions = IxvoTran.Diagramming.Wpf.RenderOptions;

/// <summary>
/// Represents the visual container for a single diagram item.
/// </summary>
internal class ItemPresenter : UIElement
{
    private bool mPendingMeasure;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemPresenter" /> class.
    /// </summary>
    /// <param name="item">The diagram item.</param>
    /// <param name="providePlaceholder">Determines whether a rectangular placeholder should provided by the
    /// item presenter if no renderer is found for the provided shape or diagram item type.</param>
    /// <param name="catchRendererExceptions">if set to <c>true</c> the presenter will catch exceptions thrown when
    /// creating item renderers and display a placeholder.</param>
    internal ItemPresenter(DiagramItem item, bool providePlaceholder, bool catchRendererExceptions)
    {
        mCatchRendererExceptions = catchRendererExceptions;

        Item = item;

        item.VisualInvalidated += OnItemVisualInvalidated;
        item.AdornerInvalidated += OnItemAdornerInvalidated;
        item.TransformUpdated += OnItemTransformUpdated;
        item.TemplateInvalidated += OnItemTemplateInvalidated;

        IsVisibleChanged += OnVisibilityChanged;

        CreateRenderer(providePlaceholder);

        // Only one overlay is kept; the last matching type check wins if an item matches more than
        // one.
        if (item is ContainerNode container)
            uiOverlay = new ContainerPresenter(container, catchRendererExceptions);

        if (item is TreeViewNode treeView)
            uiOverlay = new TreeViewOverlay(treeView);

        if (item is TableNode tableNode)
            uiOverlay = new TableOverlay(tableNode);

        if (uiOverlay != null)
        {
            AddVisualChild(uiOverlay);
            // Overlay, renderer and adorner all follow the presenter's AllowDrop, which in turn
            // follows the visual parent.
            AllowDropProperty.Bind(uiOverlay, AllowDropProperty, this);
        }

        CreateAdorner();
    }

    private void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Flushes the measure queued by OnItemTransformUpdated while the presenter was hidden,
        // including the overlay's.
        if (IsVisible && mPendingMeasure)
        {
            InvalidateMeasure();
            uiOverlay?.InvalidateMeasure();
            mPendingMeasure = false;
        }
    }

    internal void ResetRenderer(bool providePlaceholder)
    {
        // The old renderer is detached before a new one is created so the presenter never holds
        // two renderer children.
        if (mRenderer != null)
        {
            mRenderer.ContextMenuOpening -= OnItemContextMenuOpening;
            RemoveVisualChild(mRenderer);
            BindingOperations.ClearAllBindings(mRenderer);

            if (mRenderer is ItemRenderer oldRenderer)
                oldRenderer.OnRemove();
        }
        else if (DevFlags.SetLightweightPresenterBindings)
            RemoveHandler(ContextMenuService.ContextMenuOpeningEvent,
                new ContextMenuEventHandler(OnItemContextMenuOpening));

        CreateRenderer(providePlaceholder);

        if (mRenderer != null)
        {
            // The new renderer is arranged at once to the current size, because no layout pass may
            // follow a template change.
            var bounds = new Rect(RenderSize);
            mRenderer.Arrange(bounds);
        }

        // Covers the case where the first renderer attempt failed and so no adorner was created by
        // the constructor.
        if (mRenderer != null && mAdorner == null)
            CreateAdorner();
    }

    private void CreateRenderer(bool providePlaceholder)
    {
        mRenderer = Item.CreateRenderer(providePlaceholder, mCatchRendererExceptions);
        if (mRenderer != null)
        {
            OpacityProperty.Bind(mRenderer, OpacityProperty, Item);
            EffectProperty.Bind(mRenderer, EffectProperty, Item);
            AllowDropProperty.Bind(mRenderer, AllowDropProperty, this);
            FrameworkElement.ContextMenuProperty.Bind(mRenderer, FrameworkElement.ContextMenuProperty, Item);
            RenderTransformProperty.Bind(mRenderer, DiagramItem.TransformProperty, Item);

            AddVisualChild(mRenderer);
            mRenderer.ContextMenuOpening += OnItemContextMenuOpening;
        }
        else if (DevFlags.SetLightweightPresenterBindings)
        {
            OpacityProperty.Bind(this, OpacityProperty, Item);
            EffectProperty.Bind(this, EffectProperty, Item);
            AttachedContextMenuProperty.Bind(this, FrameworkElement.ContextMenuProperty, Item);
            AddHandler(ContextMenuService.ContextMenuOpeningEvent,
                new ContextMenuEventHandler(OnItemContextMenuOpening));
        }
    }

    private void CreateAdorner()
    {
        // When renderer exceptions are caught and no renderer exists, no adorner is created;
        // ResetRenderer creates it later once a renderer appears.
        if (mCatchRendererExceptions && mRenderer == null)
            return;

        mAdorner = new AdornerVisual(Item, false, false);
        AddVisualChild(mAdorner);
        AllowDropProperty.Bind(mAdorner, AllowDropProperty, this);
    }

    private void OnItemContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (Item is DiagramNode node)
        {
            // Tags the menu with its node so menu handlers can find which item was clicked.
            if (node.ContextMenu != null)
                Diagram.SetDiagramItem(node.ContextMenu, node);

            var args = new NodeValidationEventArgs(node);
            node.Parent?.RaiseQueryContextMenu(args);
            // Cancelling the query event suppresses the context menu by marking the opening event
            // handled.
            e.Handled = args.Cancel;
        }
        else if (Item is DiagramLink link)
        {
            if (link.ContextMenu != null)
                Diagram.SetDiagramItem(link.ContextMenu, link);

            var args = new LinkValidationEventArgs(link);
            link.Parent?.RaiseQueryLinkContextMenu(args);
            e.Handled = args.Cancel;
        }
    }

    /// <summary>
    /// Invoked when the parent of this visual object is changed.
    /// </summary>
    /// <param name="oldParent">
    /// A <see cref="T:System.Windows.DependencyObject"/> value that represents
    /// the previous parent of this visual object. The parent can only be set to a new value when
    /// the previous value is nulll. In other words, an object can set the value of its parent only
    /// once.</param>
    protected override void OnVisualParentChanged(DependencyObject oldParent)
    {
        base.OnVisualParentChanged(oldParent);

        // AllowDrop is inherited from the new visual parent so drop targeting stays consistent
        // down the item's visuals.
        if (VisualParent is UIElement element)
            AllowDropProperty.Bind(this, AllowDropProperty, element);
    }

    /// <summary>
    /// Removes references to <see cref="ItemPresenter" /> instances so that it may be garbage-collected.
    /// </summary>
    internal void OnRemove()
    {
        // Handlers are detached on the same branch that attached them in CreateRenderer.
        if (mRenderer != null)
            mRenderer.ContextMenuOpening -= OnItemContextMenuOpening;
        else if (DevFlags.SetLightweightPresenterBindings)
            RemoveHandler(ContextMenuService.ContextMenuOpeningEvent,
                new ContextMenuEventHandler(OnItemContextMenuOpening));

        Item.VisualInvalidated -= OnItemVisualInvalidated;
        Item.AdornerInvalidated -= OnItemAdornerInvalidated;
        Item.TransformUpdated -= OnItemTransformUpdated;
        Item.TemplateInvalidated -= OnItemTemplateInvalidated;

        IsVisibleChanged -= OnVisibilityChanged;

        // The container overlay is disposed before it is removed from the visual children.
        var presenter = ContainerPresenter;
        presenter?.Dispose();

        if (uiOverlay != null)
        {
            RemoveVisualChild(uiOverlay);
            BindingOperations.ClearAllBindings(uiOverlay);
            uiOverlay = null;
        }

        if (mAdorner != null)
        {
            RemoveVisualChild(mAdorner);
            BindingOperations.ClearAllBindings(mAdorner);
            mAdorner = null;
        }

        if (mRenderer != null)
        {
            RemoveVisualChild(mRenderer);
            BindingOperations.ClearAllBindings(mRenderer);

            if (mRenderer is ItemRenderer iRenderer)
                iRenderer.OnRemove();
        }

        // Bindings on the presenter itself are cleared last, after every child has been detached.
        BindingOperations.ClearAllBindings(this);
    }

    internal void PropagateState(bool selected)
    {
        ContainerPresenter?.UpdateRenderers(selected);
    }

    private void OnItemVisualInvalidated(object sender, EventArgs e)
    {
        if (mRenderer == null)
            InvalidateVisual();
        else
            mRenderer.InvalidateVisual();
    }

    private void OnItemAdornerInvalidated(object sender, EventArgs e)
    {
        if (mAdorner == null)
            InvalidateVisual();
        else
            mAdorner.InvalidateVisual();
    }

    private void OnItemTransformUpdated(object sender, EventArgs e)
    {
        // Layout done while hidden may not take effect, so a re-measure is queued for when the
        // presenter becomes visible again.
        if (!IsVisible)
            mPendingMeasure = true;

        // Items on the diagram are placed against its scroll offset; items inside a container are
        // placed relative to the top-left of the container's item bounds.
        if (VisualParent is DiagramPresenter diagramPresenter)
            ArrangeAt(-diagramPresenter.ScrollX, -diagramPresenter.ScrollY, true);
        else if (VisualParent is ContainerPresenter containerPresenter)
        {
            var container = containerPresenter.Container;
            var rect = container.CalcItemsBounds();
            ArrangeAt(-rect.Left, -rect.Top, true);
        }

        if (uiOverlay != null)
            uiOverlay.InvalidateMeasure();
    }

    private void OnItemTemplateInvalidated(object sender, EventArgs e)
    {
        // A template change rebuilds the renderer using the placeholder setting of the current
        // parent.
        ResetRenderer(ProvidesPlaceholder());
    }

    private bool ProvidesPlaceholder()
    {
        if (VisualParent is DiagramPresenter dp)
            return dp.IsActiveView();
        else if (VisualParent is ContainerPresenter cp)
            return cp.IsInteractive();

        // With no known parent presenter, no placeholder is provided.
        return false;
    }

    internal void ArrangeAt(double offsetX, double offsetY, bool refreshSize = false)
    {
        var item = Item;
        var bounds = item.GetBounds();

        bounds.X += offsetX;
        bounds.Y += offsetY;

        // Remeasuring is optional because a plain reposition leaves the size unchanged.
        if (refreshSize)
            Measure(bounds.Size);

        Arrange(bounds);

        // Calculate the diagram item's rotation angle.
        var angle = item.GetRotationAngle();
        // A zero angle clears the transforms so a previous rotation does not linger after the item
        // is straightened.
        if (angle != 0)
        {
            // Rotate presenter and overlay with the diagram item's angle.
            var localBounds = new Rect(bounds.Size);
            var pt = IxvoTran.Utilities.Center(localBounds);
            RenderTransform = new RotateTransform(angle, pt.X, pt.Y);
            // The overlay gets the opposite angle so its content stays upright inside the rotated
            // presenter; both rotate about the centre of the local rect, e.g. 100x40 bounds rotate
            // about (50,20).
            if (uiOverlay != null)
                uiOverlay.RenderTransform = new RotateTransform(-angle, pt.X, pt.Y);
        }
        else
        {
            RenderTransform = null;
            if (uiOverlay != null)
                uiOverlay.RenderTransform = null;
        }

        // The item keeps the last arranged size, which ArrangeCore also updates.
        item.RenderSize = bounds.Size;
    }

    /// <summary>
    /// Returns the child at the specified index in the collection of child elements.
    /// </summary>
    /// <param name="index">The zero-based index of the requested child in the collection of children</param>
    /// <returns>
    /// A the child visual object.
    /// </returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// This exception is thrown if the argument is less than 0 or greater than or equal to the result returned from the
    /// <see cref="P:System.Windows.Media.VisualCollection.Count" /> property.
    /// </exception>
    /// <seealso cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)" />
    protected override Visual GetVisualChild(int index)
    {
        // Child indices skip absent children, so the order is renderer, overlay, adorner; with no
        // renderer, index 0 is the overlay or the adorner. This must agree with
        // VisualChildrenCount.
        int mod = 0;

        if (mRenderer != null)
        {
            if (index == mod)
                return mRenderer;

            mod++;
        }

        if (uiOverlay != null)
        {
            if (index == mod)
                return uiOverlay;

            mod++;
        }

        // Reached for the last index; returns null when there is no adorner, which
        // VisualChildrenCount never lets a caller ask for.
        return mAdorner;
    }

    /// <summary>
    /// Gets the number of visual child elements within this element.
    /// </summary>
    protected override int VisualChildrenCount
    {
        get
        {
            var cnt = 0;

            if (mRenderer != null)
                cnt++;
            if (uiOverlay != null)
                cnt++;
            if (mAdorner != null)
                cnt++;

            return cnt;
        }
    }

    /// <summary>
    /// Represents a protected core constraint measurement layout system behavior for this element.
    /// </summary>
    /// <param name="constraint">An available size that is given by a parent.</param>
    /// <returns>Measurements based on child content.</returns>
    protected override Size MeasureCore(Size constraint)
    {
        mRenderer?.Measure(constraint);
        uiOverlay?.Measure(constraint);
        mAdorner?.Measure(constraint);

        return base.MeasureCore(constraint);
    }

    /// <summary>
    /// Provides the behavior for the Arrange pass of layout. Classes can override
    /// this method to define their own Arrange pass behavior.
    /// </summary>
    /// <param name="finalRect">
    /// The final area within the parent that this object should use to arrange itself and
    /// its children.
    /// </param>
    protected override void ArrangeCore(Rect finalRect)
    {
        // Children are arranged at the origin of the local rect, since the presenter itself is
        // already offset within its parent.
        var bounds = new Rect(finalRect.Size);
        mRenderer?.Arrange(bounds);
        uiOverlay?.Arrange(bounds);
        mAdorner?.Arrange(bounds);

        base.ArrangeCore(finalRect);

        Item.RenderSize = finalRect.Size;
    }

    internal DiagramItem Item
    {
        get => _item;
        set => _item = value;
    }

    internal ContainerPresenter ContainerPresenter => uiOverlay as ContainerPresenter;

    internal FrameworkElement Renderer => mRenderer;

    private static readonly DependencyProperty AttachedContextMenuProperty = ContextMenuService.ContextMenuProperty
        .AddOwner(typeof(ItemPresenter));

    /// <summary>
    /// Gets the render options in effect for the item this presenter represents.
    /// </summary>
    public RenderOptions EffectiveRenderOptions
    {
        get
        {
            // Precedence: attached active options, then the nearest diagram presenter's options,
            // then the diagram's options, then defaults with anchors enabled.
            var activeOptions = RenderOptionsAttached.GetActiveOptions(this);
            if (activeOptions != null)
                return activeOptions;

            var dp = GetDiagramPresenter();
            if (dp != null && dp.RenderOptions != null)
                return dp.RenderOptions;

            if (Item != null && Item.Parent != null)
                return Item.Parent.RenderOptions;

            return DefaultRenderOptions;
        }
    }

    private static readonly RenderOptions DefaultRenderOptions = new RenderOptions()
    {
        EnableAnchors = true,
    };

    private DiagramPresenter GetDiagramPresenter()
    {
        DependencyObject current = this;
        while (current != null)
        {
            if (current is DiagramPresenter presenter)
                return presenter;

            // Walks up the visual tree, so presenters nested inside container presenters still
            // find the outer diagram presenter.
            current = VisualTreeHelper.GetParent(current);
        }

        return null;
    }

    /// <summary>
    /// When overridden in a derived class, participates in rendering operations that are directed
    /// by the layout system. The rendering instructions for this element are not used directly
    /// when this method is invoked, and are instead preserved for later asynchronous use by
    /// layout and drawing.
    /// </summary>
    /// <param name="drawingContext">
    /// The drawing instructions for a specific element. This context is provided to the layout
    /// system.
    /// </param>
    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        // Without a renderer the presenter draws the item itself; with one, the renderer does all
        // the drawing.
        if (mRenderer == null)
        {
            var item = Item;
            var diagram = item.Parent;
            RenderOptions options = EffectiveRenderOptions;

            // Only the item body is drawn under the item transform; handles, manipulators and
            // anchors are drawn after the Pop, untransformed.
            if (item.Transform != null)
                drawingContext.PushTransform(item.Transform);
            item.Draw(drawingContext, options);
            if (item.Transform != null)
                drawingContext.Pop();

            var node = item as DiagramNode;
            node?.DrawBeforeHandles(drawingContext, options);

            if (diagram != null)
            {
                // Draw selection and active item handles
                if (item.Selected || item == GetDiagramPresenter()?.DiagramView?.AutoHandlesItem)
                {
                    // While a modification is in progress, handles are drawn only if the diagram
                    // allows handles during drag.
                    if (diagram.ShowHandlesOnDrag || !diagram.IsModifying)
                    {
                        // The active item uses its own handle style; other selected items use the
                        // selected-item style.
                        var style = item == diagram.ActiveItem
                            ? diagram.ActiveItemHandlesStyle
                            : diagram.SelectedItemHandlesStyle;

                        item.DrawHandles(drawingContext, style);
                    }
                }
            }

            item.DrawManipulators(drawingContext, false);

            // Set just before the anchor check so ShouldRenderAnchorPoints can see which node the
            // view shows auto anchors for.
            options.AutoAnchorsNode = GetDiagramPresenter()?.DiagramView?.AutoAnchorsNode;
            if (node != null && node.ShouldRenderAnchorPoints(options))
                node.DrawAnchorPoints(drawingContext);

            // The options object may be shared, so the auto-anchors node is cleared after use to
            // keep it from reaching the next draw.
            options.AutoAnchorsNode = null; // for reuse
        }
    }

    private DiagramItem _item;
    private FrameworkElement mRenderer;
    private AdornerVisual mAdorner;

    /// <summary>
    /// Contains the overlay presenter of container, tree-view and table nodes.
    /// </summary>
    internal FrameworkElement uiOverlay;

    private bool mCatchRendererExceptions;
}
