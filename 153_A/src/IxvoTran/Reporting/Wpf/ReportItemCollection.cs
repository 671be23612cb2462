/*
 * An observable list of report items that Sort can reorder with a comparer while change
 * notifications are held back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Represents a collection of ReportItems.
    /// </summary>
    public class ReportItemCollection : ObservableCollection<ReportItem>
    {
        /// <summary>
        /// While this is true, OnCollectionChanged drops every event.
        /// </summary>
        private bool mForceMove;

        internal void Sort(IComparer<ReportItem> comparer)
        {
            var items = Items.ToList();

            items.Sort(comparer);

            var old = mForceMove;
            mForceMove = true;

            // Walking the sorted list in order moves each item to its final index, and no later
            // move disturbs the items already placed in front of it.
            foreach (var item in items)
                Move(IndexOf(item), items.IndexOf(item));

            // Restoring the previous value rather than false keeps suppression active when Sort
            // runs inside another suppressed change.
            mForceMove = old;
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!mForceMove)
                base.OnCollectionChanged(e);
        }
    }

}
