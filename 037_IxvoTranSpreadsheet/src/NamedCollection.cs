using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a collection of named workbook elements (<see cref="Worksheet"/>, <see cref="Table"/>, or <see cref="PivotTable"/>), where changes can be undone.
	/// </summary>
	/// <typeparam name="T">Any object supporting the <see cref="IHasName"/> interface.</typeparam>
	public class NamedCollection<T> :
		UndoableCollection<T>
		where T : class, IHasName, INotifyPropertyValueChanged

	{
		private EventHandler<ItemRenamedEventArgs<T>> itemRenamed;
		/// <summary>
		/// Keys are lower-cased names, and every lookup lower-cases its argument too. The map is
		/// kept in step with the list by the Do* overrides and the rename handler.
		/// </summary>
		Dictionary<string, T> byName;

		internal NamedCollection(Workbook workbook) : base(workbook)
		{
			this.byName = new Dictionary<string, T>();
		}

		/// <summary>
		/// Raises the <see cref="UndoableCollection&lt;T&gt;.CollectionChanged"/> event.
		/// </summary>
		/// <param name="e">Provides data for <see cref="INotifyCollectionChanged.CollectionChanged"/> events.</param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);

			// Detaching runs before attaching. A Move lists the same item as old and new, so this
			// order leaves exactly one handler, while the reverse would leave none.
			if (e.OldItems != null)
				foreach (T i in e.OldItems)
					i.PropertyValueChanged -= this.OnPropertyValueChanged;

			if (e.NewItems != null)
				foreach (T i in e.NewItems)
					i.PropertyValueChanged += this.OnPropertyValueChanged;
		}

		void OnPropertyValueChanged(object sender, PropertyEventArgs arg)
		{
			T item = (T)sender;
			if (arg.PropertyName == Workbook.PropName)
			{
				string oldName = (string)arg.OldValue;

				if (Utilities.SameName(oldName, item.Name)) return;

				// The renamed item is excluded because it already carries the new name.
				if (this.Where(i => Utilities.SameName(i.Name, item.Name) && i != item).Count() > 0)
				{
					// The old name is restored before throwing, so the map keys stay valid. The
					// handler is detached while restoring, so the assignment does not re-enter it.
					item.PropertyValueChanged -= this.OnPropertyValueChanged;
					try
					{
						item.Name = oldName;
					}
					finally
					{
						item.PropertyValueChanged += this.OnPropertyValueChanged;
					}
					throw new InvalidOperationException("The specified name is not unique.");
				}

				// update map
				this.byName.Remove(oldName.ToLower());
				this.byName.Add(item.Name.ToLower(), item);

				this.OnItemRenamed(new ItemRenamedEventArgs<T>(item, oldName));
			}
		}

		internal virtual void OnItemRenamed(ItemRenamedEventArgs<T> e)
		{
			if (itemRenamed != null)
				this.itemRenamed(this, e);
		}

		internal override void DoAdd(int index, T item)
		{
			// The check runs before the map or list changes, so a rejected add leaves both
			// untouched.
			string name = item.Name.ToLower();
			if (byName.ContainsKey(name))
				throw new InvalidOperationException("Item with that name already exists.");

			byName.Add(name, item);
			
			base.DoAdd(index, item);
		}

		internal override void DoAddRange(int index, IEnumerable<T> items)
		{
			// Every name is checked against the map and the other new names before any is added.
			HashSet<string> newNames = new HashSet<string>();
			foreach (T i in items)
				if (byName.ContainsKey(i.Name.ToLower()) || !newNames.Add(i.Name.ToLower()))
					throw new InvalidOperationException("Item with that name already exists.");

			foreach (T i in items)
				byName.Add(i.Name.ToLower(), i);

			base.DoAddRange(index, items);
		}

		internal override void DoRemove(int index, T item)
		{
			byName.Remove(item.Name.ToLower());

			base.DoRemove(index, item);
		}

		internal override void DoReplace(int index, T item, T newItem)
		{
			// The replaced item is excluded from the check, so a newcomer with the same name as it
			// is accepted. The old key is removed before the new one is added, so "Sheet1"
			// replaced by "SHEET1" removes and re-adds "sheet1".
			if (this.Where(i => Utilities.SameName(i.Name, newItem.Name) && i != item).Count() > 0)
			{
				throw new InvalidOperationException("The specified name is not unique.");
			}

			// update map
			byName.Remove(item.Name.ToLower());
			byName.Add(newItem.Name.ToLower(), newItem);

			base.DoReplace(index, item, newItem);
		}

		internal override void DoClear()
		{
			byName.Clear();

			base.DoClear();
		}

		/// <summary>
		/// Determines whether an object with the specified name is in this collection.
		/// </summary>
		/// <param name="name">The name of the object to locate.</param>
		/// <returns><see langword="true"/> if object with that name is found in the collection; otherwise, <see langword="false"/>.</returns>
		public bool Contains(string name)
		{
			return byName.ContainsKey(name.ToLower());
		}

		/// <summary>
		/// Gets an element with the specified name.
		/// </summary>
		/// <param name="name">Object name, case insensitive.</param>
		/// <value>The object with that name or <see langword="null"/>.</value>
		public T this[string name]
		{
			get
			{
				// A null name returns null rather than failing in ToLower.
				if (name == null)
					return default;

				T result = default;
				if (byName.TryGetValue(name.ToLower(), out result))
					return result;
				else
					return default;
			}
		}

		/// <summary>
		/// Occurs after a collection element is renamed.
		/// </summary>
		internal event EventHandler<ItemRenamedEventArgs<T>> ItemRenamed
		{
			add { itemRenamed += value; }
			remove { itemRenamed -= value; }
		}
	}
}
