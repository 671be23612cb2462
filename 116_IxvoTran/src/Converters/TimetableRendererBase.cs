using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;
using Calendar = IxvoTran.Scheduling.WebForms.Calendar;

namespace Converters
{
	/// <summary>
	/// The base of the calendar's view renderers (the timetable's is the one in this assembly):
	/// the calendar and date format it renders with, the ids of the item cells, the items it
	/// draws or hides, the items of the calendar's filter, and the options the client script
	/// takes from the view (<see cref="Calendar"/>'s script descriptor).
	/// </summary>
	internal abstract class TimetableRendererBase
	{
		private readonly Calendar calendar;
		private readonly Dictionary<string, Item> drawCache = new Dictionary<string, Item>();
		private int nextId;

		protected TimetableRendererBase(Calendar calendar, DateTimeFormatInfo dateFormat)
		{
			this.calendar = calendar;
			DateFormat = dateFormat;
			InvisibleItems = new ItemCollection<Item>(true);
		}

		internal Calendar Calendar
		{
			get { return calendar; }
		}

		internal DateTimeFormatInfo DateFormat { get; set; }

		/// <summary>The items of the rendered range that are hidden or filtered out.</summary>
		internal ItemCollection<Item> InvisibleItems { get; private set; }

		/// <summary>The view's options for the client script, as a JavaScript object literal.</summary>
		internal abstract string BuildClientMarkup();

		/// <summary>
		/// Starts a rendering: cell ids count from 0 and no item is drawn or hidden yet.
		/// </summary>
		public virtual void Render(HtmlTextWriter writer)
		{
			nextId = 0;
			drawCache.Clear();
			InvisibleItems.Clear();
		}

		internal string GenerateId()
		{
			return Calendar.ClientID + "_c" + (nextId++).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Records an item the view draws, by its id and occurrence.</summary>
		internal void AddToDrawCache(Item item)
		{
			drawCache[item.Id + "/" + item.OccurrenceIndex.ToString(CultureInfo.InvariantCulture)] = item;
		}

		/// <summary>
		/// Records the master of a hidden recurring item, which the client needs for each of its
		/// occurrences.
		/// </summary>
		internal void PopulateOccurencesForRecurringItem(Item item)
		{
			AddToDrawCache(item.Recurrence.Master ?? item);
		}

		internal DateTime AddDays(DateTime date, int days)
		{
			return Calendar.AddDays2(date, days);
		}

		/// <summary>The time of a day given in minutes after its midnight.</summary>
		internal DateTime GetDateTimeFromTime(DateTime date, int minutes)
		{
			return date.Date.AddMinutes(minutes);
		}

		/// <summary>The calendar's resource at a position of its grouping.</summary>
		internal Resource GroupResourceAt(int index)
		{
			return Calendar.GroupResources[index];
		}

		/// <summary>
		/// The items of a range that belong to at least one of the resources of the calendar's
		/// filter.
		/// </summary>
		internal ItemCollection<Item> GetFilteredItems(DateTime start, DateTime end)
		{
			ItemCollection<Item> result = new ItemCollection<Item>(true);
			foreach (Item item in Calendar.Schedule.GetAllItems(start, end))
			{
				foreach (Resource resource in Calendar.GroupResources)
					if (item.Contacts.Contains(resource as Contact) || item.Resources.Contains(resource) ||
						item.Location == resource || item.Task == resource)
					{
						result.Add(item);
						break;
					}
			}
			return result;
		}

		/// <summary>
		/// Serializes item cells for the client script, followed by the ", " that ends each entry
		/// of <see cref="BuildClientMarkup"/>.
		/// </summary>
		internal string SerializeItems(List<HeaderItem> items)
		{
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.RegisterConverters(new JavaScriptConverter[] { new CellJsonConverter(),
				new DateTimeJsonConverter(), new TimeSpanJsonConverter(), new StyleConverter2(),
				new RecurrenceConverter(), new RecurrenceExceptionJsonConverter(), new ReminderConverter(),
				new ResourceConverter(Calendar, false) });
			return serializer.Serialize(items) + ", ";
		}

		/// <summary>The view's header options for the client script; null keeps its defaults.</summary>
		internal virtual string GetHeaderOptions()
		{
			return null;
		}

		internal virtual string GetTimeOptions()
		{
			return BuildClientMarkup();
		}

		internal virtual bool CanModify()
		{
			return Calendar.Enabled && Calendar.AllowInplaceEdit;
		}

		internal virtual bool CanMove()
		{
			return Calendar.Enabled;
		}
	}
}
