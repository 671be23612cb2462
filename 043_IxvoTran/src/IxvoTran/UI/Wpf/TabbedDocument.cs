/*
 * Hosts dock items as tabs and chooses one of three control templates for each item container: one
 * for unselected items and two for the selected item, depending on whether the document is active.
 * PrepareContainerForItemOverride applies these templates as containers are generated, and
 * UpdateItemTemplates reapplies them to every existing item. After each resize, and after a tab is
 * picked from the list opened by the active-files button, EnsureSelectedItemVisibility moves a
 * selected tab that got no space to a later position that did. The close button calls
 * CloseActiveFile.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// TabbedDocument represents a dockable window that hosts several other dockable windows 
    /// in a tabbed fashion.
    /// </summary>
    [TemplatePart(Name = "PART_ActiveFilesButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "PART_CloseTabButton", Type = typeof(System.Windows.Controls.Button))]
    public class TabbedDocument : DockWindowBase
    {
        /// <summary>
        /// Both template parts are optional: they stay null when the template lacks them, and their
        /// clicks are wired in OnApplyTemplate.
        /// </summary>
        System.Windows.Controls.Button _activeFilesButton;
        System.Windows.Controls.Button _closeTabButton;
        /// <summary>
        /// Created once and refilled on every click of the active-files button.
        /// </summary>
        ContextMenu _contextMenu;

        public TabbedDocument()
        {
            // A resize can leave the selected tab without room, so its visibility is rechecked
            // after every size change.
            this.SizeChanged += new SizeChangedEventHandler(TabbedDocument_SizeChanged);
            _contextMenu = new ContextMenu();
        }

        void TabbedDocument_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            EnsureSelectedItemVisibility();
        }

        void EnsureSelectedItemVisibility()
        {
            if (SelectedItem != null)
            {
                // A zero-by-zero arrange rectangle means the selected tab got no space in the last
                // layout pass.
                if (SelectedItem.ArrangeRect.Width == 0d && SelectedItem.ArrangeRect.Height == 0d)
                {
                    // Scans forward from the selected position for the first item that did get
                    // space; the i >= 0 check skips a SelectedIndex of -1. Example: with tabs
                    // [A,B,C,D], B selected with no space and C laid out, removing B gives
                    // [A,C,D], inserting at 2 gives [A,C,B,D], and SelectedIndex becomes 2. If no
                    // later item has space, nothing moves.
                    for (int i = SelectedIndex; i < Items.Count; i++)
                    {
                        if (i >= 0)
                        {
                            DockItem item = Items[i] as DockItem;
                            if (item != null && (item.ArrangeRect.Width > 0d || item.ArrangeRect.Height > 0d))
                            {
                                DockItem currItem = SelectedItem;
                                Items.Remove(currItem);
                                Items.Insert(i, currItem);
                                SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _activeFilesButton = this.GetTemplateChild("PART_ActiveFilesButton") as System.Windows.Controls.Button;
            _closeTabButton = this.GetTemplateChild("PART_CloseTabButton") as System.Windows.Controls.Button;

            if (_closeTabButton != null)
            {
                _closeTabButton.Click += new RoutedEventHandler(_closeTabButton_Click);
            }

            if (_activeFilesButton != null)
            {
                _activeFilesButton.Click += new RoutedEventHandler(_activeFilesButton_Click);
            }
        }

        void _activeFilesButton_Click(object sender, RoutedEventArgs e)
        {
            // Old handlers are detached before clearing, so discarded menu items no longer call
            // changeSelectedTab.
            foreach (object item in _contextMenu.Items)
            {
                ((MenuItem)item).Click -= changeSelectedTab;
            }

            _contextMenu.Items.Clear();

            // Items are added in reverse order, so the last tab becomes the first menu entry;
            // changeSelectedTab undoes this mapping.
            for (int i = this.Items.Count - 1; i >= 0; i--)
            {
                MenuItem cmi = new MenuItem();
                cmi.Click += new RoutedEventHandler(changeSelectedTab);
                cmi.Padding = new Thickness(4, 4, 0, 0);

                if (this.Items[i] is DockItem)
                {
                    DockItem file = this.Items[i] as DockItem;
                    cmi.Icon = new System.Windows.Controls.Image() { Source = file.Icon };
                    cmi.Header = file.Header;
                    _contextMenu.Items.Add(cmi);
                }
                else
                {
                    // An item that is not a DockItem shows its type name as the menu text and gets
                    // no icon.
                    cmi.Header = this.Items[i].GetType().ToString();
                    _contextMenu.Items.Add(cmi);
                }
            }

            // Opens the menu just below the button that was clicked.
            _contextMenu.Placement = PlacementMode.Bottom;
            _contextMenu.PlacementTarget = sender as UIElement;
            _contextMenu.IsOpen = true;
        }

        void changeSelectedTab(object sender, RoutedEventArgs e)
        {
            // Converts the menu position back to a tab index. Example: with 4 tabs, the first menu
            // entry (index 0) selects tab 4 - 1 - 0 = 3.
            SelectedIndex = _contextMenu.Items.Count - 1 - _contextMenu.Items.IndexOf(sender);
            EnsureSelectedItemVisibility();
        }

        void _closeTabButton_Click(object sender, RoutedEventArgs e)
        {
            CloseActiveFile();
        }

        #region CLR properties and events

        /// <summary>
        /// Identifies the DefaultItemTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultItemTemplateProperty =
            DependencyProperty.Register("DefaultItemTemplate", typeof(ControlTemplate), typeof(TabbedDocument),
            new PropertyMetadata(null, new PropertyChangedCallback(DockWindowBase.dockPropertyChanged)));

        /// <summary>
        /// Gets or sets the ControlTemplate of DockItem objects 
        /// hosted in the TabbedDocument when in not-selected state.
        /// </summary>
        public ControlTemplate DefaultItemTemplate
        {
            get { return (ControlTemplate)GetValue(DefaultItemTemplateProperty); }
            set { SetValue(DefaultItemTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the SelectedItemTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemTemplateProperty =
            DependencyProperty.Register("SelectedItemTemplate", typeof(ControlTemplate), typeof(TabbedDocument),
            new PropertyMetadata(null, new PropertyChangedCallback(DockWindowBase.dockPropertyChanged)));

        /// <summary>
        /// Gets or sets the ControlTemplate of DockItem objects 
        /// hosted in the TabbedDocument when in SelectedItem state.
        /// </summary>
        public ControlTemplate SelectedItemTemplate
        {
            get { return (ControlTemplate)GetValue(SelectedItemTemplateProperty); }
            set { SetValue(SelectedItemTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the SelectedItemActiveTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemActiveTemplateProperty =
            DependencyProperty.Register("SelectedItemActiveTemplate", typeof(ControlTemplate), typeof(TabbedDocument),
            new PropertyMetadata(null, new PropertyChangedCallback(DockWindowBase.dockPropertyChanged)));

        /// <summary>
        /// Gets or sets the ControlTemplate of DockItem objects 
        /// hosted in the TabbedDocument when in SelectedItemActive state.
        /// </summary>
        public ControlTemplate SelectedItemActiveTemplate
        {
            get { return (ControlTemplate)GetValue(SelectedItemActiveTemplateProperty); }
            set { SetValue(SelectedItemActiveTemplateProperty, value); }
        }

        #endregion

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // The selected container gets the active or the inactive selected template, chosen by
            // IsActive, and is recorded as SelectedItem; every other container gets
            // DefaultItemTemplate.
            if (Items.IndexOf(item) == SelectedIndex)
            {
                (element as DockItem).Template = this.IsActive ? this.SelectedItemActiveTemplate : this.SelectedItemTemplate;
                SelectedItem = element as DockItem;
            }
            else
            {
                (element as DockItem).Template = this.DefaultItemTemplate;
            }
        }

        #region Methods


        #region DockWindowBase Implementation

        internal override void UpdateItemTemplates()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                // An item that is itself a DockItem is used directly; otherwise its generated
                // container is looked up, and an item without a DockItem container is skipped.
                DockItem di = this.Items[i] is DockItem ? (this.Items[i] as DockItem) : this.ItemContainerGenerator.ContainerFromItem(this.Items[i]) as DockItem;
                if (di != null)
                {
                    // Follows the same rule as PrepareContainerForItemOverride, so templates stay
                    // consistent after the selection or IsActive changes.
                    if (i == this.SelectedIndex)
                    {
                        di.Template = this.IsActive ? this.SelectedItemActiveTemplate : this.SelectedItemTemplate;
                    }
                    else
                    {
                        di.Template = this.DefaultItemTemplate;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the new, empty document to CopyFrom as its destination and then returns it.
        /// </summary>
        internal override DockElement CreateClone()
        {
            TabbedDocument td = new TabbedDocument();
            CopyFrom(td);
            return td;
        }

        /// <summary>
        /// Adds nothing of its own; all copying is left to the base class.
        /// </summary>
        internal override void CopyFrom(DockElement destination)
        {
            base.CopyFrom(destination);
        }
        #endregion DockWindowBase Implementation

        #endregion Methods
    }
}
