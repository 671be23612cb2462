using System;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;

namespace IxvoTran.Scheduling.Outlook
{
	/// <summary>
	/// Imports items from Outlook.
	/// </summary>
	public class OutlookImporter
	{
		private Microsoft.Office.Interop.Outlook.Application outlook;
		private NameSpace outlookNamespace;
		private Microsoft.Office.Interop.Outlook.Recipient recipient;
		private Schedule schedule;
		private System.Type itemType;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookImporter"/> class.
		/// </summary>
		/// <param name="schedule">Source or target <strong>Schedule</strong></param>
		public OutlookImporter (Schedule schedule)
			: this (
				schedule, 
				null, 
				null, 
				"")
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookImporter"/> class.
		/// </summary>
		/// <param name="schedule">Source or target <strong>Schedule</strong></param>
		/// <param name="profile">Outlook profile</param>
		/// <param name="password">Outlook password</param>
		public OutlookImporter (Schedule schedule, object profile, object password)
			: this (
				schedule, 
				profile, 
				password, 
				"")
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookImporter"/> class.
		/// </summary>
		/// <param name="schedule">Source or target <strong>Schedule</strong></param>
		/// <param name="profile">Outlook profile</param>
		/// <param name="password">Outlook password</param>
		/// <param name="recipient">Recipient name</param>
		public OutlookImporter (Schedule schedule, object profile, object password, string recipient)
		{
			this.schedule = schedule;
			this.itemType = null;

			try
			{
				OutlookHelper.Connect (ref outlook, ref outlookNamespace);
				OutlookHelper.Logon (outlookNamespace, profile, password);

				// An empty or null recipient means the importer reads the current user's own
				// default folders.
				if (!string.IsNullOrEmpty (recipient))
				{
					this.recipient = outlookNamespace.CreateRecipient (recipient);
					// An unresolved name fails here rather than later at folder lookup; the
					// constructor then wraps it like any other failure.
					if (!this.recipient.Resolve ())
						throw new ArgumentException (StringTable.GetString (628));
				}
			}
			catch (System.Exception e)
			{
				throw new ApplicationException (StringTable.GetString (721), e);
			}
		}

		/// <summary>
		/// Imports contacts from Outlook to the schedule.
		/// </summary>
		public void ImportContacts ()
		{
			// Checked again at call time because the Schedule property may have been cleared.
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (465));

			MAPIFolder folder = null;

			if (this.recipient == null)
				folder = OutlookHelper.GetFolder (outlookNamespace, OlDefaultFolders.olFolderContacts);
			else
				folder = OutlookHelper.GetSharedFolder (outlookNamespace, this.recipient, OlDefaultFolders.olFolderContacts);

			ImportContacts (folder);
		}

