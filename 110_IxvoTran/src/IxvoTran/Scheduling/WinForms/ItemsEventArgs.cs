using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for <see cref="IxvoTran.Scheduling.WinForms.ViewItemEdit">ViewItemEdit</see>, 
	/// <see cref="IxvoTran.Scheduling.WinForms.ItemsCutting">ItemsCutting</see> and <see cref="IxvoTran.Scheduling.WinForms.ItemsCut">ItemsCut</see> events.
	/// </summary>
	public class ItemsEventArgs : EventArgs
	{
		/// <summary>
		/// Internal, so only the control creates these; the collection is stored by reference as
		/// passed, and a null argument is not rejected.
		/// </summary>
		internal ItemsEventArgs( ICollection<ModifiedItemInfo> itemInfo )
		{
			info = itemInfo;
		}

		/// <summary>
		/// Provides information about the modified item(s) controlled by the respective event.
		/// </summary>
		public ICollection<ModifiedItemInfo> ItemInfo
		{
			// Returns the same collection instance given to the constructor.
			get { return info; }
		}
		private ICollection<ModifiedItemInfo> info;
	}
}
