/*
 * Modal window listing sort keys, with one key marked as current for data binding. The constructor
 * copies the given keys into an observable collection, selects the first key and sets itself as
 * DataContext. That lets the XAML bind to Items and CurrentItem, whose setters both raise
 * PropertyChanged. RunDialog sets the owner and shows the window modally, and the add button
 * closes it with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxvoTran.Spreadsheet.Wpf;
using System.ComponentModel;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Interaction logic for RuleSortEditor.xaml
    /// </summary>
    internal partial class RuleSortEditor : Window, INotifyPropertyChanged
    {
        // Construction

        public RuleSortEditor(IList<SortKeyListItem> keysSource)
        {
            InitializeComponent();
            Name = "RuleSortEditor";
            // Once the window has loaded, focus moves to the next focusable element so the
            // keyboard works at once.
            Loaded += (s, e) => { this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); };

            this.Background = SystemColors.ControlBrush;
            
            // The keys are copied into a new collection, so adding or removing items here leaves
            // the caller's list unchanged.
            Items = new ObservableCollection<SortKeyListItem>(keysSource);
            // Indexing 0 throws on an empty list, so callers must pass at least one key.
            CurrentItem = Items[0];

            DataContext = this;
        }

        public bool? RunDialog(Window owner)
        {
            Owner = owner;
            // Returns the window's DialogResult, which is true when it was closed through the add
            // button.
            return ShowDialog();
        }
        
        // Properties

        public ObservableCollection<SortKeyListItem> Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyPropertyChanged("Items");
            }
        }

        public SortKeyListItem CurrentItem
        {
            get { return item; }
            set
            {
                item = value;
                NotifyPropertyChanged("CurrentItem");
            }
        }

        // Event Handlers

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        // Implementation

        private SortKeyListItem item;
        private ObservableCollection<SortKeyListItem> items;

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
