/*
 * Static helpers for a WPF docking layout built from nested ItemsControls (DockControl,
 * DockContainer, DockElement and window types). The tree walks turn each item into its generated
 * container and add windows, dock items, tabbed documents or auto-hide windows to a list the
 * caller supplies. The geometry helpers map element bounds into screen or ancestor coordinates,
 * build insertion-marker strips and sum the extents of sibling elements. RemoveElement and
 * AnimateRemoval call each other: with animations on, the first call only starts a shrink-and-fade
 * storyboard; its Completed handler sets SuspendAnimation and calls RemoveElement again, and that
 * second pass removes or collapses the element. Floating windows get matching scale-and-fade show
 * and hide storyboards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxvoTran.UI.Wpf;

internal class DockHelpers
{
    /// <summary>
    /// Returns the item itself when it is already a DockElement; otherwise returns its generated
    /// container, or null when no container exists yet or the container is not a DockElement.
    /// </summary>
    internal static DockElement GetDockElement(object item, System.Windows.Controls.ItemsControl parent)
    {
        if (!(item is DockElement))
            return parent.ItemContainerGenerator.ContainerFromItem(item) as DockElement;
        else return item as DockElement;
    }

    /// <summary>
    /// Fills the list depth-first, adding each window after everything nested inside it. A
    /// DockControl is never added itself, but its floating windows are searched along with its own
    /// children.
    /// </summary>
    internal static void CollectWindows(System.Windows.Controls.ItemsControl parent, List<DockWindowBase> windows)
    {
        if (parent is DockControl)
        {
            foreach (object item in parent.Items)
            {
                var dockElement =
                    parent.ItemContainerGenerator.ContainerFromItem(item) as DockElement;

                if (dockElement != null)
                    CollectWindows(dockElement, windows);
            }

            // Floating windows are separate top-level windows outside this control's tree, so they
            // are found by scanning every open window of the application and matching on their
            // DockControl.
            foreach (Window window in Application.Current.Windows)
            {
                if (window is FloatWindow && 
                    (window as FloatWindow).DockControl == parent)
                {
                    CollectWindows((window as FloatWindow).FloatContainer, windows);
                }
            }
        }
        else
        {
            foreach (object item in parent.Items)
            {
                var dockElement =
                    parent.ItemContainerGenerator.ContainerFromItem(item) as DockElement;

                if (dockElement != null)
                    CollectWindows(dockElement, windows);
            }

            // Other containers are only searched for children. Only DockWindow and TabbedDocument
            // instances land in the list, and the other DockWindowBase types are skipped.
            if (parent is DockWindowBase)
            {
                var docWindow = parent as DockWindowBase;
                if (docWindow is DockWindow ||
                    //the tabbed document contained in one tabbed document window have special treatment
                    docWindow is TabbedDocument)
                {
                    //windows whose animation is still in progress are ignored
                    if(!docWindow.AnimationInProgress)
                        windows.Add(docWindow);
                }
            }
        }
    }

    /// <summary>
    /// Collects the dock windows contained within a given parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="windows">The windows.</param>
    /// <param name="includeCollapsed">when true, collapsed elements are included as well</param>
    internal static void CollectExpandedWindows(System.Windows.Controls.ItemsControl parent, List<DockWindowBase> windows, bool includeCollapsed)
    {
        // A collapsed element is skipped together with its whole subtree unless includeCollapsed
        // is set.
        var dockWindowHiden = parent is DockElement && (parent as DockElement).IsCollapsed;
        if (includeCollapsed || !dockWindowHiden)
        {
            // A DockWindowBase is added but not searched further, so windows nested inside a
            // window are not collected. Unlike CollectWindows, this does not search floating
            // windows and does not filter out windows that are still animating, and the parent
            // passed in can itself be added.
            if (parent is DockWindowBase)
            {
                windows.Add(parent as DockWindowBase);
            }
            else
            {
                for (int i = 0; i < parent.Items.Count; i++)
                {
                    var dockElement =
                        parent.ItemContainerGenerator.ContainerFromItem(parent.Items[i]) as DockElement;
                    if (dockElement != null)
                        CollectExpandedWindows(dockElement, windows, includeCollapsed);
                }
            }
        }
    }

    /// <summary>
    /// Gets the dock items contained within a given parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="items">The items.</param>
    internal static void CollectDockItems(System.Windows.Controls.ItemsControl parent, List<DockItem> items)
    {
        // Items may be elements added straight to Items or data items with generated containers.
        // Both are handled, and nested DockElements are searched recursively.
        foreach (object item in parent.Items)
        {
            if (item is DockItem)
                items.Add(item as DockItem);
            else if (item is DockElement)
                CollectDockItems(item as DockElement, items);
            else
            {
                // When the container has not been generated yet, ContainerFromItem yields null and
                // the item is skipped without notice.
                object container = parent.ItemContainerGenerator.ContainerFromItem(item);

                if (container is DockItem)
                    items.Add(container as DockItem);
                else if (container is DockElement)
                    CollectDockItems(container as ItemsControl, items);
            }
        }
    }

    /// <summary>
    /// Gets the tabbed documents contained within a given parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="documents">The documents.</param>
    internal static void CollectTabbedDocuments(System.Windows.Controls.ItemsControl parent, List<TabbedDocument> documents)
    {
        // Only the direct children of parent are checked; there is no recursion into nested
        // containers.
        foreach (object item in parent.Items)
        {
            var doc =
                parent.ItemContainerGenerator.ContainerFromItem(item) as TabbedDocument;

            if (doc != null)
                documents.Add(doc);
        }
    }

    internal static void CollectAutoHideWindows(System.Windows.Controls.ItemsControl parent, List<AutoHideWindow> windows)
    {
        foreach (object item in parent.Items)
        {
            // An item that is itself an AutoHideWindow is used directly; any other item is
            // resolved through its generated container. Only direct children are considered.
            var container =
                item is AutoHideWindow ? item as AutoHideWindow :
                parent.ItemContainerGenerator.ContainerFromItem(item) as AutoHideWindow;

            if (container != null)
                windows.Add(container);
        }
    }

    /// <summary>
    /// Walks up the logical Parent chain to the child that sits directly in the DockControl and
    /// returns that child's Dock. For example, a window inside a DockContainer docked Bottom yields
    /// Bottom. A null element yields Left, and a chain that ends without reaching a DockControl
    /// yields Right.
    /// </summary>
    internal static Dock GetDockSide(DockElement element)
    {
        if (element == null)
            return Dock.Left;

        FrameworkElement parentElement = element;

        do
        {
            var parent = parentElement.Parent as FrameworkElement;
            if (parent == null)
                break;

            if (parent is DockControl)
                return (parentElement as DockElement).Dock;
            else
                parentElement = parent;

        } while (!(parentElement is DockControl));

        return Dock.Right;
    }

    /// <summary>
    /// ContainerRect is read in the coordinates of the items panel of element.ItemsControl. With no
    /// relative visual the top-left corner goes to screen coordinates and the size is kept as it
    /// is; otherwise the whole rect is transformed into the coordinates of relative, which must be
    /// an ancestor of that panel.
    /// </summary>
    internal static Rect GetScreenBounds(DockElement element, Visual relative)
    {
        if (relative == null)
        {
            return new Rect(GetItemsPanel(element.ItemsControl).PointToScreen(
                new Point(element.ContainerRect.Left, element.ContainerRect.Top)),
                new Size(element.ContainerRect.Width, element.ContainerRect.Height));
        }

        return GetItemsPanel(element.ItemsControl).TransformToAncestor(relative).TransformBounds(element.ContainerRect.Rect);
    }

    internal static Point GetOffsetFrom(FrameworkElement element, Visual relative)
    {
        // TransformToAncestor throws InvalidOperationException when relative is not an ancestor of
        // element.
        return element.TransformToAncestor(relative).Transform(new Point(0, 0));
    }

    internal static Rect GetBoundsFrom(FrameworkElement element, Visual relative)
    {
        // With no relative visual the origin is given in screen coordinates while the size stays
        // in the element's ActualWidth and ActualHeight.
        if (relative == null)
        {
            var point = element.PointToScreen(new Point(0, 0));
            return new Rect(point, new Size(element.ActualWidth, element.ActualHeight));
        }

        return new Rect(GetOffsetFrom(element, relative), new Size(element.ActualWidth, element.ActualHeight));
    }

    /// <summary>
    /// Builds a strip ItemSpacing thick beside the element, on the side facing the space that stays
    /// free. Example: an element docked Left with bounds (0,0,200,500) and spacing 4 gives
    /// (200,0,4,500); docked Right at x=800 it gives (796,0,4,500). The result is Rect.Empty for
    /// auto-hide or collapsed elements, for elements without a CurrentInstance, and for parents
    /// that are neither a DockControl nor a DockContainer.
    /// </summary>
    internal static Rect GetInsertionMarkerRect(DockElement element, Visual relative)
    {
        var result = Rect.Empty;
        if (element.CurrentInstance == null || (element is AutoHideWindow || element.IsCollapsed))
            return result;

        //Returns a rectangle of the space left when the element is added to the dock control
        Rect el = GetBoundsFrom(element, relative);
        double spacing = element.CurrentInstance.ItemSpacing;


        //Positioning a DockElement in a DockControl
        if (element.ItemsControl is DockControl)
        {
            //Tabbed document has special treatment
            if(element is TabbedDocument)
            {
                // Only raw Items that are TabbedDocument objects themselves are counted; data
                // items with generated containers are not. A lone tabbed document gets no marker.
                int tabDocumentCount = 0;
                foreach (var item in element.ItemsControl.Items)
                {
                    if (item is TabbedDocument)
                        ++tabDocumentCount;
                }

                if(tabDocumentCount > 1)
                {
                    //layout horizonally
                    if (element.CurrentInstance.TabDocumentLayout == Orientation.Horizontal)
                        result = new Rect(el.Right, el.Top, spacing, el.Height);
                        //layout vertically
                    else
                        result = new Rect(el.Left, el.Bottom, el.Width, spacing);
                }
            }
            else
            {
                // At most one of these independent checks matches, since Dock holds a single
                // value.
                if (element.Dock == Dock.Left)
                    result = new Rect(el.Right, el.Top, spacing, el.Height);

                if (element.Dock == Dock.Top)
                    result = new Rect(el.Left, el.Bottom, el.Width, spacing);

                if (element.Dock == Dock.Right)
                    result = new Rect(el.Left - spacing, el.Top, spacing, el.Height);

                if (element.Dock == Dock.Bottom)
                    result = new Rect(el.Left, el.Top - spacing, el.Width, spacing);
            }
        }

        //Positioning a DockElement in a DockContainer
        if (element.ItemsControl is DockContainer && 
            (element.ItemsControl as DockContainer).Items.Count > 1)
        {
            // Horizontal containers place the strip to the right of the element and vertical ones
            // below it. A container holding a single item produces no marker, because there is no
            // neighbour to separate.
            if ((element.ItemsControl as DockContainer).Orientation == Orientation.Horizontal)
                result = new Rect(el.Right, el.Top, spacing, el.Height);
            else
                result = new Rect(el.Left, el.Bottom, el.Width, spacing);
        }

        return result;
    }

    /// <summary>
    /// Returns the first non-collapsed sibling after the element, or null when there is none or the
    /// element has no ItemsControl. In a DockControl only TabbedDocuments qualify and tool windows
    /// are passed over; in a DockContainer any visible sibling qualifies.
    /// </summary>
    internal static DockElement GetNextDocumentElement(DockElement element)
    {
        if (element.ItemsControl == null)
            return null;

        ItemsControl container = element.ItemsControl;
        object item = container.ItemContainerGenerator.ItemFromContainer(element);
        int index = container.Items.IndexOf(item);

        if (container is DockControl)
        {
            //We take tab documents only because we are looking for 
            //the item adjacent to equivalent size item
            for (int i = index + 1; i < container.Items.Count; i++)
            {
                var sibling = container.ItemContainerGenerator.ContainerFromItem(container.Items[i]) as DockElement;
                if (sibling != null && !sibling.IsCollapsed && sibling is TabbedDocument)
                    return sibling;
            }
        }

        if (container is DockContainer)
        {
            for (int i = index + 1; i < element.ItemsControl.Items.Count; i++)
            {
                var sibling = container.ItemContainerGenerator.ContainerFromItem(container.Items[i]) as DockElement;
                if (sibling != null && !sibling.IsCollapsed)
                    return sibling;
            }
        }

        return null;
    }

    /// <summary>
    /// Sums ActualDockWidth or ActualDockHeight along the layout orientation and keeps the largest
    /// value across it. Example, horizontal: documents of 300x400 and 200x500 give 500x500. In a
    /// DockContainer every visible item counts, starting from index 0. In a DockControl only
    /// TabbedDocuments from the element's own index onward count, laid out by TabDocumentLayout.
    /// The parent must be a DockContainer or a DockControl.
    /// </summary>
    internal static Size GetDockExtent(DockElement element)
    {
        Size size = new Size(0, 0);

        ItemsControl parent = element.ItemsControl;
        object item = parent.ItemContainerGenerator.ItemFromContainer(element);
        int index = parent is DockContainer ? 0 : parent.Items.IndexOf(item);


        Orientation orientation = parent is DockContainer ?
            (parent as DockContainer).Orientation :
            (parent as DockControl).TabDocumentLayout;


        for (int i = index; i < parent.Items.Count; i++)
        {
            var current = parent.ItemContainerGenerator.ContainerFromItem(parent.Items[i]) as DockElement;

            if (current != null && !current.IsCollapsed)
            {
                //Don't count the width of dock tool windows
                if (!(parent is DockContainer) && !(current is TabbedDocument))
                    continue;

                if (orientation == Orientation.Horizontal)
                {
                    size.Width += current.ActualDockWidth;
                    var height = current.ActualDockHeight;

                    if (size.Height < height)
                        size.Height = height;
                }
                else
                {
                    size.Height += current.ActualDockHeight;
                    var width = current.ActualDockWidth;

                    if (size.Width < width)
                        size.Width = width;
                }
            }
        }

        return size;
    }

    /// <summary>
    /// Same walk and rules as GetDockExtent, but it sums the rendered ActualWidth and ActualHeight
    /// instead of the dock size properties.
    /// </summary>
    internal static Size GetActualExtent(DockElement element)
    {
        Size size = new Size(0, 0);

        ItemsControl parent = element.ItemsControl;
        object item = parent.ItemContainerGenerator.ItemFromContainer(element);
        int index = parent is DockContainer ? 0 : parent.Items.IndexOf(item);


        Orientation orientation = parent is DockContainer ?
            (parent as DockContainer).Orientation :
            (parent as DockControl).TabDocumentLayout;


        for (int i = index; i < parent.Items.Count; i++)
        {
            var current = parent.ItemContainerGenerator.ContainerFromItem(parent.Items[i]) as DockElement;

            if (current != null && !current.IsCollapsed)
            {
                //Don't count the width of dock tool windows
                if (!(parent is DockContainer) && !(current is TabbedDocument))
                    continue;

                if (orientation == Orientation.Horizontal)
                {
                    size.Width += current.ActualWidth;
                    var height = current.ActualHeight;

                    if (size.Height < height)
                        size.Height = height;
                }
                else
                {
                    size.Height += current.ActualHeight;
                    var width = current.ActualWidth;

                    if (size.Width < width)
                        size.Width = width;
                }
            }
        }

        return size;
    }

    /// <summary>
    /// Removes an element from the layout, or collapses it, and then tidies up. A floating window
    /// left with nothing expanded is closed, and a DockContainer left with one child or none is
    /// dissolved. With animations on, the method runs twice per element; see AnimateRemoval.
    /// </summary>
    internal static void RemoveElement(DockElement element)
    {
        ItemsControl container = element.ItemsControl;
        if (container == null)
            return;

        Window parentWindow = Window.GetWindow(container);

        //Call the clean up only if it is the last window in the tool window
        List<DockWindowBase> windows = new List<DockWindowBase>();
        // Inside a floating window, collapsed windows do not count as remaining. Example: a float
        // with two windows, one collapsed, returns just [element] when the other is removed, so
        // forceCleanup is set and the whole float closes.
        CollectExpandedWindows(container, windows, !(parentWindow is FloatWindow));
        bool forceCleanup = windows.Count == 0 ||
            (windows.Count == 1 && windows[0] == element);

        //Handle positioning if the tool window is embedded/not embedded
        //Call cleanup
        if (parentWindow is FloatWindow && forceCleanup)
        {
            (parentWindow as FloatWindow).CloseWindow();
        }
        else
        {
            //This is a special case caused by the animation when the window is closed
            //First play animation: SuspendAnimation=true but does not remove the window from the structure (object property not updated)
            //Second time, play for real, remove from structure
            if (element.SuspendAnimation)
            {
                // The flag is set only by the Completed handler of AnimateRemoval and marks this
                // as the second pass. It is cleared so that a later removal of the same element
                // animates again.
                element.SuspendAnimation = false;

                //This is a special case when you use TabbedDocumentWindow
                //Pressing the close button [with SuspendAnimation=true], leads here but
                //we don't want to remove the window from the struture, rather we want to hide it to restore
                //its settings as they were by default [with the method below].
                if (element.PendingCollapsed)
                {
                    // A pending collapse keeps the element in the tree but hidden, and clears its
                    // selection, instead of removing it.
                    element.PendingCollapsed = false;
                    element.IsCollapsed = true;

                    if (element is DockWindowBase)
                        (element as DockWindowBase).SelectedItem = null;
                }
                else
                {
                    RemoveFromItems(container, element);
                }

            }
            else
            {
                // First pass: with animations off, or for non-window elements, this removes the
                // element at once. Otherwise the element stays in Items until the storyboard
                // finishes.
                AnimateRemoval(element);
            }

            //Container clean up 
            if (container is DockContainer && !(container is FloatDockContainer))
            {
                // This cleanup runs on both passes. During the animated first pass the element is
                // still counted, so a container with two items is left alone; after the second
                // pass it holds one item and is dissolved.
                DockContainer dockContainer = container as DockContainer;

                if (dockContainer.Items.Count <= 1)
                {
                    if (dockContainer.Items.Count == 1)
                    {
                        //Save the last item-element
                        object item = dockContainer.Items[0];
                        DockElement lastElement = dockContainer.ItemContainerGenerator.ContainerFromItem(
                            dockContainer.Items[0]) as DockElement;

                        //Copy the dock info of the child to the parent
                        if(lastElement != null)
                        {
                            // The last child takes over the container's DockSize and Dock, so it
                            // fills the slot the container held.
                            lastElement.DockSize = dockContainer.DockSize;
                            lastElement.Dock = dockContainer.Dock;
                        }

                        ItemsControl parent = dockContainer.ItemsControl;

                        //Remove the item from the Items of DockContainer
                        int index = parent.Items.IndexOf(dockContainer);
                        // The item is removed before it is inserted, because an element cannot
                        // belong to the Items of two ItemsControls at once. It is inserted at the
                        // container's own index so the order among siblings is kept.
                        dockContainer.Items.Remove(item);

                        //Move out the item to the DockControl
                        parent.Items.Insert(index, item);
                    }

                    // The emptied container is removed by recursion. It is not a DockWindowBase,
                    // so it is taken out of Items without animation, and its own parent may be
                    // dissolved in turn.
                    RemoveElement(dockContainer);
                }
            }
        }

        // Refreshes the owning DockControl after the tree has changed.
        if (element.CurrentInstance != null)
            element.CurrentInstance.UpdateControl();
    }
    
    /// <summary>
    /// Over 300 ms, shrinks Width and Height to 70% (for example 400x300 to 280x210) and fades
    /// Opacity from 1 to 0. FillBehavior.Stop puts the values back once the storyboard ends.
    /// Elements without a control, with animations off, or that are not windows are removed at
    /// once.
    /// </summary>
    internal static void AnimateRemoval(DockElement element)
    {
        DockControl ctrl = element.CurrentInstance;
        
        //Don't play animation when the window is embedded
        if (ctrl != null && ctrl.EnableAnimations && element is DockWindowBase)
        {
            // While this flag is set, CollectWindows leaves the window out.
            element.AnimationInProgress = true;

            DoubleAnimation showWidthAnimation = (new DoubleAnimation(
                ((FrameworkElement)element).ActualWidth,
                ((FrameworkElement)element).ActualWidth * 0.7,
                new Duration(TimeSpan.FromSeconds(0.300)),
                FillBehavior.Stop)
            );

            DoubleAnimation showHeightAnimation = (new DoubleAnimation(
                ((FrameworkElement)element).ActualHeight,
                ((FrameworkElement)element).ActualHeight * 0.7,
                new Duration(TimeSpan.FromSeconds(0.300)),
                FillBehavior.Stop)
            );

            DoubleAnimation showOpacityAnimation = (new DoubleAnimation(
                1,
                0,
                new Duration(TimeSpan.FromSeconds(0.300)),
                FillBehavior.Stop)
            );

            // DecelerationRatio 0.6 spends the last 60% of the 300 ms slowing down.
            Storyboard animation = new Storyboard() { DecelerationRatio = 0.6 };  //to match the control deceleration

            AddAnimation(
                animation,
                showWidthAnimation,
                element,
                new PropertyPath(FrameworkElement.WidthProperty));

            AddAnimation(
                animation,
                showHeightAnimation,
                element,
                new PropertyPath(FrameworkElement.HeightProperty));

            AddAnimation(
                animation,
                showOpacityAnimation,
                element,
                new PropertyPath(UIElement.OpacityProperty));


            //Attach an animation event
            animation.Completed += (sender, args) =>
                {
                    element.AnimationInProgress = false;
                    // SuspendAnimation tells the re-entered RemoveElement that the animation is
                    // done, so it removes or collapses the element instead of animating again.
                    element.SuspendAnimation = true;

                    RemoveElement(element);

                    // Stopping the storyboard and clearing its children drops the timelines'
                    // target references once removal is done.
                    animation.Stop();
                    animation.Children.Clear();
                };
            animation.Begin();
        }
        else
            RemoveFromItems(element.ItemsControl, element);
    }

    /// <summary>
    /// Takes the element out of the container's Items. ItemFromContainer returns
    /// DependencyProperty.UnsetValue when the element is not a generated container, which means
    /// the element was added to Items directly and must be removed as itself.
    /// </summary>
    private static void RemoveFromItems(ItemsControl container, DockElement element)
    {
        // Direct elements have no generated container, so the UnsetValue check picks the object
        // that is really stored in Items.
        object item = container.ItemContainerGenerator.ItemFromContainer(element);
        if (item == DependencyProperty.UnsetValue)
            container.Items.Remove(element);
        else container.Items.Remove(item);
    }
    
    /// <summary>
    /// Opacity is set to 0 before Show so the window is not seen at full size before the animation
    /// starts. The window's content then scales from 70% to 100% about the window centre and fades
    /// in. WindowShow is raised after the storyboard completes, or at once when animations are off.
    /// </summary>
    internal static void AnimateFloatShow(FloatWindow window)
    {
        window.Opacity = 0;
        window.Show();

        //Don't play animation when the window is embedded
        DockControl ctrl = window.DockControl;
        if (ctrl != null && ctrl.EnableAnimations && window.RootElement != null)
        {
            //Provide what object should be scaled
            ScaleTransform s = new ScaleTransform();
            // The scale centre comes from the window's Width and Height, so scaling grows outward
            // from the middle.
            s.CenterX = window.Width / 2;
            s.CenterY = window.Height / 2;
            window.RootElement.RenderTransform = s;

            window.AnimationInProgress = true;

            var duration = new Duration(TimeSpan.FromSeconds(0.300));

            DoubleAnimation animScaleX = (new DoubleAnimation(
                0.7,
                1.0,
                duration,
                FillBehavior.Stop)
            );

            DoubleAnimation animScaleY = (new DoubleAnimation(
                0.7,
                1.0,
                duration,
                FillBehavior.Stop)
            );

            DoubleAnimation animOpacity = (new DoubleAnimation(
                0,
                1.0,
                duration,
                FillBehavior.Stop)
            );

            Storyboard animation = new Storyboard() { DecelerationRatio = 0.6 };  //to match the control deceleration

            AddAnimation(
                animation,
                animScaleX,
                window.RootElement,
                new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));

            AddAnimation(
                animation,
                animScaleY,
                window.RootElement,
                new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));

            AddAnimation(
                animation,
                animOpacity,
                window.RootElement,
                new PropertyPath(UIElement.OpacityProperty));


            //Attach an animation event
            animation.Completed += (sender, args) =>
                {
                    animation.Stop();
                    animation.Children.Clear();

                    window.AnimationInProgress = false;
                    window.RaiseWindowShow(EventArgs.Empty);
                    // Clearing the captured variable lets the storyboard be collected after
                    // completion.
                    animation = null;
                };
            animation.Begin();
        }
        else
            window.RaiseWindowShow(EventArgs.Empty);
        //Must set back to 1, otherwise certain animation in the showing period won't function.
        window.Opacity = 1;
    }
    
    /// <summary>
    /// Reverses AnimateFloatShow by scaling the content down to 70% and fading it out over 300 ms.
    /// Only after that does the window close and raise WindowClosed; without animation it closes at
    /// once.
    /// </summary>
    internal static void AnimateFloatHide(FloatWindow window)
    {
        //Don't run animation when hiding the tool window because the window is embedded
        DockControl ctrl = window.DockControl;
        if (ctrl != null && ctrl.EnableAnimations && window.RootElement != null)
        {
            //Provide what object should be scaled
            ScaleTransform s = new ScaleTransform();
            s.CenterX = window.Width / 2;
            s.CenterY = window.Height / 2;
            window.RootElement.RenderTransform = s;

            window.AnimationInProgress = true;

            var duration = new Duration(TimeSpan.FromSeconds(0.300));

            DoubleAnimation animScaleX = (new DoubleAnimation(
                1.0,
                0.7,
                duration,
                FillBehavior.Stop)
            );

            DoubleAnimation animScaleY = (new DoubleAnimation(
                1.0,
                0.7,
                duration,
                FillBehavior.Stop)
            );

            DoubleAnimation animOpacity = (new DoubleAnimation(
                1.0,
                0,
                duration,
                FillBehavior.Stop)
            );


            Storyboard animation = new Storyboard() { DecelerationRatio = 0.6 };  //to match the control deceleration

            //attach the animation to the object
            AddAnimation(
                animation,
                animScaleX,
                window.RootElement,
                new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));

            AddAnimation(
                animation,
                animScaleY,
                window.RootElement,
                new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));

            AddAnimation(
                animation,
                animOpacity,
                window.RootElement,
                new PropertyPath(UIElement.OpacityProperty));


            //Attach an animation event
            animation.Completed += (sender, args) =>
                {
                    animation.Stop();
                    animation.Children.Clear();

                    //Hide now
                    Window main = GetOwnerWindow(ctrl);
                    // Before the float closes, the window hosting the DockControl is activated, or
                    // the main window when there is no host.
                    if (main != null)
                        main.Activate();

                    if (window.RootElement != null)
                        window.RootElement.Effect = null;
                    window.AnimationInProgress = false;
                    // Content is cleared before Close, so the closing window no longer holds the
                    // content tree.
                    window.Content = null;
                    window.Close();

                    window.RaiseWindowClosed(EventArgs.Empty);
                };
            animation.Begin();
        }
        else
        {       //Hide now
            // The path without animation activates Application.Current.MainWindow directly, not
            // the DockControl's owner window.
            Application.Current.MainWindow.Activate();
            if (window.RootElement != null)
                window.RootElement.Effect = null;
            window.Content = null;
            window.Close();
            window.RaiseWindowClosed(EventArgs.Empty);
        }
    }

    internal static void AddAnimation(Storyboard story, Timeline animation, System.Windows.DependencyObject target, PropertyPath propPath)
    {
        // SetTarget binds the timeline to the object itself, so no name scope or x:Name is needed
        // for the storyboard to resolve its target.
        story.Children.Add(animation);
        Storyboard.SetTarget(animation, target);
        Storyboard.SetTargetProperty(animation, propPath);
    }

    /// <summary>
    /// Walks upward from the element's parent, preferring the logical Parent and falling back to
    /// the visual parent. It stops at the first ItemsControl and returns null when the chain ends.
    /// The element itself is never returned, even when it is an ItemsControl.
    /// </summary>
    internal static ItemsControl FindOwnerItemsControl(DependencyObject element)
    {
        if (element == null)
            return null;

        DependencyObject iterator = element;

        //Returns the first container calculated from the visual tree
        do
        {
            if (iterator == null)
                break;

            //Do this to handle the items - exception when getting the parent with VisualTreeHelper
            DependencyObject tmp = null;

            //Better handle the logical tree then the visual one
            //It is because you can set the element ItemsSource and auto-generation will work
            //even if items are not part of the visual tree
            if (iterator is FrameworkElement)
                tmp = (iterator as FrameworkElement).Parent;

            if (tmp == null)
                tmp = VisualTreeHelper.GetParent(iterator);

            iterator = tmp;

        } while (!(iterator is ItemsControl));

        return iterator as ItemsControl;
    }

    /// <summary>
    /// Finds the first ItemsPresenter depth-first and returns its first visual child, which is the
    /// panel that lays out the items. The template must already be applied; when no presenter is
    /// found the result is null.
    /// </summary>
    internal static Panel GetItemsPanel(DependencyObject container)
    {
        //Find ItemsPresenter container
        ItemsPresenter itemsPresenter = FindVisualChild<ItemsPresenter>(container);
        if (itemsPresenter != null)
        {
            //Get the real items container
            return VisualTreeHelper.GetChild(itemsPresenter, 0) as Panel;
        }

        return null;
    }

    internal static DockControl FindDockControl(DependencyObject element)
    {
        if (element == null)
            return null;

        DependencyObject iterator = element;

        //Returns the first container calculated from the visual tree
        do
        {
            if (iterator == null)
                break;

            // Unlike FindOwnerItemsControl, the visual parent is tried first and the logical
            // Parent only as a fallback.
            DependencyObject tmp = VisualTreeHelper.GetParent(iterator);
            if (tmp == null)
                tmp = (iterator as FrameworkElement).Parent;

            iterator = tmp;

            // A floating window is a separate root, so the walk jumps to its owning DockControl;
            // elements in floating windows therefore resolve to the control they belong to.
            if (iterator is FloatWindow)
                iterator = (iterator as FloatWindow).DockControl;

        } while (!(iterator is DockControl));

        return iterator as DockControl;
    }

    /// <summary>
    /// Returns the items panel of the nearest DockControl, or null when the element has none.
    /// </summary>
    internal static Panel GetDockPanel(DependencyObject element)
    {
        DockControl topDockControl = FindDockControl(element);
        if (topDockControl == null)
            return null;

        return GetItemsPanel(topDockControl);
    }

    /// <summary>
    /// Depth-first search in which each child is checked before its descendants, and a child's
    /// whole subtree is searched before the next sibling. The first match wins; with none, the
    /// default null is returned.
    /// </summary>
    private static T FindVisualChild<T>(System.Windows.DependencyObject parent) where T : System.Windows.Media.Visual
    {
        T child;
        child = default(T);
        int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < numVisuals; i++)
        {
            System.Windows.Media.Visual visual = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
            child = (object)visual as T;
            if ((object)child == null)
            {
                child = DockHelpers.FindVisualChild<T>(visual);
            }
            if ((object)child != null)
            {
                break;
            }
        }
        return child;
    }

    internal static System.Windows.Point ToLogicalPoint(System.Windows.Point point, System.Windows.Media.Visual visual)
    {
        // Without a presentation source (for example a visual not yet shown) there is no device
        // transform, so the point is returned unchanged.
        PresentationSource s = PresentationSource.FromVisual(visual);
        if (s == null)
            return point;

        // Maps device pixels to device-independent units. At 150% scaling, (300,150) becomes
        // (200,100).
        return s.CompositionTarget.TransformFromDevice.Transform(point);
    }

    internal static System.Windows.Rect ToLogicalRect(System.Windows.Rect rect, System.Windows.Media.Visual visual)
    {
        PresentationSource s = PresentationSource.FromVisual(visual);
        if (s == null)
            return rect;

        var m = s.CompositionTarget.TransformFromDevice;
        Point tl = m.Transform(rect.TopLeft);
        // Both corners are transformed and the rect is rebuilt from them, so the size is scaled
        // along with the position.
        Point br = m.Transform(rect.BottomRight);
        return new Rect(tl, br);
    }

    internal static System.Windows.Window GetOwnerWindow(System.Windows.UIElement element)
    {
        // Falls back to the application's main window when the element is not hosted in any
        // window.
        return Window.GetWindow(element) ?? Application.Current.MainWindow;
    }
}
