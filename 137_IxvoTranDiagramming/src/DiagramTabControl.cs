/*
 * A tab strip for grouping diagram pages, built on ItemsControl, in which each item is a
 * DiagramPage shown through a DiagramTabItem container. SelectedIndex, SelectedItem and
 * SelectedContent are kept in step by UpdateTabSelection, which the property callbacks and
 * item-collection changes route into and which suppresses its own re-entry through the
 * updatesEnabled flag. OnApplyTemplate looks up the named template parts, wires the navigation and
 * create buttons, and binds the tab scroll viewer's offsets to private properties.
 * UpdateTabAreaLayout then arranges those parts in the grid for the chosen dock side. Pointer
 * handlers let a tab be renamed in place or dragged, and a finished drag is reported through
 * TabMoved with source and destination indexes. A per-page record of scroll offsets and zoom, kept
 * in pageViews, is written as the viewer scrolls or the page zooms and is restored whenever the
 * selected tab changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a tab control used to group multiple Diagram instances.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramTabControl : ItemsControl
	{
		/// <summary>
		/// Initializes a new instance of the DiagramTabControl class.
		/// </summary>
		public DiagramTabControl()
		{
			// Starts true so the SelectedIndex and SelectedItem callbacks run; only
			// UpdateTabSelection clears it, and only for the duration of its own writes.
			updatesEnabled = true;
			DefaultStyleKey = typeof(DiagramTabControl);
			// The dictionary must exist before the binding and the VectorChanged subscription
			// below, because the handlers they can trigger (OnPagesChanged and TabItemsChanged)
			// read and write it.
			this.pageViews = new Dictionary<DiagramPage, PageViewState>();
			this.SetBinding(PagesProperty, new Binding() { Path = new PropertyPath("Pages"), Source = this});
			// Every change to Items reaches TabItemsChanged, both for selection fix-up and for
			// keeping pageViews in line with the current pages.
			this.Items.VectorChanged += Items_VectorChanged;
		}

		private void Items_VectorChanged(IObservableVector<object> sender, IVectorChangedEventArgs e)
		{
			// The vector event carries an unsigned index, which is cast to int. Both item lists
			// are passed as null, so TabItemsChanged takes its reconciliation path and compares
			// pageViews against the whole of Items.
			this.TabItemsChanged(e.CollectionChange, (int)e.Index, null, null);
		}

		#region SelectedIndex

		/// <summary>
		/// Gets or sets the selected tab.
		/// </summary>
		public int SelectedIndex
		{
			get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

		/// <summary>
		/// Identifies the selected item dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty =
			DependencyProperty.Register("SelectedIndex", typeof(int), typeof(DiagramTabControl),
				new PropertyMetadata(-1, OnSelectedIndexChanged));


		/// <summary>
		/// Handles changes of the SelectedIndex property.
		/// </summary>
		private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Ignored while updatesEnabled is false, that is while UpdateTabSelection is itself
			// assigning SelectedIndex and SelectedItem, so the two properties do not keep
			// re-triggering each other. The default of -1 means no tab is selected.
			if (d is DiagramTabControl tabs && tabs.updatesEnabled)
				tabs.UpdateTabSelection(TabUpdateType.SelectedIndex);
		}

		#endregion

		#region SelectedItem

		/// <summary>
		/// Gets or sets the selected tab item.
		/// </summary>
		public object SelectedItem
		{
			get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

		/// <summary>
		/// Identifies the SelectedItem dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(DiagramTabControl),
				new PropertyMetadata(null, OnSelectedItemChanged));


		/// <summary>
		/// Handles changes of the SelectedItem property.
		/// </summary>
		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The same guard applies here. When the change starts from the item,
			// UpdateTabSelection derives SelectedIndex from Items.IndexOf, or clears both
			// properties if the item is not in Items.
			if (d is DiagramTabControl tabs && tabs.updatesEnabled)
				tabs.UpdateTabSelection(TabUpdateType.SelectedItem);
		}

		#endregion

        #region SelectedContent

        /// <summary>
        /// Gets or sets the selected tab content.
        /// </summary>
        public object SelectedContent
        {
            // No change callback is attached. UpdateTabSelection sets this to the selected item,
            // and OnScrollOffsetChanged reads it to decide which page's view state receives the
            // viewer offsets.
            get => GetValue(SelectedContentProperty);
            set => SetValue(SelectedContentProperty, value);
        }

        /// <summary>
        /// Identifies the SelectedContent dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty =
            DependencyProperty.Register("SelectedContent", typeof(object), typeof(DiagramTabControl),
                new PropertyMetadata(null));

        #endregion

        #region Tab strip placement

        /// <summary>
        /// Gets or sets the placement of the tab strip.
        /// </summary>
        public Dock TabStripPlacement
		{
			get => (Dock)GetValue(TabStripPlacementProperty);
            set => SetValue(TabStripPlacementProperty, value);
        }

		/// <summary>
		/// Identifies the TabStripPlacement dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripPlacementProperty =
			DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeof(DiagramTabControl),
				new PropertyMetadata(Dock.Top, OnTabPlacementChanged));


		/// <summary>
		/// Handles changes of the TabStripPlacement property.
		/// </summary>
		private static void OnTabPlacementChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			// UpdateTabAreaLayout moves the template parts to the new dock side. Before the
			// template has been applied, it finds no parts and returns without doing anything.
			if (e.OldValue == e.NewValue)
				return;
			(source as DiagramTabControl).UpdateTabAreaLayout();
		}

		#endregion

		#region TabAlignment

		/// <summary>
		/// Gets or sets the alignment of the tab items.
		/// </summary>
		public TabAlignment TabAlignment
		{
			get => (TabAlignment)GetValue(TabAlignmentProperty);
            set => SetValue(TabAlignmentProperty, value);
        }

		/// <summary>
		/// Identifies the TabAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty TabAlignmentProperty =
			DependencyProperty.Register("TabAlignment", typeof(TabAlignment), typeof(DiagramTabControl),
				new PropertyMetadata(TabAlignment.Near));

        #endregion

        #region TabRotation

        /// <summary>
        /// Gets or sets the rotation of the tab text.
        /// </summary>
        public TabRotation TabRotation
        {
            get => (TabRotation)GetValue(TabRotationProperty);
            set => SetValue(TabRotationProperty, value);
        }

        /// <summary>
        /// Identifies the TabRotation dependency property.
        /// </summary>
        public static readonly DependencyProperty TabRotationProperty =
            DependencyProperty.Register("TabRotation", typeof(TabRotation), typeof(DiagramTabControl),
                new PropertyMetadata(TabRotation.None));

        #endregion

        #region TabLayoutMode

        /// <summary>
        /// Gets or sets the layout mode of the tab items.
        /// </summary>
        public TabLayoutMode TabLayoutMode
		{
			// In Shrink mode the navigation buttons change SelectedIndex; in any other mode they
			// animate ScrollOffset. Changing the mode resets ScrollOffset to 0 and TabAlignment to
			// Near.
			get => (TabLayoutMode)GetValue(TabLayoutModeProperty);
            set => SetValue(TabLayoutModeProperty, value);
        }

		/// <summary>
		/// Identifies the TabLayoutMode dependency property.
		/// </summary>
		public static readonly DependencyProperty TabLayoutModeProperty =
			DependencyProperty.Register("TabLayoutMode", typeof(TabLayoutMode), typeof(DiagramTabControl),
				new PropertyMetadata(TabLayoutMode.Wrap, OnTabLayoutModeChanged));


		/// <summary>
		/// Handles changes in the TabLayoutMode property.
		/// </summary>
		private static void OnTabLayoutModeChanged(DependencyObject e, DependencyPropertyChangedEventArgs l)
		{
			(e as DiagramTabControl).ScrollOffset = 0.0;
			(e as DiagramTabControl).TabAlignment = TabAlignment.Near;
		}

		#endregion

		#region ScrollOffset

		/// <summary>
		/// Gets or sets the scroll offsets of the tab items.
		/// </summary>
		public double ScrollOffset
		{
			// The navigation handlers animate this value over 200 ms. It is reset to 0 whenever
			// TabLayoutMode changes.
			get => (double)GetValue(ScrollOffsetProperty);
			set => SetValue(ScrollOffsetProperty, value);
		}

		/// <summary>
		/// Identifies the ScrollOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollOffsetProperty =
			DependencyProperty.Register("ScrollOffset", typeof(double), typeof(DiagramTabControl),
				new PropertyMetadata(0.0));

		#endregion

		#region ScrollStep

		/// <summary>
		/// Gets or sets the step used to scroll tab items.
		/// </summary>
		public double ScrollStep
		{
			// The distance of one scroll step in non-Shrink modes. With the default of 50 and an
			// offset of 0, OnNavigateLast animates the offset to 50 and OnNavigateNext animates it
			// to -50.
			get => (double)GetValue(ScrollStepProperty);
			set => SetValue(ScrollStepProperty, value);
		}

		/// <summary>
		/// Identifies the ScrollStep dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollStepProperty =
			DependencyProperty.Register("ScrollStep", typeof(double), typeof(DiagramTabControl),
				new PropertyMetadata(50d));

		#endregion

		#region AllowReorder

		/// <summary>
		/// Gets or sets whether tabs may be reordered by the end user.
		/// </summary>
		public bool AllowReorder
		{
			// Read in two places: when a tab is pressed, to decide whether to record draggedTab,
			// and in UpdateTabDrag, before a drag is allowed to start.
			get => (bool)GetValue(AllowReorderProperty);
            set => SetValue(AllowReorderProperty, value);
        }

		/// <summary>
		/// Identifies the AllowReorder dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowReorderProperty =
			DependencyProperty.Register("AllowReorder", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(true));

		#endregion

		#region ShowCreateNewTab

		/// <summary>
		/// Gets or sets whether to display the 'Create New Tab' button.
		/// </summary>
		public bool ShowCreateNewTab
		{
			get => (bool)GetValue(ShowCreateNewTabProperty);
            set => SetValue(ShowCreateNewTabProperty, value);
        }

		/// <summary>
		/// Identifies the ShowCreateNewTab dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowCreateNewTabProperty =
			DependencyProperty.Register("ShowCreateNewTab", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(true));

		#endregion

		#region ShowNavigationButtons

		/// <summary>
		/// Gets or sets whether to display the tab navigation buttons.
		/// </summary>
		public bool ShowNavigationButtons
		{
			get => (bool)GetValue(ShowNavigationButtonsProperty);
            set => SetValue(ShowNavigationButtonsProperty, value);
        }

		/// <summary>
		/// Identifies the ShowNavigationButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty =
			DependencyProperty.Register("ShowNavigationButtons", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(true));

		#endregion

		#region ShowTabs

		/// <summary>
		/// Gets or sets whether to display the tab items.
		/// </summary>
		public bool ShowTabs
		{
			// The change callback runs UpdateTabVisualStates, which either collapses the tabs area
			// to zero size or restores it to automatic sizing.
			get => (bool)GetValue(ShowTabsProperty);
            set => SetValue(ShowTabsProperty, value);
        }

		/// <summary>
		/// Identifies the ShowTabs dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTabsProperty =
			DependencyProperty.Register("ShowTabs", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(true, OnShowTabsChanged));


		/// <summary>
		/// Handles changes of the ShowTabs property.
		/// </summary>
		static void OnShowTabsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as DiagramTabControl).UpdateTabVisualStates();
		}

		#endregion

		#region ShowAddButtons

		/// <summary>
		/// Gets or sets whether to show buttons used add new pages to the control.
		/// </summary>
		/// <remarks>
		/// This property has effect only if ShowCreateNewTab is set to false.
		/// </remarks>
		public bool ShowAddButtons
		{
			get => (bool)GetValue(ShowAddButtonsProperty);
            set => SetValue(ShowAddButtonsProperty, value);
        }

		/// <summary>
		/// Identifies the ShowAddButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowAddButtonsProperty =
			DependencyProperty.Register("ShowAddButtons", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(false));

        #endregion

        #region ShowCloseButtons

        /// <summary>
        /// Gets or sets whether to show buttons used to close pages.
        /// </summary>
        public bool ShowCloseButtons
        {
            get => (bool)GetValue(ShowCloseButtonsProperty);
            set => SetValue(ShowCloseButtonsProperty, value);
        }

        /// <summary>
        /// Identifies the ShowCloseButtons dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonsProperty =
            DependencyProperty.Register("ShowCloseButtons", typeof(bool), typeof(DiagramTabControl),
                new PropertyMetadata(false));

        #endregion

        #region Horizontal and Vertical Offsets

        /// <summary>
        /// Bound in OnApplyTemplate to the tab scroll viewer's HorizontalOffset. Each scroll of the
        /// viewer therefore arrives in OnHorizontalOffsetChanged and is recorded in the selected
        /// page's view state.
        /// </summary>
        private double HorizontalOffset
		{
			get => (double)GetValue(HorizontalOffsetProperty);
			set => SetValue(HorizontalOffsetProperty, value);
		}

		private static readonly DependencyProperty HorizontalOffsetProperty =
			DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(DiagramTabControl),
				new PropertyMetadata(0.0, OnHorizontalOffsetChanged));


		/// <summary>
		/// Passing true tells OnScrollOffsetChanged to store the value as ScrollX.
		/// </summary>
		private static void OnHorizontalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			(target as DiagramTabControl).OnScrollOffsetChanged(true, (double)e.NewValue);
		}


		/// <summary>
		/// The vertical counterpart of HorizontalOffset, bound to the viewer's VerticalOffset.
		/// </summary>
		private double VerticalOffset
		{
			get => (double)GetValue(VerticalOffsetProperty);
			set => SetValue(VerticalOffsetProperty, value);
		}

		private static readonly DependencyProperty VerticalOffsetProperty =
			DependencyProperty.Register("VerticalOffset", typeof(double), typeof(DiagramTabControl),
				new PropertyMetadata(0.0, OnVerticalOffsetChanged));


		/// <summary>
		/// Passing false tells OnScrollOffsetChanged to store the value as ScrollY.
		/// </summary>
		private static void OnVerticalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			(target as DiagramTabControl).OnScrollOffsetChanged(false, (double)e.NewValue);
		}

		#endregion

		#region Binding Items

		/// <summary>
		/// The constructor binds this to the path "Pages" on the control itself. Each new value is
		/// passed to OnPagesChanged, which registers and unregisters the pages in both the old and
		/// new lists.
		/// </summary>
		private IEnumerable Pages
		{
			get => (IEnumerable)GetValue(PagesProperty);
            set => SetValue(PagesProperty, value);
        }

		private static readonly DependencyProperty PagesProperty =
			DependencyProperty.Register("Pages", typeof(IEnumerable), typeof(DiagramTabControl),
				new PropertyMetadata(null, OnPagesChanged));


		/// <summary>
		/// OnPagesChanged enumerates both lists with DiagramPage as the element type, so any
		/// element of another type throws InvalidCastException inside the foreach.
		/// </summary>
		private static void OnPagesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as DiagramTabControl).OnPagesChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable);
		}

		#endregion

		#region AllowRenamePages

		/// <summary>
		/// Gets or sets whether pages may be renamed by the end-user by in-place editing.
		/// </summary>
		public bool AllowRenamePages
		{
			// Checked when a tab is pressed: the title editor opens only when the press lands on
			// the selected tab and that same tab was also the one pressed last.
			get => (bool)GetValue(AllowRenamePagesProperty);
            set => SetValue(AllowRenamePagesProperty, value);
        }

		/// <summary>
		/// Identifies the AllowRenamePages dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowRenamePagesProperty =
			DependencyProperty.Register("AllowRenamePages", typeof(bool), typeof(DiagramTabControl),
				new PropertyMetadata(false));

		#endregion

		#region Events

		/// <summary>
		/// Each event is raised through a matching On method that checks for subscribers first.
		/// </summary>
		internal event EventHandler<TabEventArgs> TabSelected;
		internal event EventHandler<TabEventArgs> TabClosed;
		internal event EventHandler TabAdded;
		internal event EventHandler<TabMovedEventArgs> TabMoved;
		internal event EventHandler<TabEventArgs> SelectedTabChanged;
		internal event EventHandler TabsCloseButtonClicked;
		/// <summary>
		/// Raised only when a committed title differs from the page's previous title.
		/// </summary>
		internal event EventHandler<PageRenamedEventArgs> PageRenamed;

		#endregion

		#region Template Support

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Every part is fetched with as, so a part that is missing or of the wrong type leaves
			// its field null. The unbounded-size path of MeasureOverride and the drag code use
			// tabsArea, pageArea and tabTitlePopup without checking for null, and
			// UpdateTabAreaLayout does the same with the create-new-tab panel and button.
			tabsArea = GetTemplateChild("PART_TabsArea") as FrameworkElement;
			pageArea = GetTemplateChild("PART_PageArea") as FrameworkElement;
			tabStripPanel = GetTemplateChild("PART_TabsStrip") as StackPanel;
			navTabsPrev = GetTemplateChild("PART_NavTabsPrev") as ButtonBase;
			navTabsNext = GetTemplateChild("PART_NavTabsNext") as ButtonBase;
			navTabsLast = GetTemplateChild("PART_NavTabsLast") as ButtonBase;
			navTabsFirst = GetTemplateChild("PART_NavTabsFirst") as ButtonBase;
			txtVert = GetTemplateChild("PART_RightTitle") as TextBlock;
			txtHor = GetTemplateChild("PART_TopTitle") as TextBlock;
			txtHorBottom = GetTemplateChild("PART_BottomTitle") as TextBlock;
			txtVertLeft = GetTemplateChild("PART_LeftTitle") as TextBlock;
			createNewTabButton = GetTemplateChild("PART_CreateNewTab") as ButtonBase;
			createNewTabPanel = GetTemplateChild("PART_CreateNewTabPanel") as FrameworkElement;
			tabTitlePopup = GetTemplateChild("PART_PopupTitle") as Popup;
			scrollViewer = GetTemplateChild("PART_TabScroll") as ScrollViewer;

			// The buttons map to handlers as follows. PART_NavTabsPrev runs OnNavigateTabs, which
			// selects index 0 or scrolls to 0. PART_NavTabsNext runs OnNavigateLast, which selects
			// the previous index or adds ScrollStep. PART_NavTabsLast runs OnNavigateNext, which
			// selects the next index or subtracts ScrollStep. PART_NavTabsFirst runs
			// OnNavigateFirst, which selects the last index or scrolls to the negative extent of
			// the create-new-tab panel.
			if (navTabsPrev != null)
				navTabsPrev.Click += (s, e) => OnNavigateTabs(s, e);
			if (navTabsNext != null)
				navTabsNext.Click += (s, e) => OnNavigateLast(s, e);
			if (navTabsLast != null)
				navTabsLast.Click += (s, e) => OnNavigateNext(s, e);
			if (navTabsFirst != null)
				navTabsFirst.Click += (s, e) => OnNavigateFirst(s, e);
			// The create button raises TabsCloseButtonClicked through OnCreateNewTab.
			if (createNewTabButton != null)
				createNewTabButton.Click += (s, e) => OnCreateNewTab(s, e);

			// The popup follows the pointer during a drag. Making it not hit-testable keeps it
			// from becoming the target of the pointer events beneath it.
			if (tabTitlePopup != null)
				tabTitlePopup.IsHitTestVisible = false;

			if (scrollViewer != null)
			{
				// Both bindings use the default one-way mode, so offsets flow from the viewer into
				// the private properties and on into OnScrollOffsetChanged.
				SetBinding(HorizontalOffsetProperty,
					new Binding() { Path = new PropertyPath("HorizontalOffset"), Source = scrollViewer });
				SetBinding(VerticalOffsetProperty,
					new Binding() { Path = new PropertyPath("VerticalOffset"), Source = scrollViewer });
			}

			// The template parts now exist, so any ShowTabs or TabStripPlacement values set before
			// the template was applied are put into effect here.
			UpdateTabVisualStates();
			UpdateTabAreaLayout();
		}

		/// <summary>
		/// Measures the tab and page areas when the available size is unbounded.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Only used when at least one dimension is unbounded. Both area sizes are summed in
			// both dimensions, so a 200×30 tabs area and a 400×300 page area give 600×330.
			if (availableSize.Height == double.PositiveInfinity ||
				availableSize.Width == double.PositiveInfinity)
			{
				Size size = new Size(0, 0);
				tabsArea.Measure(availableSize);
				size.Width += tabsArea.DesiredSize.Width;
				size.Height += tabsArea.DesiredSize.Height;
				pageArea.Measure(availableSize);
				size.Width += pageArea.DesiredSize.Width;
				size.Height += pageArea.DesiredSize.Height;
				return size;
			}

			return base.MeasureOverride(availableSize);
		}

		/// <summary>
		/// In Shrink mode this selects the first tab. Otherwise it animates ScrollOffset from its
		/// current value back to 0.
		/// </summary>
		private void OnNavigateTabs(object sender, RoutedEventArgs e)
		{
			if (TabLayoutMode == TabLayoutMode.Shrink)
				SelectedIndex = 0;
			else
			{
				// EnableDependentAnimation is required for an animation that targets a custom
				// double property like ScrollOffset; without it the animation does not run.
				DoubleAnimation animation = new DoubleAnimation()
				{
					Duration = new Duration(TimeSpan.FromMilliseconds(200)),
					From = ScrollOffset,
					To = 0.0,
					EnableDependentAnimation = true
				};

				Storyboard storyboard = new Storyboard()
				{
					Children = { animation }
				};

				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, "ScrollOffset");
				storyboard.Begin();
			}
		}

		/// <summary>
		/// In Shrink mode this selects the previous tab, clamped at 0, so index 0 stays 0 and an
		/// index of -1 becomes 0. Otherwise it animates ScrollOffset up by ScrollStep.
		/// </summary>
		private void OnNavigateLast(object sender, RoutedEventArgs e)
		{
			if (TabLayoutMode == TabLayoutMode.Shrink)
				SelectedIndex = Math.Max(0, SelectedIndex - 1);
			else
			{
				DoubleAnimation animation = new DoubleAnimation()
				{
					Duration = new Duration(TimeSpan.FromMilliseconds(200)),
					From = ScrollOffset,
					To = ScrollOffset + ScrollStep,
					EnableDependentAnimation = true
				};

				Storyboard storyboard = new Storyboard()
				{
					Children = { animation }
				};

				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, "ScrollOffset");
				storyboard.Begin();
			}
		}

		/// <summary>
		/// In Shrink mode this selects the next tab, clamped at Items.Count - 1; with 3 items,
		/// index 2 stays 2, and with no items the result is -1. Otherwise it animates ScrollOffset
		/// down by ScrollStep.
		/// </summary>
		private void OnNavigateNext(object sender, RoutedEventArgs e)
		{
			if (TabLayoutMode == TabLayoutMode.Shrink)
				SelectedIndex = Math.Min(Items.Count - 1, SelectedIndex + 1);
			else
			{
				DoubleAnimation animation = new DoubleAnimation()
				{
					Duration = new Duration(TimeSpan.FromMilliseconds(200)),
					From = ScrollOffset,
					To = ScrollOffset - ScrollStep,
					EnableDependentAnimation = true
				};

				Storyboard storyboard = new Storyboard()
				{
					Children = { animation }
				};

				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, "ScrollOffset");
				storyboard.Begin();
			}
		}

		/// <summary>
		/// In Shrink mode this selects the last tab, or -1 when there are no items. Otherwise it
		/// animates ScrollOffset to minus the create-new-tab panel's desired width for top and
		/// bottom strips, or minus its desired height for side strips. This path needs that panel
		/// to be present.
		/// </summary>
		private void OnNavigateFirst(object sender, RoutedEventArgs e)
		{
			if (TabLayoutMode == TabLayoutMode.Shrink)
				SelectedIndex = Items.Count - 1;
			else
			{
				DoubleAnimation animation = new DoubleAnimation()
				{
					Duration = new Duration(TimeSpan.FromMilliseconds(200)),
					From = ScrollOffset,
					To = TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom ?
						-createNewTabPanel.DesiredSize.Width : -createNewTabPanel.DesiredSize.Height,
					EnableDependentAnimation = true
				};

				Storyboard storyboard = new Storyboard()
				{
					Children = { animation }
				};

				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, "ScrollOffset");
				storyboard.Begin();
			}
		}

		/// <summary>
		/// Raises TabsCloseButtonClicked with EventArgs.Empty.
		/// </summary>
		private void OnCreateNewTab(object sender, RoutedEventArgs e)
		{
			OnTabsCloseButtonClicked(EventArgs.Empty);
		}

		#endregion

		#region Item Management

		/// <summary>
		/// Determines whether the specified item is its own container.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// DiagramTabItem instances are used as their own containers. Any other item is wrapped
			// in a new DiagramTabItem by GetContainerForItemOverride.
			return item is DiagramTabItem;
		}


		/// <summary>
		/// Returns the container for the item.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new DiagramTabItem();
		}

		/// <summary>
		/// Forwards the tab container to TabSelected.
		/// </summary>
		private void OnTabItemSelected(object sender, EventArgs e)
		{
			OnTabSelected(new TabEventArgs(sender as DiagramTabItem));
		}

		private void OnTabItemClosed(object sender, EventArgs e)
		{
			// closingSelectedTab holds whether the closed tab's item is the current SelectedItem
			// only while the TabClosed handlers run, and is cleared straight afterwards.
			object item = ItemFromContainer(sender as DiagramTabItem);
			closingSelectedTab = item == SelectedItem;
			OnTabClosed(new TabEventArgs(sender as DiagramTabItem));
			closingSelectedTab = false;
		}

		/// <summary>
		/// Selecting by container index goes through OnSelectedIndexChanged and UpdateTabSelection.
		/// The assignment is skipped while a selection update is already in progress.
		/// </summary>
		private void OnTabItemActivated(object sender, EventArgs e)
		{
			if (updatesEnabled)
				SelectedIndex = IndexFromContainer(sender as DependencyObject);
		}

		#endregion

		#region In-Place Title Editing

		/// <summary>
		/// Requires the tab's Content to be a DiagramPage. A commit writes the editor text to the
		/// page title and raises PageRenamed only if the text changed. Both a commit and a cancel
		/// clear the text selection and hide the editor.
		/// </summary>
		private void HandleTextBoxLostFocus(DiagramTabItem item, bool commit)
		{
			string oldTitle = (item.Content as DiagramPage).Title;

			string currentTitle = item.titleEditor.Text;

			if (commit)
			{
				(item.Content as DiagramPage).Title = currentTitle;

				if (currentTitle != oldTitle)
					OnPageRenamed(new PageRenamedEventArgs(item.Content as DiagramPage, oldTitle, currentTitle));
			}

			// Clears the selection that SelectAll made when the editor was opened.
			item.titleEditor.Select(0, 0);

			item.titleEditor.Visibility = Visibility.Collapsed;
		}

		private void OnDiagramTabItemPointerPressed(object sender, PointerRoutedEventArgs e)
        {
			DiagramTabItem tabItem = sender as DiagramTabItem;
			PointerPoint pp = e.GetCurrentPoint(tabItem);

			// The position is taken relative to the tab and checked against its DesiredSize, with
			// both edges included.
			if (pp.Position.X >= 0 && pp.Position.X <= tabItem.DesiredSize.Width &&
				pp.Position.Y >= 0 && pp.Position.Y <= tabItem.DesiredSize.Height)
			{
				// Check for edit first
				if (AllowRenamePages && tabItem.IsSelected && pageToEdit == tabItem)
				{
					// A press while the editor is already visible leaves its text and caret alone.
					if (tabItem.titleEditor.Visibility == Visibility.Visible)
						return;

					tabItem.titleEditor.Visibility = Visibility.Visible;
					tabItem.titleEditor.Text = (tabItem.Content as DiagramPage).Title;

					tabItem.titleEditor.Focus(FocusState.Programmatic);
					tabItem.titleEditor.SelectAll();

					// A null Tag marks an edit that has not been cancelled. Escape sets the Tag to
					// "cancel", so the LostFocus that follows collapsing the editor does not
					// commit the text.
					tabItem.Tag = null;

					// Loss of focus commits the edit unless Escape has already cancelled it.
					tabItem.titleEditor.LostFocus += (ss, se) =>
					{
						if (tabItem.Tag == null)
							HandleTextBoxLostFocus(tabItem, true);
					};

					// Enter commits the edit. Escape marks it cancelled first and then closes the
					// editor without writing the title.
					tabItem.titleEditor.KeyDown += (s, k) =>
					{
						if (k.Key == Windows.System.VirtualKey.Enter)
							HandleTextBoxLostFocus(tabItem, true);
						if (k.Key == Windows.System.VirtualKey.Escape)
						{
							tabItem.Tag = "cancel";
							HandleTextBoxLostFocus(tabItem, false);
						}
					};
				}
				else if (AllowReorder)
				{
					// This only records the candidate tab. The drag itself starts in UpdateTabDrag
					// once the pointer has moved 7 px.
					draggedTab = tabItem;
				}

				// Updated on every press inside the tab bounds, so a first press on the selected
				// tab arms rename mode and a second press opens the editor.
				pageToEdit = tabItem;
			}
		}

		#endregion

		#region Tab Reorder

		/// <summary>
		/// Records the press and its position in control coordinates. UpdateTabDrag measures the 7
		/// px drag threshold against this position.
		/// </summary>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			base.OnPointerPressed(e);
			isPointerPressed = true;
			draggedPosition = e.GetCurrentPoint(this).Position;
		}

		protected override void OnPointerMoved(PointerRoutedEventArgs e)
		{
			base.OnPointerMoved(e);
			UpdateTabDrag(e);
		}

		protected override void OnPointerReleased(PointerRoutedEventArgs e)
		{
			base.OnPointerReleased(e);
			// The flag is cleared before EndTabDrag, which reads the popup state and draggedTab,
			// and pointer capture is released afterwards.
			isPointerPressed = false;
			EndTabDrag(e);
			ReleasePointerCapture(e.Pointer);
		}

		/// <summary>
		/// Works in two phases: once the popup is open, it moves the popup with the pointer and
		/// marks drop targets; before that, it checks whether a drag should start.
		/// </summary>
		private void UpdateTabDrag(PointerRoutedEventArgs e)
		{
			PointerPoint pp = e.GetCurrentPoint(this);

			// Moves made with no button pressed are ignored.
			if (!isPointerPressed)
				return;

			if (tabTitlePopup.IsOpen)
			{
				// The offset is 0 for the selected tab and 2 otherwise, so for an unselected tab a
				// pointer at (100, 20) puts the popup at (98, 18).
				int popupOffset = draggedTab.IsSelected ? 0 : 2;
				tabTitlePopup.HorizontalOffset = pp.Position.X - popupOffset;
				tabTitlePopup.VerticalOffset = pp.Position.Y - popupOffset;

				// A realized container is marked as the drop target only while the pointer lies
				// inside its DesiredSize. Items without a realized container are skipped.
				for (int i = 0; i < Items.Count; ++i)
				{
					DiagramTabItem item = ContainerFromItem(Items[i]) as DiagramTabItem;

					if (item == null)
						continue;

					PointerPoint pos = e.GetCurrentPoint(item);

					item.IsDropTarget =
						pos.Position.Y >= 0 && pos.Position.Y < item.DesiredSize.Height &&
						pos.Position.X >= 0 && pos.Position.X < item.DesiredSize.Width;
				}

				return;
			}

			// A drag starts once the pointer moves at least 7 px in either axis. From (10, 10), a
			// move to (17, 10) starts the drag, but a move to (16, 15) does not. It also needs a
			// tab recorded by the press, AllowReorder, and no drag already under way.
			if (draggedTab != null && (Math.Abs(pp.Position.X - draggedPosition.X) >= 7 ||
				Math.Abs(pp.Position.Y - draggedPosition.Y) >= 7) &&
				AllowReorder && !isReordering)
			{
				isReordering = true;
                // The pointer is captured on both the tab and the control so that later moves and
                // the release keep arriving here.
                draggedTab.CapturePointer(e.Pointer);
				CapturePointer(e.Pointer);

                // The tab's Content must be a DiagramPage, whose Title becomes the popup text. A
                // new Border and TextBlock are built at the start of each drag.
                TextBlock tooltip = new TextBlock()
				{
					Text = (draggedTab.Content as DiagramPage).Title,
					Foreground = Brushes.Black
				};

				Border border = new Border
				{
					Background = new SolidColorBrush(Windows.UI.Color.FromArgb(0xff, 0xf9, 0xf9, 0xf9)),
					Padding = new Windows.UI.Xaml.Thickness(2),
					BorderBrush = new SolidColorBrush(Windows.UI.Color.FromArgb(0xff, 120, 144, 164)),
					BorderThickness = new Windows.UI.Xaml.Thickness(1),
					Child = tooltip
				};

				tabTitlePopup.Child = border;
				tabTitlePopup.IsOpen = true;

				int offset = draggedTab.IsSelected ? 0 : 2;
				tabTitlePopup.HorizontalOffset = pp.Position.X - offset;

				tabTitlePopup.VerticalOffset = pp.Position.Y - offset;
			}
		}

		/// <summary>
		/// When a drag is in progress, this finds the destination index, clears every drop-target
		/// mark, closes the popup and raises TabMoved. The items are not moved here; TabMoved only
		/// reports the source and destination positions.
		/// </summary>
		internal void EndTabDrag(PointerRoutedEventArgs e)
		{
			// Reorder items
			if (tabTitlePopup.IsOpen)
			{
				// Stays -1 when the release is over no tab, and handlers receive that -1 as is. A
				// release in the second half of the tab at index 2 gives 3.
				int destPosition = -1;
				for (int i = 0; i < Items.Count; ++i)
				{
					DiagramTabItem tabItem = ContainerFromItem(Items[i]) as DiagramTabItem;

					if (tabItem != null)
					{
						Point position = e.GetCurrentPoint(tabItem).Position;

						bool inFirstHalf, inSecondHalf;
						HitTest(tabItem, position, out inFirstHalf, out inSecondHalf);

						if (inFirstHalf)
							destPosition = i;
						else if (inSecondHalf)
							destPosition = i + 1;

						tabItem.IsDropTarget = false;
					}
				}

				(tabTitlePopup.Child as Border).Child = null;
				// The popup content is detached before the popup closes; the next drag builds new
				// content.
				tabTitlePopup.Child = null;
				tabTitlePopup.IsOpen = false;

				// The source index is read while the tab is still at its original position.
				int srcPosition = IndexFromContainer(draggedTab);
				OnTabMoved(new TabMovedEventArgs(draggedTab, srcPosition, destPosition));
			}

			// Reset on every release, so a press and release without any movement also clears
			// draggedTab.
			draggedTab = null;
			isReordering = false;
			ReleasePointerCapture(e.Pointer);
		}

		/// <summary>
		/// Uses ActualWidth and ActualHeight. A point outside the tab leaves both flags false.
		/// Otherwise the tab is split in half along the strip direction, with rotation taken into
		/// account. For an unrotated top strip and a 100 px wide tab, X = 30 falls in the first
		/// half and X = 50 in the second.
		/// </summary>
		private void HitTest(DiagramTabItem item, Point pos, out bool inFirstHalf, out bool inSecondHalf)
		{
			double width = item.ActualWidth;
			double height = item.ActualHeight;

			inFirstHalf = false;
			inSecondHalf = false;

			if (pos.X < 0 || pos.X >= width || pos.Y < 0 || pos.Y >= height)
				return;

			if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
			{
				if (TabRotation == TabRotation.None)
				{
					inFirstHalf = pos.X >= 0 && pos.X < width / 2;
					inSecondHalf = pos.X >= width / 2 && pos.X < width;
				}
				else if (TabRotation == TabRotation.Counterclockwise)
				{
					inFirstHalf = pos.Y >= 0 && pos.Y < height / 2;
					inSecondHalf = pos.Y >= height / 2 && pos.Y < height;
				}
				else if (TabRotation == TabRotation.Clockwise)
				{
					inFirstHalf = pos.Y >= height / 2 && pos.Y < height;
					inSecondHalf = pos.Y >= 0 && pos.Y < height / 2;
				}
			}
			else
			{
				if (TabRotation == TabRotation.None)
				{
					inFirstHalf = pos.Y >= 0 && pos.Y < height / 2;
					inSecondHalf = pos.Y >= height / 2 && pos.Y < height;
				}
				else if (TabRotation == TabRotation.Counterclockwise)
				{
					inFirstHalf = pos.X >= width / 2 && pos.X < width;
					inSecondHalf = pos.X >= 0 && pos.X < width / 2;
				}
				else if (TabRotation == TabRotation.Clockwise)
				{
					inFirstHalf = pos.X >= 0 && pos.X < width / 2;
					inSecondHalf = pos.X >= width / 2 && pos.X < width;
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Does nothing until the tabs area, strip panel and all four title text blocks exist. The
		/// create-new-tab panel and button are then used without a null check.
		/// </summary>
		private void UpdateTabAreaLayout()
		{
			if (tabsArea == null)
				return;

			if (tabStripPanel == null ||
				txtHor == null || txtHorBottom == null ||
				txtVert == null || txtVertLeft == null)
				return;

			// A single 90° rotation about (10, 10), assigned to several title blocks when the
			// strip is on a side.
			RotateTransform rotate = new RotateTransform() { Angle = 90, CenterX = 10, CenterY = 10};

			// On the left, the tabs area goes to column 0, row 1, with a vertical strip aligned to
			// the top left.
			if (TabStripPlacement == Dock.Left)
			{
				Grid.SetColumn(tabsArea, 0);
				Grid.SetRow(tabsArea, 1);

				Grid.SetColumn(tabStripPanel, 1);
				Grid.SetRow(tabStripPanel, 0);
				tabStripPanel.Orientation = Windows.UI.Xaml.Controls.Orientation.Vertical;
				tabStripPanel.VerticalAlignment = VerticalAlignment.Top;
				tabStripPanel.HorizontalAlignment = HorizontalAlignment.Left;

				txtHorBottom.RenderTransform = rotate;
				txtHor.RenderTransform = new RotateTransform()
				{
					Angle = -90,
					CenterX = 10,
					CenterY = 10
				};
				txtVert.RenderTransform = rotate;
				txtVertLeft.RenderTransform = rotate;

				Grid.SetRow(createNewTabPanel, 1);
				Grid.SetColumn(createNewTabPanel, 0);
				createNewTabButton.HorizontalAlignment = HorizontalAlignment.Left;
				createNewTabButton.VerticalAlignment = VerticalAlignment.Top;
			}
			else if (TabStripPlacement == Dock.Top)
			{
				// On the top, the tabs area goes to column 1, row 0, with a horizontal strip;
				// every title block except txtHor loses its rotation, and txtHor is turned 180°.
				Grid.SetColumn(tabsArea, 1);
				Grid.SetRow(tabsArea, 0);

				Grid.SetColumn(tabStripPanel, 0);
				Grid.SetRow(tabStripPanel, 1);
				tabStripPanel.Orientation = Windows.UI.Xaml.Controls.Orientation.Horizontal;
				tabStripPanel.VerticalAlignment = VerticalAlignment.Top;
				tabStripPanel.HorizontalAlignment = HorizontalAlignment.Left;

				txtHorBottom.RenderTransform = null;
				txtHor.RenderTransform = new RotateTransform()
				{
					Angle = 180,
					CenterX = 10,
					CenterY = 10
				};
				txtVert.RenderTransform = null;
				txtVertLeft.RenderTransform = null;

				Grid.SetRow(createNewTabPanel, 0);
				Grid.SetColumn(createNewTabPanel, 1);
				createNewTabButton.HorizontalAlignment = HorizontalAlignment.Left;
				createNewTabButton.VerticalAlignment = VerticalAlignment.Top;
			}
			else if (TabStripPlacement == Dock.Right)
			{
				// On the right, the tabs area goes to column 2, row 1, and the vertical strip and
				// create button are right-aligned.
				Grid.SetColumn(tabsArea, 2);
				Grid.SetRow(tabsArea, 1);

				Grid.SetColumn(tabStripPanel, 1);
				Grid.SetRow(tabStripPanel, 0);
				tabStripPanel.Orientation = Windows.UI.Xaml.Controls.Orientation.Vertical;
				tabStripPanel.VerticalAlignment = VerticalAlignment.Top;
				tabStripPanel.HorizontalAlignment = HorizontalAlignment.Right;

				txtHorBottom.RenderTransform = rotate;
				txtHor.RenderTransform = new RotateTransform()
				{
					Angle = -90,
					CenterX = 10,
					CenterY = 10
				};
				txtVert.RenderTransform = rotate;
				txtVertLeft.RenderTransform = rotate;

				Grid.SetRow(createNewTabPanel, 1);
				Grid.SetColumn(createNewTabPanel, 0);
				createNewTabButton.HorizontalAlignment = HorizontalAlignment.Right;
				createNewTabButton.VerticalAlignment = VerticalAlignment.Top;
			}
			else if (TabStripPlacement == Dock.Bottom)
			{
				// On the bottom, the tabs area goes to column 1, row 2, and the strip and create
				// button are aligned to the bottom.
				Grid.SetColumn(tabsArea, 1);
				Grid.SetRow(tabsArea, 2);

				Grid.SetColumn(tabStripPanel, 0);
				Grid.SetRow(tabStripPanel, 1);
				tabStripPanel.Orientation = Windows.UI.Xaml.Controls.Orientation.Horizontal;
				tabStripPanel.VerticalAlignment = VerticalAlignment.Bottom;
				tabStripPanel.HorizontalAlignment = HorizontalAlignment.Left;

				txtHorBottom.RenderTransform = null;
				txtHor.RenderTransform = new RotateTransform()
				{
					Angle = 180,
					CenterX = 10,
					CenterY = 10
				};
				txtVert.RenderTransform = null;
				txtVertLeft.RenderTransform = null;

				Grid.SetRow(createNewTabPanel, 0);
				Grid.SetColumn(createNewTabPanel, 1);
				createNewTabButton.HorizontalAlignment = HorizontalAlignment.Left;
				createNewTabButton.VerticalAlignment = VerticalAlignment.Bottom;
			}
		}

		private void UpdateTabVisualStates()
		{
			if (tabsArea == null)
				return;

			if (ShowTabs)
			{
				// Setting NaN returns the width and height to automatic sizing. Hiding the tabs
				// both zeroes the size and collapses the area.
				tabsArea.Width = Double.NaN;
				tabsArea.Height = Double.NaN;
				tabsArea.Visibility = Visibility.Visible;
			}
			else
			{
				tabsArea.Width = 0;
				tabsArea.Height = 0;
				tabsArea.Visibility = Visibility.Collapsed;
			}
		}

		#endregion

		#region Firing Events

		internal virtual void OnTabSelected(TabEventArgs e)
		{
			if (TabSelected != null)
				TabSelected(this, e);
		}

		internal virtual void OnTabsCloseButtonClicked(EventArgs e)
		{
			if (TabsCloseButtonClicked != null)
				TabsCloseButtonClicked(this, e);
		}

		internal virtual void OnTabMoved(TabMovedEventArgs e)
		{
			if (TabMoved != null)
				TabMoved(this, e);
		}

		internal virtual void OnTabClosed(TabEventArgs e)
		{
			if (TabClosed != null)
				TabClosed(this, e);
		}

		/// <summary>
		/// Fires the PageRenamed event when pages are renamed.
		/// </summary>
		protected virtual void OnPageRenamed(PageRenamedEventArgs e)
		{
			if (PageRenamed != null)
				PageRenamed(this, e);
		}

		internal virtual void OnSelectedTabChanged(TabEventArgs e)
		{
			// The delegate is copied before the null check and the call. After the event has
			// fired, the newly selected page's saved scroll and zoom are restored.
			EventHandler<TabEventArgs> selected = SelectedTabChanged;
			if (selected != null)
				selected(this, e);

			DiagramPage selectedPage = SelectedItem as DiagramPage;

			if (selectedPage != null)
			{
				var state = this.GetDiagramViewState(selectedPage);
				if (state != null)
				{
					selectedPage.ScrollX = state.ScrollX;
					selectedPage.ScrollY = state.ScrollY;

					if (scrollViewer != null)
					{
						// updatingView is set around ChangeView so that any offset callback raised
						// during the call does not overwrite the saved state.
						updatingView = true;
						scrollViewer.ChangeView(state.ScrollX, state.ScrollY, null);
						updatingView = false;
					}

					// Setting the zoom can raise ZoomFactorChanged, which writes the same value
					// back into the page's state.
					selectedPage.ZoomFactor = state.ZoomFactor;
				}
			}
		}

		internal virtual void OnTabAdded(EventArgs e)
		{
			if (TabAdded != null)
				TabAdded(this, e);
		}

		private void DiagramPage_OnPageAdded(DiagramPage page)
		{
			if (page != null)
			{
				page.ZoomFactorChanged += DiagramPage_ZoomFactorChanged;
				// Subscribes to zoom changes and stores a fresh state (scroll 0, 0, zoom 100),
				// replacing any entry the page already had.
				pageViews[page] = new PageViewState();
			}
		}

		private void DiagramPage_OnPageRemoved(DiagramPage page)
		{
			if (page != null)
			{
				page.ZoomFactorChanged -= DiagramPage_ZoomFactorChanged;
				// Removing a page that has no entry leaves the dictionary unchanged.
				pageViews.Remove(page);
			}
		}

		/// <summary>
		/// Returns null for a null page or for a page that has never been registered.
		/// </summary>
		private PageViewState GetDiagramViewState(DiagramPage page)
		{
			if (page == null)
				return null;

			PageViewState state;
			if (pageViews.TryGetValue(page, out state))
				return state;

			return null;
		}

		private void OnScrollOffsetChanged(bool horizontal, double offset)
		{
			// Offsets are not recorded while OnSelectedTabChanged is restoring a view. Otherwise
			// the offset is stored on the state of the page held in SelectedContent.
			if (updatingView)
				return;

			DiagramPage page = SelectedContent as DiagramPage;
			if (page != null)
			{
				PageViewState state = GetDiagramViewState(page);
				if (state != null)
				{
					if (horizontal)
						state.ScrollX = offset;
					else
						state.ScrollY = offset;
				}
			}
		}

		private void DiagramPage_ZoomFactorChanged(object sender, EventArgs e)
		{
			DiagramPage page = sender as DiagramPage;
			if (page != null)
			{
				PageViewState state = GetDiagramViewState(page);
				if (state != null)
				{
					// Keeps the stored zoom equal to the page's current zoom, so it can be
					// restored the next time the page is selected.
					state.ZoomFactor = page.ZoomFactor;
				}
			}
		}

		#endregion

		#region Tab Updates

		/// <summary>
		/// Holds one page's saved view. The defaults are scroll 0, 0 and zoom 100.
		/// </summary>
		private class PageViewState
		{
			private double m_scrollX = 0;
			private double m_scrollY = 0;
			private double m_zoomFactor = 100;

			public PageViewState ()
			{
			}

			public double ScrollX
			{
				get	{ return m_scrollX; }
				set	{ m_scrollX = value; }
			}

			public double ScrollY
			{
				get	{ return m_scrollY; }
				set	{ m_scrollY = value; }
			}

			public double ZoomFactor
			{
				get { return m_zoomFactor; }
				set { m_zoomFactor = value; }
			}
		}

		/// <summary>
		/// Names which of the two selection properties UpdateTabSelection treats as the source when
		/// deriving the other.
		/// </summary>
		private enum TabUpdateType
		{
			SelectedIndex,
			SelectedItem
		}

		private void UpdateTabSelection(TabUpdateType updateFrom)
		{
			if (Items == null)
				return;

			// Cleared so that the writes below do not re-enter through the property callbacks; it
			// is set back to true at the end.
			updatesEnabled = false;

			object oldItem = SelectedItem;

			if (updateFrom == TabUpdateType.SelectedIndex)
			{
				// Clamps the index into range: with 3 items, 7 becomes 2 and -5 becomes -1. With
				// no items, every index becomes -1.
				SelectedIndex = Math.Min(Math.Max(SelectedIndex, -1), Items.Count - 1);
				SelectedItem = SelectedIndex < 0 ?
					null : Items[SelectedIndex];
			}
			else if (updateFrom == TabUpdateType.SelectedItem)
			{
				// An item not found in Items clears both properties.
				if (Items.Contains(SelectedItem))
					SelectedIndex = Items.IndexOf(SelectedItem);
				else
				{
					SelectedIndex = -1;
					SelectedItem = null;
				}
			}

			// SelectedContent always mirrors SelectedItem after an update.
			SelectedContent = SelectedItem;

			// Highlight the proper tab item
			for (int i = 0; i < Items.Count; i++)
			{
				DiagramTabItem tab = ContainerFromItem(Items[i]) as DiagramTabItem;
				if (tab != null)
				{
					// A tab counts as selected if its index matches, or if SelectedItem is the
					// container itself, which is the case when the items are their own containers.
					if (SelectedIndex == i || SelectedItem == tab)
						tab.IsSelected = true;
					else
						tab.IsSelected = false;
				}
			}

			// The event fires only when the selected item reference has changed. Its argument is
			// null when nothing is selected or the container has not been realized.
			if (oldItem != SelectedItem)
			{
				DiagramTabItem arg = null;

				if (SelectedItem != null)
					arg = ContainerFromItem(SelectedItem) as DiagramTabItem;

				OnSelectedTabChanged(new TabEventArgs(arg));
			}

			updatesEnabled = true;
		}

		private void TabItemsChanged(CollectionChange action, int index,
			System.Collections.IEnumerable oldItems, System.Collections.IEnumerable newItems)
		{
			// Removing an item below the selection shifts the selection down, so with tab 3
			// selected, removing index 1 selects index 2. Removing the selected index reselects
			// that same index, clamped, which picks the item that moved into it. Removing an item
			// above the selection leaves it as it is.
			if (action == CollectionChange.ItemRemoved)
			{
				if (SelectedIndex <= index)
				{
					if (SelectedIndex == index)
						UpdateTabSelection(TabUpdateType.SelectedIndex);
				}
				else
				{
					// The decrement goes through OnSelectedIndexChanged, which then re-derives
					// SelectedItem.
					SelectedIndex--;
				}
			}
			else if (action == CollectionChange.ItemChanged)
			{
				// Replacing the item at the selected index makes the new item at that index the
				// selection.
				if (SelectedIndex == index)
					UpdateTabSelection(TabUpdateType.SelectedIndex);
			}
			else if (action == CollectionChange.Reset)
			{
				// The SelectedItem callback then sets SelectedIndex to -1, because null is not
				// found in Items.
				SelectedItem = null;
			}
			else
			{
				// After an insertion, the index is derived from the still-selected item, so the
				// selection follows it: with the item at index 1 selected, an insert at 0 gives
				// index 2.
				UpdateTabSelection(TabUpdateType.SelectedItem);
			}

			// Explicit item lists are registered or unregistered one page at a time. The
			// VectorChanged path passes null for both lists.
			if (newItems != null)
			{
				foreach (DiagramPage page in newItems)
				{
					DiagramPage_OnPageAdded(page);
				}
			}

			if (oldItems != null)
			{
				foreach (DiagramPage page in oldItems)
				{
					DiagramPage_OnPageRemoved(page);
				}
			}

			if (newItems == null && oldItems == null)
			{
				// The keys are copied to a list first, because removing entries while enumerating
				// the dictionary itself throws.
				List<DiagramPage> pages = new List<DiagramPage>(
					pageViews.Keys);

				foreach (DiagramPage item in pages)
				{
					if (!Items.Contains(item))
						DiagramPage_OnPageRemoved(item);
				}

				// Every item is cast to DiagramPage here, so an item of any other type throws
				// InvalidCastException.
				foreach (DiagramPage item in Items)
				{
					if (!pageViews.ContainsKey(item))
						DiagramPage_OnPageAdded(item);
				}
			}
		}

		/// <summary>
		/// Handles changes in the bound list of pages.
		/// </summary>
		/// <remarks>
		/// Adds event handlers for newly added pages and removes them
		/// when pages are removed from the control.
		/// </remarks>
		private void OnPagesChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			// New pages are registered before old ones are unregistered, so a page that appears in
			// both lists ends up without an entry or a zoom handler.
			if (newValue != null)
			{
				foreach (DiagramPage page in newValue)
				{
					DiagramPage_OnPageAdded(page);
				}
			}

			if (oldValue != null)
			{
				foreach (DiagramPage page in oldValue)
				{
					DiagramPage_OnPageRemoved(page);
				}
			}

			// Raised on every change of Pages, including a change to null.
			OnTabAdded(EventArgs.Empty);
		}

		#endregion

		#region Template Parts and State

		/// <summary>
		/// True between a press and a release on the control; UpdateTabDrag does nothing while it
		/// is false.
		/// </summary>
		private bool isPointerPressed;
		/// <summary>
		/// True from the start of a drag until EndTabDrag, which stops a second drag from starting.
		/// </summary>
		private bool isReordering;
		private bool updatesEnabled;
		/// <summary>
		/// Meaningful only while the TabClosed handlers are running.
		/// </summary>
		private bool closingSelectedTab;
		/// <summary>
		/// The tab pressed with reordering allowed, cleared at the end of every drag.
		/// </summary>
		private DiagramTabItem draggedTab;
		/// <summary>
		/// The press position in control coordinates, used as the origin of the 7 px drag
		/// threshold.
		/// </summary>
		private Point draggedPosition;
		/// <summary>
		/// The tab pressed last; a second press on it while it is selected opens the title editor.
		/// </summary>
		private DiagramTabItem pageToEdit;
		/// <summary>
		/// The template parts stay null until OnApplyTemplate runs, and can remain null if the
		/// template lacks them.
		/// </summary>
		private FrameworkElement tabsArea;
		private FrameworkElement pageArea;
		private StackPanel tabStripPanel;
		private ButtonBase navTabsPrev;
		private ButtonBase navTabsNext;
		private ButtonBase navTabsLast;
		private ButtonBase navTabsFirst;
		private TextBlock txtVert;
		private TextBlock txtVertLeft;
		private TextBlock txtHor;
		private TextBlock txtHorBottom;
		private ButtonBase createNewTabButton;
		private FrameworkElement createNewTabPanel;
		private Popup tabTitlePopup;
		/// <summary>
		/// Maps each registered page to its saved scroll offsets and zoom.
		/// </summary>
		private Dictionary<DiagramPage, PageViewState> pageViews;
		private ScrollViewer scrollViewer;
		/// <summary>
		/// Set only around ChangeView, to keep restored offsets from being recorded as user
		/// scrolling.
		/// </summary>
		private bool updatingView;

		#endregion
	}
}
