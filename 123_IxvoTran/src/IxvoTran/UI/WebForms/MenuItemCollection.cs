using System;
using System.Collections.Generic;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a collection of MenuItem objects.
	/// </summary>
	public sealed class MenuItemCollection : StateCollection<MenuItem>
	{
		/// <summary>
		/// Creates a new instance of MenuItemCollection class.
		/// </summary>
		/// <param name="owner">The Menu control that owns the collection.</param>
		public MenuItemCollection(Menu owner)
		{
			// Items inserted later take this owner through SetOwner, so every nested level reports
			// the same Menu.
			this.owner = owner;
		}

		/// <summary>
		/// Creates a new instance of MenuItemCollection class.
		/// </summary>
		/// <param name="owner">The Menu control that owns the collection.</param>
		/// <param name="parent">The parent MenuItem that contains the item collection.</param>
		public MenuItemCollection(Menu owner, MenuItem parent)
		{
			this.owner = owner;
			this.parent = parent;
		}

		Menu owner;
		MenuItem parent;

		/// <summary>
		/// Lets the base collection rebuild a MenuItem for each saved entry when view state is
		/// loaded back.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
			return new MenuItem();
		}

		/// <summary>
		/// Adds an MenuItem object to the current collection.
		/// </summary>
		/// <param name="item">The MenuItem object to add.</param>
		/// <returns>The index at which the MenuItem object have been
		/// added to this collection.</returns>
		override public int Add(MenuItem item)
		{
			return ((System.Collections.IList)this).Add(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			MenuItem item = value as MenuItem;
			// Index is the position after the insert; items already in the list keep the indexes
			// they had before.
			item.Index = IndexOf(item);
			item.Parent = parent;

			// An untitled item gets a one-based title, so the first item becomes "Item 1".
			if (item.Title == null || item.Title == String.Empty)
				item.Title = "Item " + (item.Index + 1);

			// Setting the owner here also pushes it down to every child the item already holds.
			item.SetOwner(owner);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((MenuItem)value).Parent = null;
		}
	}
}
