/*
 * Event data wrapping a collection of modified-item records supplied by code inside the assembly.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
    public class ItemsEventArgs : EventArgs
    {
        private ICollection<ModifiedItemInfo> itemInfo;

        internal ItemsEventArgs(ICollection<ModifiedItemInfo> itemInfo)
        {
            // Stores the caller's collection reference without copying it.
            ItemInfo = itemInfo;
        }

        public ICollection<ModifiedItemInfo> ItemInfo
        {
            get { return itemInfo; }

            private set { itemInfo = value; }
        }
    }
}
