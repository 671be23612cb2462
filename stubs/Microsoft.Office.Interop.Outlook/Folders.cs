// Stand-in for the Outlook host program (not served here): folders and their item collections,
// held in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class MAPIFolder
	{
		readonly Folders folders = new Folders();
		readonly Items items;
		readonly OlItemType defaultItemType;

		internal MAPIFolder(string name, OlItemType defaultItemType)
		{
			Name = name;
			this.defaultItemType = defaultItemType;
			items = new Items(this);
		}

		/// <summary>
		/// A store: a top-level folder with the default Calendar, Contacts and Tasks folders.
		/// </summary>
		internal static MAPIFolder CreateStore(string name)
		{
			MAPIFolder store = new Folder(name, OlItemType.olMailItem);
			store.folders.Add(new Folder("Calendar", OlItemType.olAppointmentItem));
			store.folders.Add(new Folder("Contacts", OlItemType.olContactItem));
			store.folders.Add(new Folder("Tasks", OlItemType.olTaskItem));
			return store;
		}

		public string Name { get; set; }

		public Folders Folders
		{
			get { return folders; }
		}

		public Items Items
		{
			get { return items; }
		}

		internal MAPIFolder Find(OlDefaultFolders type)
		{
			switch (type)
			{
				case OlDefaultFolders.olFolderCalendar: return Find(OlItemType.olAppointmentItem);
				case OlDefaultFolders.olFolderContacts: return Find(OlItemType.olContactItem);
				case OlDefaultFolders.olFolderTasks: return Find(OlItemType.olTaskItem);
			}
			throw new ArgumentException("No default folder of type " + type);
		}

		internal MAPIFolder Find(OlItemType type)
		{
			foreach (MAPIFolder folder in folders)
				if (folder.defaultItemType == type)
					return folder;
			throw new ArgumentException("No default folder for " + type);
		}

		internal OutlookItem NewItem(OlItemType type)
		{
			switch (type)
			{
				case OlItemType.olAppointmentItem: return new AppointmentItem(this);
				case OlItemType.olContactItem: return new ContactItem(this);
				case OlItemType.olTaskItem: return new TaskItem(this);
			}
			throw new ArgumentException("Items of type " + type + " can't be created here.");
		}
	}

	/// <summary>
	/// Every folder of the stand-in is a Folder (Outlook's newer name of MAPIFolder).
	/// </summary>
	public class Folder : MAPIFolder
	{
		internal Folder(string name, OlItemType defaultItemType) : base(name, defaultItemType)
		{
		}
	}

	public class Folders : IEnumerable
	{
		readonly List<MAPIFolder> list = new List<MAPIFolder>();

		internal void Add(MAPIFolder folder)
		{
			list.Add(folder);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// The saved items of a folder, indexed from 1, with the GetFirst/GetNext walk.
	/// </summary>
	public class Items
	{
		readonly MAPIFolder folder;
		readonly List<OutlookItem> list = new List<OutlookItem>();
		int position = -1;

		internal Items(MAPIFolder folder)
		{
			this.folder = folder;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public object this[object Index]
		{
			get
			{
				int index = Convert.ToInt32(Index);
				if (index < 1 || index > list.Count)
					throw new IndexOutOfRangeException("Array index out of bounds.");
				return list[index - 1];
			}
		}

		public object GetFirst()
		{
			position = -1;
			return GetNext();
		}

		public object GetNext()
		{
			if (position + 1 >= list.Count)
			{
				position = list.Count;
				return null;
			}
			return list[++position];
		}

		/// <summary>
		/// A new, unsaved item of this folder; Save adds it.
		/// </summary>
		public object Add(object Type)
		{
			return folder.NewItem((OlItemType)Type);
		}

		internal void Store(OutlookItem item)
		{
			if (!list.Contains(item))
				list.Add(item);
		}
	}
}
