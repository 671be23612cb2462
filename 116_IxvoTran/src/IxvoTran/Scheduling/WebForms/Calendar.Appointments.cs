/*
 * Applies calendar edits sent from the client as JSON to the server-side schedule, and rebuilds
 * the selection state. Each insert, update, modify, delete or queue method deserializes the
 * context's "appointment" string into a dictionary and, except for inserts, resolves the target
 * with FindAppointment. Where properties change, ApplyItemProperties copies them onto the
 * appointment. The result is then recorded in addedAppointments, changedAppointments,
 * deletedAppointments or pendingModifications for later processing. SetSelection and
 * RestoreItemSelection rebuild the time-range and item selections from the same kind of payload,
 * and ApplyViewSettings2 serializes the settings of the current view.
 */
namespace IxvoTran.Scheduling.WebForms
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;

    public partial class Calendar
    {
        /// <summary>
        /// Copies each recognised key of the client dictionary onto the appointment; a key that is
        /// absent leaves its property untouched, so partial payloads update only what they carry.
        /// Keys are checked in a fixed order, and later keys can override earlier ones, as
        /// reminderExact does after reminderLeading.
        /// </summary>
        private void ApplyItemProperties(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> appointmentDictionary, Appointment appointment)
        {
            if (appointmentDictionary.Keys.Contains("subject"))
            {
                if (this.ItemSettings.EnableTags == State.Enabled)
                {
                    appointment.Subject = appointmentDictionary["subject"].ToString();
                }
                else
                {
                    appointment.Subject = appointmentDictionary["subject"].ToString();
                }
            }

            if (appointmentDictionary.Keys.Contains("allDayEvent"))
            {
                // A value that is not a boxed bool makes the cast throw, and the empty catch then
                // leaves AllDayEvent as it was.
                try
                {
                    appointment.AllDayEvent = (bool)appointmentDictionary["allDayEvent"];
                }
                catch
                {
                }
            }

            // Unlike allDayEvent, these flag casts are not wrapped, so a non-bool value throws
            // InvalidCastException out of the whole method.
            if (appointmentDictionary.Keys.Contains("visible"))
            {
                appointment.Visible = (bool)appointmentDictionary["visible"];
            }

            if (appointmentDictionary.Keys.Contains("allowMove"))
            {
                appointment.AllowMove = (bool)appointmentDictionary["allowMove"];
            }

            if (appointmentDictionary.Keys.Contains("allowChangeStart"))
            {
                appointment.AllowChangeStart = (bool)appointmentDictionary["allowChangeStart"];
            }

            if (appointmentDictionary.Keys.Contains("allowChangeEnd"))
            {
                appointment.AllowChangeEnd = (bool)appointmentDictionary["allowChangeEnd"];
            }

            if (appointmentDictionary.Keys.Contains("locked"))
            {
                appointment.Locked = (bool)appointmentDictionary["locked"];
            }

            if (appointmentDictionary.Keys.Contains("descriptionText"))
            {
                if (this.ItemSettings.EnableTags == State.Enabled)
                {
                    appointment.DescriptionText = appointmentDictionary["descriptionText"].ToString();
                }
                else
                {
                    appointment.DescriptionText = appointmentDictionary["descriptionText"].ToString();
                }
            }

            if (appointmentDictionary.Keys.Contains("cssClass"))
            {
                // The class name arrives HTML-encoded, so "a&amp;b" is stored as "a&b".
                appointment.CssClass = HttpUtility.HtmlDecode(appointmentDictionary["cssClass"].ToString());
            }

            if (appointmentDictionary.Keys.Contains("startTime"))
            {
                try
                {
                    // The Timetable view sends milliseconds since 1970-01-01, added here to an
                    // unspecified-kind DateTime; for example 86400000 gives 1970-01-02 00:00.
                    // Other views go through ConvertFromUnixTimestamp. A value that fails to parse
                    // leaves StartTime unchanged.
                    if (this.CurrentView == CalendarView.Timetable)
                    {
                        appointment.StartTime = new DateTime(1970, 1, 1).AddMilliseconds(double.Parse(appointmentDictionary["startTime"].ToString()));
                    }
                    else
                    {
                        appointment.StartTime = ConvertFromUnixTimestamp(double.Parse(appointmentDictionary["startTime"].ToString()));
                    }
                }
                catch
                {
                }
            }

            if (appointmentDictionary.Keys.Contains("endTime"))
            {
                try
                {
                    if (this.CurrentView == CalendarView.Timetable)
                    {
                        appointment.EndTime = new DateTime(1970, 1, 1).AddMilliseconds(double.Parse(appointmentDictionary["endTime"].ToString()));
                    }
                    else
                    {
                        appointment.EndTime = ConvertFromUnixTimestamp(double.Parse(appointmentDictionary["endTime"].ToString()));
                    }
                }
                catch
                {
                }
            }

            if (appointmentDictionary.Keys.Contains("location"))
            {
                // A null or whitespace-only location clears the assignment; otherwise the trimmed
                // text is the key into Schedule.Locations.
                if (appointmentDictionary["location"] != null && appointmentDictionary["location"].ToString().Trim() != "")
                {
                    appointment.Location = this.Schedule.Locations[appointmentDictionary["location"].ToString().Trim()];
                }
                else
                {
                    appointment.Location = null;
                }
            }

            if (appointmentDictionary.Keys.Contains("contacts"))
            {
                // The "contacts" value is itself a JSON array encoded as a string, so it is
                // deserialized a second time. Clearing first makes the client's list replace the
                // old one rather than merge into it.
                appointment.Contacts.Clear();
                
                foreach (string contact in (javaScriptSerializer.DeserializeObject(appointmentDictionary["contacts"].ToString()) as Array))
                {
                    appointment.Contacts.Add(this.Schedule.Contacts[contact]);
                }
            }

            if (appointmentDictionary.Keys.Contains("reminder"))
            {
                // Only an explicit null clears the reminder here; a non-null "reminder" value is
                // ignored, and reminders are built from reminderLeading or reminderExact instead.
                if (appointmentDictionary["reminder"] == null)
                {
                    appointment.Reminder = null;
                }
            }

            if (appointmentDictionary.Keys.Contains("reminderLeading"))
            {
                if (appointmentDictionary["reminderLeading"] != null)
                {
                    // The leading time is in milliseconds: -1 removes the reminder, 0 or more
                    // creates a leading reminder (900000 gives 15 minutes), and anything below -1
                    // leaves the reminder unchanged. Building a reminder also needs a "summary"
                    // key, which becomes its message.
                    long leadingTime = long.Parse(appointmentDictionary["reminderLeading"].ToString());

                    if (leadingTime >= -1)
                    {
                        if (leadingTime != -1)
                        {
                            Reminder reminder = new Reminder();
                            reminder.TimeInterval = TimeSpan.FromMilliseconds(leadingTime);
                            reminder.Type = ReminderType.Leading;
                            reminder.Message = appointmentDictionary["summary"].ToString();

                            appointment.Reminder = reminder;
                        }
                        else
                        {
                            appointment.Reminder = null;
                        }
                    }
                }
                else
                {
                    appointment.Reminder = null;
                }
            }

            if (appointmentDictionary.Keys.Contains("reminderExact"))
            {
                // Processed after reminderLeading, so when both keys are present the exact
                // reminder is the one kept.
                DateTime exactTime = ConvertFromUnixTimestamp(double.Parse(appointmentDictionary["reminderExact"].ToString()));
                Reminder reminder = new Reminder();
                reminder.Type = ReminderType.Exact;
                reminder.Time = exactTime;
                reminder.Message = appointmentDictionary["summary"].ToString();

                appointment.Reminder = reminder;
            }

            if (appointmentDictionary.Keys.Contains("recurrence"))
            {
                // Unlike contacts and resources, "recurrence" arrives as a nested dictionary, not
                // as a string.
                IDictionary<string, object> recurrenceDictionary = (IDictionary<string, object>)appointmentDictionary["recurrence"];

                // When an item with this Id is already stored in the schedule, the recurrence is
                // put on that stored item, not on the appointment passed in. The passed
                // appointment gets it only when no stored item is found, and a null recurrence
                // clears the passed appointment's recurrence.
                Appointment existingAppointment = (this.Schedule.Items[appointment.Id] as Appointment);

                if (existingAppointment != null && recurrenceDictionary != null)
                {
                    existingAppointment.Recurrence = this.CreateRecurrence(recurrenceDictionary);
                }
                else if (existingAppointment == null && recurrenceDictionary != null)
                {
                    appointment.Recurrence = this.CreateRecurrence(recurrenceDictionary);
                }
                else
                {
                    appointment.Recurrence = null;
                }
            }

            if (appointmentDictionary.Keys.Contains("resources"))
            {
                appointment.Resources.Clear();

                // Same double deserialization and replace-not-merge rule as for contacts, with
                // names resolved through Schedule.Resources.
                foreach (string resource in (javaScriptSerializer.DeserializeObject(appointmentDictionary["resources"].ToString()) as Array))
                {
                    appointment.Resources.Add(this.Schedule.Resources[resource]);
                }
            }

            if (appointmentDictionary.Keys.Contains("task"))
            {
                if (appointmentDictionary["task"].ToString().Trim() != "")
                {
                    appointment.Task = this.Schedule.Tasks[appointmentDictionary["task"].ToString().Trim()];
                }
                else
                {
                    appointment.Task = null;
                }
            }

            if (appointmentDictionary.Keys.Contains("tag"))
            {
                // The tag is kept as the raw deserialized object, so it may be a string, a number,
                // a dictionary or an array.
                appointment.Tag = appointmentDictionary["tag"];
            }

            if (appointmentDictionary.Keys.Contains("priority"))
            {
                // The unboxing cast needs the boxed value to be an int; any other boxed numeric
                // type throws InvalidCastException.
                appointment.Priority = (int)appointmentDictionary["priority"];
            }
        }

        /// <summary>
        /// Resolves the client's "itemId" and "occurrenceIndex" to an appointment; both keys must
        /// be present. An index of -1 names the stored item itself. Any other index names an
        /// occurrence of that item's recurrence, for example itemId "a" with index 3 gives
        /// occurrence 3 of a's series. A non-recurring item falls back to the stored item whatever
        /// the index.
        /// </summary>
        private Appointment FindAppointment(IDictionary<string, object> appointmentDictionary)
        {
            Appointment appointment = null;

            string appointmentIdentifier = appointmentDictionary["itemId"].ToString();
            // Parsed as a short, so an index outside -32768..32767 throws OverflowException before
            // any lookup.
            int appointmentOccurrenceIndex = short.Parse(appointmentDictionary["occurrenceIndex"].ToString());

            if (appointmentOccurrenceIndex == -1)
            {
                appointment = (this.Schedule.Items[appointmentIdentifier] as Appointment);
            }
            else
            {
                Item scheduleItem = this.Schedule.Items[appointmentIdentifier];

                if (scheduleItem != null && scheduleItem.Recurrence != null)
                {
                    appointment = (Appointment)scheduleItem.Recurrence.GetOccurrence(appointmentOccurrenceIndex);
                }
                else
                {
                    appointment = (this.Schedule.Items[appointmentIdentifier] as Appointment);
                }
            }
            return appointment;
        }

        /// <summary>
        /// Builds a new appointment from the client data, adds it to the schedule and records it in
        /// addedAppointments. It returns true unless an exception escapes.
        /// </summary>
        private bool InsertAppointment(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context)
        {
            IDictionary<string, object> appointmentDictionary = javaScriptSerializer.DeserializeObject(context["appointment"].ToString()) as IDictionary<string, object>;

            var identifier = string.Empty;

            if (appointmentDictionary.Keys.Contains("itemId"))
            {
                identifier = appointmentDictionary["itemId"].ToString();
            }

            Appointment appointment = null;

            // Only an identifier containing an underscore is passed to the constructor; otherwise
            // the parameterless constructor is used.
            if (identifier.IndexOf("_") > -1)
            {
                appointment = new Appointment(identifier);
            }
            else
            {
                appointment = new Appointment();
            }

            // Properties are applied before the item is added to Schedule.Items, so the recurrence
            // lookup by Id inside ApplyItemProperties runs while the new appointment is not yet in
            // the collection.
            this.ApplyItemProperties(javaScriptSerializer, appointmentDictionary, appointment);
            
            this.Schedule.Items.Add(appointment);
            this.addedAppointments.Add(appointment);
            
            return true;
        }

        /// <summary>
        /// Edits an existing appointment in place and queues an Edit modification. It returns false
        /// when "itemId" is missing or no appointment resolves.
        /// </summary>
        private bool UpdateAppointment(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context)
        {
            IDictionary<string, object> appointmentDictionary = javaScriptSerializer.DeserializeObject(context["appointment"].ToString()) as IDictionary<string, object>;

            if (appointmentDictionary.Keys.Contains("itemId"))
            {
                Appointment appointment = FindAppointment(appointmentDictionary);
                
                if (appointment != null)
                {
                    // The clone is taken before the edit, so it holds the pre-change state.
                    Appointment appointmentLocal = (Appointment)appointment.Clone();

                    this.ApplyItemProperties(javaScriptSerializer, appointmentDictionary, appointment);

                    // The pair stores the edited appointment first and the pre-edit snapshot
                    // second.
                    var modifiedItem = new Item[] { appointment, appointmentLocal };

                    this.pendingModifications.Add(new Pair(modifiedItem, ItemModifyAction.Edit));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies client changes in place like UpdateAppointment, but records the appointment in
        /// changedAppointments instead of queueing a modification pair.
        /// </summary>
        private bool ModifyAppointment(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context)
        {
            IDictionary<string, object> appointmentDictionary = javaScriptSerializer.DeserializeObject(context["appointment"].ToString()) as IDictionary<string, object>;

            if (appointmentDictionary.Keys.Contains("itemId"))
            {
                Appointment appointment = FindAppointment(appointmentDictionary);

                if (appointment != null)
                {
                    Appointment appointmentLocal = (Appointment)appointment.Clone();

                    this.ApplyItemProperties(javaScriptSerializer, appointmentDictionary, appointment);

                    this.changedAppointments.Add(appointment);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records the appointment in deletedAppointments before taking it out of the schedule. A
        /// recurring occurrence that is not the master is not removed; instead it is marked as an
        /// exception on the series of the item stored under its Id. A master or a non-recurring
        /// appointment is removed from Schedule.Items.
        /// </summary>
        private bool DeleteAppointment(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context)
        {
            IDictionary<string, object> appointmentDictionary = javaScriptSerializer.DeserializeObject(context["appointment"].ToString()) as IDictionary<string, object>;

            if (appointmentDictionary.Keys.Contains("itemId"))
            {
                Appointment appointment = FindAppointment(appointmentDictionary);

                if (appointment != null)
                {
                    this.deletedAppointments.Add(appointment);

                    if (appointment.Recurrence != null)
                    {
                        if (appointment.RecurrenceState != RecurrenceState.Master)
                        {
                            this.Schedule.Items[appointment.Id].Recurrence.MarkException(appointment, true);
                        }
                        else
                        {
                            var removed = this.Schedule.Items.Remove(appointment);
                        }
                    }
                    else
                    {
                        var removed = this.Schedule.Items.Remove(appointment);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shares UpdateAppointment's clone, apply and pair steps, but queues the pair as
        /// UpdateTimeline when updateTimeline is true and as Update otherwise.
        /// </summary>
        private bool QueueAppointmentChange(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context, bool updateTimeline)
        {
            IDictionary<string, object> appointmentDictionary = javaScriptSerializer.DeserializeObject(context["appointment"].ToString()) as IDictionary<string, object>;

            if (appointmentDictionary.Keys.Contains("itemId"))
            {
                Appointment appointment = FindAppointment(appointmentDictionary);

                if (appointment != null)
                {
                    Appointment appointmentLocal = (Appointment)appointment.Clone();

                    this.ApplyItemProperties(javaScriptSerializer, appointmentDictionary, appointment);

                    var modifiedItem = new Item[] { appointment, appointmentLocal };

                    this.pendingModifications.Add(new Pair(modifiedItem, updateTimeline ? ItemModifyAction.UpdateTimeline : ItemModifyAction.Update));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The context must carry "startTime" and "endTime". When both "resource" and a recognised
        /// "itemType" are present and the name resolves in the matching collection, the selection
        /// is tied to that one object. An unknown type, or a name that does not resolve, falls
        /// through to a plain time-range selection.
        /// </summary>
        private void SetSelection(JavaScriptSerializer javaScriptSerializer, IDictionary<string, object> context)
        {
            DateTime selectionStartTime = ConvertFromUnixTimestamp(double.Parse(context["startTime"].ToString()));
            DateTime selectionEndTime = ConvertFromUnixTimestamp(double.Parse(context["endTime"].ToString()));

            if (context.Keys.Contains("resource"))
            {
                if (context.Keys.Contains("itemType"))
                {
                    var identifier = context["resource"].ToString();
                    // The type is lowercased, so "Contact" and "contact" match alike.
                    var type = context["itemType"].ToString().ToLower();

                    if (type == "contact")
                    {
                        var contact = this.Contacts[identifier];

                        if (contact != null)
                        {
                            // Set takes the contact, resource, location and task in that argument
                            // order, with all but one left null.
                            this.Selection.Set(selectionStartTime, selectionEndTime, contact, null, null, null);
                            return;
                        }
                    }
                    else if (type == "location")
                    {
                        var location = this.Locations[identifier];

                        if (location != null)
                        {
                            this.Selection.Set(selectionStartTime, selectionEndTime, null, null, location, null);
                            return;
                        }
                    }
                    else if (type == "task")
                    {
                        var task = this.Tasks[identifier];

                        if (task != null)
                        {
                            this.Selection.Set(selectionStartTime, selectionEndTime, null, null, null, task);
                            return;
                        }
                    }
                    else if (type == "resource")
                    {
                        var resource = this.Resources[identifier];

                        if (resource != null)
                        {
                            this.Selection.Set(selectionStartTime, selectionEndTime, null, resource, null, null);
                            return;
                        }
                    }
                }
            }
             
            this.Selection.Set(selectionStartTime, selectionEndTime);
        }

        /// <summary>
        /// Replaces the whole item selection with the appointments the client lists. Each entry
        /// must be a dictionary with the keys FindAppointment reads, and entries that resolve to no
        /// appointment are skipped.
        /// </summary>
        private void RestoreItemSelection(JavaScriptSerializer javaScriptSerializer, object[] items)
        {
            this.ItemSelection.Clear();

            for (int index = 0, count = items.Length; index < count; index++)
            {
                IDictionary<string, object> appointmentDictionary = items[index] as IDictionary<string, object>;

                Appointment appointment = FindAppointment(appointmentDictionary);

                if (appointment != null)
                {
                    this.ItemSelection.Add(appointment);
                }
            }
        }

        /// <summary>
        /// Scans Schedule.Items in order and returns the first appointment whose Id matches and
        /// whose OccurrenceIndex is -1; it returns null when none matches.
        /// </summary>
        private Appointment FindAppointmentById(string itemId)
        {
            Appointment appointment = null;

            foreach (Appointment item in this.Schedule.Items)
            {
                if (item.Id == itemId)
                {
                    if (item.OccurrenceIndex == -1)
                    {
                        appointment = item;

                        break;
                    }
                }
            }

            return appointment;
        }

        /// <summary>
        /// Runs only when EnableViewSettingsState is set, and serializes the settings object that
        /// belongs to the current view. A view with no case here serializes nothing.
        /// </summary>
        private void ApplyViewSettings2()
        {
            if (this.EnableViewSettingsState)
            {
                switch (this.CurrentView)
                {
                    case CalendarView.SingleMonth:
                        this.SerializeProperty(_monthSettings);
                        break;

                    case CalendarView.List:
                        this.SerializeProperty(_listViewSettings);
                        break;

                    case CalendarView.Timetable:
                        this.SerializeProperty(_timetableSettings);
                        break;
                    case CalendarView.WeekRange:
                        this.SerializeProperty(_weekRangeSettings);
                        break;

                    case CalendarView.ResourceView:
                        this.SerializeProperty(_resourceViewSettings);
                        break;
                }
            }
        }
    }
}
