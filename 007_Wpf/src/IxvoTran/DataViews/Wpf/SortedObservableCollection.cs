using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// An observable collection that keeps its items in ascending order; with
	/// <see cref="AreItemsUnique"/> set, adding an item it already holds does nothing.
	/// </summary>
	public class SortedObservableCollection<T> : ObservableCollection<T>
	{
		public SortedObservableCollection()
		{
		}

		public SortedObservableCollection(bool areItemsUnique)
		{
			AreItemsUnique = areItemsUnique;
		}

		/// <summary>
		/// Gets or sets whether each item is held once.
		/// </summary>
		public bool AreItemsUnique { get; set; }

		/// <summary>
		/// Inserts the item at its place in the order, whatever index is given.
		/// </summary>
		protected override void InsertItem(int index, T item)
		{
			if (AreItemsUnique && Contains(item))
				return;

			Comparer<T> comparer = Comparer<T>.Default;
			int position = 0;
			while (position < Count && comparer.Compare(this[position], item) <= 0)
				position++;
			base.InsertItem(position, item);
		}
	}
}
