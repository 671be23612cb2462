/*
 * Shows a Diagram's layers in a list box and lets the user add, remove and rename them. Setting a
 * non-null Diagram makes it the DataContext and, when the list exists, binds the list to its
 * Layers. Renaming swaps a named caption for a TextBox in the selected item's container:
 * BeginEditing finds both, ShowEditor hooks handlers and shows the box, and EndLayerEditing
 * unhooks them and restores the caption.
 */
using System;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    public partial class LayerListView : Control
    {
        /// <summary>
        /// Layout sizes held as plain dependency properties with no change callback, so a change
        /// only updates the stored value and whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double),
            typeof(LayerListView), new PropertyMetadata(55.0));

        public static readonly DependencyProperty OverviewWidthProperty =
            DependencyProperty.Register("OverviewWidth", typeof(double),
            typeof(LayerListView), new PropertyMetadata(55.0));

        public static readonly DependencyProperty CheckBoxSizeProperty =
            DependencyProperty.Register("CheckBoxSize", typeof(double),
            typeof(LayerListView), new PropertyMetadata(20.0));

        /// <summary>
        /// Defaults to false, so BeginEditing returns at once until this is set to true.
        /// </summary>
        public static readonly DependencyProperty AllowTitleEditProperty =
            DependencyProperty.Register("AllowTitleEdit", typeof(bool),
            typeof(LayerListView), new PropertyMetadata(false));

        /// <summary>
        /// A change runs OnDiagramChanged, which acts only on a non-null new diagram.
        /// </summary>
        public static readonly DependencyProperty DiagramProperty =
            DependencyProperty.Register("Diagram", typeof(Diagram),
            typeof(LayerListView), new PropertyMetadata(null, OnDiagramChanged));

        static readonly TimeSpan EditDelay = TimeSpan.FromMilliseconds(500);

        static readonly double MinOverviewMove =
            MeasureUnit.Millimeter.Convert(2, MeasureUnit.WpfPoint);

        static readonly double MinOverviewMoveSquare =
            MinOverviewMove * MinOverviewMove;

        ListBox _layerList;
        /// <summary>
        /// Editor and caption found in the selected item's container; they keep pointing at the
        /// last edited item after editing ends.
        /// </summary>
        TextBox _layerTitleToEdit;
        TextBlock _layerTitleToShow;
        ButtonBase _addButton;
        ButtonBase _removeButton;
        ButtonBase _renameButton;

        public LayerListView()
        {
            DefaultStyleKey = typeof(LayerListView);
        }

        /// <summary>
        /// Does nothing unless the list exists, an item is selected (SelectedIndex is -1 when none
        /// is) and AllowTitleEdit is true.
        /// </summary>
        private void BeginEditing()
        {
            if (_layerList == null)
                return;
            if (_layerList.SelectedIndex == -1)
                return;
            if (!AllowTitleEdit)
               return;

            // ContainerFromIndex yields null when the selected item has no realized container, and
            // then no editing starts.
            ListBoxItem item = _layerList.ContainerFromIndex(
                _layerList.SelectedIndex) as ListBoxItem;
            if (item != null)
            {
                // The item template must name its TextBox title2 and its TextBlock title, with
                // exactly these types, or the search finds nothing.
                _layerTitleToEdit = FindVisualChild<TextBox>(item, "title2");
                _layerTitleToShow = FindVisualChild<TextBlock>(item, "title");
                // Editing starts only when both parts are found; if just one is, the fields are
                // set but the editor stays hidden.
                if (_layerTitleToShow != null)
                {
                    if (_layerTitleToEdit != null)
                    {
                        _layerList.ScrollIntoView(_layerList.SelectedItem);
                        ShowEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Enter ends editing with the typed text left in the box; Escape goes through CancelEding,
        /// which first restores the layer's title; other keys pass through so typing continues.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyRoutedEventArgs e)
        {
            switch(e.Key)
            {
                case VirtualKey.Enter:                
                    {
                        CancelEditing();
                        break;
                    }
                case VirtualKey.Escape:
                    {
                        CancelEding();
                        break;
                    }

                default:
                    { 
                        break;
                    }
            } 
        }

        private void OnLostFocusHandler(object sender, RoutedEventArgs e)
        {
            CancelEditing();
        }

        /// <summary>
        /// Appends a layer titled New Layer at the end of Diagram.Layers; nothing happens without a
        /// Diagram.
        /// </summary>
        private void OnAddClicked(object sender, RoutedEventArgs e)
        {
            if (this.Diagram == null)
                return;

            Layer l = new Layer();
            l.Title = "New Layer";
            this.Diagram.Layers.Add(l);
        }

        private void OnRemoveClicked(object sender, RoutedEventArgs e)
        {
            if (this._layerList == null)
                return;
            if (this.Diagram == null)
                return;

            // The selected index is used as the layer index, which holds while the list shows
            // Layers in order: with three layers and SelectedIndex 1 the second is removed, and -1
            // removes nothing.
            int i = this._layerList.SelectedIndex;
            if(i > - 1 && i < this.Diagram.Layers.Count)
                this.Diagram.Layers.RemoveAt(i);
        }

        private void OnRenameClicked(object sender, RoutedEventArgs e)
        {
            if (this.Diagram == null)
                return;

            BeginEditing();
        }

        private void ShowEditor()
        {
            // make the textbox editable and hide the caption

            if (_layerTitleToEdit != null)
            {
                // Each handler attached here is detached in EndLayerEditing, keeping attach and
                // detach paired per edit.
                _layerTitleToEdit.KeyDown += OnKeyDownHandler;
                _layerTitleToEdit.LostFocus += OnLostFocusHandler;
                _layerTitleToEdit.SelectAll();
                _layerTitleToEdit.Visibility = Visibility.Visible;
                _layerTitleToEdit.Focus(FocusState.Programmatic);

            }
                if (_layerTitleToShow != null)
                _layerTitleToShow.Visibility = Visibility.Collapsed;
        }

        private void CancelEditing()
        {

            EndLayerEditing();
        }

        /// <summary>
        /// Requires _layerList, a selected Layer and _layerTitleToEdit to be non-null, as it uses
        /// all three unchecked; it resets the box text to the stored title, then ends editing.
        /// </summary>
        private void CancelEding()
        {
            Layer layer = (Layer)_layerList.SelectedItem;
            _layerTitleToEdit.Text = layer.Title;

            EndLayerEditing();
        }

        /// <summary>
        /// The reverse of ShowEditor: detaches the handlers, hides the editor and shows the caption.
        /// </summary>
        private void EndLayerEditing()
        {
            if (_layerTitleToEdit != null)
            {
                _layerTitleToEdit.KeyDown -= OnKeyDownHandler;
                _layerTitleToEdit.LostFocus -= OnLostFocusHandler;
                _layerTitleToEdit.Visibility = Visibility.Collapsed;
            }
            if (_layerTitleToShow != null)
                _layerTitleToShow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Depth-first search in child order returning the first element whose runtime type is
        /// exactly T0 and whose Name equals name, or null; e.g. item &gt; Grid &gt; TextBox title2
        /// checks the Grid, recurses and returns the TextBox.
        /// </summary>
        internal static T0 FindVisualChild<T0>(FrameworkElement element, string name)
            where T0 : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
                if (child != null)
                {
                    // An exact type test, so an element of a type derived from T0 with the right
                    // name does not match.
                    if (child.GetType() == typeof(T0) && child.Name == name)
                    {
                        return child as T0;
                    }

                    FrameworkElement tmp = (FrameworkElement)FindVisualChild<T0>(child, name);

                    if (tmp != null)
                    {
                        return tmp as T0;
                    }
                }
            }

            return null;
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double OverviewWidth
        {
            get { return (double)GetValue(OverviewWidthProperty); }
            set { SetValue(OverviewWidthProperty, value); }
        }

        public double CheckBoxSize
        {
            get { return (double)GetValue(CheckBoxSizeProperty); }
            set { SetValue(CheckBoxSizeProperty, value); }
        }

        public bool AllowTitleEdit
        {
            get { return (bool)GetValue(AllowTitleEditProperty); }
            set { SetValue(AllowTitleEditProperty, value); }
        }

        public Diagram Diagram
        {
            get { return (Diagram)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }

        private static void OnDiagramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as LayerListView).OnDiagramChanged(e.OldValue as Diagram, e.NewValue as Diagram);
        }

        /// <summary>
        /// The loop body runs at most once because of the break, so it acts as a null check:
        /// setting Diagram to null leaves DataContext and the list binding on the old diagram.
        /// </summary>
        private void OnDiagramChanged(Diagram oldValue, Diagram newValue)
        {
            Diagram d = newValue;
            while (d != null)
            {
                DataContext = newValue;
                if (this._layerList != null)
                {
                    // Binds with an explicit Source, so the list follows newValue.Layers
                    // regardless of the list's own DataContext.
                    this._layerList.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Path = new PropertyPath("Layers"), Source = newValue });
                }
                break;
            }
        }
    }
}
