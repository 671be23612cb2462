using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;

namespace IxvoTran.Scheduling.Outlook
{
	/// <summary>
	/// Exports items to Outlook.
	/// </summary>
	public class OutlookExporter
	{
		private Microsoft.Office.Interop.Outlook.Application outlook;
		private NameSpace outlookNamespace;
		private Schedule schedule;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookExporter"/> class.
		/// </summary>
		/// <param name="schedule">Source or target <strong>Schedule</strong></param>
		public OutlookExporter (Schedule schedule)
			: this (
				schedule, 
				null, 
				null)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookExporter"/> class.
		/// </summary>
		/// <param name="schedule">Source or target <strong>Schedule</strong></param>
		/// <param name="profile">Outlook profile</param>
		/// <param name="password">Outlook password</param>
		public OutlookExporter (Schedule schedule, object profile, object password)
		{
			this.schedule = schedule;

			try
			{
				// Connect must run before Logon, because Logon needs the namespace that Connect
				// fills in.
				OutlookHelper.Connect (ref outlook, ref outlookNamespace);
				OutlookHelper.Logon (outlookNamespace, profile, password);
			}
			catch (System.Exception e)
			{
				// Any connection or logon failure is wrapped, so callers only have to catch
				// ApplicationException and can read the cause from InnerException.
				throw new ApplicationException (StringTable.GetString (388), e);
			}
		}

		/// <summary>
		/// Exports contacts from the schedule to Outlook.
		/// </summary>
		public void ExportContacts ()
		{
			// The schedule can be set to null through the Schedule property after construction, so
			// each export checks it again.
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (273));

			try
			{
				Support.ContactItemMapper contactManager = new Support.ContactItemMapper (outlook);

				foreach (Contact item in this.schedule.Contacts)
				{
					// Items whose handler clears Confirm are skipped, and no Outlook item is
					// created for them.
					if (this.RaiseContactExporting (item))
					{
						// Each exported contact becomes a new Outlook item, so exporting twice
						// creates duplicates.
						var target = contactManager.ToOutlook (item) as ContactItem;
						target.Save ();
					}
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Exports items from the schedule to Outlook.
		/// </summary>
		public void ExportItems ()
		{
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (273));

			try
			{
				// One converter serves the whole loop and creates a fresh appointment for each
				// schedule item.
				Support.AppointmentItemMapper itemManager = new Support.AppointmentItemMapper (outlook);

				foreach (Item item in this.schedule.Items)
				{
					if (this.RaiseItemExporting (item))
					{
						var target = itemManager.ToOutlook (item) as AppointmentItem;
						target.Save ();
					}
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Exports tasks from the schedule to Outlook.
		/// </summary>
		public void ExportTasks ()
		{
			if (this.schedule == null)
				throw new System.Exception (StringTable.GetString (273));

			try
			{
				// Tasks are saved one at a time, so an exception partway leaves the earlier tasks
				// already saved in Outlook.
				TaskConverter taskManager = new TaskConverter (outlook);

				foreach (Task item in this.schedule.Tasks)
				{
					if (this.RaiseTaskExporting (item))
					{
						var target = taskManager.ToOutlook (item) as TaskItem;
						target.Save ();
					}
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemExporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnItemExporting (ItemConfirmEventArgs e)
		{
			// With no handler attached, the event data keeps its default Confirm value, which
			// decides whether the item is exported.
			if(ItemExporting != null)
			{
				ItemExporting (this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ContactExporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnContactExporting (ContactConfirmEventArgs e)
		{
			if(ContactExporting != null)
			{
				ContactExporting (this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="TaskExporting"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnTaskExporting (TaskConfirmEventArgs e)
		{
			if(TaskExporting != null)
			{
				TaskExporting (this, e);
			}
		}

		/// <summary>
		/// Returns the Confirm value after the handlers run, so the last handler to set it wins.
		/// </summary>
		private bool RaiseItemExporting (Item item)
		{
			ItemConfirmEventArgs args = new ItemConfirmEventArgs (item);
			OnItemExporting (args);

			return args.Confirm;
		}

		private bool RaiseContactExporting (Contact item)
		{
			ContactConfirmEventArgs args = new ContactConfirmEventArgs (item);
			OnContactExporting (args);

			return args.Confirm;
		}

		private bool RaiseTaskExporting (Task item)
		{
			TaskConfirmEventArgs args = new TaskConfirmEventArgs (item);
			OnTaskExporting (args);

			return args.Confirm;
		}

		/// <summary>
		/// Gets or sets the <see cref="IxvoTran.Scheduling.Schedule"/> that exports items.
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
		/// Occurs before a <see cref="Contact"/> item is about to be exported to Outlook.
		/// </summary>
		public event EventHandler<ContactConfirmEventArgs> ContactExporting;

		/// <summary>
		/// Occurs before an <see cref="Item"/> item is about to be exported to Outlook.
		/// </summary>
		public event EventHandler<ItemConfirmEventArgs> ItemExporting;

		/// <summary>
		/// Occurs before a <see cref="Task"/> item is about to be exported to Outlook.
		/// </summary>
		public event EventHandler<TaskConfirmEventArgs> TaskExporting;
	}
}
