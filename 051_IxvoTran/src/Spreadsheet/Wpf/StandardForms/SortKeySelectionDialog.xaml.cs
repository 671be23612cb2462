/*
 * Modal window that lists sort keys and lets the user confirm one. The constructor copies the
 * given keys into Items, selects the first as CurrentItem and makes the window its own
 * DataContext, so the XAML binds to both properties. Each setter raises PropertyChanged to refresh
 * those bindings. ShowModal sets the owner and blocks until the add button sets DialogResult to
 * true or the window is closed another way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;
using System.ComponentModel;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal partial class SortKeySelectionDialog : Window , INotifyPropertyChanged
    {

        public SortKeySelectionDialog(System.Collections.Generic.IList<SortKeyListItem> sortKeys)
        {
            this.InitializeComponent();
            this.UseLayoutRounding = true;
            this.Name = "SortFroManDialog";

            // Once the window has loaded, focus moves to the next focusable element so keyboard
            // input starts inside the dialog.
            this.Loaded += delegate (object s,RoutedEventArgs e) {
                bool result = this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            };
            Background = SystemColors.ControlBrush;
            Items = new ObservableCollection<SortKeyListItem>(sortKeys);
            // The list must hold at least one key, because Items[0] throws
            // ArgumentOutOfRangeException on an empty list.
            CurrentItem = Items[0];
            this.DataContext = this;
        }
        public Nullable<Boolean> ShowModal(Window owner)
        {
            Owner = owner;
            // Returns true after the add button is clicked, and false when the window is closed
            // any other way.
            return ShowDialog();
        }
        private ObservableCollection<SortKeyListItem> items;
        public ObservableCollection<SortKeyListItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        
        private SortKeyListItem currentItem;

        public SortKeyListItem CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                currentItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }
        void BtnAdd_Click(Object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
