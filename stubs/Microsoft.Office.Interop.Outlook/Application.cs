// Stand-in for the Outlook host program (not served here): the application and its MAPI session.
// Like the one running Outlook that every Application object attaches to, all instances share one
// in-memory mailbox ("Personal Folders" with its Calendar, Contacts and Tasks folders).
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public class Application
	{
		static readonly NameSpace session = new NameSpace();

		public NameSpace GetNamespace(string Type)
		{
			if (Type != "MAPI")
				throw new ArgumentException("Unknown namespace type: " + Type);
			return session;
		}

		/// <summary>
		/// A new, unsaved item; Save puts it into the default folder of its kind.
		/// </summary>
		public object CreateItem(OlItemType ItemType)
		{
			return session.DefaultStore.Find(ItemType).NewItem(ItemType);
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class NameSpace
	{
		readonly Folders stores = new Folders();
		internal readonly MAPIFolder DefaultStore;

		internal NameSpace()
		{
			DefaultStore = MAPIFolder.CreateStore("Personal Folders");
			stores.Add(DefaultStore);
		}

		/// <summary>
		/// The stores (top-level folders).
		/// </summary>
		public Folders Folders
		{
			get { return stores; }
		}

		/// <summary>
		/// The in-memory mailbox needs no profile: any logon opens it.
		/// </summary>
		public void Logon(object Profile, object Password, object ShowDialog, object NewSession)
		{
		}

		public Recipient CreateRecipient(string RecipientName)
		{
			return new Recipient(this, RecipientName);
		}

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			return DefaultStore.Find(FolderType);
		}

		/// <summary>
		/// The default folder of another user's store; the recipient must be resolved.
		/// </summary>
		public MAPIFolder GetSharedDefaultFolder(Recipient Recipient, OlDefaultFolders FolderType)
		{
			if (Recipient == null || !Recipient.Resolved)
				throw new InvalidOperationException("The recipient is not resolved.");
			return Recipient.Store.Find(FolderType);
		}

		internal MAPIFolder FindStore(string name)
		{
			foreach (MAPIFolder store in stores)
				if (store.Name == name)
					return store;
			return null;
		}
	}

	/// <summary>
	/// A user named by the caller; it resolves when the session holds a store of that name.
	/// </summary>
	public class Recipient
	{
		readonly NameSpace session;

		internal Recipient(NameSpace session, string name)
		{
			this.session = session;
			Name = name;
		}

		internal string Name { get; private set; }

		internal bool Resolved
		{
			get { return Store != null; }
		}

		internal MAPIFolder Store { get; private set; }

		public bool Resolve()
		{
			Store = session.FindStore(Name);
			return Resolved;
		}
	}
}
