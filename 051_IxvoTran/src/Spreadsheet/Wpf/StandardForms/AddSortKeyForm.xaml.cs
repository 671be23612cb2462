/*
 * A modal WPF dialog that lets the user choose one sort key from a list the caller supplies. The
 * constructor copies that list into an observable collection, preselects its first entry and sets
 * the window as its own DataContext, so bindings resolve against Items and CurrentItem, which then
 * holds the choice when ShowDialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Create a new sort key.
	/// </summary>
	internal partial class AddSortKeyForm : Window, INotifyPropertyChanged
	{
		private SortKeyListItem _currentItem;
		private ObservableCollection<SortKeyListItem> _items;

		public AddSortKeyForm(IList<SortKeyListItem> items)
		{
			this.InitializeComponent();
			this.Name = "AddSortKeyForm";
			this.Loaded += OnLoaded;

			this.Background = System.Windows.SystemColors.ControlBrush;
			_items = new ObservableCollection<SortKeyListItem>(items);
			// An empty list throws here, so callers must pass at least one item.
			_currentItem = _items[0];
			this.DataContext = this;
		}

		public new bool? ShowDialog(Window owner) 
		{
			// Setting Owner before showing ties the modal dialog to the calling window.
			this.Owner = owner;
			return base.ShowDialog();
		}

        public ObservableCollection<SortKeyListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyPropertyChanged("Items");
            }
        }

        public SortKeyListItem CurrentItem
        {
            get { return _currentItem; }
            set 
            {
				_currentItem = value;
                NotifyPropertyChanged("CurrentItem");
            }
        }

        void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true instead of false.
            this.DialogResult = true;
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Tells bound controls to refresh when Items or CurrentItem is replaced.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus to the first focusable control once the window is shown.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
	}
}
