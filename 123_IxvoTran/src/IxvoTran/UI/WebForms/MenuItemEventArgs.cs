using System;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Provides information about a submenu event.
	/// </summary>
	public class MenuItemEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of MenuItemEventArgs class
		/// </summary>
		/// <param name="menuItem">The menu item associated with a submenu event.</param>
		public MenuItemEventArgs(MenuItem menuItem)
		{
			// Null is stored as given; nothing here checks the argument.
			this.menuItem = menuItem;
		}

		MenuItem menuItem;

		/// <summary>
		/// Gets the MenuItem associated with a submenu event.
		/// </summary>
		public MenuItem MenuItem
		{
			// Read-only, so handlers receive the item but cannot swap it for another.
			get { return menuItem; }
		}

	}
}
