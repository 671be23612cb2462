using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// A snapshot of the values of an item, taken by <see cref="Item.SaveState"/> and put back by
	/// <see cref="Item.RestoreState"/>. ChangeItemCommand compares two snapshots to find out
	/// whether an item was changed and swaps them to undo and redo the change.
	/// </summary>
	public sealed class ItemState
	{
		internal ItemState(Item item)
		{
			startTime = item.StartTime;
			endTime = item.EndTime;
			headerText = item.HeaderText;
			descriptionText = item.DescriptionText;
			allDayEvent = item.AllDayEvent;
			allowChangeStart = item.AllowChangeStart;
			allowChangeEnd = item.AllowChangeEnd;
			allowMove = item.AllowMove;
			locked = item.Locked;
			visible = item.Visible;
			priority = item.Priority;
			location = item.Location;
			task = item.Task;
			reminder = item.Reminder;
			tag = item.Tag;
			contacts = new List<Contact>(item.Contacts);
			resources = new List<Resource>(item.Resources);
		}

		internal void Apply(Item item)
		{
			item.StartTime = startTime;
			item.EndTime = endTime;
			item.HeaderText = headerText;
			item.DescriptionText = descriptionText;
			item.AllDayEvent = allDayEvent;
			item.AllowChangeStart = allowChangeStart;
			item.AllowChangeEnd = allowChangeEnd;
			item.AllowMove = allowMove;
			item.Locked = locked;
			item.Visible = visible;
			item.Priority = priority;
			item.Location = location;
			item.Task = task;
			item.Reminder = reminder;
			item.Tag = tag;

			// The collections are filled again only when they differ, so that an unchanged item
			// raises no collection events.
			if (!SameList(contacts, item.Contacts))
			{
				item.Contacts.Clear();
				foreach (Contact contact in contacts)
					item.Contacts.Add(contact);
			}
			if (!SameList(resources, item.Resources))
			{
				item.Resources.Clear();
				foreach (Resource resource in resources)
					item.Resources.Add(resource);
			}
		}

		/// <summary>
		/// Two snapshots are equal when every value is equal; references (location, task, reminder,
		/// tag, contacts and resources) are compared by identity.
		/// </summary>
		public override bool Equals(object obj)
		{
			ItemState other = obj as ItemState;
			if (other == null)
				return false;

			return startTime == other.startTime &&
				endTime == other.endTime &&
				headerText == other.headerText &&
				descriptionText == other.descriptionText &&
				allDayEvent == other.allDayEvent &&
				allowChangeStart == other.allowChangeStart &&
				allowChangeEnd == other.allowChangeEnd &&
				allowMove == other.allowMove &&
				locked == other.locked &&
				visible == other.visible &&
				priority == other.priority &&
				location == other.location &&
				task == other.task &&
				reminder == other.reminder &&
				tag == other.tag &&
				SameList(contacts, other.contacts) &&
				SameList(resources, other.resources);
		}

		public override int GetHashCode()
		{
			return startTime.GetHashCode() ^ endTime.GetHashCode();
		}

		private static bool SameList<T>(IList<T> a, IList<T> b) where T : class
		{
			if (a.Count != b.Count)
				return false;
			for (int i = 0; i < a.Count; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}

		private DateTime startTime;
		private DateTime endTime;
		private string headerText;
		private string descriptionText;
		private bool allDayEvent;
		private bool allowChangeStart;
		private bool allowChangeEnd;
		private bool allowMove;
		private bool locked;
		private bool visible;
		private int priority;
		private Location location;
		private Task task;
		private Reminder reminder;
		private object tag;
		private List<Contact> contacts;
		private List<Resource> resources;
	}
}