		private void ImportContacts (MAPIFolder folder)
		{
			// A missing folder imports nothing and raises no error.
			if (folder == null) return;

			try
			{
				Support.ContactItemMapper contactManager = new Support.ContactItemMapper (outlook);
				var items = folder.Items;
				// Contacts are walked with GetFirst and GetNext, and the walk stops on null.
				var item = this.GetFirstContact (items, true);

				while (item != null)
				{
					var contact = contactManager.FromOutlook (item) as Contact;
					if (RaiseContactImporting (contact))
						this.schedule.Contacts.Add (contact);

					// Passing false continues from the current position instead of restarting.
					item = this.GetFirstContact (items, false);
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Imports items from Outlook to the schedule.
		/// </summary>
		public void ImportItems ()
		{
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (465));

			MAPIFolder folder = null;

			if (this.recipient == null)
				folder = OutlookHelper.GetFolder (outlookNamespace, OlDefaultFolders.olFolderCalendar);
			else
				folder = OutlookHelper.GetSharedFolder (outlookNamespace, this.recipient, OlDefaultFolders.olFolderCalendar);

			ImportItems (folder);
		}

		/// <summary>
		/// Imports items from Outlook to the schedule.
		/// </summary>
		public void ImportItems (string folderName)
		{
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (465));

			MAPIFolder folder = null;

			// The application can now import different folders besides the default and shared folders.
			folder = OutlookHelper.GetFolder (outlookNamespace, folderName);

			ImportItems (folder);
		}

		/// <summary>
		/// Imports items from Outlook to the schedule.
		/// </summary>
		private void ImportItems (MAPIFolder folder)
		{
			if (folder == null) return;

			try
			{
				Support.AppointmentItemMapper itemManager = new Support.AppointmentItemMapper (outlook);
				// A null ItemType leaves the choice of the created item type to the converter.
				itemManager.ItemType = this.itemType;

				var items = folder.Items;
				// Outlook collections are 1-based, so index i + 1 runs from 1 to Count.
				for (int i = 0; i < items.Count; i++)
				{
					var item = items[i + 1] as AppointmentItem;
					var target = itemManager.FromOutlook (item) as Item;
					if (this.RaiseItemImporting (target))
						this.schedule.Items.Add (target);
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Imports tasks from Outlook to the schedule.
		/// </summary>
		public void ImportTasks ()
		{
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (465));

			MAPIFolder folder = null;

			if (this.recipient == null)
				folder = OutlookHelper.GetFolder (outlookNamespace, OlDefaultFolders.olFolderTasks);
			else
				folder = OutlookHelper.GetSharedFolder (outlookNamespace, this.recipient, OlDefaultFolders.olFolderTasks);

			ImportTasks (folder);
		}

		/// <summary>
		/// Imports tasks from Outlook to the schedule.
		/// </summary>
		/// <param name="folder">Outlook folder.</param>
		public void ImportTasks (MAPIFolder folder)
		{
			if (folder == null) return;
				
			try
			{
				TaskConverter taskManager = new TaskConverter (outlook);

				var items = folder.Items;
				for (int i = 0; i < items.Count; i++)
				{
					var item = items[i + 1] as TaskItem;
					var target = taskManager.FromOutlook (item) as Task;
					if (this.RaiseTaskImporting (target))
						this.schedule.Tasks.Add (target);
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns the next entry whose class property matches the contact class and skips any
		/// other kind of entry, such as a distribution list.
		/// </summary>
		private ContactItem GetFirstContact (Items items, bool first)
		{
			object item = null;

			if (first)
				item = items.GetFirst ();
			else
				item = items.GetNext ();

			object itemClass = null;

			if (item != null)
			{
				itemClass = item.GetType ().InvokeMember (StringTable.GetString (580), BindingFlags.GetProperty, null, 
					item, null);

				if (string.Equals (itemClass.ToString (), StringTable.GetString (605)))
					return (ContactItem) item;
				// Each non-matching entry adds one recursion level before the next contact is
				// found.
				return this.GetFirstContact (items, false);
			}

			return null;
		}

		/// <summary>
		/// Raises the <see cref="ItemImporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnItemImporting (ItemConfirmEventArgs e)
		{
			if(ItemImporting != null)
			{
				ItemImporting (this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ContactImporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnContactImporting (ContactConfirmEventArgs e)
		{
			if(ContactImporting != null)
			{
				ContactImporting (this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TaskImporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnTaskImporting (TaskConfirmEventArgs e)
		{
			if(TaskImporting != null)
			{
				TaskImporting (this, e);
			}
		}

		private bool RaiseItemImporting (Item item)
		{
			ItemConfirmEventArgs args = new ItemConfirmEventArgs (item);
			OnItemImporting (args);

			return args.Confirm;
		}

		private bool RaiseContactImporting (Contact item)
		{
			ContactConfirmEventArgs args = new ContactConfirmEventArgs (item);
			OnContactImporting (args);

			return args.Confirm;
		}

		private bool RaiseTaskImporting (Task item)
		{
			TaskConfirmEventArgs args = new TaskConfirmEventArgs (item);
			OnTaskImporting (args);

			return args.Confirm;
		}

		/// <summary>
		/// Gets or sets the <see cref="IxvoTran.Scheduling.Schedule"/> that imports items.
		/// </summary>
		public Schedule Schedule 
		{
			get
			{
				return this.schedule;
			}
			set
			{
				this.schedule = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of items imported from Outlook.
		/// </summary>
		public System.Type ItemType
		{
			get
			{
				return this.itemType;
			}
			set
			{
				this.itemType = value;
			}
		}

		/// <summary>
		/// Occurs before a <see cref="Contact"/> item is about to be imported from Outlook.
		/// </summary>
		public event EventHandler<ContactConfirmEventArgs> ContactImporting;

		/// <summary>
		/// Occurs before an <see cref="Item"/> item is about to be imported from Outlook.
		/// </summary>
		public event EventHandler<ItemConfirmEventArgs> ItemImporting;

		/// <summary>
		/// Occurs before a <see cref="Task"/> item is about to be imported from Outlook.
		/// </summary>
		public event EventHandler<TaskConfirmEventArgs> TaskImporting;
	}
}
