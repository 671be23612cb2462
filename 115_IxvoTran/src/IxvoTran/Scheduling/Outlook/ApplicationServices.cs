using System;
namespace IxvoTran.Scheduling.Outlook {
	/// <summary>
	/// Provides data for events that confirm adding or deleting a calendar item.
	/// </summary>
	public class ItemConfirmEventArgs : System.EventArgs {
		private bool confirm;
		private Item item;
		/// <summary>
		/// Confirm starts as true. A handler must set it to false to stop the add or delete.
		/// </summary>
		internal ItemConfirmEventArgs(Item item) {
			this.item = item;
			this.confirm = true;
		}
		/// <summary>
		/// Controls whether calendar item will be deleted/added.
		/// </summary>
		public bool Confirm {
			get {
				return confirm;
			}
			set {
				confirm = value;
			}
		}
		/// <summary>
		/// Calendar item being deleted/added.
		/// </summary>
		public Item Item {
			get {
				return item;
			}
		}
	}
	/// <summary>
	/// Provides data for events that confirm adding or deleting a task.
	/// </summary>
	public class TaskConfirmEventArgs : System.EventArgs {
		private bool confirm;
		private Task task;
		/// <summary>
		/// Confirm defaults to true, the same as for items.
		/// </summary>
		internal TaskConfirmEventArgs(Task task) {
			this.task = task;
			this.confirm = true;
		}
		/// <summary>
		/// Controls whether the task will be deleted/added.
		/// </summary>
		public bool Confirm {
			get {
				return confirm;
			}
			set {
				confirm = value;
			}
		}
		/// <summary>
		/// Task being deleted/added.
		/// </summary>
		public Task Task {
			get {
				return task;
			}
		}
	}
}
