using Microsoft.Office.Interop.Outlook;
using System;
using IxvoTran.Scheduling;
using System.Reflection;

namespace IxvoTran.Scheduling.Outlook
{
    /// <summary>
    /// Represents the main component in importing schedule data from the 
    /// Microsoft Outlook application.
    /// </summary>
    public class OutlookImporter
    {

        #region Private data

        private Schedule m_Schedule;
        private Type m_ItemType;

        /// <summary>
        /// Gets or sets a value indicating the Schedule instance, to which
        /// imported items should be added.
        /// </summary>
        public Schedule Schedule
        {
            get { return m_Schedule; }
            set { m_Schedule = value; }
        }

        /// <summary>
        /// Gets or sets the type of objects, which should be imported from 
        /// the Outlook application.
        /// </summary>
        public Type ItemType
        {
            get { return m_ItemType; }
            set { m_ItemType = value; }
        }

        #endregion




        #region Events

        /// <summary>
        /// Occurs before contact importing operation is to be performed.
        /// </summary>
        /// <remarks>
        /// Enables developers to modify Contact items after they are 
        /// converted to IxvoTran.Scheduling.Contact components,
        /// thus providing mechanism for performing appropriate customizations.
        /// </remarks>
        public event EventHandler<ContactConfirmEventArgs> ContactImporting;

        /// <summary>
        /// Occurs before item importing operation is to be performed.
        /// </summary>
        /// <remarks>
        /// Enables developers to modify Item items after they are 
        /// converted to IxvoTran.Scheduling.Item components, 
        /// thus providing mechanism for performing appropriate customizations.
        /// </remarks>
        public event EventHandler<ItemConfirmEventArgs> ItemImporting;

        /// <summary>
        /// Occurs before task importing operation is to be performed.
        /// </summary>
        /// <remarks>
        /// Enables developers to modify Task items after they are 
        /// converted to IxvoTran.Scheduling.Task components,
        /// thus providing mechanism for performing appropriate customizations.
        /// </remarks>
        public event EventHandler<TaskConfirmEventArgs> TaskImporting;

        #endregion




        #region Outlook interaction

        private Application outlookApplication;
        private NameSpace nameSpace;
        private Recipient recipient;

        #endregion




        #region Scheduling

        /// <summary>
        /// Initializes a new instance of the OutlookImporter class.
        /// </summary>
        /// <param name="schedule">Reference to schedule instance.</param>
        public OutlookImporter(Schedule schedule) : this(schedule, null, null, "") { }

        /// <summary>
        /// Initializes a new instance of the OutlookImporter class.
        /// </summary>
        /// <param name="schedule">Reference to schedule instance.</param>
        /// <param name="profile">Profile of currently logged user.</param>
        /// <param name="password">Password of currently logged user.</param>
        public OutlookImporter(Schedule schedule, object profile, object password) 
                                : this(schedule, profile, password, "") { }

        /// <summary>
        /// Initializes a new instance of the OutlookImporter class.
        /// </summary>
        /// <param name="schedule">Reference to schedule instance.</param>
        /// <param name="profile">User profile.</param>
        /// <param name="password">User password.</param>
        /// <param name="recipient">Id of some other user, 
        /// whose resources may be imported in association with schedule.</param>
        public OutlookImporter(Schedule schedule, object profile, object password, string recipient)
        {
            m_Schedule = schedule;
            m_ItemType = null;

            try
            {
                // The application and namespace must exist before logging on, and the logon must
                // come before CreateRecipient, since the recipient is resolved against the
                // session.
                OutlookHelper.CreateApplication(ref outlookApplication, ref nameSpace);
                OutlookHelper.LogOn(nameSpace, profile, password);

                if (!string.IsNullOrEmpty(recipient))
                {
                    this.recipient = nameSpace.CreateRecipient(recipient);
                    // An unresolved recipient is rejected here so later shared-folder lookups
                    // never receive an unknown id; the resulting ArgumentException is wrapped with
                    // every other setup failure below.
                    if (!(this.recipient.Resolve()))
                        throw new ArgumentException("Unable to resolve provided recipient id.");
                }
            }
            catch (System.Exception ex)
            { throw new ApplicationException("Could not initialize importer. See inner exception.", ex); }
        }

