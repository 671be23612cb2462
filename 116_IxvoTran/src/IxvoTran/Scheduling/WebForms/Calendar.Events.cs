using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Licensing;
using System.Web.Configuration;
using System.Drawing.Text;
using System.Globalization;
#if MF_WCF_ZIPJSON
using System.IO.Compression;
#endif
#if MF_WCF
using System.Web.Script.Serialization;
#else
using System.Web.UI.WebControls.WebParts;
#endif
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.Hosting;
using System.Resources;
using System.Xml.Serialization;

namespace IxvoTran.Scheduling.WebForms
{
    /// <summary>
    /// Represents the web control. Provides support for rendering and manipulating items, as well as managing the scheduler components.
    /// </summary>
    public partial class Calendar :
        WebControl, IScriptControl,
        IPostBackDataHandler, IPostBackEventHandler
    {
        /// <summary>
        /// Specifies the name of a JavaScript function that is invoked when in-place editting of an item's text is about to begin.
        /// </summary>
        /// <remarks>
        /// The function specified will receive three parameters - the sender object, caret position in the item's text and item identifier as a string.
        /// </remarks>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when in-place editting of an item's text is about to begin.")]
        public string ItemInplaceEditStartingScript
        {
            get { return clientEventHandler44; }
            set { clientEventHandler44 = value; }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function that is invoked when in-place editting of text is about to be accepted.
        /// </summary>
        /// <remarks>
        /// The function that the web control invokes when in-place editting of text is about to be accepted should return a boolean value - true if the edit should be accepted and false otherwise,
        /// The function specified will receive three parameters - the sender object, edited text and item identifier as a string.
        /// </remarks>
        [Category("Client events")]
        [Description("The name of a JavaScript function that is invoked when in-place editting of text is about to be accepted.")]
        public string ItemInplaceEditEndingScript
        {
            get { return clientEventHandler45; }
            set { clientEventHandler45 = value; }
        }

        /// <summary>
        /// Specifies the name of a JavaScript function that should be invoked after the recurrence information text in a popup form has changed.
        /// </summary>
        /// <remarks>
        /// The function specified will receive three arguments - the caret position in the recurrence information text, the recurrence information text and a boolean value if the new recurrence is valid.
        /// </remarks>
        [Category("Client events")]
        [Description("The name of a JavaScript function that should be invoked after the recurrence information text in a popup form has changed.")]
        public string RecurrenceStringValidationScript
        {
            get { return clientEventHandler46; }
            set { clientEventHandler46 = value; }
        }

        /// <summary>
        /// Raised when the user selects another date using the month or year navigation controls on the calendar header area.
        /// </summary>
        [Description("Raised when the user selects another date using the month or year navigation controls on the calendar header area.")]
        public event EventHandler<DateChangedEventArgs> VisibleDateChanged
        {
            add { visibleDateChangedHandler += value; }
            remove { visibleDateChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the VisibleDateChanged event.
        /// </summary>
        public virtual void OnVisibleDateChanged(DateChangedEventArgs e)
        {
            if (visibleDateChangedHandler != null)
            {
                visibleDateChangedHandler(this, e);
            }
        }
        internal void RaiseVisibleDateChanged( DateTime date, DateTime oldDate )
        {
            OnVisibleDateChanged( new DateChangedEventArgs( oldDate, date ) );
        }

        /// <summary>
        /// Raised when the calendar theme has changed.
        /// </summary>
        [Description("Raised when the calendar theme has changed.")]
        [Category("Property Changed")]
        public event EventHandler<ThemeEventArgs> ThemeChanged
        {
            add { themeChangedHandler += value; }
            remove { themeChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the ThemeChanged event.
        /// </summary>
        public void OnThemeChanged(ThemeEventArgs e)
        {
            if (themeChangedHandler != null)
            {
                themeChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Raised when the calendar culture has changed.
        /// </summary>
        [Description("Raised when the calendar culture has changed.")]
        [Category("Property Changed")]
        public event EventHandler<CultureEventArgs> CultureChanged
        {
            add { cultureChangedHandler += value; }
            remove { cultureChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the CultureChanged event.
        /// </summary>
        public void OnCultureChanged(CultureEventArgs e)
        {
            if (cultureChangedHandler != null)
            {
                cultureChangedHandler(this, e);
            }
        }


        /// <summary>
        /// Raised on render stage before item serialization.
        /// </summary>
        [Description("Raised on render stage before item serialization.")]
        [Category("Serialization")]
        public event EventHandler<SerializationEventArgs> ItemSerialization
        {
            add { itemSerializationHandler += value; }
            remove { itemSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the ItemSerialization event.
        /// </summary>
        public virtual void OnItemSerialization(SerializationEventArgs e)
        {
            if (itemSerializationHandler != null)
            {
                itemSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before contact serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before contact serialization.")]
        public event EventHandler<SerializationEventArgs> ContactSerialization
        {
            add { contactSerializationHandler += value; }
            remove { contactSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the ContactSerialization event.
        /// </summary>
        public virtual void OnContactSerialization(SerializationEventArgs e)
        {
            if (contactSerializationHandler != null)
            {
                contactSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before location serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before location serialization.")]
        public event EventHandler<SerializationEventArgs> LocationSerialization
        {
            add { locationSerializationHandler += value; }
            remove { locationSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the LocationSerialization event.
        /// </summary>
        public virtual void OnLocationSerialization(SerializationEventArgs e)
        {
            if (locationSerializationHandler != null)
            {
                locationSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before task serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before task serialization.")]
        public event EventHandler<SerializationEventArgs> TaskSerialization
        {
            add { taskSerializationHandler += value; }
            remove { taskSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the TaskSerialization event.
        /// </summary>
        public virtual void OnTaskSerialization(SerializationEventArgs e)
        {
            if (taskSerializationHandler != null)
            {
                taskSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before resource serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before resource serialization.")]
        public event EventHandler<SerializationEventArgs> ResourceSerialization
        {
            add { resourceSerializationHandler += value; }
            remove { resourceSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the ResourceSerialization event.
        /// </summary>
        public virtual void OnResourceSerialization(SerializationEventArgs e)
        {
            if (resourceSerializationHandler != null)
            {
                resourceSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before reminder serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before reminder serialization.")]
        public event EventHandler<SerializationEventArgs> ReminderSerialization
        {
            add { reminderSerializationHandler += value; }
            remove { reminderSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the ReminderSerialization event.
        /// </summary>
        public virtual void OnReminderSerialization(SerializationEventArgs e)
        {
            if (reminderSerializationHandler != null)
            {
                reminderSerializationHandler(this, e);
            }
        }

        /// <summary>
        /// Raised on render stage before recurrence serialization.
        /// </summary>
        [Category("Serialization")]
        [Description("Raised on render stage before recurrence serialization.")]
        public event EventHandler<SerializationEventArgs> RecurrenceSerialization
        {
            add { recurrenceSerializationHandler += value; }
            remove { recurrenceSerializationHandler -= value; }
        }
        /// <summary>
        /// Raises the RecurrenceSerialization event.
        /// </summary>
        public virtual void OnRecurrenceSerialization(SerializationEventArgs e)
        {
            if (recurrenceSerializationHandler != null)
            {
                recurrenceSerializationHandler(this, e);
            }
        }


        /// <summary>
        /// Raised when a schedule item is created.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a schedule item is created.")]
        public event EventHandler<ItemEventArgs> ItemCreated
        {
            add { itemCreatedHandler += value; }
            remove { itemCreatedHandler -= value; }
        }
        /// <summary>
        /// Raises the ItemCreated event.
        /// </summary>
        public void OnItemCreated(ItemEventArgs e)
        {
            if (itemCreatedHandler != null)
            {
                itemCreatedHandler(this, e);
            }
        }

        /// <summary>
        /// Raised when a schedule item is deleted.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a schedule item is deleted.")]
        public event EventHandler<ItemEventArgs> ItemDeleted
        {
            add { itemDeletedHandler += value; }
            remove { itemDeletedHandler -= value; }
        }
        /// <summary>
        /// Raises the ItemDeleted event.
        /// </summary>
        public void OnItemDeleted(ItemEventArgs e)
        {
            if (itemDeletedHandler != null)
            {
                itemDeletedHandler(this, e);
            }
        }

        /// <summary>
        /// Raised when a schedule item is moved or resized by the user.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a schedule item is moved or resized by the user.")]
        public event EventHandler<ItemModifiedEventArgs> ItemModified
        {
            add { itemModifiedHandler += value; }
            remove { itemModifiedHandler -= value; }
        }
        /// <summary>
        /// Raises the ItemModified event.
        /// </summary>
        public void OnItemModified(ItemModifiedEventArgs e)
        {
            if (itemModifiedHandler != null)
            {
                itemModifiedHandler(this, e);
            }
        }


        /// <summary>
        /// Raised when a schedule item's text is inplace-edited.
        /// </summary>
        [Category("Misc")]
        [Description("Raised when a schedule item's text is inplace-edited.")]
        public event EventHandler<ItemEventArgs> ItemInplaceEdited
        {
            add { itemInplaceEditedHandler += value; }
            remove { itemInplaceEditedHandler -= value; }
        }
        /// <summary>
        /// Raises the ItemInplaceEdited event.
        /// </summary>
        public void OnItemInplaceEdited(ItemEventArgs e)
        {
            if (itemInplaceEditedHandler != null)
            {
                itemInplaceEditedHandler(this, e);
            }
        }

        #region IPostBackEventHandler Members

        /// <summary>
        /// This method is required by the ASP.NET requiements.
        /// </summary>        
        public void RaisePostBackEvent(string eventArgument)
        {
        }

        #endregion
    }
}
