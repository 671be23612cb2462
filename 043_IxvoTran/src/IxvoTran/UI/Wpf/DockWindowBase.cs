using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Base class of the dock elements that hold <see cref="DockItem"/> tabs: dock windows, tabbed
    /// documents and auto-hide windows. One tab is selected at a time.
    /// </summary>
    public abstract class DockWindowBase : DockElement
    {
        DockItem selectedItem;
        DockElement collapsedElement;
        Dictionary<object, DockElement> itemsCollapsedElements = new Dictionary<object, DockElement>();

        static DockWindowBase()
        {
            ItemsPanelProperty.OverrideMetadata(typeof(DockWindowBase), new FrameworkPropertyMetadata(
                new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockItemsPanel)))));
        }

        /// <summary>
        /// Identifies the SelectedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(DockWindowBase),
            new PropertyMetadata(-1, OnSelectedIndexChanged));

        /// <summary>
        /// Identifies the Caption dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(DockWindowBase),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the index of the selected tab; -1 when the window holds none.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets the header of the selected tab, which the window shows in its caption.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            private set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Gets the container of the selected tab.
        /// </summary>
        public DockItem SelectedItem
        {
            get { return selectedItem; }
            internal set { selectedItem = value; }
        }

        /// <summary>
        /// The element this window's tabs came from and go back to when it is unhidden.
        /// </summary>
        internal DockElement CollapsedElement
        {
            get { return collapsedElement; }
            set { collapsedElement = value; }
        }

        /// <summary>
        /// For each tab, the element it came from and goes back to when it is hidden again.
        /// </summary>
        internal Dictionary<object, DockElement> ItemsCollapsedElements
        {
            get { return itemsCollapsedElements; }
        }

        /// <inheritdoc/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DockItem;
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DockItem();
        }

        /// <summary>
        /// Keeps the selection on an existing tab: an added tab is selected, and removing the
        /// selected one selects the one before it.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
                SelectedIndex = e.NewStartingIndex;
            else if (SelectedIndex >= Items.Count || (SelectedIndex < 0 && Items.Count > 0))
                SelectedIndex = Items.Count - 1;
            // The index may be unchanged while another tab now stands at it.
            UpdateSelection();

            OnItemCountChanged();

            if (CurrentInstance != null)
                CurrentInstance.UpdateControl();
        }

        /// <summary>
        /// Called after tabs were added or removed.
        /// </summary>
        internal virtual void OnItemCountChanged()
        {
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DockWindowBase).OnSelectedIndexChanged();
        }

        internal virtual void OnSelectedIndexChanged()
        {
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            int index = SelectedIndex;
            if (index >= 0 && index < Items.Count)
            {
                object item = Items[index];
                SelectedItem = item as DockItem ?? ItemContainerGenerator.ContainerFromItem(item) as DockItem;
            }
            else
                SelectedItem = null;

            UpdateWindowHeaderCaption();
        }

        /// <summary>
        /// Shows the header of the selected tab as the caption and applies the tab templates,
        /// which depend on the selection and on whether the window is active.
        /// </summary>
        internal void UpdateWindowHeaderCaption()
        {
            Caption = SelectedItem != null ? SelectedItem.Header : null;
            UpdateItemTemplates();
        }

        /// <summary>
        /// Applies the templates of the tabs; windows that style their tabs override this.
        /// </summary>
        internal virtual void UpdateItemTemplates()
        {
        }

        /// <summary>
        /// Property changed callback of the tab template properties.
        /// </summary>
        internal static void dockPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DockWindowBase).UpdateItemTemplates();
        }

        /// <summary>
        /// Closes the selected tab.
        /// </summary>
        internal void CloseActiveFile()
        {
            DoClose();
        }

        /// <summary>
        /// Opens the window's menu (auto hide, close, tabbed document, layout) at the pointer.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (!e.Handled)
            {
                OpenContextMenu(this, PlacementMode.MousePoint);
                e.Handled = true;
            }
        }

        internal override void CopyFrom(DockElement target)
        {
            base.CopyFrom(target);
            DockWindowBase window = target as DockWindowBase;
            window.SelectedIndex = SelectedIndex;
            window.CollapsedElement = CollapsedElement;
        }
    }
}
