/*
 * Generic event arguments carrying a renamed item of any type and the name it had before; both are
 * set once by the constructor and are read-only afterward.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace A
{
    internal class ItemRenamedEventArgs<T> : EventArgs
    {
        private T item;

        /// <summary>
        /// Stored as passed, so it may be null or empty; no new name is carried here.
        /// </summary>
        private string oldName;

        public ItemRenamedEventArgs(T item, string oldName)
        {
            Item = item;
            OldName = oldName;
        }

        public T Item
        {
            get
            {
                return item;
            }

            private set
            {
                item = value;
            }
        }

        public string OldName
        {
            get
            {
                return oldName;
            }

            private set
            {
                oldName = value;
            }
        }
    }
}
