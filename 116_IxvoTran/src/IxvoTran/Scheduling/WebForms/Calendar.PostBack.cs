namespace IxvoTran.Scheduling.WebForms
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Web.Script.Serialization;
	using System.Web.UI;
	using Converters;

	/// <summary>
	/// Postbacks: the client script posts its commands in the hidden field that OnPreRender
	/// registers (<see cref="PostDataField"/>), as a JSON object or an array of them, each with an
	/// "action" and the values its handler in Calendar.Appointments.cs reads ("appointment" holds the item
	/// as a JSON string). The changes are reported by the item events once all controls have
	/// loaded their data.
	/// </summary>
	public partial class Calendar
	{
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string data = postCollection[PostDataField];
			if (string.IsNullOrEmpty(data))
				return false;

			JavaScriptSerializer serializer = new JavaScriptSerializer();
			object posted = serializer.DeserializeObject(data);
			IEnumerable commands = posted as object[] ?? new object[] { posted };
			bool changed = false;
			foreach (object command in commands)
			{
				IDictionary<string, object> context = command as IDictionary<string, object>;
				if (context != null && context.ContainsKey("action"))
					changed |= Execute(serializer, context["action"].ToString(), context);
			}
			return changed;
		}

		private bool Execute(JavaScriptSerializer serializer, string action, IDictionary<string, object> context)
		{
			switch (action)
			{
				case "insert":
					return InsertAppointment(serializer, context);
				case "update":
					return UpdateAppointment(serializer, context);
				case "modify":
					return ModifyAppointment(serializer, context);
				case "delete":
					return DeleteAppointment(serializer, context);
				case "change":
					return QueueAppointmentChange(serializer, context, false);
				case "changeTimeline":
					return QueueAppointmentChange(serializer, context, true);
				case "select":
					SetSelection(serializer, context);
					return true;
				case "selectItems":
					RestoreItemSelection(serializer, (object[])context["items"]);
					return true;
				case "previous":
					NavigatePrevious();
					return true;
				case "next":
					NavigateNext();
					return true;
				case "previousYear":
					NavigatePreviousYear();
					return true;
				case "nextYear":
					NavigateNextYear();
					return true;
				case "view":
					CurrentView = (CalendarView)Enum.Parse(typeof(CalendarView), context["view"].ToString());
					return true;
			}
			return false;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			foreach (Appointment appointment in addedAppointments)
				OnItemCreated(new ItemEventArgs(appointment));
			foreach (Appointment appointment in changedAppointments)
				OnItemModified(new ItemModifiedEventArgs(appointment, appointment.StartTime, appointment.EndTime,
					appointment.Resources, false, false));
			foreach (Pair modification in pendingModifications)
			{
				// The pair holds the changed item and its copy from before the change.
				Item[] items = (Item[])modification.First;
				if ((ItemModifyAction)modification.Second == ItemModifyAction.Edit)
					OnItemInplaceEdited(new ItemEventArgs(items[0]));
				else
					OnItemModified(new ItemModifiedEventArgs(items[0], items[1].StartTime, items[1].EndTime,
						items[1].Resources, items[0].StartTime != items[1].StartTime, items[0].EndTime != items[1].EndTime));
			}
			foreach (Appointment appointment in deletedAppointments)
				OnItemDeleted(new ItemEventArgs(appointment));
		}

		/// <summary>
		/// Makes the recurrence the client posted with an item, under the keys that
		/// <see cref="RecurrenceConverter"/> writes; a key left out keeps its default.
		/// </summary>
		private Recurrence CreateRecurrence(IDictionary<string, object> values)
		{
			Recurrence recurrence = new Recurrence();
			object value;
			if (values.TryGetValue(StringTable.GetString(7571), out value))
				recurrence.Pattern = (RecurrencePattern)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(24754), out value))
				recurrence.DailyRecurrence = (DailyRecurrence)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(6795), out value))
				recurrence.Day = (DayOfWeekType)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7634), out value))
				recurrence.DayOfMonth = Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7625), out value))
				recurrence.Days = Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7666), out value))
				recurrence.DaysOfWeek = (DaysOfWeek)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7816), out value))
				recurrence.EndDate = unixEpoch.AddMilliseconds(Convert.ToDouble(value));
			if (values.TryGetValue(StringTable.GetString(7744), out value))
				recurrence.Interval = TimeSpan.FromHours(Convert.ToDouble(value));
			if (values.TryGetValue(StringTable.GetString(24785), out value))
				recurrence.MonthlyRecurrence = (MonthlyRecurrence)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7700), out value))
				recurrence.MonthOfYear = Convert.ToInt32(value) + 1;
			if (values.TryGetValue(StringTable.GetString(7687), out value))
				recurrence.Months = Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7787), out value))
				recurrence.NumOccurrences = Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7723), out value))
				recurrence.Occurrence = (Occurrence)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(24853), out value))
				recurrence.RecurrenceEnd = (RecurrenceEnd)Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(7761), out value))
				recurrence.StartDate = unixEpoch.AddMilliseconds(Convert.ToDouble(value));
			if (values.TryGetValue(StringTable.GetString(7655), out value))
				recurrence.Weeks = Convert.ToInt32(value);
			if (values.TryGetValue(StringTable.GetString(24820), out value))
				recurrence.YearlyRecurrence = (YearlyRecurrence)Convert.ToInt32(value);
			return recurrence;
		}
	}
}
