/*
 * Implements a tab strip ItemsControl. Items that are not TabItems get TabItem containers, and
 * SelectedIndex, SelectedItem and the shown content are kept in step. The user can drag a tab to a
 * new place, and two template buttons scroll the strip. Selection changes from the properties,
 * from tab clicks and from item removal all pass through UpdateGridStructure, and
 * enableSelectionChange mutes the callbacks its own writes would trigger. A drag runs from a tab's
 * mouse-down, which caches the tab, through the control's mouse-down, mouse-move and mouse-up:
 * past a small threshold the item is taken out of Items and shown in a popup, and on release it is
 * inserted next to the tab under the pointer. OnApplyTemplate must run before any drag or scroll,
 * since it fetches the popup, buttons and timer those paths use.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxvoTran.UI.Wpf
{ 
    public class TabControl : ItemsControl
    {
        #region Dependency Properties

        /// <summary>
        /// SelectedIndex defaults to 0, so the first tab is selected once selection is first
        /// applied, unless auto-hide is on. The callback re-runs the selection update in index mode
        /// unless an update is already under way.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(TabControl), new PropertyMetadata(0, new PropertyChangedCallback(SelectedIndexChanged)));
        
        /// <summary>
        /// Changing SelectedItem re-runs the selection update in item mode. That mode looks up the
        /// item's index, or clears the selection when the item is not in Items.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(TabControl), new PropertyMetadata(null, new PropertyChangedCallback(SelectedItemChanged)));

        /// <summary>
        /// Has no callback. UpdateGridStructure writes it, a drag sets it to null when the selected
        /// tab is pulled out, and it does not itself drive the content presenter.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register(nameof(SelectedContent), typeof(object), typeof(TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(nameof(TabStripPlacement), typeof(Dock), typeof(TabControl), new PropertyMetadata(Dock.Top));

        public static readonly DependencyProperty TabAlignmentProperty =  DependencyProperty.Register(nameof(TabAlignment), typeof(TabAlignment), typeof(TabControl), new PropertyMetadata(TabAlignment.Near));

        public static readonly DependencyProperty TabRotationProperty = DependencyProperty.Register(nameof(TabRotation), typeof(TabRotation), typeof(TabControl), new PropertyMetadata(TabRotation.None));
        
        public static readonly DependencyProperty AddButtonVisibilityProperty = DependencyProperty.Register(nameof(AddButtonVisibility), typeof(Visibility), typeof(TabControl), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty RemoveButtonVisibilityProperty = DependencyProperty.Register(nameof(RemoveButtonVisibility), typeof(Visibility), typeof(TabControl), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Any change to the layout mode resets ScrollOffset to 0 and TabAlignment to Near through
        /// TabLayoutModeChanged.
        /// </summary>
        public static readonly DependencyProperty TabLayoutModeProperty = DependencyProperty.Register(nameof(TabLayoutMode), typeof(TabLayoutMode), typeof(TabControl), new PropertyMetadata(TabLayoutMode.Wrap, new PropertyChangedCallback(TabLayoutModeChanged)));

        /// <summary>
        /// The timer animates it in steps of 2 when a scroll button is clicked; the code here
        /// applies no lower or upper bound.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register(nameof(ScrollOffset), typeof(double), typeof(TabControl), new PropertyMetadata((double)0));

        /// <summary>
        /// Distance one scroll button click moves ScrollOffset; e.g. the default 50 at an offset of
        /// 0 sets a target of 50 for one button and -50 for the other.
        /// </summary>
        public static readonly DependencyProperty ScrollStepProperty = DependencyProperty.Register(nameof(ScrollStep), typeof(double), typeof(TabControl), new PropertyMetadata((double)50));

        public static readonly DependencyProperty ButtonSizeProperty = DependencyProperty.Register(nameof(ButtonSize), typeof(double), typeof(TabControl), new PropertyMetadata((double)15));

        public static readonly DependencyProperty ButtonMarginProperty = DependencyProperty.Register(nameof(ButtonMargin), typeof(Thickness), typeof(TabControl), new PropertyMetadata(new Thickness(5.0)));

        public static readonly DependencyProperty ButtonBackgroundProperty = DependencyProperty.Register(nameof(ButtonBackground), typeof(Brush), typeof(TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonOverBackgroundProperty = DependencyProperty.Register(nameof(ButtonOverBackground), typeof(Brush), typeof(TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonPressedBackgroundProperty = DependencyProperty.Register(nameof(ButtonPressedBackground), typeof(Brush), typeof(TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderBrushProperty = DependencyProperty.Register(nameof(ButtonBorderBrush), typeof(Brush), typeof(TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ButtonBorderThicknessProperty = DependencyProperty.Register(nameof(ButtonBorderThickness), typeof(Thickness), typeof(TabControl), new PropertyMetadata(new Thickness(1)));
        
        /// <summary>
        /// Read only when a drag would start. When false, the tab stays in the strip and only
        /// TabMove is raised as the pointer moves past the threshold.
        /// </summary>
        public static readonly DependencyProperty EnableDraggingProperty = DependencyProperty.Register(nameof(EnableDragging), typeof(bool), typeof(TabControl), new PropertyMetadata(true));

        #endregion

        #region Private members

        /// <summary>
        /// Set by the remove-button handler so the next removal keeps selection by index rather
        /// than by item; cleared after any Remove notification.
        /// </summary>
        private bool removeClick;
        /// <summary>
        /// True between a left press on the control and its release; pointer moves do nothing while
        /// it is false.
        /// </summary>
        private bool dragging;
        /// <summary>
        /// True once a drag has taken its tab out of Items, so later moves past the threshold do
        /// not remove it again.
        /// </summary>
        private bool removeTab;
        /// <summary>
        /// When true, every selection update clears the selection instead of keeping it.
        /// </summary>
        private bool autoHideControl;
        /// <summary>
        /// False while UpdateGridStructure runs, so its own writes to IsSelected, SelectedIndex and
        /// SelectedItem do not start nested updates.
        /// </summary>
        private bool enableSelectionChange = true;
        private IxvoTranButton minBut;
        private IxvoTranButton maxBut;
        /// <summary>
        /// Tab last pressed inside its bounds, and the only tab a drag can start from.
        /// </summary>
        private TabItem cachedTabItem;
        /// <summary>
        /// Pointer position at press time, relative to this control, used for the drag threshold.
        /// </summary>
        private Point dragStartPosition;
        /// <summary>
        /// Template popup that shows the dragged tab under the pointer.
        /// </summary>
        private Popup ghostPopup;
        private DispatcherTimer timer;
        /// <summary>
        /// Target ScrollOffset for the running scroll animation.
        /// </summary>
        private double tempOffset;
        /// <summary>
        /// Direction of the animation: true lowers ScrollOffset toward tempOffset, false raises it.
        /// </summary>
        private bool moveLeft;
        /// <summary>
        /// Data item of the dragged tab, held while it is out of Items so it can be put back on
        /// release.
        /// </summary>
        private object oldValue;
        /// <summary>
        /// Template host for the selected tab's content, which UpdateGridStructure sets directly.
        /// </summary>
        private ContentPresenter contentPresenter;

        #endregion

        /// <summary>
        /// Points DefaultStyleKey at this type so WPF uses the theme style and template keyed by
        /// TabControl rather than ItemsControl's.
        /// </summary>
        static TabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControl), new FrameworkPropertyMetadata(typeof(TabControl)));
        }

        public TabControl()
        {
            SnapsToDevicePixels = true;
        }

        /// <summary>
        /// Only removals affect selection here. Adds leave SelectedIndex as a plain number, so code
        /// that inserts must adjust it itself, as FinishDrag does.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // A remove-button click keeps the numeric index, clamped, so the neighbour that
                // moves into the slot becomes selected. Any other removal, such as a drag or
                // outside code, keeps the selected item and follows its new index, or clears the
                // selection if that item was the one removed.
                if (removeClick)
                {
                    UpdateGridStructure(SelectionUpdateKind.Index);
                }
                else
                {
                    UpdateGridStructure(SelectionUpdateKind.Item);
                }

                // Reset after every removal so one remove-button click does not change how later
                // removals are treated.
                removeClick = false;
            }
        }
  
        #region Mouse Events
        
        /// <summary>
        /// Only arms the drag. Which tab is dragged is set by the tab's own mouse-down handler
        /// through cachedTabItem.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            dragging = true;
            dragStartPosition = e.GetPosition(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            e.GetPosition(this);
            BeginTabDrag(e);
        }

        /// <summary>
        /// Ends any drag, whether or not the popup opened, and drops the cached tab so the next
        /// press starts fresh.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            dragging = false;
            FinishDrag(e);

            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Runs on every move while the button is down. Before the popup opens, it waits for the
        /// pointer to leave a 7-unit box around the press point and then pulls the item out. Once
        /// the popup is open, it only moves the ghost and dims the tabs not under the pointer.
        /// </summary>
        private void BeginTabDrag(MouseEventArgs a)
        {
            Point rel = a.GetPosition(this);
            
            if(dragging)
            {
                // Update popup
                if(ghostPopup.IsOpen)
                {
                    ghostPopup.Placement = PlacementMode.RelativePoint;

                    // The ghost sits at the pointer, 2 units further left and up for an unselected
                    // tab.
                    int offset = cachedTabItem.IsSelected ? 0 : 2;

                    ghostPopup.HorizontalOffset = rel.X - offset;
                    ghostPopup.VerticalOffset = rel.Y - offset;

                    TabItem item = null;

                    // The first tab whose desired-size rectangle holds the pointer stays fully
                    // opaque, and every other tab is dimmed to 0.6, which marks where the drop
                    // will land.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        TabItem tItem = ItemContainerGenerator.ContainerFromItem(Items[i]) as TabItem;
                        if (tItem != null)
                        {
                            Point p = a.GetPosition(tItem);

                            if (item == null && p.X >= 0 && p.X < tItem.DesiredSize.Width && p.Y >= 0 && p.Y < tItem.DesiredSize.Height)
                                item = tItem;
                            else
                                tItem.Opacity = 0.6;
                        }
                    }

                    if (item != null)
                        item.Opacity = 1;
                }
                else
                {
                    // Exceed drag sensitivity
                    // Open popup
                    if (cachedTabItem != null)
                    {
                        // The test is per axis: from a press at (10,10), a move to (18,10) starts
                        // the drag because 18 > 17, while a move to (16,16) does not.
                        if (rel.X > dragStartPosition.X + 7 || rel.X < dragStartPosition.X - 7 || rel.Y > dragStartPosition.Y + 7 || rel.Y < dragStartPosition.Y - 7)
                        {
                            // Read before the removal below, while the container still belongs to
                            // this control.
                            oldValue = ItemContainerGenerator.ItemFromContainer(cachedTabItem);

                            if (EnableDragging && !removeTab)
                            {
                                removeTab = true;

                                cachedTabItem.InvokeDragStarted();

                                // Capturing the mouse keeps move and up events coming to this
                                // control while the pointer is outside it, so the drop is always
                                // seen.
                                this.CaptureMouse();

                                // The removal keeps the selection by item, so the selected index is
                                // shifted down when an earlier tab leaves; for example, dragging
                                // tab 1 while tab 3 is selected leaves the selection at 2.
                                Items.Remove(oldValue);

                                // If the dragged tab was showing, its content is cleared while the
                                // tab is out of the strip.
                                if (cachedTabItem.IsSelected)
                                    this.SelectedContent = null;

                                // The tab element itself becomes the ghost. It has already been
                                // removed from the items panel, which matters because WPF lets an
                                // element have only one parent.
                                Border newBorder = new Border() { Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent), Child = cachedTabItem, Padding = new Thickness(2.0) };

                                ghostPopup.Child = newBorder;
                                ghostPopup.IsOpen = true;

                                int offset = cachedTabItem.IsSelected ? 0 : 2;

                                ghostPopup.HorizontalOffset = rel.X - offset;
                                ghostPopup.VerticalOffset = rel.Y - offset;

                                OnDragStarted(new TabEventArgs(oldValue, cachedTabItem, a, this));
                            }

                            // Raised on the move that crosses the threshold. While dragging is
                            // disabled, it is also raised on every later move outside the box. It
                            // is not raised while the popup is open.
                            OnTabMove(new TabEventArgs(oldValue, cachedTabItem, a, this));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the dragged item beside the tab under the pointer, restores selection, and then
        /// clears the drag state; the drop part runs only if the popup was opened.
        /// </summary>
        internal void FinishDrag(MouseEventArgs a)
        {
            if (ghostPopup.IsOpen)
            {
                // Stays -1 when the pointer is over no tab, which appends the item at the end.
                int found = -1;

                for (int i = 0; i < Items.Count; i++)
                {
                    TabItem tItem = ItemContainerGenerator.ContainerFromItem(Items[i]) as TabItem;
                    if (tItem != null)
                    {
                        Point p = a.GetPosition(tItem);

                        double width = tItem.DesiredSize.Width;
                        double height = tItem.DesiredSize.Height;

                        // The left half of a tab inserts before it and the right half after it;
                        // e.g. with 80-unit tabs, a pointer at x=50 over the tab at index 2 gives
                        // found = 3.
                        if (p.X >= 0 && p.X < width / 2 && p.Y >= 0 && p.Y < height)
                        {
                            found = i;

                            break;
                        }
                        else if (p.X >= width / 2 && p.X < width && p.Y >= 0 && p.Y < height)
                        {
                            found = i + 1;

                            break;
                        }
                    }

                }
                
                (ghostPopup.Child as Border).Child = null;
                // The tab has already been taken out of the border, and now the border leaves the
                // popup too, so the tab element can be parented again when its item goes back into
                // Items.
                ghostPopup.Child = null;
                // Whether the dragged tab was the selected one decides below whether selection
                // follows it or shifts to stay on the tab that was selected before.
                bool isSelected = cachedTabItem.IsSelected;

                if (found == -1)
                    Items.Add(oldValue);
                else
                    Items.Insert(found, oldValue);

                // Inserts do not update selection in OnItemsChanged, so it is fixed here. Example:
                // tabs A,B,C,D with D selected; dragging A leaves D at index 2. Dropping A at
                // index 1 puts D at 3, and since 1 <= 2 the index is raised to 3, keeping D
                // selected.
                if (isSelected)
                    this.SelectedIndex = Items.IndexOf(oldValue);
                else
                    if (Items.IndexOf(oldValue) <= this.SelectedIndex)
                        this.SelectedIndex++;

                // Undoes the dimming applied during the drag.
                foreach (object it in Items)
                    if (ItemContainerGenerator.ContainerFromItem(it) is TabItem t)
                        t.Opacity = 1;

                // Close popup
                ghostPopup.IsOpen = false;

                OnDragCompleted(new TabEventArgs(oldValue, cachedTabItem, a, this));
            }

            // Cleared on every release, even without a drag, so a later press on empty space
            // cannot drag a stale tab.
            cachedTabItem = null;
            removeTab = false;
            oldValue = null;

            this.ReleaseMouseCapture();
        }
        
        /// <summary>
        /// Clears the drag state and releases capture like the end of FinishDrag, but leaves the
        /// popup and Items as they are.
        /// </summary>
        internal void ResetAllFlags()
        {
            dragging = false;
            cachedTabItem = null;
            removeTab = false;
            oldValue = null;
            this.ReleaseMouseCapture();
        }

        #endregion

        /// <summary>
        /// The template must provide MIN_BUTTON and MAX_BUTTON as IxvoTranButton, since their Click
        /// events are subscribed without a null check; the popup and content host may be absent.
        /// Each call creates a new timer and subscribes the newly fetched buttons.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            minBut = GetTemplateChild("MIN_BUTTON") as IxvoTranButton;
            maxBut = GetTemplateChild("MAX_BUTTON") as IxvoTranButton;

            minBut.Click += new EventHandler(OnMinButClick);
            maxBut.Click += new EventHandler(OnMaxButClick);

            this.contentPresenter = GetTemplateChild("PART_SelectedContentHost") as ContentPresenter;
            
            // The ghost sits under the pointer and is not hit-testable, so it does not take the
            // mouse input meant for the tabs below it.
            this.ghostPopup = this.GetTemplateChild("PART_Popup") as Popup;
            if (this.ghostPopup != null)
                this.ghostPopup.IsHitTestVisible = false;

            timer = new DispatcherTimer();
            // Each tick moves the offset 2 units, so one default step of 50 takes 25 ticks.
            timer.Interval = TimeSpan.FromMilliseconds(1);
            timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Stops on reaching or passing the target, so a step that is not a multiple of 2
        /// overshoots by 1: from 0 with a step of 15, the offset ends at 16.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (moveLeft)
            {
                ScrollOffset -= 2;
                if (ScrollOffset <= tempOffset)
                    timer.Stop();
            }
            else
            {
                ScrollOffset += 2;
                if (ScrollOffset >= tempOffset)
                    timer.Stop();
            }
        }

        /// <summary>
        /// Raises ScrollOffset by one ScrollStep. A click during a running animation sets the
        /// target from the current, partly moved offset.
        /// </summary>
        private void OnMinButClick(object sender, EventArgs e)
        {
            tempOffset = ScrollOffset + ScrollStep;
            moveLeft = false;
            timer.Start();
        }

        /// <summary>
        /// Mirror of OnMinButClick: lowers ScrollOffset by one ScrollStep.
        /// </summary>
        private void OnMaxButClick(object sender, EventArgs e)
        {
            tempOffset = ScrollOffset - ScrollStep;
            moveLeft = true;
            timer.Start();
        }
        
        /// <summary>
        /// TabItem items serve as their own containers; anything else gets a fresh TabItem from
        /// GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is TabItem);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TabItem();
        }

        /// <summary>
        /// Wires a container to this control each time it is prepared. It attaches handlers, sets a
        /// default header, binds the brushes, and takes an optional header from the item. When the
        /// item is the last one, it then refreshes the selection.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            if (element is TabItem tabItem)
            {
                // Removing the handlers first stops a container that is prepared again from
                // receiving each event twice; removing a handler that is not attached does
                // nothing.
                tabItem.Click -= OnTabItemClick;
                tabItem.AddTab -= OnTabAdd;
                tabItem.RemoveTab -= OnTabRemove;
                tabItem.IsSelectedChanged -= OnTabItemIsSelectedChanged;
                tabItem.MouseLeftButtonDown -= OnTabItemMouseDown;
                tabItem.MouseLeftButtonUp -= OnTabItemMouseUp;
                tabItem.MouseEnter -= TabItemMouseEnter;
                tabItem.MouseLeave -= TabItemMouseLeave;
                
                // The default header uses the item's 1-based position at preparation time; e.g.
                // the item at index 2 gets "Tab 3".
                if(tabItem.Header == null)
                    tabItem.Header = "Tab " + (Items.IndexOf(item) + 1).ToString();

                tabItem.Click += new EventHandler(OnTabItemClick);
                tabItem.AddTab += new EventHandler(OnTabAdd);
                tabItem.RemoveTab += new EventHandler(OnTabRemove);
                tabItem.IsSelectedChanged += new EventHandler(OnTabItemIsSelectedChanged);
                tabItem.MouseLeftButtonDown += new MouseButtonEventHandler(OnTabItemMouseDown);
                tabItem.MouseLeftButtonUp += new MouseButtonEventHandler(OnTabItemMouseUp);
                tabItem.MouseEnter += new MouseEventHandler(TabItemMouseEnter);
                tabItem.MouseLeave += new MouseEventHandler(TabItemMouseLeave);
                
                // Tab brushes follow this control's Button* properties. The selected and pressed
                // backgrounds both come from ButtonPressedBackground, and both border brushes come
                // from ButtonBorderBrush.
                Binding bindingSelectedBackground = new Binding("ButtonPressedBackground");
                bindingSelectedBackground.Source = this;
                tabItem.SetBinding(TabItem.SelectedBackgroundProperty, bindingSelectedBackground);
                
                Binding bindingFaceBackground = new Binding("ButtonBackground");
                bindingFaceBackground.Source = this;
                tabItem.SetBinding(TabItem.BackgroundProperty, bindingFaceBackground);
                
                Binding bindingOverBackground = new Binding("ButtonOverBackground");
                bindingOverBackground.Source = this;
                tabItem.SetBinding(TabItem.OverBackgroundProperty, bindingOverBackground);
                
                Binding bindingPressedBackground = new Binding("ButtonPressedBackground");
                bindingPressedBackground.Source = this;
                tabItem.SetBinding(TabItem.PressedBackgroundProperty, bindingPressedBackground);
                
                Binding bindingBorderBrushB = new Binding("ButtonBorderBrush");
                bindingBorderBrushB.Source = this;
                tabItem.SetBinding(TabItem.BorderBrushProperty, bindingBorderBrushB);
                
                Binding bindingBorderBrushSB = new Binding("ButtonBorderBrush");
                bindingBorderBrushSB.Source = this;
                tabItem.SetBinding(TabItem.SelectedBorderBrushProperty, bindingBorderBrushSB);

                // An item with a public ButtonText property holding a string supplies the header,
                // replacing any header set above, including the default one.
                PropertyInfo info = item.GetType().GetProperty("ButtonText");
                if (info != null)
                {
                    object value = info.GetValue(item, null);
                    if (value is string)
                        tabItem.Header = (string)info.GetValue(item, null);
                }

                tabItem.InvokeAddTab();

                // Selection is re-applied when the last item's container is prepared, so a full
                // set of containers gets its IsSelected flags and content once they exist.
                if (Items.IndexOf(item) == Items.Count - 1)
                    UpdateGridStructure(SelectionUpdateKind.Index);

                // Raised with no mouse arguments for every container preparation, not only for
                // tabs the user adds.
                OnTabAdded(new TabEventArgs(item, tabItem, null, this));
            }
        }

        /// <summary>
        /// TabClick is raised on mouse-up over a tab; selecting the tab happens separately through
        /// the tab's Click event.
        /// </summary>
        private void OnTabItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            TabItem item = sender as TabItem;
            OnTabClick(new TabEventArgs(ItemContainerGenerator.ItemFromContainer(item), item, e, this));
        }

        private void TabItemMouseLeave(object sender, MouseEventArgs e)
        {
            TabItem item = sender as TabItem;
            object itm = ItemContainerGenerator.ItemFromContainer(item);
            OnTabLeave(new TabEventArgs(itm, item, e, this));
        }

        private void TabItemMouseEnter(object sender, MouseEventArgs e)
        {
            TabItem item = sender as TabItem;
            object itm = ItemContainerGenerator.ItemFromContainer(item);
            OnTabEnter(new TabEventArgs(itm, item, e, this));
        }

        /// <summary>
        /// Caches the tab as the drag candidate only when the press lies within its desired size,
        /// edges included, and raises TabDown only in that case.
        /// </summary>
        private void OnTabItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            TabItem item = sender as TabItem;
            object itm = ItemContainerGenerator.ItemFromContainer(item);
            Point rel = e.GetPosition(item);

            if (rel.X >= 0 && rel.X <= item.DesiredSize.Width)
            {
                if (rel.Y >= 0 && rel.Y <= item.DesiredSize.Height)
                {
                    cachedTabItem = item;

                    OnTabDown(new TabEventArgs(itm, item, e, this));
                }
            }
        }

        /// <summary>
        /// Selecting the tab raises its IsSelectedChanged, which moves SelectedIndex to it.
        /// </summary>
        private void OnTabItemClick(object sender, EventArgs e)
        {
            (sender as TabItem).IsSelected = true;
        }

        /// <summary>
        /// Inserts a new TabItem right after the tab whose add button was clicked; e.g. a click on
        /// the tab at index 1 puts the new tab at index 2.
        /// </summary>
        private void OnTabAdd(object sender, EventArgs e)
        {
            TabItem tabItem = new TabItem();
            this.Items.Insert(this.ItemContainerGenerator.IndexFromContainer(sender as DependencyObject) + 1, tabItem);
            OnTabAddButtonClick(new TabEventArgs(tabItem.Content, tabItem, null, this));
        }

        /// <summary>
        /// The flag is set before the removal so OnItemsChanged keeps selection by index; the event
        /// fires after Items has changed.
        /// </summary>
        private void OnTabRemove(object sender, EventArgs e)
        {
            TabRemoveButton = true;
            TabItem tabItem = sender as TabItem;
            object item = this.ItemContainerGenerator.ItemFromContainer(tabItem);
            this.Items.Remove(item);

            OnTabRemoveButtonClick(new TabEventArgs(item, tabItem, null, this));
        }

        /// <summary>
        /// Ignored while UpdateGridStructure runs. That method sets IsSelected on every tab, which
        /// would otherwise loop back into SelectedIndex.
        /// </summary>
        private void OnTabItemIsSelectedChanged(object sender, EventArgs e)
        {
            if (this.enableSelectionChange)
                this.SelectedIndex = ItemContainerGenerator.IndexFromContainer(sender as DependencyObject);
        }
        
        /// <summary>
        /// Central selection update. It picks SelectedIndex and SelectedItem according to kind,
        /// shows the selected tab's content and sets IsSelected on every generated tab. It then
        /// raises TabSelectionChanged, even when nothing changed.
        /// </summary>
        private void UpdateGridStructure(SelectionUpdateKind kind)
        {
            if(this.Items != null)
            {
                // Its own writes to SelectedIndex, SelectedItem and IsSelected would re-enter
                // through the property callbacks and tab handlers, so those paths are muted until
                // the end.
                this.enableSelectionChange = false;

                if (IsAutoHideControl)
                {
                    this.SelectedIndex = -1;
                    this.SelectedItem = null;
                }
                else
                {
                    if (kind == SelectionUpdateKind.Index)
                    {
                        // Clamps into [-1, Count-1]: index 5 with 3 items gives 2, -3 gives -1,
                        // and an empty list gives -1 with no selected item.
                        this.SelectedIndex = Math.Min(Math.Max(this.SelectedIndex, -1), this.Items.Count - 1);
                        this.SelectedItem = this.SelectedIndex >= 0 ? this.Items[this.SelectedIndex] : null;
                    }
                    else
                        if (kind == SelectionUpdateKind.Item)
                        {
                            // Keeps the same item selected at its new position, or clears the
                            // selection if the item is gone or was never in Items.
                            if (this.Items.Contains(this.SelectedItem))
                                this.SelectedIndex = this.Items.IndexOf(this.SelectedItem);
                            else
                            {
                                this.SelectedIndex = -1;
                                this.SelectedItem = null;
                            }
                        }
                }

                // Only a generated container supplies content. Without one the presenter is
                // emptied, while SelectedContent keeps its previous value.
                TabItem selectedTabItem = this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as TabItem;
                if (selectedTabItem != null)
                {
                    this.SelectedContent = selectedTabItem.Content;
                    if (this.contentPresenter != null)
                        this.contentPresenter.Content = this.SelectedContent;
                }
                else
                    if (this.contentPresenter != null)
                        this.contentPresenter.Content = null;

                for (int i = 0; i < this.Items.Count; ++i)
                {
                    TabItem tabItem = this.ItemContainerGenerator.ContainerFromItem(this.Items[i]) as TabItem;
                    if (tabItem != null)
                    {
                        // A tab counts as selected by its index, or by being the selected item
                        // itself when items are their own containers.
                        if (this.SelectedIndex == i || this.SelectedItem == tabItem)
                            tabItem.IsSelected = true;
                        else
                            tabItem.IsSelected = false;
                    }
                }

                OnTabSelectionChanged(new TabEventArgs(SelectedItem, ItemContainerGenerator.ContainerFromItem(SelectedItem) as TabItem, null, this));
                this.enableSelectionChange = true;
            }
            
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Runs UpdateGridStructure in index mode for changes made from outside; changes made
        /// during an update are ignored here.
        /// </summary>
        private static void SelectedIndexChanged(DependencyObject DO, DependencyPropertyChangedEventArgs e)
        {
            TabControl tabControl = (TabControl)DO;
            if (tabControl.enableSelectionChange)
                tabControl.UpdateGridStructure(SelectionUpdateKind.Index);
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Runs UpdateGridStructure in item mode for changes made from outside; changes made during
        /// an update are ignored here.
        /// </summary>
        private static void SelectedItemChanged(DependencyObject DO, DependencyPropertyChangedEventArgs e)
        {
            TabControl tabControl = (TabControl)DO;
            if (tabControl.enableSelectionChange)
                tabControl.UpdateGridStructure(SelectionUpdateKind.Item);
        }

        public object SelectedContent
        {
            get { return GetValue(SelectedContentProperty); }
            set { SetValue(SelectedContentProperty, value); }
        }

        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        public TabAlignment TabAlignment
        {
            get { return (TabAlignment)GetValue(TabAlignmentProperty); }
            set { SetValue(TabAlignmentProperty, value); }
        }

        public TabRotation TabRotation
        {
            get { return (TabRotation)GetValue(TabRotationProperty); }
            set { SetValue(TabRotationProperty, value); }
        }
        
        public Visibility AddButtonVisibility
        {
            get { return (Visibility)GetValue(AddButtonVisibilityProperty); }
            set { SetValue(AddButtonVisibilityProperty, value); }
        }

        public Visibility RemoveButtonVisibility
        {
            get { return (Visibility)GetValue(RemoveButtonVisibilityProperty); }
            set { SetValue(RemoveButtonVisibilityProperty, value); }
        }

        public TabLayoutMode TabLayoutMode
        {
            get { return (TabLayoutMode)GetValue(TabLayoutModeProperty); }
            set { SetValue(TabLayoutModeProperty, value); }
        }

        /// <summary>
        /// Whatever mode is chosen, scrolling restarts at 0 and the tabs align Near.
        /// </summary>
        private static void TabLayoutModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TabControl).ScrollOffset = 0;

            (d as TabControl).TabAlignment = TabAlignment.Near;
        }

        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        public double ScrollStep
        {
            get { return (double)GetValue(ScrollStepProperty); }
            set { SetValue(ScrollStepProperty, value); }
        }

        public double ButtonSize
        {
            get { return (double)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }

        public Thickness ButtonMargin
        {
            get { return (Thickness)GetValue(ButtonMarginProperty); }
            set { SetValue(ButtonMarginProperty, value); }
        }

        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        public Brush ButtonOverBackground
        {
            get { return (Brush)GetValue(ButtonOverBackgroundProperty); }
            set { SetValue(ButtonOverBackgroundProperty, value); }
        }

        public Brush ButtonPressedBackground
        {
            get { return (Brush)GetValue(ButtonPressedBackgroundProperty); }
            set { SetValue(ButtonPressedBackgroundProperty, value); }
        }

        public Brush ButtonBorderBrush
        {
            get { return (Brush)GetValue(ButtonBorderBrushProperty); }
            set { SetValue(ButtonBorderBrushProperty, value); }
        }

        public Thickness ButtonBorderThickness
        {
            get { return (Thickness)GetValue(ButtonBorderThicknessProperty); }
            set { SetValue(ButtonBorderThicknessProperty, value); }
        }

        public bool EnableDragging
        {
            get { return (bool)GetValue(EnableDraggingProperty); }
            set { SetValue(EnableDraggingProperty, value); }
        }

        /// <summary>
        /// Lets other code request index-based selection for the next removal, as the remove button
        /// does.
        /// </summary>
        internal bool TabRemoveButton
        {
            get { return this.removeClick; }
            set { this.removeClick = value; }
        }

        /// <summary>
        /// When set, every later selection update clears the selection.
        /// </summary>
        internal bool IsAutoHideControl
        {
            get { return this.autoHideControl; }
            set { this.autoHideControl = value; }
        }

        #region Events

        #region Event Handlers

        /// <summary>
        /// Each raiser passes this control as the sender and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnTabMove(TabEventArgs e)
        {
            this.TabMove?.Invoke(this, e);
        }

        private void OnDragStarted(TabEventArgs e)
        {
            this.DragStarted?.Invoke(this, e);
        }

        private void OnTabClick(TabEventArgs e)
        {
            this.TabClick?.Invoke(this, e);
        }

        private void OnTabRemoveButtonClick(TabEventArgs e)
        {
            this.TabRemoveButtonClick?.Invoke(this, e);
        }

        private void OnTabAddButtonClick(TabEventArgs e)
        {
            this.TabAddButtonClick?.Invoke(this, e);
        }

        private void OnTabAdded(TabEventArgs e)
        {
            this.TabAdd?.Invoke(this, e);
        }
        
        private void OnTabLeave(TabEventArgs e)
        {
            this.TabLeave?.Invoke(this, e);
        }

        private void OnTabEnter(TabEventArgs e)
        {
            this.TabEnter?.Invoke(this, e);
        }

        private void OnDragCompleted(TabEventArgs e)
        {
            this.DragCompleted?.Invoke(this, e);
        }

        private void OnTabDown(TabEventArgs e)
        {
            this.TabDown?.Invoke(this, e);
        }

        /// <summary>
        /// Raised at the end of every UpdateGridStructure with the selected item and its container;
        /// both are null when nothing is selected.
        /// </summary>
        private void OnTabSelectionChanged(TabEventArgs e)
        {
            this.TabSelectionChanged?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// Occurs when a RemoveButton is clicked.
        /// </summary>       
        public event EventHandler<TabEventArgs> TabRemoveButtonClick;

        /// <summary>
        /// Occurs when an AddButton is clicked.
        /// </summary>        
        public event EventHandler<TabEventArgs> TabAddButtonClick;

        /// <summary>
        /// Occurs when a TabItem is moving.
        /// </summary>        
        public event EventHandler<TabEventArgs> TabMove;

        /// <summary>
        /// Occurs when dragging of an item starts.
        /// </summary>        
        public event EventHandler<TabEventArgs> DragStarted;

        /// <summary>
        /// Occurs when a dragged item is dropped.
        /// </summary>        
        public event EventHandler<TabEventArgs> DragCompleted;

        /// <summary>
        /// Occurs when TabItem is clicked.
        /// </summary>   
        public event EventHandler<TabEventArgs> TabClick;

        /// <summary>
        /// Occurs when a TabItem is added.
        /// </summary>        
        public event EventHandler<TabEventArgs> TabAdd;

        /// <summary>
        /// Occurs when a TabItem is selected.
        /// </summary>
        public event EventHandler<TabEventArgs> TabSelectionChanged;

        /// <summary>
        /// Occurs when a mouse enter a TabItem header.
        /// </summary>
        public event EventHandler<TabEventArgs> TabEnter;

        /// <summary>
        /// Occurs when a mouse leaves a TabItem header.
        /// </summary>
        public event EventHandler<TabEventArgs> TabLeave;

        /// <summary>
        /// Occurs when the a left button is pressed on a TabItem header.
        /// </summary>
        public event EventHandler<TabEventArgs> TabDown;

        #endregion
    }
}
