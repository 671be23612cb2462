/*
 * Captures a snapshot of a set of items before they are edited, so the edit can later be compared
 * with or restored to the earlier values. The constructor optionally opens a composite operation
 * on the calendar's schedule data. It then fills one list per property, with index i in every list
 * describing itemList[i]: lane, start and end times, command state, recurrence state, an all-day
 * flag and a confirm flag. The item's contacts, location, task or resources are also saved,
 * depending on the grouping type, and read back through the GetItem methods by index.
 */
namespace App.MultiCalendarCells
{
	using System;
	using System.Collections.Generic;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Silverlight;

	internal class ItemEditState
	{
		private List<DateTime> oldStartTime;
		private List<DateTime> oldEndTime;
		private List<DateTime> currentStartTime;
		private List<DateTime> currentEndTime;
		private List<Boolean> isAllDay;
		private List<Boolean> confirm;
		private Item activeItem;
		private List<int> oldLane;
		private List<List<Resource>> oldResources;
		private Item[] items;
		private List<Command> commands;
		private GroupType groupType;
		private List<RecurrenceState> recurrenceState;

		public ItemEditState(Item[] itemList, Item active, GroupType gType, Calendar calendar, Boolean startComposite)
		{
			// The composite operation is opened before any item state is read, and only when
			// startComposite is set; this class never ends it, so ending it is left to the code
			// that asked for it.
			if(startComposite)
				calendar.ScheduleData.StartCompositeOperation();

			items = itemList;
			oldStartTime = new List<DateTime>();
			oldEndTime = new List<DateTime>();
			currentStartTime = new List<DateTime>();
			currentEndTime = new List<DateTime>();
			isAllDay = new List<Boolean>();
			confirm = new List<Boolean>();
			oldLane = new List<int>();
			oldResources = new List<List<Resource>>();
			activeItem = active;
			commands = new List<Command>();
			groupType = gType;
			recurrenceState = new List<RecurrenceState>();

			for (int i = 0; i < itemList.Length; i++)
			{
				oldLane.Add(calendar.GetItemView(itemList[i]).ListLane);
				oldStartTime.Add(itemList[i].StartTime);
				oldEndTime.Add(itemList[i].EndTime);
				// The current times start equal to the old ones; the lists are exposed through
				// properties, so callers can change them while the old lists keep the values from
				// construction.
				currentStartTime.Add(itemList[i].StartTime);
				currentEndTime.Add(itemList[i].EndTime);
				
				commands.Add(calendar.ScheduleData.GetStateForItem(itemList[i]));
				recurrenceState.Add(itemList[i].RecurrenceState);
				
				// An item lasting at least one whole day counts as all-day: 09:00 to 09:00 the
				// next day gives true, while 09:00 to 08:00 the next day gives false.
				if ((itemList[i].EndTime - itemList[i].StartTime) >= TimeSpan.FromDays(1))
					this.isAllDay.Add(true);
				else
					this.isAllDay.Add(false);

				confirm.Add(true);

				// Store all old item resources so that are restappable
				if(groupType == GroupType.GroupByContacts)
				{
					List<Resource> tempContacts = new List<Resource>();
					foreach (Contact contact in itemList[i].Contacts)
						tempContacts.Add(contact);
					oldResources.Add(tempContacts);
				}
				else if(groupType == GroupType.GroupByLocations)
				{
					List<Resource> tempLocations = new List<Resource>();
					tempLocations.Add(itemList[i].Location);
					oldResources.Add(tempLocations);
				}
				else if(groupType == GroupType.GroupByTasks)
				{
					List<Resource> tempTasks = new List<Resource>();
					tempTasks.Add(itemList[i].Task);
					oldResources.Add(tempTasks);
				}
				else if(groupType == GroupType.GroupByResources)
				{
					List<Resource> tempResources = new List<Resource>();
					foreach (Resource resource in itemList[i].Resources)
						tempResources.Add(resource);
					oldResources.Add(tempResources);
				}
			}
		}

		// return item contacts for given item
		public List<Contact> GetItemContacts(int i)
		{
			// Builds a new list on each call, so changing the result does not alter the stored
			// snapshot; the cast back to Contact holds because only contacts were stored in this
			// grouping mode.
			List<Contact> tempList = new List<Contact>();
			if(groupType == GroupType.GroupByContacts)
				foreach (Resource contact in oldResources[i])
					tempList.Add((Contact)contact);
			return tempList;
		}

		// return item location
		public Location GetItemLocation(int i)
		{
			// Locations and tasks were stored as one-element lists, so element 0 is the captured
			// value.
			if (groupType == GroupType.GroupByLocations)
				return (Location)oldResources[i][0];

			return null;
		}

		// return item task
		public Task GetItemTask(int i)
		{
			if (groupType == GroupType.GroupByTasks)
				return (Task)oldResources[i][0];
			
			return null;
		}

		// return item resources
		public List<Resource> GetItemResources(int i)
		{
			List<Resource> tempResources = new List<Resource>();
			if(groupType == GroupType.GroupByResources)
				foreach (Resource resource in oldResources[i])
					tempResources.Add(resource);

			return tempResources;
		}

		// properties set by the constructor
		public List<DateTime> ItemOldStartTime		{ get { return oldStartTime; } }
		public List<DateTime> ItemOldEndTime		{ get { return oldEndTime; } }
		public List<DateTime> ItemCurrentStartTime	{ get { return currentStartTime; } }
		public List<DateTime> ItemCurrentEndTime	{ get { return currentEndTime; } }
		public List<Boolean>  IsAllDay				{ get { return isAllDay; } }
		public Item GetActiveItem					{ get { return activeItem; } }
		public DateTime GetSelectionStartTime
		{
			get 
			{
				// Holds the running minimum start time; with no items the result stays
				// DateTime.MaxValue.
				DateTime endTime = DateTime.MaxValue;
				for (int i = 0; i < items.Length; i++)
				{
					if (items[i].StartTime < endTime)
						endTime = items[i].StartTime;
				}
				return endTime;
			}
		}
		public DateTime GetSelectionEndTime
		{
			get 
			{
				// Holds the running maximum end time; with no items the result stays
				// DateTime.MinValue.
				DateTime endTime = DateTime.MinValue;
				for (int i = 0; i < items.Length; i++)
					if (items[i].EndTime > endTime)
						endTime = items[i].EndTime;
				return endTime;
			}
		}
		
		/// <summary>
		/// Starts with one true entry per item; the setter replaces the whole list.
		/// </summary>
		public List<Boolean> Confirm
		{
			get { return confirm; }
			set { confirm = value; }
		}

		public List<Int32> OldLane
		{
			get { return oldLane; }
			set { oldLane = value; }
		}
		
		public List<List<Resource>> OldResources
		{
			get { return oldResources; }
			set { oldResources = value; }
		}

		public Item[] Items { get { return items; } }
		public List<Command> Commands { get { return commands; } }

		// recurrence
		public List<RecurrenceState> RecurrenceState { get { return recurrenceState; } }
	}
}
