/*
 * Modal window for choosing one SortKeyListItem from a list. The constructor copies the given
 * items into Items, selects the first as CurrentItem, and makes the window its own DataContext.
 * The Add button closes the window with a true result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Shows dialog when adding / editing a condition
    /// </summary>
    internal partial class MessageBoxWindowLocCond : Window, INotifyPropertyChanged
    {
        public MessageBoxWindowLocCond(IList<SortKeyListItem> items)
        {
            InitializeComponent();
            UseLayoutRounding = true;
            Name = "MessageBoxWindowLocCond";


            // Once the window has loaded, focus moves to the next element in tab order, so
            // keyboard input starts on a control rather than on the window.
            this.Loaded += (s, e) => { this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); };

            this.Background = SystemColors.ControlBrush;

            // The items are copied into a new collection, so the caller's list is not changed. The
            // list must hold at least one item, since Items[0] throws on an empty collection.
            this.Items = new ObservableCollection<SortKeyListItem>(items);
            this.CurrentItem = Items[0];

            this.DataContext = this;
        }

        public bool? ShowDialog(Window owner)
        {
            // Returns true only when Add closed the window; closing it any other way gives false.
            Owner = owner;

            return ShowDialog();
        }

        /// <summary>
        /// Change the items that is in the dialog
        /// </summary>
        public ObservableCollection<SortKeyListItem> Items
        {
            get { return items; }

            set
            {
                items = value;
                NotifyPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Set current item - that is going to be set
        /// </summary>
        public SortKeyListItem CurrentItem
        {
            get { return currentItem; }

            set
            {
                currentItem = value;
                // Both setters raise PropertyChanged on every assignment, even of the same value,
                // so bindings to Items or CurrentItem refresh each time.
                NotifyPropertyChanged("CurrentItem");
            }
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private SortKeyListItem currentItem;
        private ObservableCollection<SortKeyListItem> items;
    }
}