        /// <summary>
        /// Imports contacts from the Outlook application in the associated schedule.
        /// </summary>
        public void ImportContacts()
        {
            if (m_Schedule == null) 
                throw new System.Exception("Unable to repository schedule. Please setup importer schedule.");

            MAPIFolder folder = null;
            if (recipient == null)
                folder = OutlookHelper.GetDefaultFolder2(nameSpace, OlDefaultFolders.olFolderContacts);
            else
                folder = OutlookHelper.GetSharedDefaultFolder2(nameSpace, recipient, OlDefaultFolders.olFolderContacts);

            ImportContacts(folder);
        }

        /// <summary>
        /// A null folder returns without adding anything, so a lookup that finds nothing imports
        /// nothing.
        /// </summary>
        private void ImportContacts(MAPIFolder folder)
        {
            if (folder == null)
                return;

            try
            {
                OutlookContactConverter importer = 
                    new OutlookContactConverter(outlookApplication);

                Contact contact;
                // The Items collection is read once and kept, because GetFirst and GetNext track
                // their position on that particular instance.
                Items contactItems = folder.Items;
                ContactItem outlookContact = GetRawContact(contactItems, true);

                while (outlookContact != null)
                {
                    contact = importer.ToContact(outlookContact) as Contact;

                    // A handler can edit the converted contact through the event arguments or
                    // clear Confirm to keep it out of the schedule.
                    if (ConfirmContactImport(contact))
                        m_Schedule.Contacts.Add(contact);

                    outlookContact = GetRawContact(contactItems, false);
                }
            }
            catch (System.Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Imports resource items from the Outlook application in the associated schedule.
        /// </summary>
        public void ImportItems()
        {
            if (m_Schedule == null) 
                throw new System.Exception("Unable to retrieve items. Please setup importer schedule.");

            MAPIFolder userFolder = null;
            if (recipient == null)
                userFolder = OutlookHelper.GetDefaultFolder2(nameSpace, OlDefaultFolders.olFolderCalendar);
            else
                userFolder = OutlookHelper.GetSharedDefaultFolder2(nameSpace, recipient, OlDefaultFolders.olFolderCalendar);

            ImportItems(userFolder);
        }

        /// <summary>
        /// Imports resource items from the Outlook application in the associated schedule.
        /// </summary>
        /// <param name="folderName">Name of Outlook folder containing exportable items.</param>
        public void ImportItems(string folderName)
        {
            if (m_Schedule == null)
                throw new System.Exception("Unable to retrieve items. Please setup importer schedule.");

            // Searches every store and subfolder by exact name and takes the first match; with no
            // match nothing is imported.
            MAPIFolder userFolder = 
                OutlookHelper.FindFolder(nameSpace, folderName);

            ImportItems(userFolder);
        }

        /// <summary>
        /// Converts each calendar entry and adds it only when the ItemImporting handlers leave
        /// Confirm set.
        /// </summary>
        private void ImportItems(MAPIFolder folder)
        {
            if (folder == null)
                return;

            try
            {
                AppointmentConverter importer
                    = new AppointmentConverter(outlookApplication);
                // A null ItemType, which is what the constructor sets, is passed to the converter
                // unchanged.
                importer.ItemType = m_ItemType;

                Items items = folder.Items;

                // Outlook collections are indexed from 1, hence i + 1; Count is read again on
                // every pass.
                for (int i = 0; i < items.Count; i++)
                {
                    // An entry that is not an AppointmentItem becomes null here and is still
                    // handed to the converter.
                    AppointmentItem outlookItem = items[i + 1] as AppointmentItem;

                    Item item = importer.ToAppointment(outlookItem) as Item;
                    if (ConfirmItemImport(item))
                        m_Schedule.Items.Add(item);
                }
            }
            catch (System.Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Imports task items from the Outlook application in the associated schedule.
        /// </summary>
        public void ImportTasks()
        {
            if (m_Schedule == null) 
                throw new System.Exception("Unable to retrieve tasks. Please setup importer schedule.");

            MAPIFolder taskFolder = null;
            if (recipient == null)
                taskFolder = OutlookHelper.GetDefaultFolder2(nameSpace, OlDefaultFolders.olFolderTasks);
            else
                taskFolder = OutlookHelper.GetSharedDefaultFolder2(nameSpace, recipient, OlDefaultFolders.olFolderTasks);

            ImportTasks(taskFolder);
        }

        /// <summary>
        /// Imports task items from the Outlook application.
        /// </summary>
        /// <param name="folder">The folder containing importable tasks.</param>
        public void ImportTasks(MAPIFolder folder)
        {
            if (folder == null) 
                return;

            try
            {
                TaskMapper importer = 
                    new TaskMapper(outlookApplication);

                Items items = 
                    folder.Items;

                for (int i = 0; i < items.Count; i++)
                {
                    // Same 1-based indexing as for appointments; an entry that is not a TaskItem
                    // becomes null and is still handed to the converter.
                    TaskItem outlookTask = items[i + 1] as TaskItem;

                    Task task = importer.ToTask(outlookTask) as Task;

                    if (ConfirmTaskImport(task))
                        m_Schedule.Tasks.Add(task);
                }
            }
            catch (System.Exception ex)
            { throw ex; }
        }

        #endregion




        #region Utilities


        /// <summary>
        /// Returns the next entry of the collection whose MessageClass is exactly "IPM.Contact",
        /// skipping any other entry (such as a distribution list) by moving on with GetNext;
        /// returns null once the collection is exhausted.
        /// </summary>
        private ContactItem GetRawContact(Items items, bool first)
        {
            object item;

            // GetFirst must start the walk and GetNext continue it on the same Items object, so
            // the caller keeps one collection instance for the whole loop.
            if (first)
                item = items.GetFirst();
            else
                item = items.GetNext();

            if (item != null)
            {
                // MessageClass is read by late binding because the entry is not yet known to be a
                // ContactItem, and a direct cast would throw for other kinds of entries.
                string cardType =
                    item.GetType().InvokeMember("MessageClass",
                        BindingFlags.GetProperty, null, item, null).ToString();

                if (string.Equals(cardType, "IPM.Contact"))
                    return (ContactItem)item;
                else
                    return GetRawContact(items, false);
            }

            return null;
        }

        #endregion




        #region Import events

        /// <summary>
        /// Raises the ItemImporting event.
        /// </summary>
        /// <param name="e">
        /// An System.EventHandler`1[[IxvoTran.Scheduling.Outlook.ItemConfirmEventArgs]] 
        /// containing event data.
        /// </param>
        protected virtual void OnItemImporting(ItemConfirmEventArgs e)
        {
            if (this.ItemImporting != null)
                this.ItemImporting(this, e);
        }

        /// <summary>
        /// Raises the ContactImporting event.
        /// </summary>
        /// <param name="e">
        /// An System.EventHandler 1[[IxvoTran.Scheduling.Outlook.ContactConfirmEventArgs]] 
        /// containing event data.
        /// </param>
        protected virtual void OnContactImporting(ContactConfirmEventArgs e)
        {
            if (this.ContactImporting != null)
                this.ContactImporting(this, e);
        }

        /// <summary>
        /// Raises the TaskImporting event.
        /// </summary>
        /// <param name="e">
        /// An System.EventHandler 1[[IxvoTran.Scheduling.Outlook.TaskConfirmEventArgs]] 
        /// containing event data.
        /// </param>
        protected virtual void OnTaskImporting(TaskConfirmEventArgs e)
        {
            if (this.TaskImporting != null)
                this.TaskImporting(this, e);
        }

        #endregion




        #region Confirmations

        /// <summary>
        /// The event arguments carry the converted item, so handlers may change it before the
        /// confirmation result is read.
        /// </summary>
        private bool ConfirmItemImport(Item item)
        {
            ItemConfirmEventArgs args = new ItemConfirmEventArgs(item);
            OnItemImporting(args);

            return args.Confirm;
        }

        private bool ConfirmContactImport(Contact contact)
        {
            ContactConfirmEventArgs args = new ContactConfirmEventArgs(contact);
            OnContactImporting(args);

            return args.Confirm;
        }

        private bool ConfirmTaskImport(Task task)
        {
            TaskConfirmEventArgs args = new TaskConfirmEventArgs(task);
            OnTaskImporting(args);

            return args.Confirm;
        }

        #endregion
    }
}
